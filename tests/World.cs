using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tests' fixture: a fresh engine and data folder, and the host's commands.
public static class World
{
    public static string Fresh(string dataPath = null)
    {
        dataPath = dataPath ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("PLAY_GAMES_SIGNIN", null);
        Engine.Reset();
        foreach (var t in typeof(Achievements.Singleton<>).Assembly.GetTypes())
            if (t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null)
                typeof(Achievements.Singleton<>).MakeGenericType(t)
                    .GetField("instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Scenes.Register();
        return dataPath;
    }

    public static void Load(string scene)
    {
        Application.LoadLevel(scene);
        Engine.Frame();
    }

    public static void Run(params string[] hostCommands)
    {
        foreach (var c in hostCommands) Program.Execute(c);
    }

    // Launches the game on that data folder (a new one for null), the title's back key goes to
    // the main menu, then the commands given; returns what was printed after the first frame.
    public static string ToMainMenu(string dataPath, params string[] then)
    {
        Fresh(dataPath);
        Load("Loader");
        return Logged(new[] { "wait 3", "key escape", "wait 0.1" }.Concat(then).ToArray());
    }

    // Runs the host's commands and returns what the game and its stand-ins printed meanwhile.
    public static string Logged(params string[] hostCommands)
    {
        var saved = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            Run(hostCommands);
        }
        finally
        {
            Console.SetOut(saved);
        }
        return log.ToString();
    }
}
