using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the player stand-in as a user would: its scenes, its typed commands, its screen.
public static class Game
{
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        // Nothing goes to the console; every log line lands in Log, where tests can check it.
        Debug.output = null;
        Debug.logged += Log.Add;
    }

    /// <summary>A fresh player with the named scene loaded and its first frame run.</summary>
    public static void StartAt(string scene, bool round1Completed = false)
    {
        // PlayerPrefs is set after the reset and before the scene loads, so the scene's scripts
        // see the value when they start.
        NewProcess();
        PlayerPrefs.SetInt("Round1Completed", round1Completed ? 1 : 0);
        Engine.LoadScene(scene);
        // One frame, so every Start has run before the test acts.
        Engine.Step();
    }

    /// <summary>A fresh player with its scenes, and the scripts' static state as a new process has it.</summary>
    public static void NewProcess()
    {
        Program.Start();
        UnityEngine.Random.InitState(7); // the same game on every run
        Log.Clear();
        RecordID.ResetGlobalRecordID();
        FadeScript.ResetAnalyticsFlag();
        ReturnToMenu.ResetAnalyticsFlag();
        // submittedAnalytics is private and static, so it is reset through reflection. Static
        // state outlives a test, which is also why tests run one at a time.
        typeof(PauseMenu).GetField("submittedAnalytics", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        PauseMenu.GameIsPaused = false;
        PlayerInteract.inVideo = false;
        Scenes.surveyMode = false;
    }

    /// <summary>An empty scene for objects that a test builds as a scene would hold them.</summary>
    public static void StartEmpty()
    {
        NewProcess();
        Engine.RegisterScene("Test", () => { });
        Engine.LoadScene("Test");
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Execute(c, TextWriter.Null);
    }

    public static string Screen => Program.ShowScreen();

    /// <summary>Clicks and reads the screen in the frame of the click (a tooltip that the crosshair's next frame replaces).</summary>
    public static string ClickAndRead()
    {
        // The screen is read between press and release, within the click's own frame.
        Input.SetMouseButton(0, true);
        Engine.Step();
        string screen = Screen;
        Input.SetMouseButton(0, false);
        Engine.Step();
        return screen;
    }

    /// <summary>Runs frames until the condition holds, for a reply from a server (at most ten seconds).</summary>
    public static bool Until(System.Func<bool> condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        // The limit is wall-clock time, not game time, because the reply comes over real HTTP.
        // Sleep gives it time to arrive.
        while (!condition() && clock.Elapsed.TotalSeconds < 10)
        {
            Engine.Step();
            System.Threading.Thread.Sleep(10);
        }
        // Checked once more, so a condition that became true at the deadline still counts.
        return condition();
    }

    /// <summary>A REDCap stand-in on a free port, with the submitters pointed at it.</summary>
    public static RedcapServer Redcap()
    {
        // Port 0 lets the system pick a free port. The probe is stopped so the server can bind it.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // The token equals the submitters' API_TOKEN constant.
        RedcapServer server = new RedcapServer(port, "YOUR_API_TOKEN");
        // The trailing "?" keeps the form of API_PATH, which AddParameter relies on to parse its
        // query.
        Scenes.redcapUrl = server.Url + "?";
        return server;
    }

    /// <summary>Puts the player the given distance in front of an object (on the house's -z side), facing it.</summary>
    public static void Face(Transform target, float distance = 1.1f)
    {
        Vector3 p = target.position;
        PlayerComponents.playerControl.movePlayer(new Vector3(p.x, 1.05f, p.z - distance));
        Engine.Step();
        // Two frames pass before the caller acts.
        Engine.Step();
    }

    public static GrabbableObject Grabbable(string objectName) =>
        Object.FindObjectsOfType<GrabbableObject>().First(g => g.objectName == objectName);

    /// <summary>Walks up to an object that can be picked up and clicks on it.</summary>
    public static void Take(string objectName)
    {
        Face(Grabbable(objectName).transform);
        Do("click");
    }

    public static Transform Car => InteractableCar.Instance.transform;
    public static GameManager.GameState State => GameManager.Instance.State;

    /// <summary>The build-kit round from its start, with the dream and the newscast skipped.</summary>
    public static void StartBuildKit()
    {
        StartAt("HouseScene", round1Completed: true);
        Do("wait 13.1", "press K", "wait 0.5");
    }

    /// <summary>Carries every kit item still out to the kit container, four at a time.</summary>
    public static void FillKit()
    {
        // A snapshot, since handing items in changes KitContainer's objects while this loops.
        foreach (GrabbableObject item in FloodKit.Instance.kitObjects.Where(o => !KitContainer.Instance.objects.Contains(o)).ToList())
        {
            Face(item.transform);
            Do("click");
            // The inventory is emptied into the container whenever it reaches four, before the
            // next item is picked up.
            if (InventorySystem.current.inventory.Count == 4) { Face(KitContainer.Instance.transform); Do("click"); }
        }
        // Hands in the remainder. When the item count is a multiple of four, this click happens
        // with an empty inventory.
        Face(KitContainer.Instance.transform);
        Do("click");
    }

    /// <summary>Walks from the garage into the living room.</summary>
    public static void WalkIntoLivingRoom()
    {
        PlayerComponents.playerControl.movePlayer(new Vector3(-1, 1.05f, 5));
        Do("hold D", "wait 1", "release D");
    }

    /// <summary>Round 1, reached through the tutorial's start (which frees the player's movement).</summary>
    public static void StartRound1()
    {
        StartAt("HouseScene");
        Do("press LeftShift+K");
        Round(GameManager.GameState.Round1);
    }

    public static void Round(GameManager.GameState state)
    {
        GameManager.Instance.UpdateGameState(state);
        // One frame, so scripts react to the new state before the test goes on.
        Engine.Step();
    }
}
