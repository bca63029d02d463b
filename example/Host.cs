// The host's part, which a Unity player and a phone would play: it runs frames of 1/30 s and turns
// typed commands into touches, keys, button clicks and sensor readings for the game's scripts, and
// prints what the screen would show of an object. Commands are listed in README.md.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Vuforia;

public static class Host
{
    /// <summary>
    /// Middle of the 1080x1920 screen that the Camera stub assumes. Taps, drags and pinches that
    /// name no target start here.
    /// </summary>
    static readonly Vector2 Centre = new Vector2(540, 960);

    /// <summary>A fresh world on dataPath (persistentDataPath), starting in the map scene.</summary>
    public static void Start(string dataPath)
    {
        Engine.Reset();
        // A relative dataPath is resolved once against the working directory, so the game sees an
        // absolute persistentDataPath.
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Directory.CreateDirectory(Application.persistentDataPath);
        Directory.CreateDirectory("/storage/emulated/0/DCIM/Camera");
        // The location starts at latitude 0, longitude 0 until a gps command replaces it.
        Input.location.lastData = new LocationInfo();
        // Prefabs must run before the first Load. Map hands out the arena and AR camera that
        // Prefabs builds, and the Resources entries come from it too.
        Scenes.Prefabs();
        Scenes.Load("map");
    }

    /// <summary>
    /// Plays the commands in order, each through Do. An exception stops the remaining lines.
    /// </summary>
    public static void Run(params string[] lines)
    {
        foreach (string line in lines) Do(line);
    }

    /// <summary>
    /// Unlike GameObject.Find, this never returns null: a missing name throws, and Program prints
    /// that as an error line.
    /// </summary>
    public static GameObject Find(string name) =>
        GameObject.Find(name) ?? throw new ArgumentException("no object named " + name + " in the scene");

    public static void Do(string line)
    {
        // Splitting drops empty pieces, so extra spaces are harmless, and blank lines or lines
        // starting with # do nothing. A missing argument makes w[i] throw
        // IndexOutOfRangeException.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait":
                // Seconds become frames at 30 a second, rounded. So wait 1 runs 30 frames, wait
                // 0.1 runs 3, and any wait under 1/60 s runs none.
                for (int i = 0; i < Math.Round(F(w[1]) * 30); i++) Frame();
                break;
            case "tap":
                // tap x y touches that screen point, and tap name touches where the object shows
                // on MainCamera. Both forms run two frames.
                Tap(w.Length > 2 ? new Vector2(F(w[1]), F(w[2])) : OnScreen(w[1]), 1);
                break;
            case "taps":
                // taps n gives n taps on the centre, the k-th carrying tap count k, as a phone
                // counts quick repeated taps. For example, taps 3 runs six frames.
                for (int i = 1; i <= int.Parse(w[1]); i++) Tap(Centre, i);
                break;
            case "drag":
                // drag dx dy n [name] starts at the named object or at the centre and moves by
                // (dx, dy) over n frames.
                Drag(w.Length > 4 ? OnScreen(w[4]) : Centre, new Vector2(F(w[1]), F(w[2])), int.Parse(w[3]));
                break;
            case "pinch":
                // Two fingers start 1000 px apart around the centre. Only the right one moves, by
                // dx along x in a single frame, so pinch 200 ends them 1200 apart and pinch -200
                // ends them 800 apart. The pinch takes three frames in all.
                Vector2 a = Centre - new Vector2(500, 0), b = Centre + new Vector2(500, 0), d = new Vector2(F(w[1]), 0);
                Frame(Touch(TouchPhase.Began, a, default, 0), Touch(TouchPhase.Began, b, default, 0));
                Frame(Touch(TouchPhase.Moved, a, default, 0), Touch(TouchPhase.Moved, b + d, d, 0));
                Frame(Touch(TouchPhase.Ended, a, default, 0), Touch(TouchPhase.Ended, b + d, default, 0));
                break;
            case "key":
                // Enum.Parse throws for a name outside KeyCode. Frame clears keysDown afterwards,
                // so GetKeyDown is true for this one frame only.
                Input.keysDown.Add(Enum.Parse<KeyCode>(w[1]));
                Frame();
                break;
            case "click":
                // Words after the method name join into one argument, so click panel SetName Son
                // Goku passes "Son Goku". The frame after the call lets the scripts react to it.
                Click(Find(w[1]), w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                Frame();
                break;
            case "type":
                // Sets the text directly, as if typed into the field, with no frame run.
                Find(w[1]).GetComponent<Text>().text = string.Join(" ", w.Skip(2));
                break;
            case "aim":
                Find(w[1]).transform.LookAt(Find(w[2]).transform);
                break;
            case "track":
                // Any word but found reports NOT_FOUND.
                Find(w[1]).GetComponent<TrackableBehaviour>().OnTrackerUpdate(
                    w[2] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND);
                break;
            case "online":
            case "offline":
                Application.internetReachability = w[0] == "online"
                    ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "gps":
                // Replaces the whole fix, so both coordinates must be given each time.
                Input.location.lastData = new LocationInfo { latitude = F(w[1]), longitude = F(w[2]) };
                break;
            case "show":
                Console.WriteLine(Show(Find(w[1])));
                break;
            case "axis":
                Console.WriteLine("axis " + w[1] + " = " + CrossPlatformInputManager.GetAxis(w[1]));
                break;
            case "scene":
                Scenes.Load(w[1]);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Throws FormatException on a word that is not a number, which Program prints as an error.
    /// </summary>
    static float F(string s) => float.Parse(s);

    /// <summary>Where the object shows on MainCamera's screen.</summary>
    static Vector2 OnScreen(string name)
    {
        // Only x and y are kept; the stub's z is the depth in front of the camera.
        Vector3 at = Find("MainCamera").GetComponent<Camera>().WorldToScreenPoint(Find(name).transform.position);
        return new Vector2(at.x, at.y);
    }

    static Touch Touch(TouchPhase phase, Vector2 position, Vector2 delta, int taps) =>
        new Touch { phase = phase, position = position, deltaPosition = delta, tapCount = taps };

    /// <summary>One frame with these fingers down; a level asked for in it is built after it.</summary>
    static void Frame(params Touch[] touches)
    {
        // The first finger doubles as the mouse. With no fingers, the mouse keeps its last
        // position.
        Input.touches = touches;
        Input.mousePosition = touches.Length > 0 ? touches[0].position : Input.mousePosition;
        Engine.Frame();
        // Touches and keys are cleared after the frame, so each lasts exactly one frame.
        Input.touches = new Touch[0];
        Input.keysDown.Clear();
        // A level asked for during the frame is loaded only after the frame ends, so the whole
        // frame runs in the old scene. The request is cleared before loading so it is not loaded
        // again on the next frame.
        if (Engine.levelToLoad == null) return;
        string level = Engine.levelToLoad;
        Engine.levelToLoad = null;
        Scenes.Load(level);
    }

    static void Tap(Vector2 at, int count)
    {
        // The finger goes down in one frame and up in the next, at the same point and with the
        // same tap count.
        Frame(Touch(TouchPhase.Began, at, default, count));
        Frame(Touch(TouchPhase.Ended, at, default, count));
    }

    /// <summary>One finger down, n frames that share the whole move, then up; like a phone, its tap count is 1.</summary>
    static void Drag(Vector2 at, Vector2 move, int n)
    {
        // The move is cut into n equal steps, each also sent as deltaPosition: drag 100 0 4 moves
        // 25 px a frame and runs 6 frames. With n 0 the loop does not run, and the finger lifts
        // where it went down.
        Vector2 step = new Vector2(move.x / n, move.y / n);
        Frame(Touch(TouchPhase.Began, at, default, 1));
        for (int i = 0; i < n; i++)
        {
            at += step;
            Frame(Touch(TouchPhase.Moved, at, step, 1));
        }
        Frame(Touch(TouchPhase.Ended, at, default, 1));
    }

    /// <summary>A UI button: the public method on one of the object's components.</summary>
    static void Click(GameObject go, string method, string arg)
    {
        foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
        {
            // Picks the first component, in GetComponents order, with a public method of that
            // name. The method must take one parameter when an argument is given and none
            // otherwise.
            MethodInfo m = b.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
            if (m == null) continue;
            // A string parameter gets the text as it is; any other parameter is handed the
            // argument parsed as a float.
            object[] args = arg == null ? new object[0]
                : new[] { m.GetParameters()[0].ParameterType == typeof(string) ? arg : (object)F(arg) };
            // MethodInfo.Invoke wraps whatever the method throws in a TargetInvocationException,
            // which is why Program prints the inner exception's message.
            m.Invoke(b, args);
            return;
        }
        throw new ArgumentException(go.name + " has no button method " + method);
    }

    /// <summary>Position, scale and each component's public values.</summary>
    public static string Show(GameObject go)
    {
        // The first line gives the name, world position and local scale. Then comes one indented
        // line per component with its public instance fields, Transform excepted.
        string s = go.name + " position " + go.transform.position + " scale " + go.transform.localScale;
        foreach (Component c in go.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            s += "\n  " + c.GetType().Name + ":";
            // Fields declared on UnityEngine.Object and Component are left out, leaving each
            // script's own fields.
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)
                .Where(f => f.DeclaringType != typeof(UnityEngine.Object) && f.DeclaringType != typeof(Component)))
                s += " " + f.Name + "=" + Value(f.GetValue(c));
        }
        return s;
    }

    /// <summary>
    /// The order of cases matters. A Unity object that tests false shows as null, and a component
    /// shows as its object's name. Strings and dictionaries are matched before IEnumerable, which
    /// they also are. Floats keep at most three decimals, so 1/3 shows as 0.333 and 2.5 as 2.5, and
    /// collections recurse through Value.
    /// </summary>
    static string Value(object v) => v switch
    {
        null => "null",
        UnityEngine.Object o => !o ? "null" : o is Component c ? c.gameObject.name : o.name,
        string t => "\"" + t + "\"",
        float f => f.ToString("0.###"),
        IDictionary d => "{" + string.Join(", ", d.Keys.Cast<object>().Select(k => k + ": " + Value(d[k]))) + "}",
        IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Value)) + "]",
        _ => v.ToString()
    };
}
