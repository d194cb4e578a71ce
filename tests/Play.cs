// Drives the program as a user does: the start's scenes on the stand-in, with typed commands.
using System;
using System.IO;
using System.Linq;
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
        AudioListener.volume = 1;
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

    /// <summary>From the menu, a battle with the given presses of the setup page, then the start cards.</summary>
    public static Game Battle(string page, params string[] setup)
    {
        Do(page == "VsAI" ? new[] { "press Single", "press VsAI" } : new[] { "press " + page });
        Do(setup);
        Do("press Start", "wait 1.5");
        return Point;
    }

    public static Game Point => GameObject.Find("Point").GetComponent<Game>();

    public static Cards Hand => GameObject.Find("Cards").GetComponent<Cards>();

    public static squad[] Squads(string tag) =>
        GameObject.FindGameObjectsWithTag(tag).Select(o => o.GetComponent<squad>()).Where(s => s != null).ToArray();

    public static Vector3 OnScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

    /// <summary>Touches the squad and pulls back away from the point, so that it charges at it.</summary>
    public static void Charge(Component from, Vector3 at, float pull = 320)
    {
        Vector3 s = OnScreen(from.transform.position);
        Vector3 d = (OnScreen(at) - s).normalized * pull;
        Do($"drag {s.x:0} {s.y:0} {s.x - d.x:0} {s.y - d.y:0}");
    }

    public static void Touch(Component squad)
    {
        Vector3 s = OnScreen(squad.transform.position);
        Do($"touch {s.x:0} {s.y:0}");
    }
}
