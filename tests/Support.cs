using System;
using System.IO;
using System.Linq;
using I2.Loc;
using QuadaNex;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class App
{
    public static string NewPrefs()
    {
        return Path.Combine(Path.GetTempPath(), "runes-" + Guid.NewGuid() + ".json");
    }

    /// <summary>A start of the main scene in English, one second in.</summary>
    public static void StartMain(string prefs)
    {
        LocalizationManager.CurrentLanguage = "English";
        Scenes.StartMain(prefs);
        Engine.Wait(1);
    }

    /// <summary>Frames until the condition holds, ten seconds at most (a web request takes real time).</summary>
    public static void WaitFor(Func<bool> condition)
    {
        for (var i = 0; i < 600 && !condition(); i++)
        {
            Engine.Step();
        }
    }

    public static void Tap(string name)
    {
        Assert.True(Scenes.Tap(name), "no active " + name);
    }

    public static void Back()
    {
        Engine.Press(KeyCode.Escape);
        Engine.Step();
    }

    public static string Text(string name)
    {
        return Scenes.Find(name).GetComponent<UILabel>().text;
    }

    public static string Sprite(string name)
    {
        return Scenes.Find(name).GetComponent<UISprite>().spriteName;
    }

    public static EGameState State
    {
        get { return GameController.Instance.GameState; }
    }

    public static string Term(string key)
    {
        return LocalizationManager.GetTranslation(key);
    }

    public static bool Logged(string text)
    {
        return Engine.Log.Any(line => line.Contains(text));
    }

    /// <summary>
    /// Caption, sprite "oo_" and reading of one result block belong to one rune n, oo being 2n or
    /// 2n-1; gives n.
    /// </summary>
    public static int AssertOneRune(string caption, string sprite, string reading)
    {
        var oriented = int.Parse(Sprite(sprite).TrimEnd('_'));
        var rune = (oriented + 1) / 2;
        Assert.Equal(Term("RUNE_CAPTION_" + rune.ToString("00")), Text(caption));
        Assert.Equal(Term("RUNE_DIVINATION_" + oriented.ToString("00")), Text(reading));
        Assert.NotNull(Text(caption));
        Assert.NotNull(Text(reading));
        return rune;
    }
}
