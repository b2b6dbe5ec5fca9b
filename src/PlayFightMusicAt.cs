/*
 * PlayFightMusicAt is a component struct that declares no fields.
 */
using Unity.Entities;

public struct PlayFightMusicAt : IComponentData
{
}
