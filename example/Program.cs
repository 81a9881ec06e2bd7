// The example: plays the Unity player for the scripts, starting at scene 0. Reads one command a line:
// yes, no (the download prompt's buttons), page N (the menu's choice), track NAME STATUS, tap TAG,
// tap ui, frames N; runs a frame (or N) and prints the scripts' log and the state that changed.
// Run: dotnet Example.dll [persistentDataPath]
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public static class Program
{
    static Dictionary<GameObject, string> seen = new Dictionary<GameObject, string>();

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Application.persistentDataPath = args[0];
        }
        Scenes.Loaded += Loaded;
        Scenes.Load(0);
        Scenes.Frame();
        Print();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Console.WriteLine("> " + line);
            var frames = 1;
            try
            {
                switch (words[0])
                {
                    case "yes": Scenes.Find<Download1>().updownYes(); break;
                    case "no": Scenes.Find<Download1>().updownNo(); break;
                    case "page": PlayerPrefs.SetInt("page", int.Parse(words[1])); Scenes.Load(2); break;
                    case "track": Scenes.Track(words[1], Enum.Parse<TrackableBehaviour.Status>(words[2])); break;
                    case "tap": Scenes.Tap(words[1], words[1] == "ui"); break;
                    case "frames": frames = int.Parse(words[1]); break;
                    default: throw new ArgumentException("unknown command");
                }
                for (int i = 0; i < frames; i++)
                {
                    Scenes.Frame();
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + e.Message);
            }
            Print();
        }
    }

    static void Loaded(int scene)
    {
        Print();
        Console.WriteLine("scene " + scene + (scene == 1 ? " (the menu: choose with page N)" : ""));
        seen = Player.objects.ToDictionary(o => o, Describe);
    }

    // The log, then each object of the scene whose state changed since it was last printed.
    static void Print()
    {
        Player.log.ForEach(line => Console.WriteLine("log: " + line));
        Player.log.Clear();
        foreach (var o in seen.Keys.ToList())
        {
            var state = Describe(o);
            if (seen[o] != state)
            {
                Console.WriteLine("  " + o.name + ": " + (seen[o] = state));
            }
        }
    }

    static string Describe(GameObject o) => string.Join(", ", o.GetComponents<Component>().Select(c => c switch
    {
        Transform t => (o.activeSelf ? "shown" : "hidden") + " under " + (t.parent ? t.parent.gameObject.name : "scene")
            + $" at {t.localPosition} turned {t.localRotation.eulerAngles} scale {t.localScale}",
        Text t => $"text \"{t.text}\"",
        Slider s => "bar " + s.value,
        Animator a => "triggers [" + string.Join(" ", a.triggers) + "]",
        AudioSource a => "clip " + (a.clip ? a.clip.name : "none") + (a.isPlaying ? " playing" : ""),
        Image i => "sprite " + (i.overrideSprite ? i.overrideSprite.name : "none"),
        BoxCollider b => b.enabled ? "collider on" : "collider off",
        _ => null
    }).Where(s => s != null));
}
