using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.VFX;

/// <summary>
/// Builds the match scene's entities in a world, as the engine's scene loader would: the ghost
/// prefabs (the same ghost types in every world), the prefab singletons, the deposit zone and the
/// ground.
/// </summary>
public static class SceneLoader
{
    private const int PlayerGhostType = 1, SoulGroupGhostType = 2, SoulGhostType = 3, PoisonVialGhostType = 4;

    // Collision filter bits: players 1 (layer 0), ground 2 (layer 1), deposit zone 4, souls 8.
    private const uint PlayerLayer = 1u, GroundLayer = 2u, DepositLayer = 4u, SoulLayer = 8u;

    public static void Load(World world)
    {
        EntityManager manager = world.EntityManager;

        // The capsule's foot is at the player's position.
        Entity player = Prefab(manager, PlayerGhostType);
        manager.AddComponentData(player, new PhysicsVelocity());
        manager.AddComponentData(player, new PhysicsGravityFactor { Value = 1f });
        manager.AddComponentData(player, PhysicsCollider.CreateCapsule(new float3(0f, 0.5f, 0f), new float3(0f, 1.5f, 0f), 0.5f,
            new CollisionFilter { BelongsTo = PlayerLayer, CollidesWith = ~0u }));
        manager.AddComponent<Player>(player);
        manager.AddComponent<PlayerInput>(player);
        manager.AddComponent<IsPlayerGrounded>(player);
        manager.AddComponent<Knockback>(player);

        Entity soulGroup = Prefab(manager, SoulGroupGhostType);
        manager.AddComponent<SoulGroupTag>(soulGroup);
        manager.AddComponent<SoulGroupTarget>(soulGroup);

        Entity soul = Prefab(manager, SoulGhostType);
        manager.AddComponent<Soul>(soul);
        manager.AddComponent<SoulGroupMember>(soul);
        manager.AddComponent<SoulGroupWasChanged>(soul);
        manager.AddComponent<SoulColorChanged>(soul);
        manager.AddComponentData(soul, PhysicsCollider.CreateSphere(0.25f, new CollisionFilter { BelongsTo = SoulLayer, CollidesWith = PlayerLayer }, true));
        if (world.IsClient())
            manager.AddComponentObject(soul, new GameObject("Soul").AddComponent<VisualEffect>());

        Entity poisonVial = Prefab(manager, PoisonVialGhostType);
        manager.AddComponentData(poisonVial, new PhysicsVelocity());
        manager.AddComponentData(poisonVial, new PhysicsGravityFactor { Value = 1f });

        manager.AddComponentData(manager.CreateEntity(), new EntitySpawnerPrefabs { PlayerPrefabEntity = player, SoulGroupPrefabEntity = soulGroup });
        manager.AddComponentData(manager.CreateEntity(), new AbilityPrefabs { PoisonVialPrefabEntity = poisonVial });
        manager.AddComponentData(manager.CreateEntity(), new VFXPrefabs
        {
            HitVFXPrefabEntity = Prefab(manager, 0),
            SixShooterTracerVFXPrefabEntity = Prefab(manager, 0),
            MeteorImpactVFXPrefabEntity = Prefab(manager, 0),
            FireVFXPrefabEntity = Prefab(manager, 0),
            ScytheSlashVFXPrefabEntity = Prefab(manager, 0),
        });

        // The deposit zone in the middle of the arena, a trigger for players.
        Entity deposit = manager.CreateEntity();
        manager.AddComponent<SoulDepositTag>(deposit);
        manager.AddComponentData(deposit, Transform(float3.zero));
        manager.AddComponentData(deposit, PhysicsCollider.CreateBox(new float3(8f, 4f, 8f), new CollisionFilter { BelongsTo = DepositLayer, CollidesWith = PlayerLayer }, true));

        // The ground: a static box with its top at y = 0, under all four spawn points.
        Entity ground = manager.CreateEntity();
        manager.AddComponent<GroundTag>(ground);
        manager.AddComponentData(ground, Transform(new float3(0f, -0.5f, 0f)));
        manager.AddComponentData(ground, PhysicsCollider.CreateBox(new float3(100f, 1f, 80f), new CollisionFilter { BelongsTo = GroundLayer, CollidesWith = ~0u }));
    }

    /// <summary>A prefab entity; a ghost prefab when ghostType is above zero.</summary>
    private static Entity Prefab(EntityManager manager, int ghostType)
    {
        Entity prefab = manager.CreateEntity();
        manager.AddComponent<Prefab>(prefab);
        manager.AddComponentData(prefab, Transform(float3.zero));
        if (ghostType > 0)
            manager.AddComponentData(prefab, new GhostInstance { ghostType = ghostType });
        return prefab;
    }

    private static LocalTransform Transform(float3 position) => new LocalTransform { Position = position, Scale = 1f, Rotation = quaternion.identity };
}
