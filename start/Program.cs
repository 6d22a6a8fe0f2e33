using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Starts a scene, the game unless the first argument names "hexgrid" or "tasks", and plays it from
/// standard input, a command a line, until the input ends. The game scene's settings are given as
/// name=value, or a bare name for true.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0) Run(line.Trim());
        }
    }

    /// <summary>
    /// Loads the scene and plays its first half second, as passes before a person types anything.
    /// </summary>
    public static void Start(params string[] args)
    {
        Dictionary<string, string> settings = Settings(args);
        Host.Seed(settings.TryGetValue("seed", out string seed) ? int.Parse(seed) : Environment.TickCount);
        if (settings.ContainsKey("hexgrid")) SmallScenes.HexGrid();
        else if (settings.ContainsKey("tasks")) SmallScenes.Tasks();
        else GameScene.Load(settings);
        for (int i = 0; i < 30; i++) Host.Step();
    }

    public static Dictionary<string, string> Settings(params string[] args)
    {
        var settings = new Dictionary<string, string>();
        foreach (string arg in args)
        {
            int eq = arg.IndexOf('=');
            settings[eq < 0 ? arg : arg.Substring(0, eq)] = eq < 0 ? "true" : arg.Substring(eq + 1);
        }
        return settings;
    }

    /// <summary>
    /// One command: a key name pressed for a frame, hold KEY N, wait N, mouse X Y, click, click NAME,
    /// scroll N or screen [FILTER].
    /// </summary>
    public static void Run(string command)
    {
        Console.WriteLine("> " + command);
        string[] words = command.Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : null;
        switch (words[0].ToLowerInvariant())
        {
            case "wait":
                for (int i = int.Parse(rest); i > 0; i--) Host.Step();
                break;
            case "hold":
                string[] hold = rest.Split(' ');
                Host.Press(Key(hold[0]), int.Parse(hold[1]));
                break;
            case "mouse":
                string[] xy = rest.Split(' ');
                Host.MouseMove(float.Parse(xy[0]), float.Parse(xy[1]));
                Host.Step();
                break;
            case "click" when rest == null:
                Host.Click();
                break;
            case "click":
                if (!Host.Click(rest)) Console.WriteLine("No button " + rest);
                Host.Step();
                break;
            case "scroll":
                int notches = int.Parse(rest);
                for (int i = 0; i < Math.Abs(notches); i++)
                {
                    Host.Scroll(Math.Sign(notches));
                    Host.Step();
                }
                break;
            case "screen":
                Console.Write(Host.Screen(rest));
                break;
            default:
                if (Enum.TryParse(words[0], true, out KeyCode key)) Host.Press(key);
                else Console.WriteLine("Unknown command " + command);
                break;
        }
    }

    private static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
}
