using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using HedgehogTeam.EasyTouch;

/// <summary>
/// The start: builds the scenes, loads "Menu", then runs one command a line from the file named on
/// the command line or from standard input.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.Register();
        Host.LoadScene("Menu");
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Run(line); }
            catch (Exception e) { Console.WriteLine(e); }
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command: scene, wait, click, key, tap, drag, touchup, show, prefs.</summary>
    public static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w[0])
        {
            case "scene": Host.LoadScene(w[1]); break;
            case "wait": Host.Run(F(w[1])); break;
            case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null); break;
            case "key": Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Host.Frame(); break;
            case "tap": EasyTouch.FireSimpleTap(new Vector2(F(w[1]), F(w[2]))); Host.Frame(); break;
            case "drag": EasyTouch.FireTouchDown(new Vector2(568, 320), new Vector2(0, F(w[1]))); Host.Frame(); break;
            case "touchup": EasyTouch.FireTouchUp(new Vector2(F(w[1]), F(w[2]))); Host.Frame(); break;
            case "show":
                foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
                    if (t.gameObject.activeInHierarchy) Console.WriteLine(t.gameObject.name + ": " + t.text);
                break;
            case "prefs":
                foreach (var p in PlayerPrefs.All()) Console.WriteLine(p.Key + " = " + p.Value);
                break;
            default: Console.WriteLine("unknown command: " + line); break;
        }
    }

    /// <summary>A UI button: the mouse goes up and the message reaches the named object in that frame.</summary>
    static void Click(string name, string method, string arg)
    {
        GameObject go = Scenes.Find(name);
        if (go == null) { Console.WriteLine("no object " + name); return; }
        Action send = () =>
        {
            if (arg == null) go.SendMessage(method);
            else if (int.TryParse(arg, out int n)) go.SendMessage(method, n);
            else if (bool.TryParse(arg, out bool b)) go.SendMessage(method, b);
            else go.SendMessage(method, arg);
        };
        Action once = null;
        once = () => { Host.OnFrame -= once; send(); };
        Host.MouseUp();
        Host.OnFrame += once;
        Host.Frame();
    }
}
