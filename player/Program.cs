// The player: does Unity's part for the game's scripts. It registers the scenes, prefabs and sounds,
// loads Intro, then reads one command a line from standard input (see README.md):
//   click NAME | wait SECONDS | show [PATH] | web URL | quit
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Host.PlayerPrefsPath = Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "player.prefs.json";
        Scenes.Register();
        Host.LoadScene("Intro");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : string.Empty;
            string argument = words.Length > 1 ? words[1] : null;
            if (command == "quit")
                break;
            if (command == "click" && argument != null)
                Click(argument);
            else if (command == "wait" && argument != null)
                Wait(float.Parse(argument, CultureInfo.InvariantCulture));
            else if (command == "show")
                Show(argument);
            else if (command == "web" && argument != null)
                Web(argument);
            else if (command != string.Empty)
                Console.WriteLine("Commands: click NAME | wait SECONDS | show [PATH] | web URL | quit");
        }
        Host.Quit();
    }

    // Frames of virtual time; a short real pause per frame lets the network thread keep pace.
    private static void Wait(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Host.FrameTime); i > 0; i--)
        {
            Host.Step();
            Thread.Sleep(1);
        }
    }

    // The first active object with that name, or whose path ends with that path.
    public static GameObject Find(string name)
    {
        return Host.ActiveObjects().FirstOrDefault(go => go.name == name || PathOf(go) == name || PathOf(go).EndsWith("/" + name));
    }

    private static void Click(string name)
    {
        var target = Find(name);
        if (target)
            Host.Click(target);
        else
            Console.WriteLine("No active object " + name);
    }

    // The newest web view that is shown: the one on top.
    public static UniWebView ShownView()
    {
        return Host.ActiveObjects().Select(go => go.GetComponent<UniWebView>()).LastOrDefault(v => v && v.Shown);
    }

    private static void Web(string url)
    {
        var view = ShownView();
        if (view)
            view.Load(url);
        else
            Console.WriteLine("No web view is shown");
    }

    private static void Show(string path)
    {
        foreach (var go in Host.ActiveObjects().Where(go => path == null || (PathOf(go) + "/").Contains(path + "/")))
        {
            string text = string.Concat(go.GetComponents<Component>().Select(Describe));
            Console.WriteLine(PathOf(go) + text);
        }
    }

    private static string Describe(Component c)
    {
        switch (c)
        {
            case Text t: return $" \"{t.text}\"";
            case Image i: return (i.sprite ? " " + i.sprite.name : string.Empty) + (i.fillAmount < 1 ? $" fill {i.fillAmount:0.##}" : string.Empty);
            case Button b: return b.interactable ? string.Empty : " (not interactable)";
            case Toggle t: return t.isOn ? " on" : " off";
            case UILineRenderer l: return l.enabled ? " line shown" : string.Empty;
            case UniWebView v: return v.Shown ? $" web view: {v.Url}" + (v.Html != null ? " " + v.Html.Replace("\n", " ") : string.Empty) : string.Empty;
            default: return string.Empty;
        }
    }

    private static string PathOf(GameObject go)
    {
        return go.transform.parent ? PathOf(go.transform.parent.gameObject) + "/" + go.name : go.name;
    }
}
