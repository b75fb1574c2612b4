// The host's part, which Unity does for the game: it starts a scene (Scenes.cs builds each one,
// as the scene files are not written), runs the engine stand-in's frame loop and feeds it the
// typed input, one command a line, until the input ends or the game quits.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Start(args.Length > 0 ? args[0] : "0");
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            Command(line);
        }
    }

    // A new run from a scene, given by its name or build index.
    public static void Start(string scene)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Engine.Reset();
        Scenes.Add();
        Engine.Load(int.TryParse(scene, out int index) ? index : Engine.SceneNames.ToList().IndexOf(scene));
    }

    public static void Command(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "wait": Run(float.Parse(arg)); break;
            case "key": Press(Enum.Parse<KeyCode>(arg), 0); break;
            case "hold": Press(Enum.Parse<KeyCode>(arg.Split(' ')[0]), float.Parse(arg.Split(' ')[1])); break;
            case "click": Press(KeyCode.Mouse0, 0); break;
            case "mouse": Press(KeyCode.Mouse0, float.Parse(arg)); break;
            case "look": Look(arg); break;
            case "button": Button(arg); break;
            case "show": Show(arg); break;
            case "": break;
            default: Engine.Out.WriteLine("[?] " + line); break;
        }
    }

    static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Engine.Step); i > 0 && !Engine.Quit; i--)
        {
            Engine.Frame();
        }
    }

    // Down for one frame, held for the seconds given, up the frame after.
    static void Press(KeyCode key, float seconds)
    {
        Engine.Hold(key, true);
        Engine.Frame();
        Run(seconds);
        Engine.Hold(key, false);
        Engine.Frame();
    }

    // Moves the mouse a little each frame until the main camera faces the object.
    static void Look(string name)
    {
        GameObject target = GameObject.Find(name);
        bool still = false;
        for (int i = 0; target != null && i < 300 && !Engine.Quit; i++)
        {
            Camera cam = Camera.main;
            if (cam == null) break;
            Vector3 d = target.transform.position - cam.transform.position;
            Vector3 e = cam.transform.eulerAngles;
            float yaw = Angle(MathF.Atan2(d.x, d.z) * 180 / MathF.PI - e.y);
            float pitch = Angle(-MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI - e.x);
            // The turn shows a frame late, so it is done once a frame without mouse leaves it there.
            bool near = Math.Abs(yaw) < 0.3f && Math.Abs(pitch) < 0.3f;
            if (near && still) return;
            still = near;
            Engine.MoveMouse(near ? 0 : yaw / 30, near ? 0 : -pitch / 25);
            Engine.Frame();
        }
        Engine.Out.WriteLine("[look] can't face " + name);
    }

    static float Angle(float degrees) => ((degrees % 360) + 540) % 360 - 180;

    // What a button's OnClick does in a scene: the public method of that name, on the first active
    // script that has it.
    static void Button(string method)
    {
        foreach (MonoBehaviour script in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
        {
            MethodInfo m = script.GetType().GetMethod(method, Type.EmptyTypes);
            if (m == null) continue;
            try { m.Invoke(script, null); }
            catch (TargetInvocationException e) { Engine.Out.WriteLine("[error] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
            return;
        }
        Engine.Out.WriteLine("[button] nothing does " + method);
    }

    static void Show(string name)
    {
        Transform t = UnityEngine.Object.FindObjectsOfType<Transform>(true).FirstOrDefault(x => x.name == name);
        if (t == null)
        {
            Engine.Out.WriteLine("[show] no " + name);
            return;
        }
        var parts = new[] { t.gameObject.activeInHierarchy ? "active" : "inactive", "position " + t.position, "rotation " + t.eulerAngles, "scale " + t.localScale }
            .Concat(t.gameObject.GetComponents<Component>().Select(c => c.Show()).Where(s => s != null));
        Engine.Out.WriteLine("[show] " + name + ": " + string.Join(", ", parts));
    }
}
