using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the player does, in a world of the test's own: the engine and the game's statics
// start empty, PlayerPrefs start empty (or from the file given), and the internet check meets a closed
// loopback port, so the start is offline unless a test points it at the server stand-in.
static class Game
{
    public static StringWriter Log;

    public static string Reset(string prefsPath = null)
    {
        Host.Reset();
        if (prefsPath == null)
        {
            prefsPath = Path.Combine(Path.GetTempPath(), "slots-tests.prefs.json");
            File.Delete(prefsPath);
        }
        Host.PlayerPrefsPath = prefsPath;
        ((IDictionary)typeof(GlobalObserver).GetField("eventsList", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
        typeof(GameUtil).GetField("m_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:1");
        Screen.width = 1080;
        Screen.height = 1920;
        Log = new StringWriter();
        Console.SetOut(Log);
        Scenes.Register();
        return Host.PlayerPrefsPath;
    }

    public static void Load(string scene) => Host.LoadScene(scene);

    public static void Run(float seconds) => Host.Advance(seconds);

    // Frames with a short real pause each, for what waits on the network.
    public static T RunUntil<T>(Func<T> found) where T : class
    {
        for (int i = 0; i < 3000; i++)
        {
            var value = found();
            if (value != null)
                return value;
            Host.Step();
            Thread.Sleep(1);
        }
        throw new TimeoutException();
    }

    public static GameObject Find(string name) => Program.Find(name);

    public static void Click(string name) => Host.Click(Find(name));

    public static string Text(string name) => Find(name).GetComponent<Text>().text;

    public static T Get<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    public static UniWebView ShownView() => Program.ShownView();

    public static int Count(string logged) => Log.ToString().Split('\n').Count(l => l.Trim() == logged);

    // The config that the server stand-in sends.
    public static JSONObject Config() => new JSONObject(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "config.json")));

    // Slot_1 as the home page opens it, after the bars have slid in; setup runs before it loads.
    public static GameUIController Slot(Action setup = null)
    {
        Reset();
        setup?.Invoke();
        Load("Slot_1");
        Run(1.5f);
        return GameUIController.Instance;
    }

    // Spins, and stops each column at once on the rows given (top, middle, bottom).
    public static void Spin(params int[][] rows)
    {
        Click("ButtonSpin");
        var cols = GameUIController.Instance.baseGame.cols;
        for (int i = 0; i < cols.Length; i++)
            cols[i].StopScroll(0, new LinkedList<int>(rows[i]));
        Run(2f);
    }
}
