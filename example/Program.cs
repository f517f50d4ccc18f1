using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Starts the game and does the engine's part: loads the board, passes on the mouse and keys typed on
/// standard input, runs the frames and prints what the screen would show.
/// </summary>
public static class Program
{
    private const string Commands = "commands: run SECONDS | click X Y (screen pixels, right button) | key N (number key) | quit";

    public static void Main()
    {
        var deaths = new List<string>();
        CreepManager.Instance.CreepAdded += creep => creep.Death += () =>
            deaths.Add($"died: {Describe(creep)}, score {creep.Score}");
        var hero = Board.Load();
        Console.WriteLine(Commands);

        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 2 && words[0] == "run" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) && seconds >= 0)
            {
                for (var i = 0; i < Math.Round(seconds * 60); i++)
                    Engine.Step();
                PrintState(hero, deaths);
            }
            else if (words.Length == 3 && words[0] == "click" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x) && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y))
                Input.PressMouseButton(1, new Vector3(x, y));
            else if (words.Length == 2 && words[0] == "key" && words[1].Length == 1 && char.IsDigit(words[1][0]))
                Input.PressKey((KeyCode)words[1][0]);
            else
                Console.WriteLine(Commands);
        }
    }

    private static void PrintState(Hero hero, List<string> deaths)
    {
        Console.WriteLine($"time {Time.time:0.00} s, time scale {Time.timeScale}");
        Console.WriteLine($"front line edge {BorderlineController.edge:0.00}");
        var view = hero.GetComponent<Animator>();
        Console.WriteLine($"hero at {(Vector2)hero.transform.position}, {(hero.IsDark ? "dark" : "light")}; view isDark {view.GetBool("isDark")}, isNeutral {view.GetBool("isNeutral")}");
        foreach (var creep in CreepManager.Instance.GetCreeps())
            Console.WriteLine($"  {Describe(creep)} level {creep.Level} health {creep.Health}{string.Concat(creep.statusList.Select(s => $", {s.logic.GetType().Name.Replace("StatusLogic", "")} {s.value}"))}");
        deaths.ForEach(Console.WriteLine);
        deaths.Clear();
    }

    private static string Describe(Creep creep)
    {
        return $"{(creep.IsDark ? "dark" : "light")} {creep.gameObject.name} at {creep.Position2D}";
    }
}
