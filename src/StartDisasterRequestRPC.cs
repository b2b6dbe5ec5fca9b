/*
 * An RPC type with no fields, so it carries no data beyond being sent.
 */
using Unity.NetCode;

public struct StartDisasterRequestRPC : IRpcCommand
{
}
