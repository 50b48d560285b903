/*
 * Base fixture for the scene tests. Each instance points the engine's persistent data path at its
 * own temporary folder and sends console output into a buffer. Run clears that buffer, executes
 * host commands and returns only what that batch logged. Start rebuilds the scene, advances one
 * frame, then runs the given commands. Dispose puts standard output back and deletes the folder.
 * Parallel runs are turned off for the assembly because the data path, the console and the host
 * are process-wide state that every test changes.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene on a fresh data folder and plays host commands, capturing the log.</summary>
public abstract class Play : IDisposable
{
    protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
    readonly StringWriter _log = new StringWriter();

    protected Play()
    {
        Application.persistentDataPath = DataPath;
        Console.SetOut(_log);
    }

    protected void Start(params string[] commands)
    {
        Scene.Build();
        Run("frames 1");
        Run(commands);
    }

    /// <summary>Runs the commands; returns what they logged.</summary>
    protected string Run(params string[] commands)
    {
        _log.GetStringBuilder().Clear();
        foreach (var c in commands) Host.Execute(c);
        return _log.ToString();
    }

    protected static T Find<T>(int n = 0) where T : Component { return (T)Host.Find(typeof(T).Name + "#" + n); }

    protected static string[] Drag(float from, float to, int steps = 6)
    {
        var list = new System.Collections.Generic.List<string> { "mouse down " + from + " 640" };
        // For example, Drag(100, 400, 3) moves to 200, 300 and 400, all at height 640, before
        // releasing at 400.
        for (int i = 1; i <= steps; i++) list.Add("mouse move " + (from + (to - from) * i / steps) + " 640");
        list.Add("mouse up " + to + " 640");
        return list.ToArray();
    }

    public void Dispose()
    {
        Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
    }
}
