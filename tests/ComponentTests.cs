/*
 * Each test builds one component on a new object with fields set from name and value pairs, then
 * steps or waits engine time and checks what it changed: activity, colours, a drawn label,
 * positions or pool state. The encrypted-value test needs no engine.
 */
using System;
using QuadaNex;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    private static T Build<T>(params object[] fields) where T : Component, new()
    {
        return Build<T>(go => { }, fields);
    }

    /// <summary>A new start with one object: prepare adds what the component needs at its Awake.</summary>
    private static T Build<T>(Action<GameObject> prepare, params object[] fields) where T : Component, new()
    {
        Engine.Reset(App.NewPrefs());
        T component = null;
        Engine.Build(() =>
        {
            var go = Scenes.Node("Object");
            prepare(go);
            component = Scenes.Add<T>(go, fields);
        });
        return component;
    }

    private static readonly Color Red = new Color(1, 0, 0);
    private static readonly Color Blue = new Color(0, 0, 1);

    [Fact]
    public void BlinkTogglesItsObjectOnItsTimerUntilStopped()
    {
        var blink = Build<Blink>("runOnStart", true, "_delay", 0.1f);
        var go = blink.gameObject;
        Engine.Step();
        // One step switches the object off; 0.1 s later, its delay, it is back on.
        Assert.False(go.activeSelf);
        Engine.Wait(0.1f);
        Assert.True(go.activeSelf);
        blink.StopBlink();
        Engine.Wait(0.5f);
        Assert.True(go.activeSelf);
        Assert.False(blink.IsInvoking());
    }

    [Fact]
    public void ColorizeObjectCyclesSharedOrOwnColoursAndResumesAfterReactivation()
    {
        // An empty own list, with a ColorManager added beside it, makes the component use the
        // manager's colours, Red then Blue every 0.2 s.
        var colorize = Build<ColorizeObjectNGUI>("_flicker", new Color[0], "_delay", 0.2f);
        var widget = colorize.gameObject.AddComponent<UISprite>();
        colorize.gameObject.AddComponent<ColorManager>()._flicker = new[] { Red, Blue };
        colorize.StartColorCoroutine();
        Assert.Equal(Red, widget.color);
        Engine.Wait(0.2f);
        Assert.Equal(Blue, widget.color);
        // Switching the object off and on restarts the cycle at its first colour.
        colorize.gameObject.SetActive(false);
        colorize.gameObject.SetActive(true);
        Assert.Equal(Red, widget.color);
        colorize.StopColorCoroutine();
        Engine.Wait(0.5f);
        Assert.Equal(Color.white, widget.color);

        // With its own colours set, those are used in place of the manager's, so the cycle begins
        // with Blue.
        colorize._flicker = new[] { Blue, Red };
        colorize.StartColorCoroutine();
        Assert.Equal(Blue, widget.color);
    }

    [Fact]
    public void FlickerColorCyclesTheMaterialUntilStopped()
    {
        var flicker = Build<FlickerColor>(go => go.AddComponent<Renderer>(), "_runOnStart", true, "_colors", new[] { Red, Blue });
        var renderer = flicker.GetComponent<Renderer>();
        Assert.Equal(Red, renderer.material.color);
        Engine.Wait(0.2f);
        Assert.Equal(Blue, renderer.material.color);
        flicker.FlickerStop();
        Engine.Wait(0.5f);
        Assert.Equal(Blue, renderer.material.color);
    }

    [Fact]
    public void ColorizeSpriteTweensTheMaterialToItsNextColour()
    {
        var colorize = Build<ColorizeSprite>(go =>
        {
            go.AddComponent<Renderer>();
            go.AddComponent<TweenColor>().enabled = false;
        }, "_colors", new[] { Red, Blue }, "_duration", 1f, "_delay", 0.5f);
        var renderer = colorize.GetComponent<Renderer>();
        Engine.Wait(0.5f);
        Assert.Equal(Color.white, renderer.material.color);
        Engine.Wait(1.1f);
        Assert.Equal(Blue, renderer.material.color);
        colorize.StartColorize();
        colorize.StopColorize();
        Assert.False(colorize.GetComponent<TweenColor>().enabled);
    }

    [Fact]
    public void FpsDisplayDrawsTheSmoothedFrameTime()
    {
        Build<FPSDisplay>();
        Engine.Wait(5);
        // Time.deltaTime is fixed at 1/60 s, so after 5 s the smoothed frame time is 1000/60 ≈
        // 16.7 ms at 60 fps, and only that one label is drawn.
        Assert.Equal("16.7 ms (60 fps)", Assert.Single(GUI.Labels));
    }

    [Fact]
    public void ResolutionCorrectorMovesElementsOnlyOnScreensBelowTheRatio()
    {
        // At 1080 by 1920 the element moves to its y of 6; at 1080 by 2400 it stays at 0.
        foreach (var (height, moved) in new[] { (1920, true), (2400, false) })
        {
            Screen.height = height;
            var element = new GUIResolutionCorrector.GUIElement { _position = new Vector3(5, 6, 0) };
            var corrector = Build<GUIResolutionCorrector>("_guiElements", new[] { element });
            element._element = corrector.transform;
            Engine.Step();
            Assert.Equal(moved ? 6 : 0, corrector.transform.localPosition.y);
        }
        // Screen.height is static, so it is set back for later tests.
        Screen.height = 1920;
    }

    [Fact]
    public void PooledScoreShowsItsValueAndDespawnFreesItsElement()
    {
        Engine.Reset(App.NewPrefs());
        PoolCollection collection = null;
        Engine.Build(() =>
        {
            // The prefab sits under a Prefabs node built with false as its third argument and
            // holds a label child whose alpha and position tweens start disabled.
            var prefab = Scenes.Node("Score", Scenes.Node("Prefabs", null, false).transform);
            Scenes.Add<VisualizeScore>(prefab, "_poolName", "scores");
            var label = Scenes.Node("Label", prefab.transform);
            label.AddComponent<UILabel>();
            label.AddComponent<TweenAlpha>().enabled = false;
            label.AddComponent<TweenPosition>().enabled = false;
            collection = Scenes.Add<PoolCollection>(Scenes.Node("Pools"), "_poolElements",
                new[] { new Element { _name = "scores", _prefab = prefab.transform, _count = 2 } });
        });
        var pool = PoolCollection.GetPool("scores");
        Assert.Null(PoolCollection.GetPool("other"));
        Assert.Equal(2, collection.transform.childCount);
        var score = collection.transform.GetChild(1).GetComponent<VisualizeScore>();
        score.Show(Red, 5);
        // A zero score leaves the label as the first call set it, "+5" in Red.
        score.Show(Blue, 0);
        var text = score.transform.GetChild(0).GetComponent<UILabel>();
        Assert.Equal("+5", text.text);
        Assert.Equal(Red, text.color);

        pool._elements[1].IsBusy = true;
        // Despawn frees the busy element and parks it at x -100 while keeping it active;
        // FreeElement with true switches the other copy off.
        score.Despawn();
        Assert.False(pool._elements[1].IsBusy);
        Assert.Equal(-100, score.transform.localPosition.x);
        Assert.True(score.gameObject.activeSelf);
        pool.FreeElement(collection.transform.GetChild(0), true);
        Assert.False(collection.transform.GetChild(0).gameObject.activeSelf);
    }

    [Fact]
    public void EncryptedVariablesGiveBackTheirValues()
    {
        // 5 + 7 - 2 = 10 and 1.5 + 2 = 3.5; after Dispose the float reads 0.
        var sum = new EncryptedVariables.SafeInt(5) + new EncryptedVariables.SafeInt(7) - new EncryptedVariables.SafeInt(2);
        Assert.Equal(10, sum.GetValue());
        var total = new EncryptedVariables.SafeFloat(1.5f) + new EncryptedVariables.SafeFloat(2f);
        Assert.Equal("3.5", total.ToString());
        total.Dispose();
        Assert.Equal(0f, total.GetValue());
    }
}
