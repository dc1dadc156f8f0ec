using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using EduUtils.Interface;
using EduUtils.Visual;
using UnityEngine;

/// <summary>
/// Does Unity's part for one mini-game: loads its scene, runs frames, and turns a user's typed
/// commands into pointer, button and key input. Everything it has to say goes to Output.
/// </summary>
public class Host
{
    public static readonly string Commands =
        "wait SECONDS | click NAME | down NAME | up | move X Y | key KEY | keydown KEY | keyup KEY | look";

    /// <summary>The status the game handed to die(), or null while it runs.</summary>
    public int? Status { get; private set; }

    public Action<string> Output = Console.WriteLine;

    public static IEnumerable<string> Games =>
        typeof(Host).Assembly.GetTypes().Where(t => t.Namespace == "Scenes" && t.GetMethod("Build") != null).Select(t => t.Name).OrderBy(n => n);

    static Host current;

    static Host()
    {
        Application.logMessageReceived += (message, stackTrace, type) => current?.Output(message);
        Engine.SoundPlayed += clip => current?.Output("sound: " + (clip == null ? "(none)" : clip.name));
        MainGameScript.GameEnded += (game, status) =>
        {
            current.Status ??= status;
            current.Output("die: " + status);
        };
    }

    public Host()
    {
        current = this;
    }

    /// <summary>Builds the named game's scene with the seed; false when there is no such game.</summary>
    public bool Load(string game, int seed)
    {
        System.Reflection.MethodInfo build = typeof(Host).Assembly.GetType("Scenes." + game)?.GetMethod("Build");
        if (build == null) return false;
        UnityEngine.Random.InitState(seed);
        Status = null;
        Engine.Load(() => build.Invoke(null, null));
        Engine.Frame();
        return true;
    }

    /// <summary>Runs the game for that much game time, or until it ends.</summary>
    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - 1e-4f && Status == null; t += Engine.FrameTime)
            Engine.Frame();
    }

    void Frame()
    {
        if (Status == null) Engine.Frame();
    }

    public void Click(string name)
    {
        Down(name);
        Up();
    }

    public void Down(string name)
    {
        Input.SetPointer(Find(name).transform.position);
        Input.SetMouseButton(0, true);
        Frame();
    }

    public void Up()
    {
        Input.SetMouseButton(0, false);
        Frame();
    }

    public void Move(float x, float y)
    {
        Input.SetPointer(new Vector2(x, y));
        Frame();
    }

    public void Key(KeyCode key)
    {
        KeyDown(key);
        KeyUp(key);
    }

    public void KeyDown(KeyCode key)
    {
        Input.SetKey(key, true);
        Frame();
    }

    public void KeyUp(KeyCode key)
    {
        Input.SetKey(key, false);
        Frame();
    }

    /// <summary>The active object by name or Parent/Child path, with #N for the N-th match.</summary>
    public GameObject Find(string name)
    {
        int nth = 1;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
            name = name.Substring(0, hash);
        string[] path = name.Split('/');
        GameObject found = Active().Where(go => Matches(go.transform, path)).Skip(nth - 1).FirstOrDefault();
        return found ?? throw new ArgumentException("no active object " + name);
    }

    static bool Matches(Transform t, string[] path)
    {
        for (int i = path.Length - 1; i >= 0; i--, t = t.parent)
        {
            if (t == null || t.name != path[i]) return false;
        }
        return true;
    }

    static IEnumerable<GameObject> Active()
    {
        var stack = new Stack<Transform>(Engine.Roots.Where(go => go.activeSelf).Select(go => go.transform).Reverse());
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
            {
                if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
            }
        }
    }

    /// <summary>The active objects, a line each, indented by depth: what a user would see (nothing scaled to zero or with its sprite hidden), turned where turned.</summary>
    public void Look()
    {
        foreach (GameObject go in Active())
        {
            SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
            if (go.transform.lossyScale.x == 0 || go.transform.lossyScale.y == 0 || sprite != null && !sprite.enabled) continue;
            int depth = 0;
            for (Transform t = go.transform.parent; t != null; t = t.parent) depth++;
            Vector3 p = go.transform.position;
            string line = new string(' ', depth * 2) + go.name;
            if (go.tag != "Untagged") line += " [" + go.tag + "]";
            line += string.Format(CultureInfo.InvariantCulture, " ({0:0.##}, {1:0.##})", p.x, p.y);
            float angle = go.transform.eulerAngles.z;
            if (angle != 0) line += string.Format(CultureInfo.InvariantCulture, " turned {0:0.#}", angle);
            ObjectSequence sequence = go.GetComponent<ObjectSequence>();
            if (sequence != null && sequence.transform.childCount > 0) line += " #" + sequence.CurrentChildIndex;
            Output(line);
        }
    }

    /// <summary>Carries out one typed command; one line says so when it cannot.</summary>
    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string argument = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        try
        {
            switch (words[0])
            {
                case "wait": Wait(float.Parse(argument, CultureInfo.InvariantCulture)); break;
                case "click": Click(argument); break;
                case "down": Down(argument); break;
                case "up": Up(); break;
                case "move": Move(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture)); break;
                case "key": Key(Enum.Parse<KeyCode>(argument)); break;
                case "keydown": KeyDown(Enum.Parse<KeyCode>(argument)); break;
                case "keyup": KeyUp(Enum.Parse<KeyCode>(argument)); break;
                case "look": Look(); break;
                default: Output("unknown command: " + words[0] + " (commands: " + Commands + ")"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            Output("cannot " + line + ": " + e.Message);
        }
    }
}
