// The start: dotnet run --project Player -- [API_URL] [--offline]
// Registers the game's scenes, loads Loading and runs the frame loop; a line typed at the console is a
// command (see PlayerConsole) run between two frames.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void RegisterScenes()
    {
        EngineLoop.RegisterScene("Loading", typeof(LoadingView));
        EngineLoop.RegisterScene("MainMenu", typeof(MainMenuView));
        EngineLoop.RegisterScene("Room", typeof(AudioSource), typeof(AudioSource), typeof(RoomView));
    }

    public static void Main(string[] args)
    {
        Settings.API_URL = args.FirstOrDefault(a => !a.StartsWith("--")) ?? "http://127.0.0.1:50020/v1";
        if (args.Contains("--offline"))
        {
            Settings.OFFLINE_MODE = true;
            Settings.RELEASE = false;
        }
        RegisterScenes();
        SceneManager.LoadScene("Loading");

        var lines = new ConcurrentQueue<string>();
        bool inputEnded = false;
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            inputEnded = true;
        }) { IsBackground = true }.Start();

        while (!EngineLoop.QuitRequested)
        {
            while (lines.TryDequeue(out string line))
                if (line.Trim() == "quit") return;
                else Console.Write(PlayerConsole.Execute(line));
            if (inputEnded && lines.IsEmpty) return;
            EngineLoop.Frame();
            Thread.Sleep(33);
        }
    }
}
