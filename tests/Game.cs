using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The engine state is shared, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the example's own scenes and commands.
/// </summary>
public static class Game
{
    static Game()
    {
        // The frames block a pool thread, and the scripts' delays resume through the pool.
        ThreadPool.SetMinThreads(8, 8);
        Example.Start();
        // The splash opens the menu before any test begins.
        Run("wait 3500");
    }

    /// <summary>
    /// Runs the commands and gives what they printed, error output included.
    /// </summary>
    public static string Run(params string[] commands)
    {
        var output = new StringWriter();
        Console.SetOut(output);
        Console.SetError(output);
        foreach (var command in commands)
        {
            Example.Do(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// Wipes the saved data, loads the scene, runs its first frames and then the commands.
    /// </summary>
    public static string Open(string scene, params string[] commands)
    {
        Engine.Quit = false;
        PlayerPrefs.DeleteAll();
        return Run(new[] { $"load {scene}", "wait 100" }.Concat(commands).ToArray());
    }

    public static T Get<T>(string name) => Engine.Objects.First(o => o.name == name).GetComponent<T>();
}
