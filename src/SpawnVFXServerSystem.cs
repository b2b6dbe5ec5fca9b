/*
 * Relays effect requests on the server. For each SpawnVFXRequest RPC received, it creates a fresh
 * entity carrying the same request plus SendRpcCommandRequest, so NetCode sends it out again. It
 * then destroys the received entity so the request is not relayed a second time.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class SpawnVFXServerSystem : SystemBase
{
    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (request, requestEntity) in
                 SystemAPI.Query<RefRO<SpawnVFXRequest>>()
                     .WithAll<ReceiveRpcCommandRequest>()
                     .WithEntityAccess())
        {
            // No target connection: the effect goes to every client.
            var broadcast = ecb.CreateEntity();
            ecb.AddComponent(broadcast, request.ValueRO);
            ecb.AddComponent<SendRpcCommandRequest>(broadcast);
            ecb.DestroyEntity(requestEntity);
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
