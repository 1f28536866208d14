using System;
using UnityEngine;

/// <summary>
/// The start: dotnet run --project example [-- --prefs FILE] [--log], then commands on standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        string prefs = "maze.prefs";
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            if (args[i] == "--log") EngineLoop.LogWriter = Console.Out;
        }
        EngineLoop.PrefsFile = prefs;
        Host.BuildScene();
        Host.Run(Console.In, Console.Out);
    }
}
