/*
 * Resolves melee attacks for the locally owned player on the client, using the PlayerInput,
 * LocalTransform and GhostInstance components. When the input's attack flag is set, a capsule in
 * front of the player is queried for overlapping colliders. The attack then queues RPC entities
 * that ask for a slash effect and a knockback on the attacker. For every other entity hit, it also
 * queues RPCs that release souls from that entity's soul group and push that entity away, and it
 * spawns a hit effect there. All changes go into one command buffer that is played back after the
 * loop.
 */
using Unity.Burst;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;


[BurstCompile, WorldSystemFilter(WorldSystemFilterFlags.ClientSimulation)]
partial struct PlayerAttackSystem : ISystem
{
    public void OnCreate(ref SystemState state)
    {
        state.RequireForUpdate<PlayerInput>();
    }

    [BurstCompile]
    public void OnUpdate(ref SystemState state)
    {
        EntityCommandBuffer ecb = new EntityCommandBuffer(Allocator.Temp);
        // Only ghosts owned by this client are matched, so each client resolves just its own
        // player's attack.
        foreach (var (playerInput, playerTransform, playerGhost, entity) in SystemAPI.Query<RefRW<PlayerInput>, RefRO<LocalTransform>, RefRO<GhostInstance>>().WithAll<GhostOwnerIsLocal>().WithEntityAccess())
        {
            if (!playerInput.ValueRO.IsAttacking) continue;
            // The capsule runs from one unit ahead plus one unit along Right to one unit ahead
            // minus one unit along Right, so with radius 2 it sweeps a wide arc in front of the
            // player.
            float3 forwardLeft = playerTransform.ValueRO.Position + playerTransform.ValueRO.Forward() + playerTransform.ValueRO.Right();
            float3 forwardRight = playerTransform.ValueRO.Position + playerTransform.ValueRO.Forward() - playerTransform.ValueRO.Right();

            NativeList<DistanceHit> hits = new NativeList<DistanceHit>(Allocator.Temp);

            PhysicsWorldSingleton physicsWorld = SystemAPI.GetSingleton<PhysicsWorldSingleton>();
            
            // Only colliders whose BelongsTo includes bit 0 can be hit, because CollidesWith is 1.
            physicsWorld.OverlapCapsule(forwardLeft, forwardRight, 2, ref hits,
                new CollisionFilter()
                {
                    BelongsTo = uint.MaxValue,
                    CollidesWith = 1u
                }, QueryInteraction.Default);

            var effectEntity = ecb.CreateEntity();
            ecb.AddComponent(effectEntity, new SpawnVFXRequest { Effect = RRVFX.ScytheSlash, Location = playerTransform.ValueRO.Position, Rotation = playerTransform.ValueRO.Rotation});
            ecb.AddComponent(effectEntity, new SendRpcCommandRequest());
            ecb.AddComponent(effectEntity, new ApplyKnockbackToPlayerRequestRPC()
            {
                PlayerGhostID = playerGhost.ValueRO.ghostId,
                KnockbackDirection = math.mul(playerInput.ValueRO.ClientCameraRotation, new float3(0, 0, 1)),
                Strength = 15,
            });
            ecb.AddComponent(effectEntity, new SendRpcCommandRequest());
            
            foreach (var hit in hits)
            {
                // The attacker's own collider lies inside the capsule, so it is skipped here.
                if (hit.Entity == entity) continue;
                {
                    //spawn soul orb rpc
                    var spawnSoulOrbEntity = ecb.CreateEntity();
                    ecb.AddComponent(spawnSoulOrbEntity, new OrphanSoulsRequestRPC()
                    {
                        GroupID = SystemAPI.GetComponent<GhostInstance>(SystemAPI.GetComponent<PlayerSoulGroup>(hit.Entity)
                            .MySoulGroup).ghostId,
                        Amount = 3
                    });
                    ecb.AddComponent(spawnSoulOrbEntity, new SendRpcCommandRequest());
                    
                    //player knockback rpc
                    var knockBackPlayerEntity = ecb.CreateEntity();
                    // The direction points from the attacker to the victim; an attacker at (0,0,0)
                    // and a victim at (3,0,4) give (0.6,0,0.8), and normalizesafe returns zero if
                    // the two positions match.
                    var knockbacktoPlayer = math.normalizesafe(
                        SystemAPI.GetComponent<LocalTransform>(hit.Entity).Position -
                        playerTransform.ValueRO.Position);
                    ecb.AddComponent(knockBackPlayerEntity, new ApplyKnockbackToPlayerRequestRPC()
                    {
                        PlayerGhostID = SystemAPI.GetComponent<GhostInstance>(hit.Entity).ghostId,
                        KnockbackDirection = knockbacktoPlayer,
                        Strength = 22,
                    });
                    ecb.AddComponent(knockBackPlayerEntity, new SendRpcCommandRequest());
                    //spawning hit vfx
                    var hitVfx = ecb.Instantiate(SystemAPI.GetSingleton<VFXPrefabs>().HitVFXPrefabEntity);
                    ecb.SetComponent(hitVfx, new LocalTransform
                    {
                        Position = SystemAPI.GetComponent<LocalTransform>(hit.Entity).Position,
                        Rotation = quaternion.identity,
                        Scale = 1
                    });
                    
                }
            }
            
            hits.Dispose();
            // The attack time is recorded and the flag cleared, so one attack request is handled
            // once and not again next frame.
            playerInput.ValueRW.LastAttackedAt = state.WorldUnmanaged.Time.ElapsedTime;
            playerInput.ValueRW.IsAttacking = false;
        }


        // Playback waits until after the query loop, because structural changes cannot be made
        // while the query is being iterated.
        ecb.Playback(state.EntityManager);
        ecb.Dispose();
    }
}

public struct PlayerInput : IInputComponentData
{
    public float2 ClientInput;
    public bool IsJumping;
    public bool IsUsingAbility;
    public double LastUsedAbilityAt;
    public double LastAttackedAt;
    public bool IsAttacking;
    public float3 ClientPlayerRotationEuler;
    public quaternion ClientCameraRotation;
    public float3 ClientCameraRotationEuler;
}

public struct OrphanSoulsRequestRPC : IRpcCommand
{
    public int GroupID;
    public int Amount;
    public float3 Position;
}

public struct ApplyKnockbackToPlayerRequestRPC : IRpcCommand
{
    public int PlayerGhostID;
    public float3 KnockbackDirection;
    public float Strength;
}
