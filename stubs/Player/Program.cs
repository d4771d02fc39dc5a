// Stand-in for the Unity player: loads the game (its [RuntimeInitializeOnLoadMethod] start), runs two frames,
// then reads typed commands (see Commands) from standard input, one a line, until `quit` or the end of input.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        PlayerLoop.Load(typeof(GameLoader).Assembly);
        // The menu opens in GameLoader.Start (frame 1) and joins the canvas in its own Start (frame 2).
        PlayerLoop.Frame();
        PlayerLoop.Frame();
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string output = Commands.Run(line);
            if (output.Length > 0)
                Console.WriteLine(output);
        }
    }
}
