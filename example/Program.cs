using System;
using System.Linq;
using Unity.Entities;
using Unity.NetCode;
using Unity.Transforms;
using UnityEngine;

// The host's part: the engine boots the scripts, builds the scene's UI and start manager, loads
// the scene's entities into the worlds the manager makes, then runs frames. Here a short match is
// played with a little input, and what the screen shows is printed.
new GameBoostrap().Initialize("Default World");

var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
cameraObject.AddComponent<Camera>();

var screen = new MatchScreen();

StartGameManager startGameManager = new GameObject("Start Game Manager").AddComponent<StartGameManager>();
MatchScreen.SetField(startGameManager, "_playerLobbyData", new PlayerLobbyData { PlayerNumber = 1, PlayerAbility = PlayerAbility.SixShooter, PlayerName = "Host" });
MatchScreen.SetField(startGameManager, "_matchLengthSeconds", 12f);
MatchScreen.SetField(startGameManager, "_port", (ushort)7979);

// The first frame runs Start, which makes the worlds; then the scene loads into each of them.
PlayerLoop.RunFrame();
foreach (World world in World.All.ToArray())
    SceneLoader.Load(world);
Console.WriteLine("Hosting a 12 s match on port 7979");

World client = World.DefaultGameObjectInjectionWorld;
EntityQuery localPlayer = client.EntityManager.CreateEntityQuery(typeof(Player), typeof(GhostOwnerIsLocal), typeof(LocalTransform));
string[] shown = new string[5];
for (int frame = 2; frame <= 14 * 60 && !screen.EndScreen.activeSelf; frame++)
{
    // Walk forward from 1 s to 4 s, jump at 5 s, swing the scythe at 6 s.
    Input.SetAxis("Vertical", frame >= 60 && frame < 240 ? 1f : 0f);
    Input.SetButton("Jump", frame >= 300 && frame < 305);
    Input.SetMouseButton(0, frame >= 360 && frame < 365);
    PlayerLoop.RunFrame();

    for (int i = 0; i < 5; i++)
    {
        string text = i < 4 ? screen.Scores[i].text : screen.Announcement.text;
        if (text != shown[i] && text != "")
            Console.WriteLine($"[{Time.time,5:F2} s] " + (i < 4 ? $"Player {i + 1} score: {text}" : $"Announcement: {text}"));
        shown[i] = text;
    }
    if (frame % 30 == 0 && !localPlayer.IsEmpty)
        Console.WriteLine($"[{Time.time,5:F2} s] Player 1 at {(Vector3)localPlayer.GetSingleton<LocalTransform>().Position}");
}

Console.WriteLine(screen.EndScreen.activeSelf ? $"[{Time.time,5:F2} s] End screen:\n{screen.EndScores.text}" : "The match did not end");
foreach (World world in World.All.ToArray())
    world.Dispose();
