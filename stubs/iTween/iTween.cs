// Small working replacement for the iTween tween library (written from the game's calls, not
// iTween's code): one component for each running tween, moving a scale or a position over its time
// on the game clock. Every ease is applied as linear; pingPong loops until Stop; a tween removes
// itself when done.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutElastic }
    public enum LoopType { none, pingPong }

    enum Kind { Scale, PunchScale, ShakePosition }

    [NonSerialized] Kind kind;
    [NonSerialized] Vector3 from, to, amount, origin;
    [NonSerialized] float time, delay, elapsed;
    [NonSerialized] bool pingPong, begun;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    static iTween Add(GameObject target, Kind kind, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        t.delay = args.ContainsKey("delay") ? Convert.ToSingle(args["delay"]) : 0f;
        t.pingPong = args.ContainsKey("looptype") && (LoopType)args["looptype"] == LoopType.pingPong;
        return t;
    }

    public static void ScaleTo(GameObject target, Hashtable args) => Add(target, Kind.Scale, args).to = (Vector3)args["scale"];

    public static void ScaleTo(GameObject target, Vector3 scale, float time) => ScaleTo(target, Hash("scale", scale, "time", time));

    /// <summary>Sets the scale at once and tweens it back to what it was.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween t = Add(target, Kind.Scale, args);
        t.to = target.transform.localScale;
        t.from = (Vector3)args["scale"];
        t.begun = true;
        target.transform.localScale = t.from;
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time) => ScaleFrom(target, Hash("scale", scale, "time", time));

    public static void PunchScale(GameObject target, Vector3 amount, float time) =>
        Add(target, Kind.PunchScale, Hash("time", time)).amount = amount;

    public static void ShakePosition(GameObject target, Vector3 amount, float time) =>
        Add(target, Kind.ShakePosition, Hash("time", time)).amount = amount;

    /// <summary>Stops every tween on the object, leaving it where it is.</summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
    }

    void Update()
    {
        if (delay > 0f)
        {
            delay -= Time.deltaTime;
            return;
        }
        if (!begun)
        {
            begun = true;
            from = transform.localScale;
            origin = kind == Kind.ShakePosition ? transform.localPosition : transform.localScale;
        }
        elapsed += Time.deltaTime;
        float t = time <= 0f ? 1f : Mathf.Min(1f, elapsed / time);
        switch (kind)
        {
            case Kind.Scale:
                float s = pingPong ? 1f - Mathf.Abs(1f - (elapsed / time) % 2f) : t;
                transform.localScale = from + (to - from) * s;
                break;
            case Kind.PunchScale:
                transform.localScale = origin + amount * ((float)Math.Sin(t * 4f * Math.PI) * (1f - t));
                break;
            case Kind.ShakePosition:
                Vector3 r = new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
                transform.localPosition = t < 1f ? origin + Vector3.Scale(amount, r) * (1f - t) : origin;
                break;
        }
        if (t >= 1f && !pingPong) Destroy(this);
    }
}
