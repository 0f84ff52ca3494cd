// The start: does the Unity host's part and no more. It creates the GameObject that the game's first scene
// holds, with GameApplication on it, runs the player loop at 60 frames a second and delivers the host
// events read one per line from standard input (README).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float FrameLength = 1f / 60;

    public static void Main()
    {
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();

        new GameObject("GameApplication").AddComponent<GameApplication>();
        Stopwatch clock = Stopwatch.StartNew();
        long frames = 0;
        int waitFrames = 0;
        while (true)
        {
            if (waitFrames > 0)
            {
                waitFrames--;
            }
            else if (lines.TryTake(out string line))
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length > 0 && !Deliver(words, ref waitFrames))
                {
                    break;
                }
            }
            else if (lines.IsCompleted)
            {
                break;
            }
            EngineHost.RunFrame(FrameLength);
            frames++;
            long ahead = (long)(frames * FrameLength * 1000) - clock.ElapsedMilliseconds;
            if (ahead > 0)
            {
                Thread.Sleep((int)ahead);
            }
        }
        EngineHost.Quit();
    }

    /// <summary>Delivers one host event; false on quit.</summary>
    static bool Deliver(string[] words, ref int waitFrames)
    {
        switch (words[0])
        {
            case "quit":
                return false;
            case "blur":
            case "focus":
                EngineHost.Focus(words[0] == "focus");
                break;
            case "pause":
            case "resume":
                EngineHost.Pause(words[0] == "pause");
                break;
            case "wait":
                waitFrames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameLength);
                break;
            default:
                if (Enum.TryParse(words[0], out KeyCode key))
                {
                    EngineHost.PressKey(key);
                }
                else
                {
                    Console.Error.WriteLine("Unknown host event: " + string.Join(" ", words));
                }
                break;
        }
        return true;
    }
}
