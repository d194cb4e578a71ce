// The start: registers the game's scenes with the stand-in in build order and runs it on typed commands.
using System;
using StandIn;

public static class Scenes
{
    public static readonly string[] Names = { "menu", "1vs1", "ai", "lvl1", "lvl2", "arena" };

    public static void Register()
    {
        Engine.AddScene(Names[0], MenuScene.Create);
        for (int i = 1; i < Names.Length; i++)
        {
            int scene = i;
            Engine.AddScene(Names[i], () => BattleScene.Create(scene));
        }
    }
}

static class Program
{
    static void Main()
    {
        Scenes.Register();
        Runner.Run(Console.In, Console.Out);
    }
}
