using Unity.Burst;
using Unity.Entities;

[BurstCompile]
public partial struct FreezeRotation : ISystem
{
}
