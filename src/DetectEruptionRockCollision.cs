/*
 * Runs on the server after physics and turns eruption rocks that hit something into impacts. Each
 * update it records every rock's position in a map and runs a collision-events job that tags each
 * colliding rock with EruptionRockImpact through a command buffer. It then handles tagged rocks:
 * it spawns impact VFX, adds knockback and OrphanSouls to nearby bodies, queues a Fire VFX RPC and
 * destroys the rock. The job's tags sit in the same buffer, which is played back only at the end,
 * so the impact query sees rocks tagged in the previous update.
 */
using PURRNET_Sample.Helpers;
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Physics.Systems;
using Unity.Transforms;

[BurstCompile]
[UpdateInGroup(typeof(AfterPhysicsSystemGroup))]
[WorldSystemFilter(WorldSystemFilterFlags.ServerSimulation)]
public partial class DetectEruptionRockCollision : SystemBase
{
    /// <summary>
    /// Filled on the first update, not in OnCreate, because the VFXPrefabs singleton is only
    /// guaranteed to exist once RequireForUpdate lets OnUpdate run.
    /// </summary>
    private Entity _rockImpactVFXPrefabEntity;

    [UnityEngine.Scripting.Preserve]
    protected override void OnCreate()
    {
        // The system skips its update unless at least one rock and the VFXPrefabs singleton exist.
        RequireForUpdate<EruptionRockData>();
        RequireForUpdate<VFXPrefabs>();
    }

    [UnityEngine.Scripting.Preserve]
    protected override void OnUpdate()
    {
        EntityCommandBuffer entityCommandBuffer = new EntityCommandBuffer(Allocator.TempJob);

        if (_rockImpactVFXPrefabEntity == Entity.Null)
            _rockImpactVFXPrefabEntity = SystemAPI.GetSingleton<VFXPrefabs>().MeteorImpactVFXPrefabEntity;

        NativeArray<Entity> meteors = SystemAPI.QueryBuilder().WithAll<EruptionRockData>().Build().ToEntityArray(Allocator.Temp);
        // Sized to the rock count so adding every rock's position needs no growth.
        NativeHashMap<Entity, float3> meteorPositions = new NativeHashMap<Entity, float3>(meteors.Length, Allocator.TempJob);

        foreach (Entity meteor in meteors)
            meteorPositions.Add(meteor, SystemAPI.GetComponent<LocalTransform>(meteor).Position);

        meteors.Dispose();

        EruptionRockCollisionJob eruptionRockCollisionJob = new EruptionRockCollisionJob
        {
            Ecb = entityCommandBuffer,
            MeteorPositions = meteorPositions
        };

        // The job is completed at once because the map is disposed right after it, and the buffer
        // is written again on the main thread below.
        Dependency = eruptionRockCollisionJob.Schedule(SystemAPI.GetSingleton<SimulationSingleton>(), Dependency);
        Dependency.Complete();

        meteorPositions.Dispose();

        foreach (var (eruptionRockImpact, eruptionRockData, entity) in
            SystemAPI.Query<RefRO<EruptionRockImpact>, RefRO<EruptionRockData>>().WithEntityAccess())
        {
            //Instantiate Fire VFX
            Entity fireVFXEntity = entityCommandBuffer.Instantiate(_rockImpactVFXPrefabEntity);
            // The spawned VFX is placed at the stored impact position with no rotation and a scale
            // of 4.
            entityCommandBuffer.SetComponent(fireVFXEntity, new LocalTransform
            {
                Position = eruptionRockImpact.ValueRO.Position,
                Rotation = quaternion.identity,
                Scale = 4,
            });

            //Get and Knockback players
            NativeList<DistanceHit> distanceHits = new NativeList<DistanceHit>(Allocator.Temp);

            PhysicsWorldSingleton physicsWorldSingleton = SystemAPI.GetSingleton<PhysicsWorldSingleton>();

            // Collects every body within ImpactRadius of the impact whose BelongsTo includes bit
            // 0, since CollidesWith is 1.
            physicsWorldSingleton.OverlapSphere(eruptionRockImpact.ValueRO.Position, eruptionRockData.ValueRO.ImpactRadius,
                ref distanceHits, new CollisionFilter { BelongsTo = ~0u, CollidesWith = 1u });

            // Knockback adds to the current value rather than replacing it, and is written at once,
            // so two rocks landing on one player in the same update both count.
            foreach (DistanceHit distanceHit in distanceHits)
            {
                //Knockback Player
                EntityManager.SetComponentData(distanceHit.Entity, new Knockback
                {
                    KnockbackValue = SystemAPI.GetComponent<Knockback>(distanceHit.Entity).KnockbackValue + eruptionRockData.ValueRO.KnockbackStrength
                });

                PlayerSoulGroup playerSoulGroup = SystemAPI.GetComponent<PlayerSoulGroup>(distanceHit.Entity);
                // Each hit body records 3 OrphanSouls on the soul-group entity it points to.
                entityCommandBuffer.AddComponent(playerSoulGroup.MySoulGroup, new OrphanSouls { Amount = 3 });
            }

            // A separate entity carries the Fire effect as an RPC; with no target connection set,
            // NetCode sends it to every connection.
            Entity spawnVfxRequest = entityCommandBuffer.CreateEntity();
            entityCommandBuffer.AddComponent(spawnVfxRequest, new SpawnVFXRequest { Effect = RRVFX.Fire, Location = eruptionRockImpact.ValueRO.Position, Rotation = quaternion.identity });
            entityCommandBuffer.AddComponent<SendRpcCommandRequest>(spawnVfxRequest);

            entityCommandBuffer.DestroyEntity(entity);
        }

        // Plays back the impact tags, VFX spawns, soul changes, RPCs and rock destructions
        // together.
        entityCommandBuffer.Playback(EntityManager);
        entityCommandBuffer.Dispose();
    }
}

[BurstCompile]
internal struct EruptionRockCollisionJob : ICollisionEventsJob
{
    public EntityCommandBuffer Ecb;
    public NativeHashMap<Entity, float3> MeteorPositions;

    public void Execute(CollisionEvent collisionEvent)
    {
        // Each side of the event that is a rock is tagged, so two colliding rocks both impact.
        if (MeteorPositions.ContainsKey(collisionEvent.EntityA))
        {
            Ecb.AddComponent(collisionEvent.EntityA, new EruptionRockImpact { Position = MeteorPositions[collisionEvent.EntityA] });
        }

        if (MeteorPositions.ContainsKey(collisionEvent.EntityB))
            Ecb.AddComponent(collisionEvent.EntityB, new EruptionRockImpact { Position = MeteorPositions[collisionEvent.EntityB] });
    }
}

/// <summary>
/// Rock position captured when its collision was seen, used as the impact centre the next update.
/// </summary>
public struct EruptionRockImpact : IComponentData
{
    public float3 Position;
}

/// <summary>
/// Of these fields, this system reads only ImpactRadius and KnockbackStrength.
/// </summary>
public struct EruptionRockData : IComponentData
{
    public float3 ImpactPoint;
    public float RotationSpeedRadians;
    public float MovementSpeed;
    public float ImpactRadius;
    public float3 KnockbackStrength;
}

public struct Knockback : IComponentData
{
    public float3 KnockbackValue;
}

public struct SpawnVFXRequest : IRpcCommand
{
    public RRVFX Effect;
    public float3 Location;
    public quaternion Rotation;
}

public enum RRVFX
{
    Fire,
    ScytheSlash
}
