using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a scene through example/'s SceneBuilder, steps its frames, and reads what the scripts
/// produced: labels, PlayerPrefs, objects, and the lines the stand-ins printed.
/// </summary>
public abstract class SceneTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    protected string loadedScene;
    readonly Action<string> onLoad;

    protected SceneTest()
    {
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "scene-tests-playerprefs.txt");
        PlayerPrefs.DeleteAll();
        Console.SetOut(output);
        onLoad = name => loadedScene = name;
        SceneManager.sceneRequested += onLoad;
    }

    public void Dispose()
    {
        SceneManager.sceneRequested -= onLoad;
        Console.SetOut(console);
    }

    protected string Printed { get { return output.ToString(); } }
    protected GameController Game { get { return UnityEngine.Object.FindObjectOfType<GameController>(); } }
    protected Player Ship { get { return UnityEngine.Object.FindObjectOfType<Player>(); } }

    protected void Load(string scene, int difficulty = 1) { SceneBuilder.Load(scene, difficulty); }
    /// <summary>Loads the scene and runs its 6.7 s intro, so control has started.</summary>
    protected void Play(string scene, int difficulty = 1) { Load(scene, difficulty); Run(6.8f); }
    protected static void Run(float seconds) { Engine.RunSeconds(seconds); }
    protected static T Find<T>(string name) where T : class { return GameObject.Find(name).GetComponent<T>(); }
    protected static string Label(string name) { return Find<UILabel>(name).text; }
    protected static bool Tap(string name) { return SceneBuilder.Touch(name, true, true, true); }
    protected static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }
    protected static int Score { get { return int.Parse("0" + Label("Score")); } }

    /// <summary>A finger on the screen at (x, y) for the given time, then lifted.</summary>
    protected static void Fire(float hold, float x = 960f, float y = 540f)
    {
        Input.mousePosition = new Vector3(x, y, 0f);
        Input.SetButton("Fire1", true);
        Engine.Step();
        Run(hold);
        Input.SetButton("Fire1", false);
        Engine.Step();
    }

    /// <summary>Runs frames until the condition holds, at most the given seconds; returns the seconds it took.</summary>
    protected static float RunUntil(Func<bool> condition, float most = 120f)
    {
        float start = Time.realtimeSinceStartup;
        while (!condition() && Time.realtimeSinceStartup - start < most) Engine.Step();
        return Time.realtimeSinceStartup - start;
    }

    protected static object Field(object target, string name)
    {
        return FieldInfo(target, name).GetValue(target);
    }
    protected static void SetField(object target, string name, object value)
    {
        FieldInfo(target, name).SetValue(target, value);
    }
    static FieldInfo FieldInfo(object target, string name)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f != null) return f;
        }
        throw new ArgumentException(name);
    }
}
