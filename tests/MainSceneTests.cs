/*
 * Runs the main scene through App.StartMain with a preferences file and drives it with taps, Back
 * presses and waits, checking the game state, shown sprites and texts, log lines and what the file
 * stores. Values go through SavingData and EncryptedPlayerPrefs, which keep them in the file as
 * strings. Several tests start twice on one file to check what a start keeps. Draw picks runes on
 * the table and checks each shown result.
 */
using System.IO;
using System.Linq;
using I2.Loc;
using QuadaNex;
using UnityEngine;
using Xunit;

public class MainSceneTests
{
    [Fact]
    public void FirstStartSavesDefaultsEncryptedAndASecondStartKeepsThem()
    {
        var prefs = App.NewPrefs();
        App.StartMain(prefs);
        Assert.Equal(EGameState.Menu, App.State);
        Assert.True(GameController._gameIsRun);
        Assert.True(GameController._hapticIsEnabled);
        // A first start stores CounterSteps 4321 and five other keys, each as a JSON string, and
        // the number itself never appears in the file.
        Assert.Equal(4321, EncryptedPlayerPrefs.GetInt("CounterSteps"));
        var file = File.ReadAllText(prefs);
        foreach (var key in new[] { "GameVersion", "FirstRun", "SoundEnable", "MusicEnable", "HapticEnable", "CounterSteps" })
        {
            Assert.Contains("\"" + key + "\":\"", file);
        }
        Assert.DoesNotContain("4321", file);

        SavingData.SetData("CounterSteps", 7);
        // A GameVersion of 0 is rewritten to 1 by the next start, while the counter keeps the 7
        // set here.
        SavingData.SetData("GameVersion", 0);
        App.StartMain(prefs);
        Assert.Equal(7, SavingData.GetIntData("CounterSteps", 0));
        Assert.Equal(1, EncryptedPlayerPrefs.GetInt("GameVersion"));
    }

    [Fact]
    public void AValueChangedOutsideTheEncryptedLayerReadsAsTheDefault()
    {
        App.StartMain(App.NewPrefs());
        // Each value is changed through plain PlayerPrefs: a character appended, another key's
        // stored string copied in, or a plain number written; every such value reads as the
        // caller's default, so a stored string is not valid under another key, while the untouched
        // SoundEnable still reads 1.
        PlayerPrefs.SetString("Language", PlayerPrefs.GetString("Language") + "x");
        PlayerPrefs.SetString("FirstRun", PlayerPrefs.GetString("SoundEnable"));
        PlayerPrefs.SetInt("MusicEnable", 1);
        Assert.Equal("none", SavingData.GetStringData("Language", "none"));
        Assert.Equal(-1, SavingData.GetIntData("FirstRun", -1));
        Assert.Equal(-1, SavingData.GetIntData("MusicEnable", -1));
        Assert.Equal(1, SavingData.GetIntData("SoundEnable", -1));
    }

    [Fact]
    public void QuickRuneShowsOneRuneAndClosesToTheMenu()
    {
        App.StartMain(App.NewPrefs());
        for (var i = 0; i < 20; i++)
        {
            App.Tap("FastRune");
            Assert.Equal(EGameState.FastRune, App.State);
            App.AssertOneRune("FastRunePanel/Scroll/Caption", "FastRunePanel/Scroll/Rune", "FastRunePanel/Scroll/Reading");
            App.Tap("CloseFastRune");
            Assert.Equal(EGameState.Menu, App.State);
        }
    }

    /// <summary>
    /// Each tap gets 1.2 s before the next and one more wait follows the last; AssertOneRune then
    /// checks caption, picture and reading n for every pick and gives back an int per rune, which
    /// the tests compare for repeats.
    /// </summary>
    private static int[] Draw(params string[] runes)
    {
        foreach (var rune in runes)
        {
            App.Tap(rune);
            Engine.Wait(1.2f);
        }
        Engine.Wait(1.2f);
        return Enumerable.Range(1, runes.Length).Select(n => App.AssertOneRune("Caption" + n, "Rune" + n, "Reading" + n)).ToArray();
    }

    [Fact]
    public void TwoRuneDrawShowsTwoDifferentRunesAndRepeats()
    {
        App.StartMain(App.NewPrefs());
        App.Tap("TwoRunes");
        Engine.Wait(2);
        Assert.Equal(App.Term("LBL_SELECTRUNE_FIRST"), App.Text("Hint"));
        Assert.Equal(App.Term("LBL_RESULT_RUNE_ONE"), App.Text("Chapter1"));
        Assert.Null(Scenes.Find("Caption3"));
        var runes = Draw("Rune_03", "Rune_11");
        // The two results must differ, and the draw then ends in ManyRunesResult.
        Assert.NotEqual(runes[0], runes[1]);
        Assert.Equal(EGameState.ManyRunesResult, App.State);

        // Closing the result returns to the table, and Repeat resets the hint to the first pick.
        App.Tap("CloseResult");
        Assert.Equal(EGameState.ManyRunes, App.State);
        App.Tap("Repeat");
        Engine.Wait(2);
        Assert.Equal(App.Term("LBL_SELECTRUNE_FIRST"), App.Text("Hint"));
        Draw("Rune_05", "Rune_06");
        Assert.Equal(EGameState.ManyRunesResult, App.State);
    }

    [Fact]
    public void ThreeRuneDrawsNeverRepeatARuneAndIgnoreTapsDuringThePause()
    {
        App.StartMain(App.NewPrefs());
        App.Tap("ThreeRunes");
        Engine.Wait(2);
        Assert.Equal(App.Term("LBL_RESULT_RUNE_FIRST"), App.Text("Chapter1"));
        App.Tap("Rune_01");
        // Rune_02 tapped straight after Rune_01, inside the pause, keeps its back sprite and its
        // shadow stays clear.
        var back = App.Sprite("Rune_02");
        App.Tap("Rune_02");
        Assert.Equal(back, App.Sprite("Rune_02"));
        Assert.Equal(0f, Scenes.Find("Shadow2").GetComponent<UISprite>().alpha);
        Engine.Wait(1.2f);
        // After the 1.2 s pause the hint asks for the second rune; tapping the already picked
        // Rune_01 again changes nothing.
        Assert.Equal(App.Term("LBL_SELECTRUNE_SECOND"), App.Text("Hint"));
        App.Tap("Rune_01");
        Assert.Equal(0f, Scenes.Find("Shadow2").GetComponent<UISprite>().alpha);
        Engine.Wait(0.1f);
        Draw("Rune_02", "Rune_03");
        Assert.Equal(App.Term("LBL_SELECTRUNE_THIRD"), App.Text("Hint"));
        for (var i = 0; i < 12; i++)
        {
            App.Tap("CloseResult");
            App.Tap("Repeat");
            Engine.Wait(1.3f);
            Assert.Equal(3, Draw("Rune_07", "Rune_08", "Rune_09").Distinct().Count());
        }
    }

    [Fact]
    public void DescriptionsListTheRunesAndOpenOneAtATime()
    {
        App.StartMain(App.NewPrefs());
        App.Tap("Descriptions");
        Assert.Equal(EGameState.Description, App.State);
        Assert.Equal(25, Engine.Objects.Count(go => go.name.StartsWith("Description_")));
        Assert.Equal("14", App.Sprite("Description_07"));
        Assert.Equal(App.Term("RUNE_CAPTION_07"), App.Text("Description_07/Caption"));

        App.Tap("Description_07");
        Assert.Equal(EGameState.DescriptionRune, App.State);
        Assert.Equal("14_", App.Sprite("FastRunePanel/Scroll/Rune"));
        App.AssertOneRune("FastRunePanel/Scroll/Caption", "FastRunePanel/Scroll/Rune", "FastRunePanel/Scroll/Reading");
        // While one rune is open, tapping another entry keeps the open one.
        App.Tap("Description_08");
        Assert.Equal("14_", App.Sprite("FastRunePanel/Scroll/Rune"));

        // Back closes the rune and returns to the list, where 08 opens with its own sprite.
        App.Back();
        Assert.Equal(EGameState.Description, App.State);
        App.Tap("Description_08");
        Assert.Equal("16_", App.Sprite("FastRunePanel/Scroll/Rune"));
        App.Tap("CloseFastRune");
        Assert.Equal(EGameState.Description, App.State);
        // Opening the list again still gives 25 entries, not a second set.
        App.Tap("Descriptions");
        Assert.Equal(25, Engine.Objects.Count(go => go.name.StartsWith("Description_")));
    }

    [Fact]
    public void HowtoOpensAndCloses()
    {
        App.StartMain(App.NewPrefs());
        App.Tap("Howto");
        Engine.Wait(1);
        Assert.Equal(EGameState.Howto, App.State);
        // The panel sits at y 0 when open and at -2000 when closed, each after a 1 s wait.
        Assert.Equal(0, Scenes.Find("HowtoPanel").transform.localPosition.y);
        App.Tap("CloseHowto");
        Engine.Wait(1);
        Assert.Equal(EGameState.Menu, App.State);
        Assert.Equal(-2000, Scenes.Find("HowtoPanel").transform.localPosition.y);
    }

    [Fact]
    public void LanguageSwitchIsSavedAndRestoredAtTheNextStart()
    {
        var prefs = App.NewPrefs();
        App.StartMain(prefs);
        Assert.Equal("language_en", App.Sprite("Flag"));
        App.Tap("Language");
        // The choice is saved: the next start on the same file comes up in Russian, with Russian
        // hint and chapter texts.
        App.Tap("Russian");
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        Assert.Equal("language_ru", App.Sprite("Flag"));

        App.StartMain(prefs);
        Assert.Equal("Russian", LocalizationManager.CurrentLanguage);
        Assert.Equal("language_ru", App.Sprite("Flag"));
        App.Tap("TwoRunes");
        Assert.Equal("Выберите первую руну", App.Text("Hint"));
        Assert.Equal("Вопрос", App.Text("Chapter1"));
    }

    [Fact]
    public void BackKeyStepsBackByScreenAndQuitsFromTheMenu()
    {
        App.StartMain(App.NewPrefs());
        // Back from each screen opened straight from the menu returns to the menu.
        foreach (var (button, expected) in new[] { ("FastRune", EGameState.Menu), ("TwoRunes", EGameState.Menu), ("Howto", EGameState.Menu), ("Descriptions", EGameState.Menu) })
        {
            App.Tap(button);
            App.Back();
            Assert.Equal(expected, App.State);
        }
        App.Tap("TwoRunes");
        Engine.Wait(2);
        Draw("Rune_01", "Rune_02");
        // After a draw, Back goes to the table, then to the menu, and only a third Back asks to
        // quit.
        App.Back();
        Assert.Equal(EGameState.ManyRunes, App.State);
        App.Back();
        Assert.Equal(EGameState.Menu, App.State);
        Assert.False(Engine.QuitRequested);
        App.Back();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void BannerShowsOnceTheAdStandInHasLoadedIt()
    {
        App.StartMain(App.NewPrefs());
        // The log is cleared first, so the banner line must come from the tap.
        Engine.Log.Clear();
        App.Tap("FastRune");
        Assert.True(App.Logged("Banner shown"));
    }

    [Fact]
    public void TweenGroupsMoveTheirPanelsAndPlayTheirSound()
    {
        App.StartMain(App.NewPrefs());
        Assert.True(App.Logged("AudioSource.PlayOneShot: whoosh"));
        Assert.Equal(0, Scenes.Find("MenuPanel").transform.localPosition.y);
        App.Tap("FastRune");
        // 0.2 s into the 0.5 s move the panel is part way up, between -1500 and -500.
        Engine.Wait(0.2f);
        var halfway = Scenes.Find("FastRunePanel").transform.localPosition.y;
        Assert.InRange(halfway, -1500, -500);
        Engine.Wait(0.3f);
        Assert.Equal(0, Scenes.Find("FastRunePanel").transform.localPosition.y);
        App.Tap("CloseFastRune");
        Engine.Wait(0.5f);
        Assert.Equal(-2000, Scenes.Find("FastRunePanel").transform.localPosition.y);
    }

    [Fact]
    public void ButtonsPulseOnlyWhenHapticIsOnAndTheButtonIsEnabled()
    {
        var prefs = App.NewPrefs();
        App.StartMain(prefs);
        App.Tap("FastRune");
        Assert.True(App.Logged("Handheld.Vibrate"));
        Scenes.Find("CloseFastRune").GetComponent<UIButton>().enabled = false;
        Engine.Log.Clear();
        App.Tap("CloseFastRune");
        Assert.False(App.Logged("Handheld.Vibrate"));

        // With HapticEnable saved as 0, the next start on the same file gives no vibration.
        SavingData.SetData("HapticEnable", 0);
        App.StartMain(prefs);
        App.Tap("FastRune");
        Assert.False(App.Logged("Handheld.Vibrate"));
    }
}
