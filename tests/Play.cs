using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A new game run in its own save folder, played through the example's commands.</summary>
public abstract class Play : IDisposable
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    protected Play()
    {
        Application.persistentDataPath = folder;
        Scenes.Start();
    }

    public void Dispose() => Directory.Delete(folder, true);

    protected string SavePath => Path.Combine(folder, "saveData.json");

    /// <summary>Quits and starts the game again over the same save folder.</summary>
    protected static void Restart() => Scenes.Start();

    protected static void Do(params string[] commands) => Array.ForEach(commands, Program.Run);

    protected static GameObject Seen(string name) => GameObject.Find(name);

    protected static T Seen<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static string Scene => SceneManager.GetActiveScene().name;

    protected static GameManager Game => GameManager.instance;

    protected static Vector3 PlayerAt => Seen("Player(Clone)").transform.position;

    /// <summary>Walks along x, then along y, to about (x, y), then lets go for a frame.</summary>
    protected static void GoTo(float x, float y)
    {
        var d = new Vector3(x, y) - PlayerAt;
        Do($"walk {Math.Sign(d.x)} 0 {(int)Math.Round(Math.Abs(d.x) * 60 / 7) + 1}");
        Do($"walk 0 {Math.Sign(d.y)} {(int)Math.Round(Math.Abs(d.y) * 60 / 7) + 1}", "wait 1");
    }

    /// <summary>Logs in at the office computer and types each shown entry, right or wrong.</summary>
    protected static void Work(params bool[] right)
    {
        GoTo(3, 0);
        Do("press Jump");
        foreach (var r in right)
        {
            var text = Seen<UnityEngine.UI.Image>("Image").sprite.name;
            Do("type Input " + (r ? text.ToLower() : "wrong"), "click Submit");
        }
    }

    /// <summary>From the office: a day's work, home, and Jump at the bed.</summary>
    protected static void WorkAndGoToBed()
    {
        Work(true, true, true);
        Do("click LogOut");
        GoTo(0, -4);
        Do("press Jump", "wait 1");
        GoTo(3, 0);
        Do("press Jump");
    }

    /// <summary>A new game, a day's work, and to bed, into the Nexus.</summary>
    protected static void WorkAndSleep()
    {
        Do("click Begin");
        WorkAndGoToBed();
        Do("wait 62");
    }
}
