using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using Xunit;

public class PhysicsTests
{
    [Fact]
    public void EruptionRockLandingKnocksBackPlayersInItsRadiusAndLeavesItsEffects()
    {
        using var worlds = new TestWorlds();
        World server = worlds.Server, client = worlds.Client;
        var em = server.EntityManager;
        var target = new float3(10f, 0f, 10f); // on the ground, away from the deposit zone
        var (near, nearGroup) = Player(em, target + new float3(2f, 0f, 0f));
        var (far, farGroup) = Player(em, target + new float3(12f, 0f, 0f));
        var strength = new float3(0f, 10f, 4f);

        // Aimed at the target from above; it lands on the scene's ground (layer bit 2).
        var rock = em.CreateEntity();
        em.AddComponentData(rock, new EruptionRockData { ImpactPoint = target, RotationSpeedRadians = 1f, MovementSpeed = 6f, ImpactRadius = 5f, KnockbackStrength = strength });
        em.AddComponentData(rock, new LocalTransform { Position = target + new float3(0f, 3f, -3f), Rotation = quaternion.identity, Scale = 1f });
        em.AddComponentData(rock, new PhysicsVelocity());
        em.AddComponentData(rock, new PhysicsGravityFactor { Value = 1f });
        em.AddComponentData(rock, PhysicsCollider.CreateSphere(0.5f, new CollisionFilter { BelongsTo = 16u, CollidesWith = ~0u }));

        int frames = 0;
        for (; frames < 120 && em.Exists(rock); frames++)
            worlds.Update();
        Assert.InRange(frames, 10, 119);

        Assert.Equal(strength, em.GetComponentData<Knockback>(near).KnockbackValue);
        Assert.Equal(1, em.GetBuffer<SoulBufferElement>(nearGroup).Length);
        Assert.Equal(float3.zero, em.GetComponentData<Knockback>(far).KnockbackValue);
        Assert.Equal(4, em.GetBuffer<SoulBufferElement>(farGroup).Length);

        var impact = Entities(em, typeof(LocalTransform)).Single(e => em.GetComponentData<LocalTransform>(e).Scale == 4f);
        var at = em.GetComponentData<LocalTransform>(impact).Position;
        Assert.InRange(at.y, 0.45f, 0.55f);
        Assert.True(math.distance(at, target) < 1f);

        // The Fire request reached the client, whose SpawnVFXClientSystem put the fire there.
        Assert.Contains(Entities(client.EntityManager, typeof(LocalTransform)), e => client.EntityManager.GetComponentData<LocalTransform>(e).Position.Equals(at));
        Assert.True(client.EntityManager.CreateEntityQuery(typeof(SpawnVFXRequest)).IsEmpty);
    }

    private static Entity[] Entities(EntityManager em, ComponentType type) => em.CreateEntityQuery(type).ToEntityArray(Allocator.Temp).ToArray();

    // A player from the scene's prefab at a spot on the ground, its soul group three units above it with four souls.
    private static (Entity, Entity) Player(EntityManager em, float3 position)
    {
        var prefabs = em.GetComponentData<EntitySpawnerPrefabs>(Entities(em, typeof(EntitySpawnerPrefabs)).Single());
        var player = em.Instantiate(prefabs.PlayerPrefabEntity);
        var group = em.Instantiate(prefabs.SoulGroupPrefabEntity);
        em.SetComponentData(player, new LocalTransform { Position = position, Rotation = quaternion.identity, Scale = 1f });
        em.AddComponentData(player, new PlayerSoulGroup { MySoulGroup = group });
        em.SetComponentData(group, new LocalTransform { Position = position + new float3(0f, 3f, 0f), Rotation = quaternion.identity, Scale = 1f });
        em.SetComponentData(group, new SoulGroupTarget { MyTarget = player });
        var souls = em.AddBuffer<SoulBufferElement>(group);
        var soulPrefab = em.CreateEntityQuery(typeof(Soul), typeof(Prefab)).GetSingletonEntity();
        for (int i = 0; i < 4; i++)
        {
            var soul = em.Instantiate(soulPrefab);
            em.SetComponentData(soul, new LocalTransform { Position = position + new float3(0f, 3f, 0f), Rotation = quaternion.identity, Scale = 1f });
            em.SetComponentData(soul, new SoulGroupMember { MyGroup = group });
            souls.Add(new SoulBufferElement { Soul = soul });
        }
        return (player, group);
    }
}
