using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine stand-in afresh, with empty PlayerPrefs, the app's scenes registered
/// and the log kept; a script that throws during a frame fails the test.
/// </summary>
public abstract class EngineTest : IDisposable
{
    protected readonly List<string> log = new List<string>();
    readonly List<string> exceptions = new List<string>();
    static readonly Dictionary<string, Action> appScenes;

    static EngineTest()
    {
        appScenes = new Dictionary<string, Action>(Scenes.builders);
    }

    protected EngineTest()
    {
        Host.Reset();
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "tests", Guid.NewGuid().ToString());
        Application.logMessageReceived += Record;
        GameManager.RELEASED_LEVELS = 1;
        Scenes.builders.Clear();
        foreach (var scene in appScenes)
            Scenes.builders[scene.Key] = scene.Value;
        Scenes.Register();
    }

    void Record(string message, string stack, LogType type)
    {
        log.Add(message);
        if (type == LogType.Exception)
            exceptions.Add(message);
    }

    public void Dispose()
    {
        Application.logMessageReceived -= Record;
        Host.Reset();
        Assert.Empty(exceptions);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static T One<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectsOfType<T>().Single();
    protected static string TextOf(string name) => Find(name).GetComponent<Text>().text;

    /// <summary>Builds objects as a scene holds them and runs their first frame.</summary>
    protected static void Build(Action build)
    {
        Scenes.builders["Test"] = build;
        Scenes.Open("Test");
    }
}
