using Unity.Entities;
using Unity.Transforms;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
[RequireMatchingQueriesForUpdate]
[UpdateAfter(typeof(TransformSystemGroup))]
public partial struct PresentationGameObjectSyncSystem : ISystem
{
}
