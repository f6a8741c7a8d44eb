// Stand-in for the Unity player, and the program's start: loads the layout, runs the scripts' Awake, Start,
// Update and coroutines frame by frame, and turns typed lines into taps, drags and messages. Commands (one
// frame runs after each): click PATH, drag PATH DX, send PATH METHOD [TEXT], wait SECONDS, show [PATH], quit.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Player
{
    const float FrameTime = 0.1f;

    public static void Main(string[] args)
    {
        var player = new Player(args.Length > 0 ? args[0] : "src/Layout.txt");
        for (string line = Console.ReadLine(); line != null && line.Trim() != "quit"; line = Console.ReadLine()) player.Run(line);
    }

    public Player(string layout)
    {
        Application.dataPath = Path.GetDirectoryName(Path.GetFullPath(layout));
        GameObject.roots.Clear();
        Layout.Build(File.ReadAllLines(layout));
        Frame();
    }

    public void Run(string line)
    {
        string[] w = line.Trim().Split(' ', 4);
        string rest = line.Trim().Substring(w[0].Length).Trim();
        int cut = rest.LastIndexOf(' ');
        Safe(() =>
        {
            if (w[0] == "click") Click(Find(rest));
            else if (w[0] == "drag") Drag(Find(rest.Substring(0, cut)), new PointerEventData { delta = new Vector2(float.Parse(rest.Substring(cut + 1)), 0) });
            else if (w[0] == "send") Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
            else if (w[0] == "wait") for (float t = FrameTime; t < float.Parse(w[1]); t += FrameTime) Frame();
            else if (w[0] == "show")
                foreach (GameObject go in (rest == "" ? GameObject.Scene() : Find(rest).transform.Tree()).Where(g => g.activeInHierarchy))
                    Console.WriteLine(string.Join(" ", new[] { go.Path(), go.transform.localPosition.x == 0 ? null : "x=" + go.transform.localPosition.x }
                        .Concat(go.components.Select(c => c.Describe())).Where(s => s != null)));
            else Console.WriteLine("unknown command: " + w[0]);
        });
        Frame();
    }

    static GameObject Find(string path) => GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);

    /// <summary>A disabled or not interactable control takes no tap; a toggle flips.</summary>
    static void Click(GameObject go)
    {
        Selectable s = go.GetComponent<Selectable>();
        if (s == null || !s.enabled || !s.interactable) Console.WriteLine("no tap: " + go.name);
        else if (s is Toggle t) t.isOn = !t.isOn;
        else ((Button)s).onClick.Invoke();
    }

    static void Drag(GameObject go, PointerEventData data)
    {
        go.GetComponent<IBeginDragHandler>().OnBeginDrag(data);
        go.GetComponent<IDragHandler>().OnDrag(data);
        go.GetComponent<IEndDragHandler>().OnEndDrag(data);
    }

    static void Frame()
    {
        MonoBehaviour[] all = GameObject.Scene().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        foreach (MonoBehaviour b in all.Where(b => !b.awoken)) { b.awoken = true; Safe(() => b.Call("Awake")); }
        foreach (MonoBehaviour b in all.Where(b => b.enabled && !b.started)) { b.started = true; Safe(() => b.Call("Start")); }
        foreach (MonoBehaviour b in all.Where(b => b.enabled))
        {
            Safe(() => b.Call("Update"));
            foreach (IEnumerator r in b.routines.ToList())
            {
                bool done = true;
                Safe(() => done = !r.MoveNext());
                if (done) b.routines.Remove(r);
            }
        }
        foreach (AudioSource a in GameObject.Scene().SelectMany(g => g.components.OfType<AudioSource>())) a.Advance(FrameTime);
    }

    /// <summary>As in Unity, an exception is printed and the player goes on.</summary>
    static void Safe(Action action)
    {
        try { action(); }
        catch (Exception e) { Console.WriteLine(e.GetBaseException().GetType().Name + ": " + e.GetBaseException().Message); }
    }
}
