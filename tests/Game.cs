using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as example/ does, on a data path of the test's own, and drives it.
/// </summary>
static class Game
{
    public static string NewDataPath()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    /// <summary>
    /// A reset engine, then the Logo scene's first frame; the same data path starts the same save.
    /// </summary>
    public static void Boot(string dataPath = null, Action beforeBoot = null)
    {
        Host.Reset();
        Host.DataPath = dataPath ?? NewDataPath();
        if (beforeBoot != null)
        {
            beforeBoot();
        }
        Scenes.Register();
        SceneManager.LoadScene("Logo");
        Host.RunFrames(1);
    }

    /// <summary>
    /// Boots and waits for the lobby of the Intro scene, past the moment its touch is blocked.
    /// </summary>
    public static void ToLobby(string dataPath = null, Action beforeBoot = null)
    {
        Boot(dataPath, beforeBoot);
        Host.RunSeconds(6);
        Assert.NotNull(Find<LobbyTopPanel>());
    }

    public static T Find<T>() where T : Component
    {
        return Host.FindAll<T>().FirstOrDefault();
    }

    public static bool Active<T>() where T : Component
    {
        return Find<T>() != null;
    }

    public static string Label(string name)
    {
        return Host.FindAll<UILabel>().Single(l => l.name == name).text;
    }

    public static void Command(string line)
    {
        Program.Run(line, TextWriter.Null);
    }

    /// <summary>
    /// What the game printed to the console while the action ran.
    /// </summary>
    public static string Output(Action action)
    {
        TextWriter original = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(original);
        }
        return output.ToString();
    }
}
