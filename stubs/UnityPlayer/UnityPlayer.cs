// Stand-in for the Unity player: loads the first scene, runs frames in real time and turns standard-input lines into host input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

public static class UnityPlayer
{
    static readonly ConcurrentQueue<string> s_lines = new ConcurrentQueue<string>();
    static float s_waitUntil;
    static bool s_quit;

    // the first scene is "MainEntry", or the one named, as the editor plays one scene
    static void Main(string[] args)
    {
        PlayerLoop.sceneLoader = Scenes.Load;
        new Thread(ReadInput) { IsBackground = true }.Start();
        Application.LoadLevel(args.Length > 0 ? args[0] : "MainEntry");
        PlayerLoop.Frame();
        PlayerLoop.ApplicationFocus(true);
        Stopwatch clock = Stopwatch.StartNew();
        float start = Time.time;
        while (!PlayerLoop.hasQuit)
        {
            string line;
            while (!s_quit && Time.time >= s_waitUntil && s_lines.TryDequeue(out line)) Apply(line);
            if (s_quit) break;
            PlayerLoop.Frame();
            double ahead = Time.time - start - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        Environment.Exit(0);
    }

    static void ReadInput()
    {
        string line;
        while ((line = Console.ReadLine()) != null) s_lines.Enqueue(line);
    }

    static void Apply(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, 2);
        string rest = w.Length > 1 ? w[1].Trim() : string.Empty;
        if (w[0] == string.Empty) return;
        Console.WriteLine("> " + line);
        try
        {
            switch (w[0])
            {
                case "click": Click(rest); break;
                case "press": Press(rest); break;
                case "type": Type(rest); break;
                case "show": Show(rest); break;
                case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                case "wait": s_waitUntil = Time.time + float.Parse(rest, CultureInfo.InvariantCulture); break;
                case "quit": s_quit = true; break;
                default: Console.WriteLine("player: lines are click <path>, press <path>, type <path> <text>, show <path>, key <KeyCode>, wait <seconds>, quit"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("player: " + e.Message);
        }
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        if (go == null) Console.WriteLine("player: no active object " + path);
        return go;
    }

    static void Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        UICamera.Notify(go, "OnPress", true);
        UICamera.Notify(go, "OnPress", false);
        UICamera.Notify(go, "OnClick", null);
        PlayerLoop.mouseOver = go;
        Input.Press(KeyCode.Mouse0);
        s_waitUntil = Time.time + 0.05f;
    }

    // a button held down: OnPress(true) and the mouse over it, nothing else until the next line
    static void Press(string path)
    {
        GameObject go = Find(path);
        if (go == null) return;
        UICamera.Notify(go, "OnPress", true);
        PlayerLoop.mouseOver = go;
    }

    // there is no screen: prints what the object at the path shows
    static void Show(string path)
    {
        GameObject go = GameObject.Find(path);
        UIInput input = go == null ? null : go.GetComponent<UIInput>();
        UILabel label = go == null ? null : go.GetComponent<UILabel>();
        Console.WriteLine(path + ": " + (go == null ? "no active object" : input != null ? input.text : label != null ? label.text : "shown"));
    }

    // the path may hold spaces: the first prefix that names an active object is the path, the rest is the text
    static void Type(string rest)
    {
        for (int i = rest.IndexOf(' '); ; i = rest.IndexOf(' ', i + 1))
        {
            GameObject go = GameObject.Find(i < 0 ? rest : rest.Substring(0, i));
            if (go != null)
            {
                string text = i < 0 ? string.Empty : rest.Substring(i + 1);
                UIInput input = go.GetComponent<UIInput>();
                UILabel label = go.GetComponent<UILabel>();
                if (input != null) input.text = text;
                else if (label != null) label.text = text;
                else Console.WriteLine("player: no UIInput or UILabel on " + go.name);
                return;
            }
            if (i < 0) break;
        }
        Console.WriteLine("player: no active object in " + rest);
    }
}
