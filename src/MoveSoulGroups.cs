/*
 * Server-only fixed-step system that pulls each soul group toward the entity it targets, aiming 2
 * units above that entity's position, and slowing as the gap shrinks.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

[BurstCompile]
[UpdateInGroup(typeof(FixedStepSimulationSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial struct MoveSoulGroups : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<SoulGroupTag>();
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        foreach (var (target, transform, entity) in SystemAPI.Query<RefRO<SoulGroupTarget>, RefRW<LocalTransform>>().WithEntityAccess())
        {
            // Groups without a target stay where they are, and the target's transform is read only
            // for a real entity.
            if (target.ValueRO.MyTarget == Entity.Null) continue;
            
            var ownPosition = transform.ValueRO.Position;
                    
            float3 targetPosition = SystemAPI.GetComponent<LocalTransform>(target.ValueRO.MyTarget).Position + new float3(0, 2, 0);
            // Only the gap beyond 9 units is closed, 5% per step: at distance 19 the group moves
            // 0.5 units toward the target, and within 9 it does not move here.
            ownPosition += math.normalizesafe(targetPosition - ownPosition) * math.max(math.distance(ownPosition, targetPosition) - 9, 0) * 0.05f;
                    
            // Normalized direction times distance is the offset itself, so this adds 2% of the
            // remaining height gap, measured after the move above.
            ownPosition.y += math.normalizesafe(targetPosition - ownPosition).y * math.distance(ownPosition, targetPosition) * 0.02f;
                    
            transform.ValueRW.Position = ownPosition;
        }
    }
}
