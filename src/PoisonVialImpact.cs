/*
 * PoisonVialImpact is a component struct that has no fields.
 */
using Unity.Entities;

public struct PoisonVialImpact : IComponentData
{
}
