/*
 * Makes an object follow a Transform. Each LateUpdate it copies the target's position (and
 * rotation), or, for the bullet types, moves it from a fixed start point toward the target's
 * current position over During seconds, on a straight line or one shaped by animation curves. Bind
 * sets up or reuses the component on the object, places it, and records the start and end times.
 * When the time runs out a bullet snaps onto the target, sends "HitTarget" to the target's object
 * and disables itself; if the target is gone the bound object is destroyed.
 */
using System;
using UnityEngine;

public class GameObjectBinder : MonoBehaviour
{
    public enum BindType
    {
        InheritAll, 
        InheritPosition,
        Position,
        BulletStraight,
        BulletCustomCurve,
    }

    public BindType Type;
    public Transform Target;
    public float During;
    public AnimationCurve[] AnimCurves;

    public Vector3 startPosition;

    public float startTime;
    public float endTime;

    /// <summary>
    /// Zero tangents at both keys make the default timing ease in and out between 0 and 1.
    /// </summary>
    AnimationCurve animCurveDefault = new AnimationCurve(
        new Keyframe(0, 0, 0, 0),
        new Keyframe(1, 1, 0, 0));

    void Start()
    {
        // Without a target, or for a straight bullet with no positive During (its progress divides
        // by During), the binder turns itself off.
        if (Target == null)
            this.enabled = false;
        if (Type == BindType.BulletStraight)
            if (During <= 0)
                this.enabled = false;
    }

    void LateUpdate()
    {
        if (Target == null)
        {
            // Destroys the whole bound object, not just this component, once its target is gone.
            Destroy(this.gameObject);
            return;
        }

        float time = Time.time;
        if (Type == BindType.BulletStraight || Type == BindType.BulletCustomCurve)
        {
            if (time > endTime)
            {
                this.transform.position = Target.position;    //avoid the miss position at the end
                Target.gameObject.SendMessage("HitTarget", 1, SendMessageOptions.DontRequireReceiver);
                this.enabled = false;
                return;
            }
        }

        UpdatePosition(time);
    }

    void UpdatePosition(float current)
    {
        switch (Type)
        {
            case BindType.InheritAll:
                transform.position = Target.position;
                transform.rotation = Target.rotation;
                break;
            case BindType.InheritPosition:
                transform.position = Target.position;
                break;
            case BindType.BulletStraight:
                UpateBulletStraight(current);
                break;
            case BindType.BulletCustomCurve:
                UpdateBulletCurve(current);
                break;
        }
    }

    void UpateBulletStraight(float currentTime)
    {
        // Progress is the elapsed share of During: with During 0.5 and endTime 10.5, time 10.25
        // gives 1 - 0.25/0.5 = 0.5. A first curve with keys replaces the default timing.
        float process = 1 - (endTime - currentTime) / During;
        float t = animCurveDefault.Evaluate(process);
        if (AnimCurves != null && AnimCurves.Length >= 1 && AnimCurves[0].length > 0)
        {
            t = AnimCurves[0].Evaluate(process);
        }

        // Blends from the fixed start to the target's current position, so a moving target is
        // still reached at t = 1.
        transform.position = startPosition * (1 - t) + Target.position * t;
        transform.LookAt(Target.position);
    }

    void UpdateBulletCurve(float currentTime)
    {
        float process = 1 - (endTime - currentTime) / During;

        float t = animCurveDefault.Evaluate(process);
        if (AnimCurves != null && AnimCurves.Length >= 1 && AnimCurves[0].length > 0)
        {
            t = AnimCurves[0].Evaluate(process);
        }

        Vector3 oldposition = transform.position;

        Vector3 newpos = startPosition * (1 - t) + Target.position * t;

        // Curves two and three add x and y offsets in world axes along the way; a y curve that is
        // 0 at both ends bends the path into an arc.
        if (AnimCurves != null && AnimCurves.Length >= 2 && AnimCurves[1].length > 0)
        {
            newpos.x += AnimCurves[1].Evaluate(process);
        }
        if (AnimCurves != null && AnimCurves.Length >= 3 && AnimCurves[2].length > 0)
        {
            newpos.y += AnimCurves[2].Evaluate(process);
        }

        // The bullet faces along its step since the last frame.
        Vector3 forward = newpos - oldposition;

        transform.position = newpos;
        forward.Normalize();
        transform.LookAt(newpos + 2.0f * forward);
    }

    public static void Bind(
        BindType type,
        GameObject go,
        Transform target,
        Transform origin = null,
        float duringTime = 0,
        AnimationCurve[] animCurves = null )
    {
        if (target == null)
        {
            Debug.Log( "Can't bind to null object." );
            return;
        }
			
        switch (type)
        {
            case BindType.InheritAll:
                go.transform.position = target.position;
                go.transform.rotation = target.rotation;

                GameObjectBinder gob0 = go.GetComponent<GameObjectBinder>();
                if (gob0 == null)
                {
                    gob0 = go.AddComponent<GameObjectBinder>();
                }

                gob0.Type = type;
                gob0.Target = target;
                break;
            case BindType.InheritPosition:
                go.transform.position = target.position;

                GameObjectBinder gob1 = go.GetComponent<GameObjectBinder>();
                if (gob1 == null)
                {
                    gob1 = go.AddComponent<GameObjectBinder>();
                }

                gob1.Type = type;
                gob1.Target = target;
                break;
            case BindType.BulletStraight:
            case BindType.BulletCustomCurve:
                // Bullets start at origin, which these two types need.
                go.transform.position = origin.position;

                GameObjectBinder gob2 = go.GetComponent<GameObjectBinder>();
                if (gob2 == null)
                {
                    gob2 = go.AddComponent<GameObjectBinder>();
                }

                gob2.Type = type;
                gob2.Target = target;
                gob2.During = duringTime;
                // Curves already on a reused binder stay when none are passed.
                if (animCurves != null)
                {
                    gob2.AnimCurves = animCurves;
                }

                gob2.startPosition = go.transform.position;
                // Backdating the start by a millisecond makes the first frame's progress a little
                // above zero.
                gob2.startTime = Time.time - 0.001f;
                gob2.endTime = gob2.startTime + gob2.During;
                break;
        }
    }
}
