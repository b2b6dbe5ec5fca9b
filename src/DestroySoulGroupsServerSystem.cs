using Unity.Burst;
using Unity.Entities;

[BurstCompile]
[UpdateInGroup(typeof(LateSimulationSystemGroup))]
[UpdateAfter(typeof(ChangeSoulGroupServerSystem))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class DestroySoulGroupsServerSystem : SystemBase
{
}
