// Stand-in for the iTween plug-in: tweens position (to a point or along a path), rotation and scale of its GameObject, then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad,
        easeInCubic, easeOutCubic, easeInOutCubic,
        easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint,
        easeInSine, easeOutSine, easeInOutSine,
        easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc,
        linear, spring,
        easeInBounce, easeOutBounce, easeInOutBounce,
        easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic,
        punch
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    private enum Method
    {
        MoveTo,
        MoveFrom,
        RotateTo,
        RotateAdd,
        ScaleTo
    }

    private Method method;
    private Hashtable args;
    private EaseType easeType = EaseType.easeOutExpo;
    private LoopType loopType = LoopType.none;
    private float time, delay, elapsed;
    private bool isLocal, running, reverse;
    private Vector3 from, to;
    private Vector3[] path;
    private Quaternion startRotation;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            Debug.LogError("iTween.Hash needs key and value pairs.");
            return null;
        }
        Hashtable table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Method.MoveTo);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, args, Method.MoveFrom);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Method.RotateTo);
    }

    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Launch(target, args, Method.RotateAdd);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Method.ScaleTo);
    }

    // A new tween replaces the running ones that drive the same property; keys match in any case.
    private static void Launch(GameObject target, Hashtable args, Method method)
    {
        foreach (iTween other in target.GetComponents<iTween>())
        {
            if (Channel(other.method) == Channel(method))
            {
                Destroy(other);
            }
        }
        iTween tween = target.AddComponent<iTween>();
        tween.method = method;
        tween.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
        // iTween also accepts speed in place of time, plus onstart and onupdate callbacks; this
        // stub reads none of these, so a tween given only speed runs for one second.
        tween.time = tween.args.ContainsKey("time") ? Convert.ToSingle(tween.args["time"]) : 1f;
        tween.delay = tween.args.ContainsKey("delay") ? Convert.ToSingle(tween.args["delay"]) : 0f;
        tween.isLocal = tween.Flag("islocal", false);
        if (tween.args.ContainsKey("easetype"))
        {
            // Only an EaseType value works here: iTween also takes the ease name as a string,
            // which fails this cast with InvalidCastException.
            tween.easeType = (EaseType)tween.args["easetype"];
        }
        if (tween.args.ContainsKey("looptype"))
        {
            // As with easetype, a looptype given as a string fails the cast here, though iTween
            // accepts one.
            tween.loopType = (LoopType)tween.args["looptype"];
        }
    }

    private static int Channel(Method method)
    {
        return method <= Method.MoveFrom ? 0 : (method <= Method.RotateAdd ? 1 : 2);
    }

    private bool Flag(string key, bool fallback)
    {
        return args.ContainsKey(key) ? (bool)args[key] : fallback;
    }

    private void Update()
    {
        if (!running)
        {
            // The ignoretimescale key, which iTween honours, is never read here, so the delay and
            // the progress both follow the scaled Time.deltaTime.
            delay -= Time.deltaTime;
            if (delay > 0)
            {
                return;
            }
            Begin();
        }
        elapsed += Time.deltaTime;
        float t = time > 0 ? Mathf.Clamp01(elapsed / time) : 1f;
        Apply(Ease(easeType, reverse ? 1 - t : t));
        if (t < 1)
        {
            return;
        }
        if (loopType == LoopType.none)
        {
            Complete();
            return;
        }
        elapsed = 0;
        if (loopType == LoopType.pingPong)
        {
            reverse = !reverse;
        }
    }

    private void OnDisable()
    {
        if (args != null && Flag("destroyedwhendisable", false))
        {
            Destroy(this);
        }
    }

    // Start values are read when the delay is over.
    private void Begin()
    {
        running = true;
        Transform t = transform;
        switch (method)
        {
            case Method.MoveTo:
            case Method.MoveFrom:
                Vector3 current = isLocal ? t.localPosition : t.position;
                if (args.ContainsKey("path"))
                {
                    Vector3[] points = (Vector3[])args["path"];
                    path = points;
                    if (Flag("movetopath", true))
                    {
                        path = new Vector3[points.Length + 1];
                        path[0] = current;
                        points.CopyTo(path, 1);
                    }
                }
                else if (method == Method.MoveTo)
                {
                    from = current;
                    // iTween also accepts a Transform for position, rotation or scale, but this
                    // stub casts to Vector3 only, so a Transform throws.
                    to = (Vector3)args["position"];
                }
                else
                {
                    from = (Vector3)args["position"];
                    to = current;
                }
                break;
            case Method.RotateTo:
                from = isLocal ? t.localEulerAngles : t.eulerAngles;
                Vector3 rotation = (Vector3)args["rotation"];
                to = from + new Vector3(Mathf.DeltaAngle(from.x, rotation.x), Mathf.DeltaAngle(from.y, rotation.y), Mathf.DeltaAngle(from.z, rotation.z));
                break;
            case Method.RotateAdd:
                startRotation = t.localRotation;
                to = (Vector3)args["amount"];
                break;
            case Method.ScaleTo:
                from = t.localScale;
                to = (Vector3)args["scale"];
                break;
        }
    }

    private void Apply(float p)
    {
        Transform t = transform;
        Vector3 value = from + (to - from) * p;
        switch (method)
        {
            case Method.MoveTo:
            case Method.MoveFrom:
                if (path != null)
                {
                    value = PathPoint(path, p);
                }
                if (isLocal)
                {
                    t.localPosition = value;
                }
                else
                {
                    t.position = value;
                }
                break;
            case Method.RotateTo:
                if (isLocal)
                {
                    t.localEulerAngles = value;
                }
                else
                {
                    t.eulerAngles = value;
                }
                break;
            case Method.RotateAdd:
                t.localRotation = startRotation * Quaternion.Euler(to * p);
                break;
            case Method.ScaleTo:
                t.localScale = value;
                break;
        }
    }

    private void Complete()
    {
        Destroy(this);
        if (args.ContainsKey("oncomplete"))
        {
            GameObject target = args["oncompletetarget"] as GameObject;
            if (target == null)
            {
                target = gameObject;
            }
            target.SendMessage((string)args["oncomplete"], args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
        }
    }

    // Catmull-Rom spline through the points, each segment taking an equal share of p.
    private static Vector3 PathPoint(Vector3[] points, float p)
    {
        int segments = points.Length - 1;
        if (segments < 1)
        {
            return points[0];
        }
        float scaled = Mathf.Clamp01(p) * segments;
        int i = Math.Min((int)scaled, segments - 1);
        float u = scaled - i;
        Vector3 p0 = points[Math.Max(i - 1, 0)], p1 = points[i], p2 = points[i + 1], p3 = points[Math.Min(i + 2, segments)];
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    private static float Ease(EaseType type, float t)
    {
        int index = (int)type;
        // In this stub punch eases linearly, whereas iTween's punch curve shakes about the start
        // value and ends back at it.
        if (type == EaseType.linear || type == EaseType.punch)
        {
            return t;
        }
        // This spring is a simpler damped cosine than iTween's formula: both give 0 at t = 0 and 1
        // at t = 1, but the values in between differ.
        if (type == EaseType.spring)
        {
            // Overshoots the end and settles on it.
            return 1f - Mathf.Cos(t * 2.5f * Mathf.PI) * Mathf.Pow(1f - t, 2f);
        }
        int family = index < 21 ? index / 3 : 7 + (index - 23) / 3;
        switch ((index < 21 ? index : index - 23) % 3)
        {
            case 0:
                return EaseIn(family, t);
            case 1:
                return 1f - EaseIn(family, 1f - t);
            default:
                return t < 0.5f ? EaseIn(family, 2f * t) / 2f : 1f - EaseIn(family, 2f - 2f * t) / 2f;
        }
    }

    // The ease-in curve of each family: quad, cubic, quart, quint, sine, expo, circ, bounce, back, elastic.
    private static float EaseIn(int family, float t)
    {
        switch (family)
        {
            case 4:
                return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case 5:
                return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case 6:
                return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
            case 7:
                return 1f - BounceOut(1f - t);
            case 8:
                return t * t * (2.70158f * t - 1.70158f);
            case 9:
                return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
            default:
                return Mathf.Pow(t, family + 2);
        }
    }

    private static float BounceOut(float t)
    {
        if (t < 1f / 2.75f)
        {
            return 7.5625f * t * t;
        }
        if (t < 2f / 2.75f)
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
    }
}
