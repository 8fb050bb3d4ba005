/*
 * Plays a pop-in scale effect on a UI object. The object grows from zero to full size at once, and
 * each descendant holding a UILabel does the same after half a second. Scaling uses NGUI
 * TweenScale components that destroy themselves when done, all driven by one shared overshooting
 * curve built on the first Awake.
 */
using UnityEngine;

/// <summary>
/// 上移泡泡的弹跳效果
/// </summary>
public class UIBubbleEffect : MonoBehaviour
{
    private const float effectDuration = 0.5f;

    private static AnimationCurve normalAnimCurve; // 曲线

    public static void StartBubbleEffect(GameObject obj)
    {
        var bubble = obj.GetComponent<UIBubbleEffect>();
        if (bubble == null)
        {
            // AddComponent runs Awake right away, so the shared curve exists before EffectStart
            // reads it.
            bubble = obj.AddComponent<UIBubbleEffect>();
        }

        bubble.EffectStart(obj, Vector3.zero, Vector3.one, 0f);
        bubble.StartSubBubble(obj.transform);
    }

    public static void OverBubbleEffect(GameObject obj)
    {
        var bubble = obj.GetComponent<UIBubbleEffect>();
        if (bubble == null)
        {
            return;
        }

        bubble.EffectOver(obj);
    }

    void Awake()
    {
        if (normalAnimCurve == null)
        {
            // The curve rises to 1.2 at 70% of the time, dips to 0.95 at 85% and settles at 1,
            // which gives the bounce.
            Keyframe[] curvePoint = new Keyframe[4];
            curvePoint[0] = new Keyframe(0f, 0f);
            curvePoint[0].tangentMode = 0;

            curvePoint[1] = new Keyframe(0.7f, 1.2f);
            curvePoint[1].tangentMode = 0;

            curvePoint[2] = new Keyframe(0.85f, 0.95f);
            curvePoint[2].tangentMode = 0;

            curvePoint[3] = new Keyframe(1f, 1f);
            curvePoint[3].tangentMode = 0;

            normalAnimCurve = new AnimationCurve(curvePoint);
        }
    }

    /// <summary>
    /// 子物体缩放
    /// </summary>
    public void StartSubBubble(Transform trans)
    {
        // The recursion visits the whole subtree; children without a label are not scaled, but
        // their own children still are.
        for (int n = 0; n < trans.childCount; n++)
        {
            Transform tf = trans.GetChild(n);

            var child = tf.gameObject;

            // 如果碰见有Label组件 执行缩放效果
            var child_label = child.GetComponent<UILabel>();
            if (child_label != null)
            {
                EffectStart(child, Vector3.zero, Vector3.one, effectDuration);
            }

            // 如果遇见子对象有子物体 继续循环子物体
            if (tf.childCount > 0)
                StartSubBubble(tf);
        }
    }

    /// <summary>
    /// 执行特效 缩放 
    /// </summary>
    public void EffectStart(GameObject obj, Vector3 from, Vector3 to, float delay = 0)
    {
        TweenScale ts = obj.GetComponent<TweenScale>();

        // Only a newly added tween gets these settings; an existing TweenScale is restarted with
        // whatever delay, range and curve it already has.
        if (ts == null)
        {
            ts = obj.AddComponent<TweenScale>();

            ts.delay = delay;
            ts.from = from;
            ts.to = to;
            ts.duration = effectDuration;
            ts.animationCurve = normalAnimCurve;
            ts.onFinished.Add(new EventDelegate(() =>
            {
                Destroy(ts);
            }));
        }

        ts.ResetToBeginning();
        ts.PlayForward();
    }

    public void EffectOver(GameObject obj)
    {
        // Removes only this component; running tweens finish and remove themselves.
        Destroy(this);
    }
}
