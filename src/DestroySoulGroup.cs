/*
 * An empty component struct; having no fields, it can only mark entities.
 */
using Unity.Entities;

public struct DestroySoulGroup : IComponentData
{
}
