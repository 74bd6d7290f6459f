// The start: builds scene 0 and runs frames, reading the player's commands from standard input, one a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.Open(0);
        var player = new Player(Console.Out);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            try { player.Do(line); }
            catch (Exception e) { Console.WriteLine("error: " + e.Message); }
        }
    }
}
