// Plays UI effects by UIEffectTemplate id.
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIEffect : MonoBehaviour
{
    /// <summary>
    /// Every UIEffect made by Create until Remove or its own OnDestroy drops it; grouped
    /// replacement and Clear search this list.
    /// </summary>
    static List<UIEffect> liveEffects = new List<UIEffect>();
    /// <summary>
    /// Per group, the (id, type) pairs waiting to be played one after another by PlayQueue.
    /// </summary>
    static Dictionary<int, Queue<KeyValuePair<int, int>>> queues = new Dictionary<int, Queue<KeyValuePair<int, int>>>();
    /// <summary>
    /// Groups whose queued effect is loading or alive; while a group is here, PlayQueue only
    /// enqueues.
    /// </summary>
    static HashSet<int> queuePlaying = new HashSet<int>();
    /// <summary>
    /// Raised by Clear; loads begun in an earlier generation deliver null, and queued effects made
    /// in one no longer advance their group.
    /// </summary>
    static int generation;

    int id;
    /// <summary>
    /// -1 means the effect belongs to no group, as for the PlayAt overloads that take a parent and
    /// for bullets.
    /// </summary>
    int group = -1;
    bool queued;
    int madeIn;

    Transform bulletTarget;
    float bulletSpeed;
    AnimationCurve[] bulletCurves;
    Action<GameObject> onArrived;
    /// <summary>
    /// Fraction of the path covered, from 0 to 1.
    /// </summary>
    float bulletProgress;

    public static void PlayAt(int id, Transform parent)
    {
        PlayAt(id, parent, (Action<GameObject>)null);
    }

    public static void PlayAt(int id, Transform parent, LuaFunction func)
    {
        PlayAt(id, parent, ToAction(func));
    }

    public static void PlayAt(int id, Transform parent, Action<GameObject> onEnd, GameObject prefab = null)
    {
        Load(id, prefab, (go) => Create(go, parent, id, -1, false, onEnd));
    }

    public static void PlayAt(int id, Vector3 pos, Action<GameObject> onEnd, GameObject prefab = null)
    {
        // The effect goes under the UI effect node and is moved to pos inside the creation
        // callback, before onEnd runs.
        Load(id, prefab, (go) => Create(go, UIUtility.GetUIEffectNode(), id, -1, false, (obj) =>
        {
            if (obj != null)
            {
                obj.transform.position = pos;
            }
            if (onEnd != null)
            {
                onEnd(obj);
            }
        }));
    }

    public static void PlayAt(int id, int type, int group)
    {
        PlayAt(id, type, group, (Action<GameObject>)null, null);
    }

    public static void PlayAt(int id, int type, int group, LuaFunction func)
    {
        PlayAt(id, type, group, ToAction(func), null);
    }

    public static void PlayAt(int id, int type, int group, Action<GameObject> onEnd, GameObject prefab)
    {
        // Earlier live effects with the same id and group are destroyed first, so this call
        // replaces them; queued effects are left alone, and ToArray is needed because Remove edits
        // liveEffects.
        foreach (UIEffect e in liveEffects.ToArray())
        {
            if (e.id == id && e.group == group && !e.queued)
            {
                Remove(e);
            }
        }
        PlayAtNew(id, type, group, onEnd, prefab);
    }

    public static void PlayAtNew(int id, int type, int group, Action<GameObject> onEnd, GameObject prefab)
    {
        // Unlike PlayAt, nothing is removed here, so effects with the same id and group stack up.
        Load(id, prefab, (go) => Create(go, ParentOf(type), id, group, false, onEnd));
    }

    public static void PlayQueue(int id, int type, int group)
    {
        Queue<KeyValuePair<int, int>> queue;
        if (!queues.TryGetValue(group, out queue))
        {
            queue = new Queue<KeyValuePair<int, int>>();
            queues[group] = queue;
        }
        queue.Enqueue(new KeyValuePair<int, int>(id, type));
        // A group plays one queued effect at a time: PlayQueue(A,0,1) then PlayQueue(B,0,1) plays
        // A and holds B until A is destroyed.
        if (!queuePlaying.Contains(group))
        {
            PlayNextQueued(group);
        }
    }

    public static void PlayBullet(int id, Transform parent, Transform target, float speed)
    {
        PlayBullet(id, parent, target, speed, null, null, null);
    }

    // userData, when a GameObject, is the prefab to use.
    public static void PlayBullet(int id, Transform parent, Transform target, float speed, object userData)
    {
        PlayBullet(id, parent, target, speed, null, null, userData as GameObject);
    }

    public static void PlayBullet(int id, Transform parent, Transform target, float speed, AnimationCurve[] curves, Action<GameObject> onEnd, GameObject userData)
    {
        Load(id, userData, (go) =>
        {
            // onEnd is not given to Create; it is kept as onArrived and runs when the bullet
            // reaches its target.
            UIEffect effect = Create(go, parent, id, -1, false, null);
            if (effect == null)
            {
                return;
            }
            effect.bulletTarget = target;
            effect.bulletSpeed = speed;
            effect.bulletCurves = curves;
            effect.onArrived = onEnd;
        });
    }

    public static void Clear()
    {
        // The generation is raised before anything is destroyed, so pending loads deliver null and
        // the OnDestroy of removed queued effects sees an old madeIn and starts nothing.
        generation++;
        queues.Clear();
        queuePlaying.Clear();
        foreach (UIEffect e in liveEffects.ToArray())
        {
            Remove(e);
        }
        liveEffects.Clear();
    }

    static Action<GameObject> ToAction(LuaFunction func)
    {
        if (func == null)
        {
            return null;
        }
        return (go) => func.Call(go);
    }

    static Transform ParentOf(int type)
    {
        // Type 0 means the UI effect node; any other type means that screen's transform, falling
        // back to the node when no screen is found.
        if (type == 0)
        {
            return UIUtility.GetUIEffectNode();
        }
        UIScreen screen = UIUtility.GetScreen(type);
        return screen != null ? screen.transform : UIUtility.GetUIEffectNode();
    }

    static void Load(int id, GameObject prefab, Action<GameObject> onLoaded)
    {
        // A given prefab skips the template lookup and calls back at once.
        if (prefab != null)
        {
            onLoaded(prefab);
            return;
        }
        UIEffectTemplate template = TemplateDict<int, UIEffectTemplate>.GetTemplate(id);
        if (template == null)
        {
            Debug.LogWarning("Can't find ui effect with id : " + id);
            // A missing template still calls back, with null, so Create can move a queued group
            // on.
            onLoaded(null);
            return;
        }
        int gen = generation;
        AssetLoader.Load(template.assetPath, (obj) =>
        {
            // A Clear while loading drops the effect.
            onLoaded(gen == generation ? obj as GameObject : null);
        });
    }

    static UIEffect Create(GameObject prefab, Transform parent, int id, int group, bool queued, Action<GameObject> onCreated)
    {
        if (prefab == null)
        {
            // A queued effect that could not be made advances its group here, since no object
            // exists whose OnDestroy would do it.
            if (queued)
            {
                PlayNextQueued(group);
            }
            return null;
        }
        GameObject go = (GameObject)Instantiate(prefab);
        if (parent != null)
        {
            go.transform.AttachTo(parent, true);
            // The effect takes the parent's layer on all its children.
            go.SetLayerRecursively(parent.gameObject.layer);
        }
        UIEffect effect = go.AddComponent<UIEffect>();
        effect.id = id;
        effect.group = group;
        effect.queued = queued;
        effect.madeIn = generation;
        liveEffects.Add(effect);
        if (onCreated != null)
        {
            onCreated(go);
        }
        return effect;
    }

    static void Remove(UIEffect e)
    {
        liveEffects.Remove(e);
        // Unity's == treats a destroyed object as null, so an effect already destroyed is only
        // dropped from the list.
        if (e != null)
        {
            Destroy(e.gameObject);
        }
    }

    static void PlayNextQueued(int group)
    {
        Queue<KeyValuePair<int, int>> queue;
        // A missing or empty queue ends the group's run by clearing its playing flag.
        if (!queues.TryGetValue(group, out queue) || queue.Count == 0)
        {
            queuePlaying.Remove(group);
            return;
        }
        // The group is marked busy before the asynchronous load, so PlayQueue calls made meanwhile
        // only enqueue.
        queuePlaying.Add(group);
        KeyValuePair<int, int> next = queue.Dequeue();
        Load(next.Key, null, (go) => Create(go, ParentOf(next.Value), next.Key, group, true, null));
    }

    void Update()
    {
        if (bulletTarget == null || bulletSpeed <= 0f)
        {
            return;
        }
        Transform parent = transform.parent;
        // The target is taken into the parent's local space and the path runs from the local
        // origin to it, not from where the effect was placed.
        Vector3 end = parent != null ? parent.InverseTransformPoint(bulletTarget.position) : bulletTarget.position;
        float length = end.magnitude;
        // Progress grows by speed times frame time over path length: length 500, speed 1000 and
        // 0.1 s frames give 0.2 per frame, arriving in 5 frames; a zero length arrives at once.
        bulletProgress = length > 0f ? Mathf.Min(1f, bulletProgress + bulletSpeed * Time.deltaTime / length) : 1f;
        Vector3 pos = end * bulletProgress;
        // Each curve adds an offset on its axis, evaluated at the current progress.
        pos += new Vector3(CurveAt(0), CurveAt(1), CurveAt(2));
        transform.localPosition = pos;
        if (bulletProgress >= 1f)
        {
            // Clearing the target stops further movement; onArrived gets the object before it is
            // removed.
            bulletTarget = null;
            if (onArrived != null)
            {
                onArrived(gameObject);
            }
            Remove(this);
        }
    }

    float CurveAt(int axis)
    {
        if (bulletCurves == null || axis >= bulletCurves.Length || bulletCurves[axis] == null)
        {
            return 0f;
        }
        return bulletCurves[axis].Evaluate(bulletProgress);
    }

    void OnDestroy()
    {
        liveEffects.Remove(this);
        // Any destruction drops the effect from the list, and a queued effect of the current
        // generation starts the next one in its group.
        if (queued && madeIn == generation)
        {
            PlayNextQueued(group);
        }
    }
}
