using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host from the engine's and UFE's reset, with its printing kept.</summary>
public abstract class Play
{
    protected readonly StringWriter printed = new();

    protected Play()
    {
        Console.SetOut(printed);
        Host.Start();
    }

    /// <summary>Types the commands, then returns what `show` prints.</summary>
    protected static string Run(params string[] commands)
    {
        foreach (var command in commands) Host.Run(command);
        return Host.Show();
    }

    protected static bool Shown(string name) => GameObject.Find(name) != null;

    protected static GameManager Game => GameManager.Instance;

    protected static string Arcade(int fighter) => Run("click Play", "click Arcade", "click Fighter" + fighter, "click Start");

    /// <summary>Player 1 (or 2) wins the match 2-0.</summary>
    protected static string Win(int player = 1) => Run($"hit {player} 1000", "wait 0.1", $"hit {player} 1000", "wait 0.1");
}
