/*
 * Runs on the server only. For each received ApplyKnockbackToPlayerRequestRPC, it adds direction
 * times strength to the Knockback of every ghost whose ghostId matches, then destroys the request.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class PlayerKnockbackServerSystem : SystemBase
{
    [BurstCompile]
    protected override void OnUpdate()
    {
        // Destruction goes through a command buffer because structural changes are not allowed
        // while the query loops are iterating.
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (request, requestEntity) in
                 SystemAPI.Query<RefRO<ApplyKnockbackToPlayerRequestRPC>>()
                     .WithAll<ReceiveRpcCommandRequest>()
                     .WithEntityAccess())
        {
            // MovePlayers adds the knockback to the player's velocity and zeroes it.
            foreach (var (ghost, knockback) in SystemAPI.Query<RefRO<GhostInstance>, RefRW<Knockback>>())
            {
                // Example: direction (0,0,1) with strength 4 adds (0,0,4). Two requests in the
                // same frame both add, and a request that matches no ghost is still destroyed.
                if (ghost.ValueRO.ghostId == request.ValueRO.PlayerGhostID)
                    knockback.ValueRW.KnockbackValue += request.ValueRO.KnockbackDirection * request.ValueRO.Strength;
            }
            ecb.DestroyEntity(requestEntity);
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
