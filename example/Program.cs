// The start: does the engine's part for the game's scenes, building each in code and running it.
using System;

public static class Program
{
    public static int Main()
    {
        bool ok = MainScene.Run() & EndingScene.Run();
        Console.WriteLine(ok ? "done" : "FAILED");
        return ok ? 0 : 1;
    }

    /// <summary>Prints a line with the game time.</summary>
    public static void Say(string line) => Console.WriteLine($"[{UnityEngine.Time.time,6:F2}s] {line}");
}
