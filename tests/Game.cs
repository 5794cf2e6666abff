using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Drives the player stand-in as a user would: its scenes, its typed commands, its screen.
public static class Game
{
    public static readonly List<string> Log = new List<string>();

    static Game()
    {
        Debug.output = null;
        Debug.logged += Log.Add;
    }

    /// <summary>A fresh player with the named scene loaded and its first frame run.</summary>
    public static void StartAt(string scene)
    {
        Program.Start();
        Log.Clear();
        RecordID.ResetGlobalRecordID();
        Engine.LoadScene(scene);
        Engine.Step();
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Program.Execute(c, TextWriter.Null);
    }

    public static string Screen => Program.ShowScreen();

    /// <summary>Puts the player in front of a shelf slot, facing it.</summary>
    public static void StandAt(string room, int slot)
    {
        PlayerComponents.playerControl.movePlayer(Scenes.InFront(room, slot));
        Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, for a reply from a server (at most ten seconds).</summary>
    public static bool Until(System.Func<bool> condition)
    {
        var clock = System.Diagnostics.Stopwatch.StartNew();
        while (!condition() && clock.Elapsed.TotalSeconds < 10)
        {
            Engine.Step();
            System.Threading.Thread.Sleep(10);
        }
        return condition();
    }

    /// <summary>A REDCap stand-in on a free port, with the submitters pointed at it.</summary>
    public static RedcapServer Redcap()
    {
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        RedcapServer server = new RedcapServer(port, "YOUR_API_TOKEN");
        Scenes.redcapUrl = server.Url + "?";
        return server;
    }

    public static void Round(GameManager.GameState state)
    {
        GameManager.Instance.UpdateGameState(state);
        Engine.Step();
    }
}
