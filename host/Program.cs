// The start: registers the scene builders, loads the first scene (Warning, or the one named), then runs frames at
// 60 a second while it reads typed commands, one a line, from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.RegisterAll();
        SceneManager.LoadScene(args.Length > 0 ? args[0] : "Warning");
        var lines = new ConcurrentQueue<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) lines.Enqueue(line);
            lines.Enqueue("quit");
        }) { IsBackground = true };
        reader.Start();

        // A Windows Forms box (it needs a display) blocks the frame loop; this timer ticks inside its modal loop
        // and presses the button that a typed `click` names.
        bool display = Environment.GetEnvironmentVariable("DISPLAY") != null;
        if (display)
        {
            var boxTimer = new System.Windows.Forms.Timer { Interval = 50 };
            boxTimer.Tick += (s, e) =>
            {
                if (System.Windows.Forms.Application.OpenForms.Count > 0 && lines.TryPeek(out string next)
                    && Commands.ClickBoxButton(next)) lines.TryDequeue(out _);
            };
            boxTimer.Start();
        }

        var commands = new Commands();
        var clock = Stopwatch.StartNew();
        long frame = 0;
        while (!commands.Quit && !Application.quitRequested)
        {
            // one line a frame, as a person types; the first scene has had its first frame before the first line
            if (frame > 1 && commands.Idle && lines.TryDequeue(out string line)) commands.Do(line);
            if (commands.Quit) break;
            commands.Frame();
            frame++;
            int ahead = (int)(frame * 1000 / 60 - clock.ElapsedMilliseconds);
            if (ahead > 0) Thread.Sleep(ahead);
            if (display) System.Windows.Forms.Application.DoEvents();
        }
        return 0;
    }
}
