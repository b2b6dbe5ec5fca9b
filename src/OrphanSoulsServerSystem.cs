/*
 * Server-only system that turns received orphan-soul RPCs into OrphanSouls requests on soul
 * groups, then moves souls out of a requested group into a newly spawned group. The first pass
 * matches each RPC's GroupID against ghost IDs, tags the matching entity and destroys the RPC
 * entity. Its commands are played back before the second pass, so that pass's query sees the new
 * components. The second pass spawns the new group and marks souls with ChangeSoulGroup.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class OrphanSoulsServerSystem : SystemBase
{
    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);

        // Handle requests
        foreach (var (requestRPC, requestEntity) in
                    SystemAPI.Query<RefRO<OrphanSoulsRequestRPC>>()
                    .WithAll<ReceiveRpcCommandRequest>()
                    .WithEntityAccess())
        {
            // An Amount of zero or below is only logged; the RPC entity is destroyed in both
            // branches, so each request is read once.
            if (requestRPC.ValueRO.Amount > 0)
            {
                foreach (var (ghost, orphanSouls) in
                    SystemAPI.Query<RefRO<GhostInstance>>()
                    .WithEntityAccess())
                {
                    // The first ghost whose ID matches gets the request. If no ghost matches,
                    // nothing is added.
                    if (ghost.ValueRO.ghostId == requestRPC.ValueRO.GroupID)
                    {
                        ecb.AddComponent(orphanSouls, new OrphanSouls
                        {
                            Amount = requestRPC.ValueRO.Amount,
                            Position = requestRPC.ValueRO.Position
                        });
                        break;
                    }
                }
                ecb.DestroyEntity(requestEntity);
            } 
            else
            {
                UnityEngine.Debug.LogWarning("Server received orphan request for 0 souls");
                ecb.DestroyEntity(requestEntity);
            }
        }
        // Playback must run here so the second query can see the OrphanSouls added above.
        ecb.Playback(EntityManager);
        ecb.Dispose();

        // Orphan souls
        ecb = new EntityCommandBuffer(Allocator.Temp);

        foreach (var (orphanSouls, orphanRequestEntity) in
            SystemAPI.Query<RefRO<OrphanSouls>>()
            .WithEntityAccess())
        {
            // Removed whatever the amount, so a request never repeats.
            ecb.RemoveComponent<OrphanSouls>(orphanRequestEntity);
            if (orphanSouls.ValueRO.Amount > 0)
            {
                // Get orphan position
                float3 position;
                // A zero Position means no position was given, so the group's own position is used
                // instead.
                if (!orphanSouls.ValueRO.Position.Equals(float3.zero))
                {
                    position = orphanSouls.ValueRO.Position;
                } 
                else
                {
                    LocalTransform transform = SystemAPI.GetComponent<LocalTransform>(orphanRequestEntity);
                    position = transform.Position;
                }

                // Create new group
                Entity newGroup = ecb.Instantiate(SystemAPI.GetSingleton<EntitySpawnerPrefabs>().SoulGroupPrefabEntity);
                ecb.SetComponent(newGroup, new LocalTransform
                {
                    Scale = 1,
                    Rotation = quaternion.identity,
                    Position = position
                });
                // The new group starts with an empty buffer; souls join it later through
                // ChangeSoulGroup.
                ecb.AddBuffer<SoulBufferElement>(newGroup);
                ecb.SetName(newGroup, "Orphan group");

                // Add new soul group component into souls in the original group
                var souls = SystemAPI.GetBuffer<SoulBufferElement>(orphanRequestEntity).ToNativeArray(Allocator.Temp);
                // The count is clamped to the buffer size: Amount 5 with 3 souls moves 3.
                int amountToMove = math.min(orphanSouls.ValueRO.Amount, souls.Length);
                for (int i = 0; i < amountToMove; i++)
                {
                    ecb.AddComponent(souls[i].Soul, new ChangeSoulGroup
                    {
                        SoulGroupToMoveTo = newGroup
                    });
                }
                souls.Dispose();
                // At most one positive request is handled per update; later ones keep their
                // component until a following update.
                break;
            } 
            else
            {
                UnityEngine.Debug.LogWarning("Server tried to orphan 0 souls from group " + orphanRequestEntity);
            }
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}

public struct OrphanSouls : IComponentData
{
    public int Amount;
    public float3 Position;
}
