// Replacement for iTween (a third-party tween script), not iTween itself: Hash, MoveAdd and
// ScaleAdd as the game's scripts call them. A tween waits "delay" seconds, then moves by x/y/z
// along the object's own axes (MoveAdd) or adds x/y/z to its localScale (ScaleAdd) over "time"
// seconds, eased by "easetype" (linear when none is given): a move goes a step each frame, so
// moves on one object add up, and a scale is set each frame from where it started; at its end it
// sends "oncomplete" to "oncompletetarget" (the tweened object when none is given). Keys are
// case-insensitive.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutSine }

    private Hashtable args;
    private bool scale;
    private Vector3 amount, from, applied;
    private float elapsed;
    private bool started;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveAdd(GameObject target, Hashtable args) => Launch(target, args, false);
    public static void ScaleAdd(GameObject target, Hashtable args) => Launch(target, args, true);

    static void Launch(GameObject target, Hashtable args, bool scale)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.scale = scale;
        tween.amount = new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
    }

    static float Number(Hashtable args, string key, float otherwise) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;

    void Update()
    {
        elapsed += Time.deltaTime;
        float delay = Number(args, "delay", 0), time = Number(args, "time", 1);
        if (elapsed < delay) return;
        float t = time <= 0 ? 1 : Mathf.Clamp((elapsed - delay) / time, 0, 1);
        if (args["easetype"] is EaseType) t = (1 - MathF.Cos(MathF.PI * t)) / 2;
        if (!started) from = transform.localScale;
        started = true;
        if (scale) transform.localScale = from + amount * t;
        else transform.Translate(amount * t - applied);
        applied = amount * t;
        if (elapsed - delay < time) return;
        Destroy(this);
        if (args["oncomplete"] is string message)
            (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(message);
    }
}
