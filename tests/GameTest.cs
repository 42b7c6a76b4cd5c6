// Base of the tests: a fresh stand-in world, a temporary persistentDataPath and the game's static state
// as at start (as Unity's domain reload gives), and a failure when an exception is logged.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static Dictionary<FieldInfo, object> statics;
    protected readonly List<string> log = new List<string>();
    readonly List<string> exceptions = new List<string>();
    readonly string dir = Path.Combine(Path.GetTempPath(), "farm-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineHost.Reset();
        EngineHost.echoLog = false;
        RestoreStatics();
        Application.persistentDataPath = dir;
        Application.logMessageReceived += OnLog;
        Program.Register();
    }

    protected static void RestoreStatics()
    {
        var fields = typeof(PlayerData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly);
        if (statics == null) statics = fields.ToDictionary(f => f, f => f.GetValue(null));
        else foreach (var s in statics) s.Key.SetValue(null, s.Value);
    }

    /// <summary>The program's next start: fresh world and statics, same save folder.</summary>
    protected static void Restart()
    {
        EngineHost.Reset();
        RestoreStatics();
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        log.Add(condition);
        if (type == LogType.Exception) exceptions.Add(condition + "\n" + stackTrace);
    }

    /// <summary>Loads a scene as at the program's start and runs its first frame.</summary>
    protected static void Load(string scene)
    {
        EngineHost.Load(scene);
        EngineHost.Step();
    }

    public void Dispose()
    {
        Application.logMessageReceived -= OnLog;
        EngineHost.Reset();
        try { Directory.Delete(dir, true); } catch (IOException) { }
        Assert.True(exceptions.Count == 0, "Exceptions logged:\n" + string.Join("\n", exceptions));
    }
}
