// Drives the program as a user does: the start's scenes on the stand-in, with typed commands.
using System;
using System.IO;
using StandIn;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
    static bool registered;

    /// <summary>Starts on the menu with PlayerPrefs in a file of the test's own and a seeded Random.</summary>
    public static void Begin(string test, int seed = 1)
    {
        if (!registered) Scenes.Register();
        registered = true;
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "squad-battle-" + test + ".prefs");
        File.Delete(PlayerPrefs.FilePath);
        UnityEngine.Random.InitState(seed);
        Time.timeScale = 1;
        Engine.Load(0);
        Engine.Frame();
    }

    /// <summary>Runs the commands and returns what they printed, the ads' and boards' lines included.</summary>
    public static string Do(params string[] commands)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            foreach (string c in commands) Runner.Execute(c, output);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string Screen() => Do("show");
}
