using Unity.Burst;
using Unity.Entities;
using Unity.NetCode;

[BurstCompile]
[UpdateInGroup(typeof(PredictedFixedStepSimulationSystemGroup), OrderFirst = true)]
public partial struct MovePlayers : ISystem
{
}
