// The start: does the Unity host's part and no more. It creates the GameObject that the game's first scene
// holds, with GameApplication on it, runs the player loop at 60 frames a second and delivers the host
// events read one per line from standard input (README).
using System;
using UnityEngine;

public static class Program
{
    const float FrameLength = 1f / 60;

    public static void Main()
    {
        new GameObject("GameApplication").AddComponent<GameApplication>();
        EngineHost.RunFrame(FrameLength);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            if (words[0] == "quit")
            {
                break;
            }
            switch (words[0])
            {
                case "blur":
                case "focus":
                    EngineHost.Focus(words[0] == "focus");
                    break;
                case "pause":
                case "resume":
                    EngineHost.Pause(words[0] == "pause");
                    break;
                case "wait":
                    EngineHost.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                    continue;
                default:
                    if (!Enum.TryParse(words[0], out KeyCode key))
                    {
                        Console.Error.WriteLine("Unknown host event: " + line);
                        continue;
                    }
                    EngineHost.PressKey(key);
                    break;
            }
            EngineHost.RunFrame(FrameLength);
        }
        EngineHost.Quit();
    }
}
