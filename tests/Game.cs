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

    public static void Round(GameManager.GameState state)
    {
        GameManager.Instance.UpdateGameState(state);
        Engine.Step();
    }
}
