using System;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scene named by the first argument (game by default), plays
/// it, and reads the player's commands from standard input, one a line. The log is printed as it
/// happens; at the end of input PlayerPrefs are saved.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "game";
        if (!Scenes.All.ContainsKey(scene))
        {
            Console.WriteLine("scenes: " + string.Join(", ", Scenes.All.Keys));
            return 1;
        }
        EngineHost.NewScene();
        Scenes.All[scene]();
        EngineHost.Play();
        Commands.Wait(0.02f);
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            Commands.Execute(line);
        }
        PlayerPrefs.Save();
        return 0;
    }
}
