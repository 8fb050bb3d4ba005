/*
 * Flies one icon, described by a FlyObject, from its start point to a target using a TweenPosition
 * on its own object, and can shrink it on the way. When the move ends it runs the result callback,
 * then either bounces the target and destroys itself after 0.5 seconds, or destroys itself at
 * once. OnDestroy puts a bounced target back in place and runs the callback if the finish handler
 * never did, so the callback runs once whichever way the item goes away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlyIconItem : MonoBehaviour {
    public UITexture Icon;
    public UITexture Background;
    TweenPosition tp;
    /// <summary>
    /// The bounce tween added to the target, kept so OnDestroy can stop it and restore oriPosition.
    /// </summary>
    TweenPosition targetScript;
    /// <summary>
    /// Set once ResultHandle has run, so OnDestroy does not call it a second time.
    /// </summary>
    bool beHandleResult;
    Vector3 oriPosition = Vector3.zero;

    public FlyObject Obj { set; get; }

    public void DoFly()
    {
        Background.enabled = true;
        Icon.MainTexture = Obj.Icon;
        Icon.enabled = true;
        // The icon object must carry both TweenPosition and TweenScale, and Obj must be assigned
        // before DoFly.
        tp = gameObject.GetComponent<TweenPosition>();
        tp.from = Obj.From;
        // The target's world position is turned into Parent's local space, the same space in which
        // From is given.
        tp.to =Obj.Parent.InverseTransformPoint(Obj.Target.position);
        tp.duration = Obj.duration;
        tp.enabled = true;
        if (Obj.scale)
        {
            TweenScale ts = gameObject.GetComponent<TweenScale>();
            ts.ResetToBeginning();
            ts.from = gameObject.transform.localScale;
            ts.to = Vector3.zero;
            ts.enabled = true;

        }
        else
        {
            // With scaling off, the tween runs from the current scale to itself, so the size stays
            // unchanged.
            TweenScale ts = gameObject.GetComponent<TweenScale>();
            ts.ResetToBeginning();
            ts.from = gameObject.transform.localScale;
            ts.to = gameObject.transform.localScale;

            ts.enabled = true;

        }
        tp.onFinished.Add(new EventDelegate(OnTweenPositionFinished));
    }

    void OnTweenPositionFinished()
    {
        FlyObject obj = Obj;
        if (obj == null)
            return;

        if (obj.ResultHandle != null)
        {
            obj.ResultHandle();
            beHandleResult = true;
        }

        if (obj.TargetTween)
        {
            // Bounces the target 5 units up and back with a ping-pong tween.
            TweenPosition tp = TweenPosition.Begin(obj.Target.gameObject, 0.5f, obj.Target.localPosition + new Vector3(0, 5, 0));
            tp.style = UITweener.Style.PingPong;
            tp.method = UITweener.Method.BounceOut;
            tp.delay = 0;
            // The ping-pong tween never ends by itself, so this coroutine stops it after 0.5 s,
            // restores the target's position and destroys this item.
            StartCoroutine(DelayToDestroySelf(tp, tp.delay + 0.5f,obj.Target.localPosition));
            tp.enabled = true;
            targetScript = tp;
            oriPosition = obj.Target.localPosition;

        }
        else if (tp != null)
        {
            // With no bounce, tp sits on this item's own object, so destroying its GameObject
            // removes the whole icon.
            Destroy(tp.gameObject);
        }

    }

    IEnumerator DelayToDestroySelf(TweenPosition script, float time, Vector3 position)
    {
        yield return new WaitForSeconds(time);
        if (script != null)
        {
            script.enabled = false;
            script.transform.localPosition = position;
            // DontRequireReceiver stops the message from logging an error when the target's parent
            // has no ShowAnimation method.
            script.transform.parent.gameObject.SendMessage("ShowAnimation", SendMessageOptions.DontRequireReceiver); ;
            Destroy(script);
            targetScript = null;

        }
        if (tp != null)
        {
            Destroy(tp.gameObject);
        }


    }

    private void OnDisable()
    {
        if (tp != null)
        {
            Destroy(tp.gameObject);
        }
    }

    void OnDestroy()
    {
        if(targetScript != null)
        {
            targetScript.enabled = false;
            // Puts the target back where it was if the item is destroyed mid-bounce.
            targetScript.transform.localPosition = oriPosition;
            Destroy(targetScript);
            targetScript = null;
        }

        FlyObject obj = Obj;
        if (obj == null)
            return;
        if(!beHandleResult)
        {
            if (obj.ResultHandle != null)
            {
                obj.ResultHandle();
            }

        }


        
    }
}

/// <summary>
/// Describes one requested flight. Parent is filled in by the panel when the item is created, not
/// by the constructor.
/// </summary>
public class FlyObject
{
    public delegate void FlyIconHandle();
    public FlyIconHandle ResultHandle;
    public Vector3 From;
    public Transform Parent;
    public Transform Target;
    public TextureEx Icon;
    public bool TargetTween;
    public bool scale;
    public float duration;
    public bool worldParent;
    public FlyObject(Vector3 From, Transform target, TextureEx icon,bool scale,bool targetTween,FlyIconHandle handle,float duration = 1)
    {
        this.From = From;
        this.Target = target;
        this.scale = scale;
        this.TargetTween = targetTween;
        this.Icon = icon;
        this.duration = duration;
        this.ResultHandle = handle;
    }
}
