/*
 * Reads the locally owned player's input on the client and turns an active ability press into
 * effects and server requests. For each local player with IsUsingAbility set, the player's ability
 * picks a handler, and the camera rotation applied to forward (0,0,1) gives the aim direction. The
 * six-shooter raycasts, spawns a tracer, and may request knockback and soul orphaning, while the
 * poison vial requests a projectile. All entity creation is recorded into one command buffer and
 * played back after the query loop ends.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.NetCode;
using Unity.Mathematics;
using Unity.Transforms;
using Unity.Physics;
using Unity.Physics.Systems;

[UpdateInGroup(typeof(GhostInputSystemGroup))]
[UpdateAfter(typeof(HandleClientPlayerInput))]
[BurstCompile]
[WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
public partial class TriggerPlayerAbilities : SystemBase
{
    /// <summary>
    /// Distance in world units from the player to the ray's end point along the aim; the ray starts
    /// one unit out, so it covers 99 units.
    /// </summary>
    private readonly float _sixShooterRange = 100f;
    private readonly float _sixShooterKnockbackStrength = 25f;
    private readonly int _sixShooterSoulsOrphaned = 3;

    [BurstCompile]
    protected override void OnCreate()
    {
        RequireForUpdate<PlayerInput>();
    }

    [BurstCompile]
    protected override void OnUpdate()
    {
        EntityCommandBuffer ecb = new(Allocator.TempJob);
        foreach ((RefRO<PlayerInput> playerInput, RefRO<LocalTransform> playerTransform, RefRO<PhysicsVelocity> playerVelocity, RefRO<PlayerData> playerData) in
                SystemAPI.Query<RefRO<PlayerInput>, RefRO<LocalTransform>, RefRO<PhysicsVelocity>, RefRO<PlayerData>>().WithAll<GhostOwnerIsLocal>())
        {
            // This is break rather than a skip, so the first local player not using an ability
            // also ends the loop for any later ones.
            if (!playerInput.ValueRO.IsUsingAbility) break;

            if (playerData.ValueRO.MyAbility == PlayerAbility.SixShooter)
                UseSixShooter(playerTransform.ValueRO.Position, math.mul(playerInput.ValueRO.ClientCameraRotation, new float3(0f, 0f, 1f)), ecb);
            else if (playerData.ValueRO.MyAbility == PlayerAbility.PoisonVial)
                UsePoisonVial(playerTransform.ValueRO.Position, math.mul(playerInput.ValueRO.ClientCameraRotation, new float3(0f, 0f, 1f)), playerVelocity.ValueRO.Linear, ecb);
        }
        // Playback waits until the loop ends because creating entities inside the SystemAPI.Query
        // iteration would change structure while it is being iterated.
        ecb.Playback(EntityManager);
        ecb.Dispose();
    }

    [BurstCompile]
    public void UseSixShooter(float3 playerPosition, float3 playerFacingDirection, EntityCommandBuffer ecb)
    {
        // The ray starts one unit ahead of the player position and ends at the range. Its filter
        // hits only colliders on layer bit 0, while the ray itself belongs to every layer.
        RaycastInput playerShot = new()
        {
            Start = playerPosition + (playerFacingDirection),
            End = playerPosition + (playerFacingDirection * _sixShooterRange),
            Filter =
            new()
            {
                BelongsTo = ~0u,
                CollidesWith = 1 << 0
            }
        };

        bool isColliding = SystemAPI.GetSingleton<PhysicsWorldSingleton>().CastRay(playerShot, out RaycastHit playerShotResult);

        // The tracer is spawned at the player's position whether or not the ray hit anything.
        Entity sixShooterTracerVFXEntity = ecb.Instantiate(SystemAPI.GetSingleton<VFXPrefabs>().SixShooterTracerVFXPrefabEntity);

        ecb.SetComponent(sixShooterTracerVFXEntity, new LocalTransform
        {
            Position = playerPosition,
            Scale = 1f,
            Rotation = quaternion.identity
        });

        if (isColliding)
        {
            Entity hitPlayerEntity = playerShotResult.Entity;

            // The hit entity must carry GhostInstance so its ghost id can go in the request. An
            // RPC entity with SendRpcCommandRequest and no target connection goes from this client
            // to the server.
            Entity knockbackPlayerRPC = ecb.CreateEntity();
            ecb.AddComponent(knockbackPlayerRPC, new ApplyKnockbackToPlayerRequestRPC
            {
                PlayerGhostID = SystemAPI.GetComponentRO<GhostInstance>(hitPlayerEntity).ValueRO.ghostId,
                KnockbackDirection = playerFacingDirection,
                Strength = _sixShooterKnockbackStrength
            });
            ecb.AddComponent<SendRpcCommandRequest>(knockbackPlayerRPC);

            // Soul orphaning is requested only when the hit player's soul group buffer holds at
            // least one element. The amount sent is always 3, whatever the buffer length.
            if (!SystemAPI.GetBuffer<SoulBufferElement>(SystemAPI.GetComponentRO<PlayerSoulGroup>(hitPlayerEntity).ValueRO.MySoulGroup).IsEmpty)
            {
                Entity createSoulsRPC = ecb.CreateEntity();
                ecb.AddComponent(createSoulsRPC, new OrphanSoulsRequestRPC
                {
                    Amount = _sixShooterSoulsOrphaned,
                    GroupID = SystemAPI.GetComponentRO<GhostInstance>(SystemAPI.GetComponentRO<PlayerSoulGroup>(hitPlayerEntity).ValueRO.MySoulGroup).ValueRO.ghostId,
                    Position = SystemAPI.GetComponentRO<LocalTransform>(hitPlayerEntity).ValueRO.Position
                });
                ecb.AddComponent<SendRpcCommandRequest>(createSoulsRPC);
            }
        }
    }

    [BurstCompile]
    public void UsePoisonVial(float3 playerPosition, float3 playerFacingDirection, float3 playerVelocity, EntityCommandBuffer ecb)
    {
        // Launch velocity adds the player's own velocity to 14 units per second along the aim. For
        // example, aiming at (0,0,1) while moving at (2,0,0) gives (2,0,14).
        Entity spawnGhostProjectileCommandRequest = ecb.CreateEntity();
        ecb.AddComponent(spawnGhostProjectileCommandRequest, new SpawnGhostProjectileCommandRequest
        {
            Ability = PlayerAbility.PoisonVial,
            VelocityLinear = playerFacingDirection * 14f + playerVelocity,
            VelocityAngular = new(0, 0, 0),
            Position = playerPosition,
            Scale = 0.08f
        });
        ecb.AddComponent<SendRpcCommandRequest>(spawnGhostProjectileCommandRequest);
    }
}

public struct PlayerData : IComponentData
{
    public int PlayerNumber;
    public PlayerAbility MyAbility;
    public UnityEngine.Color MyColour;
}

public enum PlayerAbility
{
    SixShooter,
    PoisonVial
}

/// <summary>
/// The client sends this request so the server spawns a projectile ghost with these starting
/// values.
/// </summary>
public struct SpawnGhostProjectileCommandRequest : IRpcCommand
{
    public PlayerAbility Ability;
    public float3 VelocityLinear;
    public float3 VelocityAngular;
    public float3 Position;
    public float Scale;
}
