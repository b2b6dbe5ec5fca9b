/*
 * Tests two physics movement systems and a code-generated type registry. The first two tests cover
 * an eruption rock that steers towards its impact point and a meteor that moves along a fixed
 * direction. The last two check that the registry builds components from raw memory by slot
 * number, reports system attributes, and creates systems. Each world test makes its own server or
 * client world, adds hand-built entities, runs `world.Update()` and disposes the world in
 * `finally`, so no world carries over into the next test.
 */
using System;
using System.Linq;
using Unity.Entities;
using Unity.Entities.CodeGeneratedRegistry;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Physics;
using Unity.Transforms;
using Xunit;

public class RocksMeteorsRegistryTests
{
    [Fact]
    public void EruptionRockTurnsTowardsItsImpactPointAndMovesAlongItsFacing()
    {
        // `turn` is the largest rotation in radians the rock may make in one update, and `speed`
        // is the velocity magnitude expected every frame.
        const float turn = 0.2f, speed = 5f;
        var world = ClientServerBootstrap.CreateServerWorld("Server");
        try
        {
            var em = world.EntityManager;
            var rock = em.CreateEntity();
            em.AddComponentData(rock, new EruptionRockData { ImpactPoint = float3.zero, RotationSpeedRadians = turn, MovementSpeed = speed });
            // The rock starts 20 units out on +z with identity rotation, so it faces straight away
            // from the impact point at the origin and needs a half turn of about 3.14 radians
            // before it faces it.
            em.AddComponentData(rock, new LocalTransform { Position = new float3(0, 0, 20), Rotation = quaternion.identity, Scale = 1 });
            em.AddComponentData(rock, new PhysicsVelocity());

            // Thirty updates at up to 0.2 radians each give up to 6 radians of turning, more than
            // the half turn needed.
            for (int i = 0; i < 30; i++)
            {
                var before = em.GetComponentData<LocalTransform>(rock).Forward();
                world.Update();
                var after = em.GetComponentData<LocalTransform>(rock).Forward();
                // The angle between the old and new facing must be at most `turn`: cos(0.2) ≈
                // 0.980, and 1e-4 absorbs float error.
                Assert.True(math.dot(before, after) >= MathF.Cos(turn) - 1e-4f);
                // The velocity must equal the new facing times the speed in the same update, so
                // the velocity never lags the rotation.
                AssertNear(after * speed, em.GetComponentData<PhysicsVelocity>(rock).Linear);
            }
            var transform = em.GetComponentData<LocalTransform>(rock);
            AssertNear(math.normalize(-transform.Position), transform.Forward());
            // Below 19.5 means the rock ends at least half a unit closer than it started, even
            // though it first moved away while turning.
            Assert.True(math.length(transform.Position) < 19.5f);
        }
        finally { world.Dispose(); }
    }

    [Fact]
    public void MeteorVelocityIsItsDirectionTimesItsSpeed()
    {
        var world = ClientServerBootstrap.CreateClientWorld("Client");
        try
        {
            var em = world.EntityManager;
            var meteor = em.CreateEntity();
            // The direction (1, -2, 0) is not unit length, and the expected (3, -6, 0) is exactly
            // direction × 3, so the direction is used as given rather than normalised.
            em.AddComponentData(meteor, new MeteorData { MovementDirection = new float3(1, -2, 0), MovementSpeed = 3 });
            em.AddComponentData(meteor, new LocalTransform { Rotation = quaternion.identity, Scale = 1 });
            em.AddComponentData(meteor, new PhysicsVelocity());
            world.Update();
            AssertNear(new float3(3, -6, 0), em.GetComponentData<PhysicsVelocity>(meteor).Linear);
        }
        finally { world.Dispose(); }
    }

    [Fact]
    public unsafe void RegistryConstructsComponentsFromRawMemoryBySlot()
    {
        var data = new PlayerData { PlayerNumber = 3, MyAbility = PlayerAbility.PoisonVial, MyColour = new UnityEngine.Color(0, 1, 1, 1) };
        // Slot 61 must yield a boxed `PlayerData`, and changing `data` afterwards shows the result
        // is a copy, not a view of the memory.
        object copy = AssemblyTypeRegistry.ConstructComponentFromBuffer(&data, 61);
        data.PlayerNumber = 4;
        var read = Assert.IsType<PlayerData>(copy);
        Assert.Equal(3, read.PlayerNumber);
        Assert.Equal(PlayerAbility.PoisonVial, read.MyAbility);
        Assert.Equal(new UnityEngine.Color(0, 1, 1, 1), read.MyColour);
        // The pointer is taken outside the lambda because C# does not allow taking the address of
        // a local that a lambda captures.
        var pointer = &data;
        // Slot 115 must throw `NotSupportedException`.
        Assert.Throws<NotSupportedException>(() => AssemblyTypeRegistry.ConstructComponentFromBuffer(pointer, 115));
    }

    [Fact]
    public void RegistryGivesSystemAttributesAndCreatesOnlyListedSystems()
    {
        var attributes = AssemblyTypeRegistry.GetSystemAttributes(typeof(MoveSouls));
        Assert.Equal(typeof(PredictedFixedStepSimulationSystemGroup), attributes.OfType<UpdateInGroupAttribute>().Single().GroupType);
        Assert.Equal(WorldSystemFilterFlags.ServerSimulation, attributes.OfType<WorldSystemFilterAttribute>().Single().FilterFlags);
        // A type that is not a registered system must make the lookup throw `ArgumentException`.
        Assert.Throws<ArgumentException>(() => AssemblyTypeRegistry.GetSystemAttributes(typeof(RocksMeteorsRegistryTests)));

        Assert.IsType<GoInGameServerSystem>(AssemblyTypeRegistry.CreateSystem(typeof(GoInGameServerSystem)));
        // Creation succeeds for `GoInGameServerSystem` but throws for `GoInGameClientSystem`, so
        // only some system types can be created through the registry.
        Assert.Throws<ArgumentException>(() => AssemblyTypeRegistry.CreateSystem(typeof(GoInGameClientSystem)));
    }

    private static void AssertNear(float3 expected, float3 actual) =>
        Assert.True(math.length(expected - actual) < 1e-3f, $"expected {expected}, got {actual}");
}
