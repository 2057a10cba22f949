using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the game as the engine would, then reads commands: click NAME, back, wait SECONDS, show.
/// It ends at the end of the input or when the game quits.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        Directory.CreateDirectory(Host.DataPath);
        Console.WriteLine("data path: " + Host.DataPath);
        Scenes.Register();
        SceneManager.LoadScene("Logo");
        Host.RunFrames(1);

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line.Trim(), Console.Out);
        }
        return 0;
    }

    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        string argument = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "click":
                // NGUI's touch stops at the full-screen blocker while it is on.
                if (GameObject.Find("m_noneTouchArea") != null)
                {
                    output.WriteLine("touch is blocked");
                    return;
                }
                GameObject target = GameObject.Find(argument);
                if (target == null)
                {
                    output.WriteLine("no active object named " + argument);
                    return;
                }
                // NGUI's click: OnClick to every script of the touched object.
                target.SendMessage("OnClick");
                Host.RunFrames(1);
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                Host.RunFrames(1);
                break;
            case "wait":
                float seconds;
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                {
                    output.WriteLine("wait takes a number of seconds");
                    return;
                }
                Host.RunSeconds(seconds);
                break;
            case "show":
                Show(output);
                break;
            default:
                output.WriteLine("commands: click NAME, back, wait SECONDS, show");
                break;
        }
    }

    /// <summary>
    /// The active panels, then each active label with its text.
    /// </summary>
    static void Show(TextWriter output)
    {
        foreach (UIBase panel in Host.FindAll<UIBase>())
        {
            output.WriteLine("panel " + panel.Name);
        }
        foreach (UILabel label in Host.FindAll<UILabel>())
        {
            output.WriteLine("  " + label.transform.parent.name + "/" + label.name + ": " + label.text);
        }
    }
}
