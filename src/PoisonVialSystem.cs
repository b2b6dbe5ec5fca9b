using Unity.Burst;
using Unity.Entities;
using Unity.Physics.Systems;

[BurstCompile]
[UpdateInGroup(typeof(AfterPhysicsSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct PoisonVialSystem : ISystem
{
}
