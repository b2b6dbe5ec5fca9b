/*
 * Tests the soul group systems. Covered are splitting souls off into a new group through an orphan
 * request, groups and souls following their targets, soul colour updates on the client, and
 * scoring in the deposit zone. The `Group` and `Soul` helpers keep membership consistent both
 * ways: each soul names its group, and the group's buffer lists the soul. `Request` builds an
 * entity shaped like a received orphan RPC so a server update handles it as if it had arrived over
 * the network.
 */
using System;
using System.IO;
using System.Linq;
using Unity.Entities;
using Unity.Mathematics;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.VFX;
using Xunit;

public class SoulTests
{
    [Fact]
    public void OrphanRequestMovesSoulsToOneNewGroupAtItsPosition()
    {
        using var server = ClientServerBootstrap.CreateServerWorld("server");
        SceneLoader.Load(server);
        var em = server.EntityManager;
        // The group gets ghost id 7 so that the request's `GroupID = 7` resolves to it.
        var group = Group(em, Entity.Null, float3.zero);
        em.AddComponentData(group, new GhostInstance { ghostId = 7 });
        var souls = Enumerable.Range(0, 5).Select(_ => Soul(em, group, float3.zero)).ToArray();
        // The request asks for 3 of the 5 souls to move to a new group at (4, 1, -2).
        Request(em, new OrphanSoulsRequestRPC { GroupID = 7, Amount = 3, Position = new float3(4, 1, -2) });

        server.Update();
        var orphans = em.GetComponentData<SoulGroupMember>(souls[0]).MyGroup;
        Assert.NotEqual(group, orphans);
        Assert.Equal(new float3(4, 1, -2), em.GetComponentData<LocalTransform>(orphans).Position);
        // The first three souls, in buffer order, move to the new group, and the last two stay
        // behind.
        Assert.Equal(souls.Take(3), em.GetBuffer<SoulBufferElement>(orphans).Select(e => e.Soul));
        Assert.Equal(souls.Skip(3), em.GetBuffer<SoulBufferElement>(group).Select(e => e.Soul));
        server.Update();
        // A second update still gives exactly two groups, so the request created one group and was
        // not handled again.
        Assert.Equal(2, em.CreateEntityQuery(typeof(SoulGroupTag)).CalculateEntityCount());

        var error = Console.Error;
        var log = new StringWriter();
        // Console error output is redirected to capture the log line, and `finally` restores it
        // even if the update throws.
        Console.SetError(log);
        try
        {
            Request(em, new OrphanSoulsRequestRPC { GroupID = 7, Amount = 0 });
            server.Update();
        }
        finally { Console.SetError(error); }
        Assert.Contains("Server received orphan request for 0 souls", log.ToString());
        // A request for 0 souls is logged and the request entity is removed anyway, while the
        // group keeps its two souls.
        Assert.True(em.CreateEntityQuery(typeof(OrphanSoulsRequestRPC)).IsEmpty);
        Assert.Equal(2, em.GetBuffer<SoulBufferElement>(group).Length);
    }

    [Fact]
    public void SoulsFollowTheirGroupApartAndGroupsFollowTheirPlayerFromBeyond9Units()
    {
        using var server = ClientServerBootstrap.CreateServerWorld("server");
        var em = server.EntityManager;
        var player = em.CreateEntity();
        em.AddComponentData(player, Transform(float3.zero));
        // The far group starts about 20.1 units from the player (√(20² + 2²)), beyond 9, so it
        // must move. The near group starts about 3.6 units away (√(3² + 2²)), so it must stay put.
        var far = Group(em, player, new float3(20, 2, 0));
        var near = Group(em, player, new float3(3, 2, 0));
        var a = Soul(em, near, new float3(3, 2, 5));
        var b = Soul(em, near, new float3(3, 2, -5));

        for (int i = 0; i < 120; i++)
            server.Update();

        float3 Position(Entity e) => em.GetComponentData<LocalTransform>(e).Position;
        // After 120 updates the far group has moved closer but stops outside 9 units on x.
        Assert.InRange(Position(far).x, 9.01f, 19.5f);
        Assert.Equal(new float3(3, 2, 0), Position(near));
        Assert.True(math.distance(Position(a), Position(near)) < 1f);
        // Both souls start 5 units either side of their group. They must close to within 1 unit of
        // it while staying more than 0.5 apart.
        Assert.True(math.distance(Position(a), Position(b)) > 0.5f);
    }

    [Fact]
    public void SoulTakesItsOwnersColourOrPurpleOncePerGroupChange()
    {
        using var client = ClientServerBootstrap.CreateClientWorld("client");
        var em = client.EntityManager;
        var player = em.CreateEntity();
        em.AddComponentData(player, new PlayerData { MyColour = new Color(1f, 1f, 0f, 1f) });
        var orphans = Group(em, Entity.Null, float3.zero);
        var soul = Soul(em, Group(em, player, float3.zero), float3.zero);
        // The group-change time and the `SoulColorChanged` tag together let the first update pick
        // up this soul.
        em.AddComponentData(soul, new SoulGroupWasChanged { WasChangedAt = 0.001 });
        em.AddComponent<SoulColorChanged>(soul);
        var vfx = new GameObject("Soul").AddComponent<VisualEffect>();
        em.AddComponentObject(soul, vfx);
        try
        {
            client.Update();
            Assert.Equal(new Vector4(1f, 1f, 0f, 1f), vfx.GetVector4("SoulColor"));
            vfx.SetVector4("SoulColor", default);
            client.Update();
            // After the colour is cleared, a second update leaves it cleared, so the colour is
            // applied once per change and not every frame.
            Assert.Equal(default, vfx.GetVector4("SoulColor"));

            em.SetComponentData(soul, new SoulGroupMember { MyGroup = orphans });
            em.SetComponentData(soul, new SoulGroupWasChanged { WasChangedAt = client.Time.ElapsedTime });
            client.Update();
            // Once the soul moves to the group with no target and its change time is updated, it
            // takes the fixed purple (0.32, 0.2, 0.7, 1).
            Assert.Equal(new Vector4(0.32f, 0.2f, 0.7f, 1f), vfx.GetVector4("SoulColor"));
        }
        finally { UnityEngine.Object.Destroy(vfx.gameObject); }
    }

    [Fact]
    public void PlayerInTheDepositZoneScoresItsSoulsButKeepsThoseGainedAfterLeaving()
    {
        using var screen = new MatchScreen();
        using var worlds = new TestWorlds();
        // A `PlayerDataFromLobby` entity on the client, plus three connected frames, gives the
        // server the player entity queried next.
        worlds.Client.EntityManager.AddComponentData(worlds.Client.EntityManager.CreateEntity(), new PlayerDataFromLobby());
        worlds.Update(3);

        var em = worlds.Server.EntityManager;
        var player = TestWorlds.Single<PlayerData>(worlds.Server);
        var group = em.GetComponentData<PlayerSoulGroup>(player).MySoulGroup;
        var soulPrefab = em.CreateEntityQuery(typeof(Soul), typeof(Prefab)).GetSingletonEntity();
        // New souls come from the soul prefab and are linked both ways, the same way the `Soul`
        // helper links them.
        Entity[] GainSouls(int count) => Enumerable.Range(0, count).Select(_ =>
        {
            var soul = em.Instantiate(soulPrefab);
            em.SetComponentData(soul, new SoulGroupMember { MyGroup = group });
            em.GetBuffer<SoulBufferElement>(group).Add(new SoulBufferElement { Soul = soul });
            return soul;
        }).ToArray();
        var deposited = GainSouls(4);

        em.SetComponentData(player, Transform(float3.zero));
        // Two frames with the player at the origin must destroy all four souls, announce the score
        // and record 4 for score index 0.
        worlds.Update(2);
        Assert.DoesNotContain(deposited, em.Exists);
        Assert.Equal("Player 1 scored 4 souls!", screen.Announcement.text);
        Assert.Equal(4, UIManager.Instance.GetScores()[0]);

        // At this position the player is outside the deposit zone, so the souls gained there must
        // survive and the score must stay 4.
        em.SetComponentData(player, Transform(new float3(-37.75f, 0f, -29.5f)));
        var kept = GainSouls(2);
        worlds.Update(3);
        Assert.All(kept, soul => Assert.True(em.Exists(soul)));
        Assert.Equal(2, em.GetBuffer<SoulBufferElement>(group).Length);
        Assert.Equal(4, UIManager.Instance.GetScores()[0]);
    }

    private static LocalTransform Transform(float3 position) => new LocalTransform { Position = position, Scale = 1f, Rotation = quaternion.identity };

    private static Entity Group(EntityManager em, Entity target, float3 position)
    {
        // Each group gets its tag and an empty soul buffer, which `Soul` fills.
        var group = em.CreateEntity(typeof(SoulGroupTag), typeof(SoulBufferElement));
        em.AddComponentData(group, new SoulGroupTarget { MyTarget = target });
        em.AddComponentData(group, Transform(position));
        return group;
    }

    private static Entity Soul(EntityManager em, Entity group, float3 position)
    {
        // Souls start with a default `SoulGroupWasChanged`.
        var soul = em.CreateEntity(typeof(Soul), typeof(SoulGroupWasChanged));
        em.AddComponentData(soul, new SoulGroupMember { MyGroup = group });
        em.AddComponentData(soul, Transform(position));
        em.GetBuffer<SoulBufferElement>(group).Add(new SoulBufferElement { Soul = soul });
        return soul;
    }

    /// <summary>An RPC as it arrives on the server.</summary>
    private static void Request(EntityManager em, OrphanSoulsRequestRPC rpc)
    {
        // The request component is left at its default value, so no source connection is set.
        var request = em.CreateEntity(typeof(ReceiveRpcCommandRequest));
        em.AddComponentData(request, rpc);
    }
}
