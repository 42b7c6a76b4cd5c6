// The host's part of the game: builds the menu and game scenes in code (as Unity's scene files would hold
// them) and runs the stand-in engine's frame loop.
// Usage: dotnet run --project example -- [menu|game] [seconds]
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Register()
    {
        EngineHost.RegisterScene("menu", MenuScene.Build);
        EngineHost.RegisterScene("game", GameScene.Build);
    }

    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "menu";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 5f;
        Register();
        EngineHost.Load(scene);
        EngineHost.Run(seconds);
        EngineHost.Quit();
        return 0;
    }
}
