/*
 * Tests small UI scripts on GameObjects built inside each test. Private serialized fields are set
 * by reflection, and frames run through `PlayerLoop.RunFrame` so that start and late-update logic
 * executes. Every object made through `New` is tracked and destroyed in `Dispose`, which xUnit
 * calls after each test on its own instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiScriptTests : IDisposable
{
    private readonly List<GameObject> _objects = new List<GameObject>();

    [Fact]
    public void MainMenuTabsShowTheClickedTabUntilDestroyed()
    {
        // Three tabs are built, each with its own content object.
        TabElement[] tabs = Enumerable.Range(0, 3).Select(_ =>
        {
            var tab = New().AddComponent<TabElement>();
            SetField(tab, "_tabGameObject", New());
            return tab;
        }).ToArray();
        GameObject menu = New();
        SetField(menu.AddComponent<MainMenuTabs>(), "_tabs", tabs);

        // The first frame must show only the first tab.
        PlayerLoop.RunFrame();
        Assert.Equal(new[] { true, false, false }, Shown(tabs));

        tabs[2].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { false, false, true }, Shown(tabs));

        UnityEngine.Object.Destroy(menu);
        // Once the menu is destroyed, clicking a tab no longer changes which tab is shown.
        tabs[0].GetComponent<Button>().onClick.Invoke();
        Assert.Equal(new[] { false, false, true }, Shown(tabs));
    }

    [Fact]
    public void SetTextPutsTheTextOnItsLabel()
    {
        GameObject go = New();
        var label = go.AddComponent<TextMeshProUGUI>();
        var setText = go.AddComponent<SetText>();
        SetField(setText, "_text", label);

        setText.Set("Player 2 wins");

        Assert.Equal("Player 2 wins", label.text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void FaceMainCameraTurnsInLateUpdate(bool reverse)
    {
        GameObject cameraObject = New();
        // The tag lets Unity find this camera as the main camera.
        cameraObject.tag = "MainCamera";
        cameraObject.AddComponent<Camera>();
        cameraObject.transform.rotation = Quaternion.Euler(20f, 40f, 0f);
        var face = New().AddComponent<FaceMainCamera>();
        SetField(face, "_reverse", reverse);

        PlayerLoop.RunFrame();

        // Without `_reverse` the object's forward points against the camera's forward, and with it
        // the two point the same way.
        Vector3 expected = reverse ? cameraObject.transform.forward : -cameraObject.transform.forward;
        Assert.True((face.transform.forward - expected).magnitude < 1e-4f);
    }

    public void Dispose()
    {
        foreach (GameObject go in _objects)
            UnityEngine.Object.Destroy(go);
    }

    private GameObject New()
    {
        var go = new GameObject();
        _objects.Add(go);
        return go;
    }

    private static bool[] Shown(TabElement[] tabs) => tabs.Select(t => t.TabGameObject.activeSelf).ToArray();

    /// <summary>
    /// Only non-public instance fields are found, and a wrong name makes `GetField` return null, so
    /// `SetValue` throws.
    /// </summary>
    private static void SetField(object target, string name, object value) =>
        target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
