using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene as the start does, with the debug log kept, and plays commands into it.
/// </summary>
public static class Play
{
    public static StringWriter Log { get; private set; }

    /// <summary>
    /// Starts a scene as the start program does, with these arguments.
    /// </summary>
    public static void Start(params string[] args)
    {
        Begin(0);
        Program.Start(args);
    }

    public static void Begin(int seed)
    {
        Host.Reset();
        Log = new StringWriter();
        Host.Output = Log;
        Host.Seed(seed);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Run(command);
    }

    public static string Screen(string filter = null) => Host.Screen(filter);
}
