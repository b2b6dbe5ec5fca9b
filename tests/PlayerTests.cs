using System;
using System.Collections.Generic;
using System.Linq;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Networking.Transport;
using Unity.Physics;
using Unity.Transforms;
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// A hosted match: the server and one joined client per ability, each with the scene, a main
    /// camera, and frames run by the player loop. Only the first client's player reads the input.
    /// </summary>
    private sealed class Match : IDisposable
    {
        public readonly World Server = ClientServerBootstrap.CreateServerWorld("Server");
        public readonly List<World> Clients = new List<World>();
        private readonly GameObject _camera = new GameObject("Main Camera") { tag = "MainCamera" };

        public Match(params PlayerAbility[] abilities)
        {
            _camera.AddComponent<Camera>();
            SceneLoader.Load(Server);
            TestWorlds.Driver(Server).Listen(NetworkEndpoint.AnyIpv4.WithPort(7990));
            foreach (var ability in abilities)
            {
                var client = ClientServerBootstrap.CreateClientWorld("Client" + (Clients.Count + 1));
                SceneLoader.Load(client);
                TestWorlds.Driver(client).Connect(client.EntityManager, NetworkEndpoint.LoopbackIpv4.WithPort(7990));
                client.EntityManager.AddComponentData(client.EntityManager.CreateEntity(), new PlayerDataFromLobby { PlayerAbility = ability });
                client.Unmanaged.GetExistingSystemState<HandleClientPlayerInput>().Enabled = Clients.Count == 0;
                Clients.Add(client);
            }
            World.DefaultGameObjectInjectionWorld = Clients[0];
            Frames(3); // joined, falling from the spawn point
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                PlayerLoop.RunFrame();
        }

        public void Look(Vector3 forward) => _camera.transform.forward = forward;

        public static void Click(int button)
        {
            Input.SetMouseButton(button, true);
            PlayerLoop.RunFrame();
            Input.SetMouseButton(button, false);
        }

        public static T Get<T>(World world, Entity entity) where T : unmanaged, IComponentData => world.EntityManager.GetComponentData<T>(entity);

        public static float3 Position(World world, Entity entity) => Get<LocalTransform>(world, entity).Position;

        public static Entity PlayerOf(World world, int networkId) =>
            world.EntityManager.CreateEntityQuery(typeof(Player), typeof(GhostOwner)).ToEntityArray(Allocator.Temp)
                .Single(e => Get<GhostOwner>(world, e).NetworkId == networkId);

        /// <summary>Puts the second player on the ground this far from the first, with five souls.</summary>
        public Entity PlaceTarget(float3 offset)
        {
            var server = Server.EntityManager;
            var target = PlayerOf(Server, 2);
            server.SetComponentData(target, new LocalTransform { Position = Position(Server, PlayerOf(Server, 1)) + offset, Scale = 1f, Rotation = quaternion.identity });
            var group = Get<PlayerSoulGroup>(Server, target).MySoulGroup;
            var soulPrefab = server.CreateEntityQuery(typeof(Soul), typeof(Prefab)).GetSingletonEntity();
            for (int i = 0; i < 5; i++)
            {
                var soul = server.Instantiate(soulPrefab);
                server.SetComponentData(soul, new SoulGroupMember { MyGroup = group });
                server.GetBuffer<SoulBufferElement>(group).Add(new SoulBufferElement { Soul = soul });
            }
            Frames(2);
            return target;
        }

        /// <summary>The soul counts of the server's groups that follow no player.</summary>
        public int[] OrphanGroups() =>
            Server.EntityManager.CreateEntityQuery(typeof(SoulGroupTarget)).ToEntityArray(Allocator.Temp)
                .Where(g => Get<SoulGroupTarget>(Server, g).MyTarget == Entity.Null)
                .Select(g => Server.EntityManager.GetBuffer<SoulBufferElement>(g).Length).ToArray();

        public void Dispose()
        {
            foreach (var client in Clients)
                client.Dispose();
            Server.Dispose();
            UnityEngine.Object.Destroy(_camera);
            Input.SetAxis("Vertical", 0f);
            Input.SetButton("Jump", false);
        }
    }

    [Fact]
    public void JoinedPlayerGetsItsSetupValuesOnce()
    {
        using var match = new Match(PlayerAbility.PoisonVial);
        Match.Frames(3); // later snapshots still carry PlayerSetupRequired

        var client = match.Clients[0];
        var ghost = Match.PlayerOf(client, 1);
        var data = Match.Get<PlayerData>(client, ghost);
        Assert.Equal((1, PlayerAbility.PoisonVial, new Color(1f, 0f, 0f, 1f)), (data.PlayerNumber, data.MyAbility, data.MyColour));
        Assert.False(client.EntityManager.HasComponent<PlayerSetupRequired>(ghost));
    }

    [Fact]
    public void VerticalMovesAlongTheCameraAndJumpLiftsOnlyAGroundedPlayer()
    {
        using var match = new Match(PlayerAbility.SixShooter);
        var player = Match.PlayerOf(match.Server, 1);
        Input.SetButton("Jump", true); // falling from the spawn point
        Match.Frames(2);
        Assert.True(Match.Get<PhysicsVelocity>(match.Server, player).Linear.y < 0f);
        Input.SetButton("Jump", false);
        Match.Frames(90);

        Input.SetButton("Jump", true); // landed
        Match.Frames(2);
        Assert.True(Match.Get<PhysicsVelocity>(match.Server, player).Linear.y > 5f);
        Input.SetButton("Jump", false);

        match.Look(Vector3.right);
        var start = Match.Position(match.Server, player);
        Input.SetAxis("Vertical", 1f);
        Match.Frames(10);
        var end = Match.Position(match.Server, player);
        Assert.True(end.x - start.x > 1f);
        Assert.Equal(start.z, end.z, 3);
        Assert.True(Match.Get<LocalTransform>(match.Server, player).Forward().x > 0.99f);
    }

    [Fact]
    public void StandingPlayerIsGroundedAndOneHighAboveCountsDown()
    {
        using var match = new Match(PlayerAbility.SixShooter);
        Match.Frames(90);
        var client = match.Clients[0];
        var ghost = Match.PlayerOf(client, 1);
        var grounded = Match.Get<IsPlayerGrounded>(client, ghost);
        Assert.Equal((true, 100), (grounded.boxIsGrounded, grounded.lastGrounded));

        var player = Match.PlayerOf(match.Server, 1);
        match.Server.EntityManager.SetComponentData(player, new LocalTransform { Position = new float3(0f, 30f, 20f), Scale = 1f, Rotation = quaternion.identity });
        Match.Frames(3);
        grounded = Match.Get<IsPlayerGrounded>(client, ghost);
        Assert.Equal((false, 97), (grounded.boxIsGrounded, grounded.lastGrounded));
    }

    [Fact]
    public void AttackKnocksBackAndOrphansANearbyPlayerOnceWithinTheCooldown()
    {
        using var match = new Match(PlayerAbility.SixShooter, PlayerAbility.SixShooter);
        Match.Frames(90);
        match.Look(Vector3.right);
        var target = match.PlaceTarget(new float3(2f, 0f, 0f));
        var start = Match.Position(match.Server, target);

        Match.Click(0);
        Match.Frames(3);
        var knocked = Match.Position(match.Server, target);
        Assert.True(knocked.x - start.x > 0.3f);
        Assert.Equal(float3.zero, Match.Get<Knockback>(match.Server, target).KnockbackValue);
        Assert.Equal(new[] { 3 }, match.OrphanGroups());
        Assert.All(match.Clients, c => Assert.Equal(1, Slashes(c)));

        Match.Click(0);
        Match.Frames(3);
        Assert.Equal(knocked.x, Match.Position(match.Server, target).x);
        Assert.Equal(new[] { 3 }, match.OrphanGroups());
        Assert.All(match.Clients, c => Assert.Equal(1, Slashes(c)));
    }

    [Fact]
    public void SixShooterKnocksBackAndOrphansThePlayerItAimsAt()
    {
        using var match = new Match(PlayerAbility.SixShooter, PlayerAbility.SixShooter);
        Match.Frames(130);
        var target = match.PlaceTarget(new float3(6f, 0f, 0f));
        var start = Match.Position(match.Server, target);
        match.Look(new Vector3(6f, 1f, 0f));

        Match.Click(1);
        Match.Frames(3);
        Assert.True(Match.Position(match.Server, target).x - start.x > 0.3f);
        Assert.Equal(new[] { 3 }, match.OrphanGroups());

        Match.Click(1); // inside the cooldown
        Match.Frames(3);
        Assert.Equal(new[] { 3 }, match.OrphanGroups());
    }

    [Fact]
    public void PoisonVialIsSpawnedByTheServerMovingForward()
    {
        using var match = new Match(PlayerAbility.PoisonVial);
        Match.Frames(130);
        match.Look(Vector3.right);
        var thrower = Match.Position(match.Server, Match.PlayerOf(match.Server, 1));

        Match.Click(1);
        Match.Frames(2);
        // The only body without a collider: the vial.
        var vial = match.Server.EntityManager.CreateEntityQuery(new EntityQueryBuilder(Allocator.Temp)
            .WithAll<PhysicsVelocity>().WithNone<PhysicsCollider>()).GetSingletonEntity();
        Assert.InRange(Match.Get<PhysicsVelocity>(match.Server, vial).Linear.x, 13.5f, 14.5f);
        Assert.True(Match.Position(match.Server, vial).x > thrower.x);
    }

    /// <summary>Effects (no ghost, no collider) turned towards +x, as the slash of a player facing +x is.</summary>
    private static int Slashes(World world)
    {
        var query = world.EntityManager.CreateEntityQuery(new EntityQueryBuilder(Allocator.Temp)
            .WithAll<LocalTransform>().WithNone<GhostInstance>().WithNone<PhysicsCollider>());
        return query.ToEntityArray(Allocator.Temp).Count(e => math.forward(Match.Get<LocalTransform>(world, e).Rotation).x > 0.99f);
    }
}
