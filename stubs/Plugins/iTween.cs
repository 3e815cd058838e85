// Replaces iTween: tweens added to the target as components that advance each Update by Time.deltaTime, with its callbacks and path helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        spring,
        easeInSine,
        easeOutSine,
        easeOutCubic,
        easeOutQuart,
        easeInOutCirc,
        easeOutBounce,
        easeOutExpo
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private static readonly List<iTween> running = new List<iTween>();

    private string type;
    private Hashtable args;
    private float time = 1f;
    private float elapsed;
    private bool started;
    private bool stopped;
    private bool reverse;
    private bool isLocal;
    private EaseType ease = EaseType.easeOutExpo;
    private LoopType loop = LoopType.none;
    private Vector3 fromV;
    private Vector3 toV;
    private Vector3[] pathPoints;
    private Color fromC;
    private Color toC;
    private float fromF;
    private float toF;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // With an odd number of arguments, the last one is silently dropped here. iTween's own
        // Hash logs an error and returns null instead.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        MoveTo(target, Hash("position", position, "time", time));
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, "move", args);
    }

    public static void MoveAdd(GameObject target, Vector3 amount, float time)
    {
        Launch(target, "moveadd", Hash("amount", amount, "time", time));
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        ScaleTo(target, Hash("scale", scale, "time", time));
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, "scale", args);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Launch(target, "rotate", Hash("rotation", rotation, "time", time));
    }

    public static void ColorTo(GameObject target, Hashtable args)
    {
        Launch(target, "color", args);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, "value", args);
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, "punchscale", args);
    }

    public static void Stop()
    {
        foreach (iTween t in running.ToArray())
        {
            t.Dispose();
        }
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in running.ToArray())
        {
            if (t != null && t.gameObject == target)
            {
                t.Dispose();
            }
        }
    }

    public static void StopByName(string name)
    {
        foreach (iTween t in running.ToArray())
        {
            if (name != null && name.Equals(t.args["name"]))
            {
                t.Dispose();
            }
        }
    }

    public static bool IsMoving(GameObject target)
    {
        return running.Exists(t => t != null && !t.stopped && t.gameObject == target);
    }

    public static Vector3[] PathControlPointGenerator(Vector3[] path)
    {
        Vector3[] pts = new Vector3[path.Length + 2];
        Array.Copy(path, 0, pts, 1, path.Length);
        int last = pts.Length - 1;
        pts[0] = pts[1] + (pts[1] - pts[2]);
        pts[last] = pts[last - 1] + (pts[last - 1] - pts[last - 2]);
        if (pts[1] == pts[last - 1])
        {
            // A closed path continues smoothly through its start point.
            pts[0] = pts[last - 2];
            pts[last] = pts[2];
        }
        return pts;
    }

    public static Vector3 PointOnPath(Vector3[] path, float percent)
    {
        return Interp(PathControlPointGenerator(path), percent);
    }

    public static float PathLength(Vector3[] path)
    {
        Vector3[] pts = PathControlPointGenerator(path);
        Vector3 prev = Interp(pts, 0f);
        float length = 0f;
        int steps = path.Length * 20;
        for (int i = 1; i <= steps; i++)
        {
            Vector3 cur = Interp(pts, (float)i / steps);
            length += Vector3.Distance(prev, cur);
            prev = cur;
        }
        return length;
    }

    public static void PutOnPathExtended(GameObject target, Vector3[] controlPoints, float percent)
    {
        target.transform.position = Interp(controlPoints, percent);
    }

    private static Vector3 Interp(Vector3[] pts, float t)
    {
        t = Math.Max(0f, Math.Min(1f, t));
        int sections = pts.Length - 3;
        int cur = Math.Min((int)Math.Floor(t * sections), sections - 1);
        float u = t * sections - cur;
        Vector3 a = pts[cur];
        Vector3 b = pts[cur + 1];
        Vector3 c = pts[cur + 2];
        Vector3 d = pts[cur + 3];
        Vector3 r = (d - a + (b - c) * 3f) * (u * u * u) + (a * 2f - b * 5f + c * 4f - d) * (u * u) + (c - a) * u + b * 2f;
        return r * 0.5f;
    }

    private static void Launch(GameObject target, string type, Hashtable args)
    {
        if (target == null)
        {
            return;
        }
        Hashtable clean = new Hashtable();
        foreach (DictionaryEntry e in args)
        {
            clean[e.Key.ToString().ToLowerInvariant()] = e.Value;
        }
        if (type != "value")
        {
            // A new tween of the same kind replaces the one already running on the object.
            foreach (iTween old in target.GetComponents<iTween>())
            {
                if (old.type == type && !old.stopped)
                {
                    old.Dispose();
                }
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.type = type;
        tween.args = clean;
        running.Add(tween);
    }

    /// <summary>
    /// Begin reads only the keys handled below, so "delay" and "speed" have no effect. The tween
    /// starts on its first Update, where iTween would wait out the delay and derive the time from
    /// the speed.
    /// </summary>
    private void Begin()
    {
        started = true;
        if (args.ContainsKey("time"))
        {
            time = Convert.ToSingle(args["time"]);
        }
        isLocal = args["islocal"] is bool && (bool)args["islocal"];
        if (args["easetype"] is EaseType)
        {
            ease = (EaseType)args["easetype"];
        }
        else if (args["easetype"] is string)
        {
            Enum.TryParse((string)args["easetype"], out ease);
        }
        if (args["looptype"] is LoopType)
        {
            loop = (LoopType)args["looptype"];
        }
        else if (args["looptype"] is string)
        {
            Enum.TryParse((string)args["looptype"], out loop);
        }
        Transform tr = transform;
        switch (type)
        {
            case "move":
                fromV = isLocal ? tr.localPosition : tr.position;
                if (args["path"] is Vector3[])
                {
                    List<Vector3> path = new List<Vector3>((Vector3[])args["path"]);
                    if (!(args["movetopath"] is bool) || (bool)args["movetopath"])
                    {
                        path.Insert(0, fromV);
                    }
                    pathPoints = PathControlPointGenerator(path.ToArray());
                }
                toV = Target("position", fromV);
                break;
            case "moveadd":
                // The amount is always added in world space. iTween's MoveAdd defaults to
                // Space.Self, so it moves along the object's own axes unless the "space" key says
                // otherwise.
                fromV = tr.position;
                toV = fromV + (Vector3)args["amount"];
                break;
            case "scale":
                fromV = tr.localScale;
                toV = Target("scale", fromV);
                break;
            case "rotate":
                // "islocal" is not read for rotations: world eulerAngles are always used, whereas
                // iTween rotates localEulerAngles when islocal is true.
                fromV = tr.eulerAngles;
                toV = (Vector3)args["rotation"];
                break;
            case "punchscale":
                fromV = tr.localScale;
                toV = (Vector3)args["amount"];
                break;
            case "color":
                // Only this object's own Renderer is tinted. iTween's ColorTo also colors lights
                // and, since "includechildren" defaults to true, the object's children.
                Renderer r = GetComponent<Renderer>();
                fromC = r != null && r.material != null ? r.material.color : Color.white;
                toC = args["color"] is Color ? (Color)args["color"] : fromC;
                break;
            case "value":
                fromF = Convert.ToSingle(args["from"]);
                toF = Convert.ToSingle(args["to"]);
                break;
        }
        Callback("onstart", null);
    }

    private Vector3 Target(string key, Vector3 current)
    {
        Vector3 v = current;
        if (args[key] is Vector3)
        {
            v = (Vector3)args[key];
        }
        else if (args[key] is Transform)
        {
            Transform t = (Transform)args[key];
            v = key == "scale" ? t.localScale : (isLocal ? t.localPosition : t.position);
        }
        if (args.ContainsKey("x"))
        {
            v.x = Convert.ToSingle(args["x"]);
        }
        if (args.ContainsKey("y"))
        {
            v.y = Convert.ToSingle(args["y"]);
        }
        if (args.ContainsKey("z"))
        {
            v.z = Convert.ToSingle(args["z"]);
        }
        return v;
    }

    void Update()
    {
        if (stopped)
        {
            return;
        }
        if (!started)
        {
            Begin();
        }
        bool unscaled = args["ignoretimescale"] is bool && (bool)args["ignoretimescale"];
        elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
        float p = time > 0f ? Math.Min(1f, elapsed / time) : 1f;
        Apply(reverse ? 1f - p : p);
        if (p < 1f)
        {
            return;
        }
        if (loop == LoopType.none)
        {
            Dispose();
        }
        else
        {
            elapsed = 0f;
            reverse = loop == LoopType.pingPong && !reverse;
        }
        Callback("oncomplete", null);
    }

    private void Apply(float p)
    {
        float e = Ease(ease, p);
        Transform tr = transform;
        object value = null;
        switch (type)
        {
            case "move":
                Vector3 pos = pathPoints != null ? Interp(pathPoints, e) : fromV + (toV - fromV) * e;
                if (isLocal)
                {
                    tr.localPosition = pos;
                }
                else
                {
                    tr.position = pos;
                }
                if (pathPoints != null && args["orienttopath"] is bool && (bool)args["orienttopath"])
                {
                    tr.LookAt(Interp(pathPoints, Math.Min(1f, e + 0.05f)));
                }
                break;
            case "moveadd":
                tr.position = fromV + (toV - fromV) * e;
                break;
            case "scale":
                tr.localScale = fromV + (toV - fromV) * e;
                break;
            case "rotate":
                tr.eulerAngles = new Vector3(Angle(fromV.x, toV.x, e), Angle(fromV.y, toV.y, e), Angle(fromV.z, toV.z, e));
                break;
            case "punchscale":
                float punch = p <= 0f || p >= 1f ? 0f : (float)(Math.Pow(2, -10 * p) * Math.Sin(p * 2 * Math.PI / 0.3));
                tr.localScale = fromV + toV * punch;
                break;
            case "color":
                Renderer r = GetComponent<Renderer>();
                if (r != null && r.material != null)
                {
                    r.material.color = Color.Lerp(fromC, toC, e);
                }
                break;
            case "value":
                value = fromF + (toF - fromF) * e;
                // int from and to hand an int, as the onupdate methods that take them expect
                if (args["from"] is int && args["to"] is int)
                {
                    value = (int)Math.Round((float)value);
                }
                break;
        }
        Callback("onupdate", value);
    }

    private static float Angle(float from, float to, float e)
    {
        float diff = ((to - from) % 360f + 540f) % 360f - 180f;
        return from + diff * e;
    }

    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear:
                return t;
            case EaseType.spring:
                return (float)((Math.Sin(t * Math.PI * (0.2 + 2.5 * t * t * t)) * Math.Pow(1 - t, 2.2) + t) * (1 + 1.2 * (1 - t)));
            case EaseType.easeInSine:
                return (float)(1 - Math.Cos(t * Math.PI / 2));
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            case EaseType.easeOutCubic:
                return (t - 1) * (t - 1) * (t - 1) + 1;
            case EaseType.easeOutQuart:
                return 1 - (t - 1) * (t - 1) * (t - 1) * (t - 1);
            case EaseType.easeInOutCirc:
                return t < 0.5f
                    ? (float)(0.5 * (1 - Math.Sqrt(1 - 4 * t * t)))
                    : (float)(0.5 * (Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1));
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f)
                {
                    return 7.5625f * t * t;
                }
                if (t < 2 / 2.75f)
                {
                    t -= 1.5f / 2.75f;
                    return 7.5625f * t * t + 0.75f;
                }
                if (t < 2.5f / 2.75f)
                {
                    t -= 2.25f / 2.75f;
                    return 7.5625f * t * t + 0.9375f;
                }
                t -= 2.625f / 2.75f;
                return 7.5625f * t * t + 0.984375f;
            default:
                // easeOutExpo returns exactly 1 at t = 1, so the tween lands on its target.
                // iTween's formula, 1 - 2^(-10t), stops at about 0.999 of the way.
                return t >= 1f ? 1f : (float)(1 - Math.Pow(2, -10 * t));
        }
    }

    private void Callback(string key, object value)
    {
        object callback = args[key];
        if (callback == null)
        {
            return;
        }
        object param = args.ContainsKey(key + "params") ? args[key + "params"] : value;
        if (callback is Action)
        {
            ((Action)callback)();
        }
        else if (callback is Action<object>)
        {
            ((Action<object>)callback)(param);
        }
        else if (callback is string)
        {
            GameObject target = args[key + "target"] as GameObject;
            if (target == null)
            {
                target = gameObject;
            }
            if (param == null)
            {
                target.SendMessage((string)callback, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                target.SendMessage((string)callback, param, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    private void Dispose()
    {
        stopped = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDestroy()
    {
        running.Remove(this);
    }
}
