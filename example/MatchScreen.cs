using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;

/// <summary>
/// The match UI as the scene holds it: a UIManager with its score, announcement and end-screen
/// texts, its serialized fields set by reflection as the engine's loader does.
/// </summary>
public sealed class MatchScreen : IDisposable
{
    public readonly GameObject Canvas = new GameObject("Canvas");
    public readonly GameObject EndScreen = new GameObject("End Screen");
    public readonly TextMeshProUGUI[] Scores;
    public readonly TextMeshProUGUI Announcement;
    public readonly TextMeshProUGUI EndScores;

    public MatchScreen()
    {
        Scores = Enumerable.Range(0, 4).Select(_ => Canvas.AddComponent<TextMeshProUGUI>()).ToArray();
        Announcement = Canvas.AddComponent<TextMeshProUGUI>();
        EndScores = EndScreen.AddComponent<TextMeshProUGUI>();
        EndScreen.SetActive(false);
        var ui = Canvas.AddComponent<UIManager>();
        SetField(ui, "_scoreTexts", Scores);
        SetField(ui, "_announcementText", Announcement);
        SetField(ui, "_endScreen", EndScreen);
        SetField(ui, "_endScoresText", EndScores);
    }

    public static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    public void Dispose()
    {
        UnityEngine.Object.Destroy(Canvas);
        UnityEngine.Object.Destroy(EndScreen);
    }
}
