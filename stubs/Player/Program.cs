// Stand-in for the Unity player: registers the game's scenes (Scenes.cs), loads scene 0 and runs frames, taking one
// typed command a line from standard input for the keyboard, the mouse and the screen. See README.md for the commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--survey") Scenes.surveyMode = true;
            else if (args[i] == "--redcap" && i + 1 < args.Length) Scenes.redcapUrl = args[++i];
            else { Console.Error.WriteLine("usage: Player [--survey] [--redcap http://127.0.0.1:PORT/api/]"); return 2; }
        }
        Start();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            try { Execute(line, Console.Out); }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidOperationException) { Console.WriteLine("? " + e.Message); }
        }
        Console.WriteLine("Game ended.");
        return 0;
    }

    /// <summary>A fresh player: the scenes registered and scene 0 loaded.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene(0);
    }

    static KeyCode Key(string name) => Enum.TryParse(name, true, out KeyCode k) ? k : throw new ArgumentException("no key " + name);
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command; every command but wait takes a frame or two.</summary>
    public static void Execute(string line, TextWriter output)
    {
        string[] w = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        string arg = w.Length > 1 ? w[1].Trim() : "";
        string[] a = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0].ToLower())
        {
            case "wait": Engine.Run(Number(arg)); break;
            case "hold": Input.SetKey(Key(arg), true); Engine.Step(); break;
            case "release": Input.SetKey(Key(arg), false); Engine.Step(); break;
            case "press":
                KeyCode[] keys = arg.Split('+').Select(Key).ToArray();
                foreach (KeyCode k in keys) Input.SetKey(k, true);
                Engine.Step();
                foreach (KeyCode k in keys) Input.SetKey(k, false);
                Engine.Step();
                break;
            case "click":
                int button = arg == "right" ? 1 : 0;
                Input.SetMouseButton(button, true); Engine.Step();
                Input.SetMouseButton(button, false); Engine.Step();
                break;
            case "mouse": Input.MoveMouse(Number(a[0]), Number(a[1])); Engine.Step(); break;
            case "pointer": Input.SetMousePosition(new Vector3(Number(a[0]), Number(a[1]), 0)); Engine.Step(); break;
            case "button":
                Ui(() =>
                {
                    Button b = Find<Button>(arg);
                    if (!b.IsInteractable()) throw new InvalidOperationException(arg + " is not interactable");
                    EventSystem.current.currentSelectedGameObject = b.gameObject;
                    b.onClick.Invoke();
                });
                break;
            case "toggle":
                string state = a.Length > 1 && (a[^1] == "on" || a[^1] == "off") ? a[^1] : "";
                Ui(() => Find<Toggle>(arg.Substring(0, arg.Length - state.Length).Trim()).isOn = state != "off");
                break;
            case "input": Ui(() => Find<TMP_InputField>(a[0]).text = arg.Substring(a[0].Length).Trim()); break;
            case "slider": Ui(() => Find<Slider>(a[0]).value = Number(a[1])); break;
            case "dropdown": Ui(() => Find<TMP_Dropdown>(a[0]).value = int.Parse(a[1])); break;
            case "screen": output.Write(ShowScreen()); break;
            case "quit": Application.Quit(); break;
            default: throw new ArgumentException("unknown command " + w[0]);
        }
    }

    // A UI event comes in a frame's input, after the scene's scripts have started.
    static void Ui(Action act)
    {
        Engine.Step();
        act();
        Engine.Step();
    }

    /// <summary>The showing object at a path of names ("Question/Yes"), or one below it, that has a T.</summary>
    public static T Find<T>(string path)
    {
        string[] names = path.Split('/');
        foreach (T t in UnityEngine.Object.FindObjectsOfType<Component>().Select(c => c.gameObject).Distinct().Where(g => Matches(g.transform, names))
                     .Select(g => g.GetComponentInChildren<T>()).Where(t => t != null))
            return t;
        throw new ArgumentException("nothing called " + path + " is showing");
    }

    static bool Matches(Transform t, string[] names)
    {
        if (t.gameObject.name != names[^1]) return false;
        int i = names.Length - 2;
        for (Transform p = t.parent; p != null && i >= 0; p = p.parent)
            if (p.gameObject.name == names[i]) i--;
        return i < 0;
    }

    /// <summary>The texts that are showing, and where the player is.</summary>
    public static string ShowScreen()
    {
        StringWriter s = new StringWriter();
        s.WriteLine("[" + SceneManager.GetActiveScene().name + "]");
        foreach (TMP_Text t in UnityEngine.Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled && t.text != ""))
            s.WriteLine(t.gameObject.name + ": " + t.text);
        foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>().Where(t => t.enabled && t.text != ""))
            s.WriteLine(t.gameObject.name + ": " + t.text);
        foreach (AudioSource a in UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying))
            s.WriteLine("Sound " + a.gameObject.name + ": " + (a.lastOneShot ?? a.clip).name);
        if (PlayerComponents.player != null)
            s.WriteLine("Player at " + PlayerComponents.player.position + " in the " + Actions.Instance.currentRoom);
        return s.ToString();
    }
}
