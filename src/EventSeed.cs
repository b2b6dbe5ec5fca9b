/*
 * EventSeed is a component struct that declares no fields to carry.
 */
using Unity.Entities;

public struct EventSeed : IComponentData
{
}
