using System;
using System.Linq;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Xunit;

public class MatchTests : IDisposable
{
    private readonly TestWorlds _worlds = new TestWorlds();
    private readonly MatchScreen _screen = new MatchScreen();

    public void Dispose()
    {
        _screen.Dispose();
        _worlds.Dispose();
    }

    [Fact]
    public void AnnouncementsShowWhenDueForFiveSecondsAndComeFromTheServer()
    {
        var client = _worlds.Client.EntityManager;
        client.AddComponentData(client.CreateEntity(), new PlayAnnouncementAt { AnnouncementToPlay = "Two seconds in", TimeToPlayAt = 2 });
        Frames(119);
        Assert.Equal("", _screen.Announcement.text);
        Frames(2);
        Assert.Equal("Two seconds in", _screen.Announcement.text);
        Frames(290);
        Assert.Equal("Two seconds in", _screen.Announcement.text);
        Frames(15);
        Assert.Equal("", _screen.Announcement.text);

        Send(new PlayAnnouncementAtRPC { AnnouncementToPlay = "From the server" });
        Frames(1);
        Assert.Equal("From the server", _screen.Announcement.text);
    }

    [Fact]
    public void ParkourChallengeIsAnnounced()
    {
        Send(new StartChallengeRequestRPC { ChallengeType = ChallengeType.ParkourCourse });
        Frames(1);
        Assert.Equal("Parkour course challenge active!", _screen.Announcement.text);
    }

    [Fact]
    public void MatchEndShowsTheFinalScoresOnce()
    {
        int[] scores = { 3, 0, 5, 1 };
        for (int i = 0; i < 4; i++)
            Send(new AddPlayerScore { PlayerNumber = i + 1, ScoreToAdd = scores[i] });
        var server = _worlds.Server.EntityManager;
        server.AddComponentData(server.CreateEntity(), new EndGameTime { TimeToEndGameAt = 0.5 });

        Frames(20);
        Assert.Equal(new[] { "3", "0", "5", "1" }, _screen.Scores.Select(t => t.text));
        Assert.False(_screen.EndScreen.activeSelf);
        Frames(20);
        Assert.True(_screen.EndScreen.activeSelf);
        Assert.Equal("Player 1: 3\nPlayer 2: 0\nPlayer 3: 5\nPlayer 4: 1", _screen.EndScores.text);

        _screen.EndScreen.SetActive(false);
        Frames(20);
        Assert.False(_screen.EndScreen.activeSelf);
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame();
    }

    /// <summary>An RPC from the server to every client.</summary>
    private void Send<T>(T rpc) where T : unmanaged, IRpcCommand
    {
        var server = _worlds.Server.EntityManager;
        Entity entity = server.CreateEntity();
        server.AddComponentData(entity, rpc);
        server.AddComponent<SendRpcCommandRequest>(entity);
    }
}
