/*
 * MeteorImpact is a component struct that declares no fields at all.
 */
using Unity.Entities;

public struct MeteorImpact : IComponentData
{
}
