/*
 * Turns each SpawnVFXRequest RPC received on a client into a visual effect. When Effect is Fire it
 * uses the fire prefab, and for any other value the scythe-slash prefab, both taken from the
 * VFXPrefabs singleton. The instance is placed at the request's location and rotation with scale
 * 1. The request entity is destroyed so each effect spawns only once.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class SpawnVFXClientSystem : SystemBase
{
    protected override void OnCreate()
    {
        // Updates are skipped until a VFXPrefabs entity exists, so the GetSingleton call in
        // OnUpdate never runs without one.
        RequireForUpdate<VFXPrefabs>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        var prefabs = SystemAPI.GetSingleton<VFXPrefabs>();
        foreach (var (request, requestEntity) in
                 SystemAPI.Query<RefRO<SpawnVFXRequest>>()
                     .WithAll<ReceiveRpcCommandRequest>()
                     .WithEntityAccess())
        {
            var prefab = request.ValueRO.Effect == RRVFX.Fire ? prefabs.FireVFXPrefabEntity : prefabs.ScytheSlashVFXPrefabEntity;
            var effect = ecb.Instantiate(prefab);
            ecb.SetComponent(effect, new LocalTransform
            {
                Position = request.ValueRO.Location,
                Rotation = request.ValueRO.Rotation,
                Scale = 1
            });
            ecb.DestroyEntity(requestEntity);
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
