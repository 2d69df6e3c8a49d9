// The start: a console host doing the engine's part. It builds the main scene, or with "classic URL" the
// older scenes, runs frames at 60 a second and reads commands from standard input, one a line:
// tap NAME, back, wait SECONDS, quit. After each it prints the label texts and sprite names that changed
// (object path: value), GameController's state when it changed, and what was logged.
using System;
using System.Collections.Generic;
using System.Linq;
using QuadaNex;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "classic")
        {
            Scenes.StartClassic("classic.prefs.json", args.Length > 1 ? args[1] : "http://127.0.0.1:8080/");
        }
        else
        {
            Scenes.StartMain("main.prefs.json");
        }
        var shown = new Dictionary<string, string>();
        var logged = 0;
        Engine.Wait(1);
        Report(shown, ref logged);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            var words = line.Trim().Split(' ', 2);
            switch (words[0])
            {
                case "tap":
                    if (!Scenes.Tap(words[1]))
                    {
                        Console.WriteLine("no active object " + words[1]);
                        continue;
                    }
                    break;
                case "back":
                    Engine.Press(KeyCode.Escape);
                    Engine.Step();
                    break;
                case "wait":
                    Engine.Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("commands: tap NAME, back, wait SECONDS, quit");
                    continue;
            }
            Report(shown, ref logged);
        }
    }

    private static void Report(Dictionary<string, string> shown, ref int logged)
    {
        var now = new Dictionary<string, string>();
        foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
        {
            var path = Scenes.PathOf(go);
            if (go.GetComponent<UILabel>() != null)
            {
                now[path] = go.GetComponent<UILabel>().text;
            }
            if (go.GetComponent<UISprite>() != null)
            {
                now[path + " "] = go.GetComponent<UISprite>().spriteName;
            }
        }
        if (GameController.Instance != null)
        {
            now["GameState"] = GameController.Instance.GameState.ToString();
        }
        foreach (var pair in now.Where(p => (shown.TryGetValue(p.Key, out var value) ? value : string.Empty) != p.Value))
        {
            Console.WriteLine(pair.Key.TrimEnd() + ": " + pair.Value);
        }
        shown.Clear();
        foreach (var pair in now)
        {
            shown[pair.Key] = pair.Value;
        }
        foreach (var message in Engine.Log.Skip(logged))
        {
            Console.WriteLine("log: " + message);
        }
        logged = Engine.Log.Count;
    }
}
