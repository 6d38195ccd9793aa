// Runs the game as the example does, driven by the example's commands, in a folder of its own.
using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    private readonly string home = Directory.GetCurrentDirectory();
    private readonly string folder = Directory.CreateTempSubdirectory("game").FullName;
    private readonly TextWriter console = Console.Out;
    private readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Directory.SetCurrentDirectory(folder);
        Console.SetOut(output);
        Program.Start();
    }

    // Runs the commands and returns what they printed.
    protected string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands)
        {
            Program.Execute(command);
        }
        return output.ToString().Substring(from);
    }

    // A left click: a frame for the press and one for the release.
    protected string Click(float x, float y) => Run($"mouse {x} {y}", "press 0", "wait 0.02", "release 0", "wait 0.02");

    // The mouse over a point of the world.
    protected static string Aim(Vector3 world) => $"mouse {512 + world.x * 64} {384 + world.y * 64}";

    // From the menu into a round whose scripts have started.
    protected string Play() => Run("wait 1.1") + Click(512, 512) + Run("wait 0.02");

    // Quits, which saves the settings, and starts again in the same folder.
    protected void Restart()
    {
        Application.Quit();
        Program.Start();
    }

    public void Dispose()
    {
        if (Host.Running)
        {
            Application.Quit();
        }
        Console.SetOut(console);
        Directory.SetCurrentDirectory(home);
        Directory.Delete(folder, true);
    }
}
