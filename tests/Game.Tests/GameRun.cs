// Test helper: starts the game on a save file made by hand and types player commands into it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The game keeps static state (PlayerData.Instance, EnemyManager, PlayerPrefs): one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class GameRun
{
    static string file;

    // Writes the save ("Key=Value" lines) to a fresh temp file and starts the game on it, up to its menu.
    public static void Start(params string[] save)
    {
        if (file != null)
            File.Delete(file);
        file = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".txt");
        File.WriteAllLines(file, save);
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", file);
        Restart();
    }

    // Starts the game again on the same save file, as a new run of the player.
    public static void Restart()
    {
        PlayerLoop.Load(typeof(GameLoader).Assembly);
        PlayerLoop.Frame();
        PlayerLoop.Frame(); // the menu view is made on frame 1 and put under the canvas on frame 2
    }

    // Runs typed player commands and returns their output, joined by new lines; only `look` may print
    // (any other output is an error such as "no UI element", and fails the test).
    public static string Run(params string[] commands)
    {
        return string.Join("\n", commands.Select(c =>
        {
            string output = Commands.Run(c);
            Assert.True(c == "look" || output == "", c + ": " + output);
            return output;
        }));
    }

    // A value in the save; -1 when it is not there.
    public static int Saved(string key)
    {
        return PlayerPrefs.GetInt(key, -1);
    }

    // Every value of the save, as text: equal before and after when nothing changed.
    public static string SavedAll()
    {
        return string.Join(",", Enum.GetNames(typeof(Eu_PlayerData)).Select(k => k + "=" + Saved(k)));
    }
}
