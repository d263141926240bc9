// Test helper: a fresh game on the engine stand-in for each test, driven as the example drives it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each action helper then steps the engine by whole frames of Frame seconds, so a click or trigger
/// has taken effect before the next assertion. Lookups go through the game's own panel manager and
/// the engine's scene roots.
/// </summary>
static class Host
{
    public const float Frame = 1f / 60f;

    // Empties the engine and the game's singletons; saves go to dataDir, a new folder by default.
    public static string Fresh(string dataDir = null)
    {
        // A new GUID folder keeps one test's saves from being read by another.
        dataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "race-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataDir);
        EngineLoop.Reset();
        // GetTypes does not list closed generic types, and each has its own static mInstance, so
        // the two singletons used are added by hand.
        foreach (Type type in typeof(GameStart).Assembly.GetTypes().Append(typeof(SingletonNoMono<RCUILogic>)).Append(typeof(SingletonNoMono<SystemCaller>)))
        {
            // Static fields cannot be set on an open generic definition, so those are skipped.
            if (!type.IsGenericTypeDefinition)
            {
                type.GetField("mInstance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            }
        }
        ChangePanel.ChangeList.Clear();
        return dataDir;
    }

    // The start object in a scene, run until the main menu shows.
    public static void Start()
    {
        new GameObject("GameStart").AddComponent<GameStart>();
        // 110 frames is about 1.83 s of game time.
        Frames(110);
    }

    // A fresh game's race, run until the countdown is over.
    public static void StartRace()
    {
        Fresh();
        Start();
        Click("BtnStart");
        Wait(2.3f);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            EngineLoop.Frame(Frame);
        }
    }

    public static void Wait(float seconds)
    {
        // The 0.001 absorbs float error. For example, 2.3 s is 138.00001 frames in float, which
        // would round up to 139 without it, but gives 138 with it.
        Frames((int)Math.Ceiling(seconds / Frame - 0.001f));
    }

    public static void Click(string name)
    {
        // Fails the test when no active object has that name or path.
        Assert.True(EventSystem.current.Click(name), "no active " + name);
        Frames(1);
    }

    public static void Trigger(GameObject a, GameObject b)
    {
        EngineLoop.Contact(a, b, "OnTriggerEnter");
        Frames(1);
    }

    public static UIBase Panel(string name)
    {
        return UIManage.Instance.GetPanel(name);
    }

    public static bool Shown(string name)
    {
        return Panel(name).gameObject.activeSelf;
    }

    public static Transform Part(string panel, string path)
    {
        return Panel(panel).transform.Find(path);
    }

    public static string Text(string panel, string path)
    {
        return Part(panel, path).GetComponent<Text>().text;
    }

    public static bool Playing(string clip)
    {
        GameObject audio = GameObject.Find("AudioManager");
        return audio != null && audio.GetComponents<AudioSource>().Any(s => s.isPlaying && s.clip != null && s.clip.name == clip);
    }

    public static GameObject Player
    {
        get { return SehPlayerMangen.Instance.AIList.First(r => r.name == "Player" + PlayerData.Instance.RoleId); }
    }

    public static GameObject Level(int level)
    {
        return EngineLoop.Roots.First(r => r.name == "Level" + level);
    }
}
