using Unity.Entities;

[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial struct PresentationGameObjectSpawnSystem : ISystem
{
}
