/*
 * Drives the classic scenes end to end: each test starts them with Scenes.StartClassic from a
 * preferences file and a service address, then taps, presses Back and waits engine time, checking
 * found objects, sprites, texts, saved preferences and log lines. StartMenu is the usual entry,
 * and tests of the other-games panel start SheetService on a port first. Starting twice on one
 * preferences file checks what a start keeps from the one before.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

public class ClassicSceneTests
{
    /// <summary>
    /// Port 0 lets the system pick a free loopback port; the listener is stopped at once, so
    /// nothing listens on the returned port until a test starts a service there.
    /// </summary>
    private static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static string Url(int port)
    {
        return "http://127.0.0.1:" + port + "/";
    }

    private static Menu StartMenu(string prefs, string url = null)
    {
        // With no address given, the service address gets a port from FreePort, so any request to
        // the other-games service finds nothing listening.
        Scenes.StartClassic(prefs, url ?? Url(FreePort()));
        Engine.Wait(1.5f);
        return Scenes.Find("Menu").GetComponent<Menu>();
    }

    [Fact]
    public void MenuShowsHelpOnceDefaultsTheLanguageAndGivesAQuickDivination()
    {
        var prefs = App.NewPrefs();
        // Ukrainian is set only for this start and set back to English right after, because the
        // static value would otherwise carry into later tests.
        Application.systemLanguage = SystemLanguage.Ukrainian;
        var menu = StartMenu(prefs);
        Application.systemLanguage = SystemLanguage.English;
        Assert.Equal(0, Scenes.Find("HelpPanel").transform.localPosition.y);
        Assert.Equal("language_ru", App.Sprite("Language"));
        Assert.Equal("Russian", Localization.language);

        App.Tap("FastDivination");
        // Rune sprites carry a trailing underscore after the description key, so "07_" gives the
        // key "07".
        var key = App.Sprite("FastPanel/Scroll/Rune").TrimEnd('_');
        Assert.Equal(menu.allText.runesDescription[key], App.Text("FastPanel/Scroll/Reading"));
        Assert.Matches("[а-я]", App.Text("FastPanel/Scroll/Reading"));
        App.Tap("CloseFastDivination");
        Assert.Equal(0, menu.runFastDivination);

        App.Tap("Language_en");
        Assert.Equal("English", PlayerPrefs.GetString("Language"));
        // SwitchLanguage is hooked onto the language button here, so the tap below switches the
        // language.
        EventDelegate.Add(menu.languageButton.onClick, menu.SwitchLanguage);
        App.Tap("Language");
        Assert.Equal("language_en", App.Sprite("Language"));
        Assert.Equal("English", Localization.language);
        Assert.DoesNotMatch("[а-я]", menu.allText.runesDescription["07"]);

        StartMenu(prefs);
        // A second start with the same preferences leaves the help panel down at -2000 instead of
        // showing it.
        Assert.Equal(-2000, Scenes.Find("HelpPanel").transform.localPosition.y);
        Assert.Equal("language_en", App.Sprite("Language"));
        // Two Back presses from the menu and a wait end in a quit request.
        App.Back();
        App.Back();
        Engine.Wait(1.2f);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void MenuButtonsOpenTheDrawAndTheDescriptionScenes()
    {
        StartMenu(App.NewPrefs());
        App.Tap("2_ThreeRunes");
        Engine.Wait(1.2f);
        var runes = Scenes.Find("Table").GetComponent<Runes>();
        Assert.Equal(2, runes.typeDivination);
        Assert.Equal(3, runes.selectedRunes.Length);

        StartMenu(App.NewPrefs());
        App.Tap("Description");
        Engine.Wait(1.2f);
        Assert.Null(Scenes.Find("Menu"));
        Assert.NotNull(Scenes.Find("Sound"));
    }

    [Fact]
    public void RuneTableReadsTheTwoPickedRunesThenRestartsAndGoesBack()
    {
        StartMenu(App.NewPrefs());
        App.Tap("1_TwoRunes");
        Engine.Wait(2.5f);
        var runes = Scenes.Find("Table").GetComponent<Runes>();
        Assert.Equal(25, runes.runesParent.childCount);
        // Children's names have a three-character prefix before the rune key; all 25 keys differ,
        // and the first three children are the runes tapped below.
        var picks = Enumerable.Range(0, 3).Select(i => runes.runesParent.GetChild(i).name).ToArray();
        Assert.Equal(25, Enumerable.Range(0, 25).Select(i => runes.runesParent.GetChild(i).name.Substring(3)).Distinct().Count());

        App.Tap(picks[0]);
        Engine.Wait(1.5f);
        Assert.Null(Scenes.Find("Result_0"));
        App.Tap(picks[1]);
        Engine.Wait(1.5f);
        // A third tap in a two-rune draw adds nothing: the pick index stays 2 and no Result_2
        // appears.
        App.Tap(picks[2]);
        Assert.Equal(2, runes.curentSelectRune);
        for (var i = 0; i < 2; i++)
        {
            var key = picks[i].Substring(3);
            Assert.Equal(runes.allText.runesDescription[key], App.Text("Result_" + i));
            Assert.Equal(key + "_", App.Sprite("Result_" + i + "/Rune"));
        }
        Assert.Null(Scenes.Find("Result_2"));
        // Calling AfterSelectAllRunes again must not add a second Result_0.
        runes.AfterSelectAllRunes();
        Assert.Single(Engine.Objects, go => go.name == "Result_0");

        App.Tap("Restart");
        Engine.Wait(3);
        // The restart replaces the table: the old Runes reads as false and its results are gone.
        Assert.False(runes);
        Assert.Null(Scenes.Find("Result_0"));
        App.Back();
        Engine.Wait(1.2f);
        Assert.NotNull(Scenes.Find("Menu"));
    }

    [Fact]
    public void OtherGamesListsTheServiceGamesEveryFewStartsAndOpensTheirLinks()
    {
        var port = FreePort();
        using (SheetService.Start(port))
        {
            var prefs = App.NewPrefs();
            StartMenu(prefs, Url(port));
            // On the first start with new preferences the panel stays off screen at x 1000; the
            // second start on the same file shows it at 0.
            Assert.Equal(1000, Scenes.Find("OtherGames").transform.localPosition.x);
            var menu = StartMenu(prefs, Url(port));
            // Waits for both entries and for the first entry's texture, which a WWW gives only
            // after a successful, non-empty download.
            App.WaitFor(() => Scenes.Find("Content/1") != null && Scenes.Find("Content/0").GetComponent<UITexture>().mainTexture);
            Assert.Equal(0, Scenes.Find("OtherGames").transform.localPosition.x);
            Assert.Equal("Tarot Cards", App.Text("Content/0/Name"));
            Assert.Equal("Lenormand", App.Text("Content/1/Name"));
            Assert.Null(Scenes.Find("Content/2"));
            Assert.NotNull(Scenes.Find("Content/0").GetComponent<UITexture>().mainTexture);

            App.Tap("Content/1");
            Assert.True(App.Logged("Application.OpenURL: market://details?id=example.lenormand"));
            App.Tap("DontShow");
            Assert.Equal(5, PlayerPrefs.GetInt("otherGames"));
            App.Back();
            Assert.Equal(1000, Scenes.Find("OtherGames").transform.localPosition.x);
            Assert.Equal(0, menu.runFastDivination);
        }
    }

    [Fact]
    public void OtherGamesReportsAWrongPasswordAndAServiceThatDoesNotAnswer()
    {
        var port = FreePort();
        using (SheetService.Start(port))
        {
            // Two cases: the wrong password against a running service, and the right password
            // against a port with no service.
            foreach (var (password, url, error) in new[] { ("wrong", Url(port), "Incorrect Password."), (Scenes.SheetPassword, Url(FreePort()), "Connection error") })
            {
                var prefs = App.NewPrefs();
                // Each case starts from a preferences file already holding an otherGames count of
                // 3 rather than an empty one.
                File.WriteAllText(prefs, "{\"otherGames\":3}");
                Scenes.StartClassic(prefs, url);
                Scenes.Find("OtherGames").GetComponent<OtherGames>().password = password;
                App.WaitFor(() => App.Logged(error));
                Assert.True(App.Logged(error));
                Assert.Equal(0, Scenes.Find("Content").transform.childCount);
            }
        }
    }

    [Fact]
    public void MusicChangesTracksAndItsToggleHoldsAcrossScenesAndStarts()
    {
        var prefs = App.NewPrefs();
        StartMenu(prefs);
        var music = Scenes.Find("Music").GetComponent<SoundManager>();
        Assert.Equal(0.4f, music._audioSource.volume);
        var first = music._audioSource.clip;
        Engine.Wait(41);
        Assert.NotSame(first, music._audioSource.clip);

        App.Tap("Sound");
        Assert.Equal(0f, music._audioSource.volume);
        App.Tap("1_TwoRunes");
        Engine.Wait(1.2f);
        // The music object outlives the change of scene, and the new scene's Sound toggle already
        // reads off.
        Assert.True(music);
        Assert.False(Scenes.Find("Sound").GetComponent<UIToggle>().value);
        Engine.Wait(0.1f);
        App.Tap("Sound");
        Assert.Equal(0.4f, music._audioSource.volume);
        App.Back();
        Engine.Wait(1.5f);
        Assert.Single(Engine.Objects, go => go.GetComponent<SoundManager>() != null);
        App.Tap("Sound");

        // The toggle was muted just before, so this start on the same file comes up with volume 0.
        StartMenu(prefs);
        Assert.Equal(0f, Scenes.Find("Music").GetComponent<SoundManager>()._audioSource.volume);

        // A single track plays again when it ends.
        Scenes.StartClassic(App.NewPrefs(), Url(FreePort()));
        Scenes.Find("Music").GetComponent<SoundManager>()._audioClip = new[] { new AudioClip { name = "solo", length = 30 } };
        // Frames run on a background thread so that, if they never finish, the join fails after 10
        // s of real time instead of blocking the test; IsBackground lets the process exit anyway.
        var frames = new Thread(() => Engine.Wait(31)) { IsBackground = true };
        frames.Start();
        Assert.True(frames.Join(10000), "the music hangs");
        Assert.Equal(2, Engine.Log.Count(line => line == "AudioSource.Play: solo"));
    }
}
