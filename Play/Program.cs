// The start: the engine's host part. It loads the boot scene, names the root behaviour of the
// other two scenes (their scene files are not written), runs frames at the target frame rate and
// applies the player's commands from standard input between frames.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the three scenes, loads scene 0 and then loops. Each pass runs pending console commands,
/// advances the engine one frame and sleeps for that frame's length. A background thread reads
/// standard input into a blocking queue and adds "quit" at the end of input, so the main loop never
/// waits on the console. A "wait N" command holds back further commands for N seconds while frames
/// keep running. Other commands go to Apply, which finds the object through Resolve and then sets a
/// UI control, clicks it, calls a public method by reflection or prints the object tree through
/// Show.
/// </summary>
public static class Program
{
    // The root behaviour of each scene: the scene files themselves are not written.
    public static void DefineScenes()
    {
        EngineHost.DefineScene(0, "GameLoginPhone", () => new GameObject("GameLogin").AddComponent<Mir2dClient.Logic.GameLoginControl>());
        EngineHost.DefineScene(1, "GameSelCharactorPhone", () => new GameObject("GameSelCharactor").AddComponent<GameSelCharactorControl>());
        EngineHost.DefineScene(2, "GameMainPhone", () => new GameObject("GameLogic").AddComponent<GameMainControl>());
    }

    public static void Main()
    {
        DefineScenes();
        EngineHost.LoadScene(0);

        var input = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) input.Add(l); input.Add("quit"); }) { IsBackground = true }.Start();

        DateTime waitUntil = DateTime.MinValue;
        while (!EngineHost.QuitRequested)
        {
            string line;
            // Commands are taken only once the wait has passed; until then they stay queued while
            // frames go on.
            while (DateTime.Now >= waitUntil && input.TryTake(out line))
            {
                // The line splits into at most three words, so the third keeps its spaces: "send
                // Panel Say hello there" gives "send", "Panel" and "Say hello there".
                string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0) continue;
                if (w[0] == "quit") { EngineHost.Quit(); return; }
                // The break leaves the rest of the queue untouched until the delay ends.
                if (w[0] == "wait") { waitUntil = DateTime.Now.AddSeconds(double.Parse(w[1])); break; }
                try { Apply(w); } catch (Exception e) { Console.Error.WriteLine("command failed: " + e.Message); }
            }
            // A target of 0 or less falls back to 40 fps, so Step gets 0.025 s and the thread
            // sleeps 25 ms.
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 40;
            EngineHost.Step(1f / fps);
            Thread.Sleep(1000 / fps);
        }
        EngineHost.Quit();
    }

    static void Apply(string[] w)
    {
        // A command of one word other than quit or wait has no w[1], so the lookup throws and Main
        // reports "command failed".
        GameObject go = Resolve(w[1]);
        if (go == null) { Console.WriteLine("no object " + w[1]); return; }
        string arg = w.Length > 2 ? w[2] : null;
        switch (w[0])
        {
            case "type": go.GetComponent<InputField>().text = arg ?? string.Empty; break;
            // Any argument other than exactly "on", including none, turns the toggle off.
            case "toggle": go.GetComponent<Toggle>().isOn = arg == "on"; break;
            case "select": go.GetComponent<Dropdown>().value = int.Parse(arg); break;
            case "click":
                if (!EngineHost.Click(go)) Console.WriteLine("not clickable " + w[1]);
                break;
            case "send":
                string[] m = arg.Split(new[] { ' ' }, 2);
                // Only the first behaviour with a public instance method of that name is called;
                // later behaviours are not tried.
                foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                {
                    MethodInfo mi = b.GetType().GetMethod(m[0], BindingFlags.Public | BindingFlags.Instance);
                    if (mi == null) continue;
                    ParameterInfo[] ps = mi.GetParameters();
                    mi.Invoke(b, ps.Length == 0 ? null : new[] { Convert.ChangeType(m.Length > 1 ? m[1] : null, ps[0].ParameterType) });
                    return;
                }
                Console.WriteLine("no method " + m[0]);
                break;
            case "show": Show(go, ""); break;
        }
    }

    static void Show(GameObject go, string indent)
    {
        // Text values come before InputField values in the Concat, so only one value is printed:
        // the first Text, or else the first InputField.
        string text = go.GetComponents<Text>().Select(t => " text=\"" + t.text + "\"")
            .Concat(go.GetComponents<InputField>().Select(f => " input=\"" + f.text + "\"")).FirstOrDefault() ?? string.Empty;
        Console.WriteLine(indent + go.name + (go.activeSelf ? "" : " (hidden)") + text);
        foreach (Transform child in go.transform) Show(child.gameObject, indent + "  ");
    }

    // NAME is an object name or a path Parent/Child, where #N is the Nth child.
    static GameObject Resolve(string path)
    {
        string[] parts = path.Split('/');
        // When several objects share the first name, one that is active in the hierarchy wins;
        // among equals, the order from AllObjects is kept.
        GameObject go = EngineHost.AllObjects().Where(o => o.name == parts[0]).OrderByDescending(o => o.activeInHierarchy).FirstOrDefault();
        for (int i = 1; i < parts.Length && go != null; i++)
        {
            IEnumerable<Transform> children = go.transform.Cast<Transform>();
            // #N skips N children, so #0 is the first child; an index past the end gives null and
            // the loop stops.
            go = parts[i].StartsWith("#")
                ? children.Skip(int.Parse(parts[i].Substring(1))).Select(t => t.gameObject).FirstOrDefault()
                : children.Where(t => t.name == parts[i]).Select(t => t.gameObject).FirstOrDefault();
        }
        return go;
    }
}
