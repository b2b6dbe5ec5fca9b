/*
 * Handles projectile requests that arrive by RPC on the server. A request whose Ability is
 * PoisonVial becomes an instance of the AbilityPrefabs poison-vial prefab, with the request's
 * position and scale, an identity rotation, and its linear and angular velocity. Each request
 * entity is destroyed whether or not it spawned anything, so it is handled only once. Every change
 * is recorded in a command buffer and applied after the loop.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;

[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class SpawnGhostProjectileServerSystem : SystemBase
{
    [BurstCompile]
    protected override void OnUpdate()
    {
        var ecb = new EntityCommandBuffer(Allocator.Temp);
        foreach (var (request, requestEntity) in
                 SystemAPI.Query<RefRO<SpawnGhostProjectileCommandRequest>>()
                     .WithAll<ReceiveRpcCommandRequest>()
                     .WithEntityAccess())
        {
            // The poison vial is the only ability with a projectile.
            if (request.ValueRO.Ability == PlayerAbility.PoisonVial)
            {
                // GetSingleton throws unless exactly one AbilityPrefabs entity exists, and it is
                // reached only for a poison-vial request.
                var projectile = ecb.Instantiate(SystemAPI.GetSingleton<AbilityPrefabs>().PoisonVialPrefabEntity);
                ecb.SetComponent(projectile, new LocalTransform
                {
                    Position = request.ValueRO.Position,
                    Rotation = quaternion.identity,
                    Scale = request.ValueRO.Scale
                });
                ecb.SetComponent(projectile, new PhysicsVelocity
                {
                    Linear = request.ValueRO.VelocityLinear,
                    Angular = request.ValueRO.VelocityAngular
                });
            }
            ecb.DestroyEntity(requestEntity);
        }
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }
}
