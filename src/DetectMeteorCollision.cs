using Unity.Burst;
using Unity.Entities;
using Unity.Physics.Systems;

[BurstCompile]
[UpdateInGroup(typeof(AfterPhysicsSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class DetectMeteorCollision : SystemBase
{
}
