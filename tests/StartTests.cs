/*
 * Runs a hosted match from start to finish by adding `StartGameManager` to a GameObject and
 * advancing frames through `PlayerLoop.RunFrame`. The test checks that connection 1 joins as
 * player 1 with the lobby ability and that the end screen appears only after the two-second match
 * length.
 */
using System.Linq;
using Unity.Entities;
using Unity.NetCode;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void HostedMatchJoinsPlayerOneAndEndsOnTheEndScreen()
    {
        using var screen = new MatchScreen();
        // The world list is snapshotted here so that `finally` disposes only the worlds this test
        // created.
        World[] before = World.All.ToArray();
        var host = new GameObject("Start Game Manager");
        try
        {
            var startGameManager = host.AddComponent<StartGameManager>();
            // Private fields are set by reflection before the first frame runs the manager.
            MatchScreen.SetField(startGameManager, "_playerLobbyData", new PlayerLobbyData { PlayerAbility = PlayerAbility.PoisonVial });
            MatchScreen.SetField(startGameManager, "_matchLengthSeconds", 2f);
            PlayerLoop.RunFrame();
            World client = World.DefaultGameObjectInjectionWorld;
            World server = World.All.Single(w => w.IsServer());
            Assert.True(client.IsClient());
            SceneLoader.Load(server);
            SceneLoader.Load(client);

            Frames(60);
            var em = server.EntityManager;
            Assert.Equal(1, em.CreateEntityQuery(typeof(NetworkId), typeof(NetworkStreamInGame)).GetSingleton<NetworkId>().Value);
            var player = em.CreateEntityQuery(typeof(Player), typeof(PlayerData)).GetSingleton<PlayerData>();
            Assert.Equal((1, PlayerAbility.PoisonVial), (player.PlayerNumber, player.MyAbility));
            Assert.False(screen.EndScreen.activeSelf);

            Frames(70);
            Assert.True(screen.EndScreen.activeSelf);
        }
        finally
        {
            Object.Destroy(host);
            // `ToArray` copies the list first, because disposing a world changes `World.All`
            // during the loop.
            foreach (World world in World.All.Except(before).ToArray())
                world.Dispose();
        }
    }

    private static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            PlayerLoop.RunFrame();
    }
}
