/*
 * Rotates three character panels between three slots as the player swipes horizontally, tracking
 * which one is centered as index 0 to 2. A press records the pointer x, Update turns a drag of at
 * least deltaX into one step left or right, and OnCheck reports the new index to the owning panel.
 * CenterOn then snaps the items to the current layout, tweens them to the new one and reorders
 * panel depths partway through. A transition effect replaces the idle effect while moving and is
 * swapped back by a coroutine after time seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeamChange : MonoBehaviour
{
    public GameObject               panel = null;
    public GameObject               prefab1 = null;
    public GameObject               prefab2 = null;
    public GameObject               effect = null;
    public Transform                item1 = null;
    public Transform                item2 = null;
    public Transform                item3 = null;
    public Transform                pos1 = null;
    public Transform                pos2 = null;
    public Transform                pos3 = null;
    public Transform                pos4 = null;
    public UIScrollView             scrollView = null;
    public UICenterOnChild          center = null;
    public Transform                pos = null;
    /// <summary>
    /// Minimum horizontal pointer movement in screen pixels since the press that counts as one
    /// swipe.
    /// </summary>
    public float                    deltaX = 30;
    /// <summary>
    /// Duration of each tween; depths swap at a quarter of it and the idle effect returns at its
    /// end, e.g. 0.3 gives 0.075 and 0.3 seconds.
    /// </summary>
    public float                    time = 0.3f;
    public int                      tipEffect = 23103133;
    /// <summary>
    /// While true, Update ignores the pointer; a press clears it, and a release or one handled
    /// swipe sets it again.
    /// </summary>
    private bool                    isDisabled = true;
    /// <summary>
    /// One-shot flag: the next CenterOn call consumes it and does nothing else.
    /// </summary>
    private bool                    isChanged = true;
    /// <summary>
    /// Panel depths captured in Awake and later dealt out among the three panels; the centered item
    /// always ends with the depth item1 started with.
    /// </summary>
    private int                     depth1 = 0;
    private int                     depth2 = 0;
    private int                     depth3 = 0;
    /// <summary>
    /// 0, 1 or 2 for item1, item2 or item3 sitting in slot pos1; Awake starts at 0.
    /// </summary>
    private int                     index = 0;

    private UIPanel                 panel1 = null;
    private UIPanel                 panel2 = null;
    private UIPanel                 panel3 = null;
    private Transform               objTip = null;

    private bool                    bPlaying = false;
    /// <summary>
    /// True while the transition effect is shown, so a new move does not restart it; onPlayFinish
    /// resets it.
    /// </summary>
    private bool                    bPlayed = false;
    /// <summary>
    /// Pointer x the swipe distance is measured from.
    /// </summary>
    private float                   lastPos = 0.0f;
    /// <summary>
    /// Real time of the last accepted press, used to throttle presses.
    /// </summary>
    private float                   lastTime = 0.0f;

    protected void Awake()
    {
        // With a PvP3 controller present the component disables itself before any setup, so no
        // triggers are added and Update never runs.
        if (ControllerPvP3.Instance != null)
        {
            enabled = false;
            return;
        }

        gameObject.AddComponent<UIEventTrigger>().onRelease.Add(new EventDelegate(onRelease));
        gameObject.AddComponent<UIEventTrigger>().onPress.Add(new EventDelegate(onPress));

        bPlaying = false;
        bPlayed = false;
        isChanged = false;
        panel1 = item1.GetComponent<UIPanel>();
        panel2 = item2.GetComponent<UIPanel>();
        panel3 = item3.GetComponent<UIPanel>();
        // Depths are read after the panel lookups and before any reordering, so they reflect the
        // prefab's own order.
        depth1 = panel1.depth;
        depth2 = panel2.depth;
        depth3 = panel3.depth;
        index = 0;
        // Shows the idle effect, syncs lastPos and enables the scroll view at startup.
        onPlayFinish();
        Clear();
    }

    /// <summary> 主场景角色选择 </summary>
    private void onRelease()
    {
        bPlaying = true;
        isDisabled = true;
    }

    private void onPress()
    {
        // Presses less than one real-time second apart are ignored; e.g. a press at 10.4 after one
        // at 9.8 leaves swipe detection off.
        if (Time.realtimeSinceStartup - lastTime < 1.0f)
            return;
        lastTime = Time.realtimeSinceStartup;

        isDisabled = false;
        // The press position becomes the origin for the drag distance checked in Update.
        lastPos = Input.mousePosition.x;
    }

    private void onPlayStart()
    {
        if (bPlayed)
            return;

        bPlayed = true;
        // Any previous effect under effect is destroyed before the new one is attached, so only
        // one effect object exists there.
        NGUITools.DestroyChildren(effect.transform);
        GameObject go = (GameObject)GameObject.Instantiate(prefab1);
        go.transform.AttachTo(effect.transform);
    }

    System.Collections.IEnumerator SetFinish()
    {
        yield return new WaitForSeconds(time);
        onPlayFinish();
    }

    private void Clear()
    {
        // Cancels pending depth swaps and the finish step of an earlier move so they cannot land
        // after a newer move starts.
        StopAllCoroutines();
    }

    private void onPlayFinish()
    {
        NGUITools.DestroyChildren(effect.transform);
        GameObject go = (GameObject)GameObject.Instantiate(prefab2);
        go.transform.AttachTo(effect.transform);
        bPlayed = false;
        lastPos = Input.mousePosition.x;
        scrollView.enabled = true;
    }

    public void SetChanged()
    {
        isChanged = true;
    }

    public void CenterOn(int id)
    {
        // A pending SetChanged swallows exactly this call, leaving index and layout unchanged.
        if (isChanged)
        {
            isChanged = false;
            return;
        }

        // Re-selecting the centered item plays its group tween instead of moving anything; index 1
        // maps to item2 and index 2 to item3.
        if (id == index)
        {
            GameObject target = item1.gameObject;
            if (index == 1)
                target = item2.gameObject;
            else if (index == 2)
                target = item3.gameObject;
            LuaHelp.PlayGroupTween(target, 10);
            return;
        }

        Clear();
        onPlayStart();

        // Each branch covers one of the six moves between distinct indices. Layouts are: index 0
        // puts item1, item2, item3 on pos1, pos2, pos3; index 1 puts them on pos3, pos1, pos2;
        // index 2 on pos2, pos3, pos1. Items first snap to the current index's layout, so a move
        // interrupted mid-tween restarts from clean positions. An id outside 0 to 2 matches no
        // branch and only changes index.
        if (index == 0 && id == 1)
        {
            item1.localPosition = pos1.localPosition;
            item1.localRotation = pos1.localRotation;
            item1.localScale = pos1.localScale;
            item2.localPosition = pos2.localPosition;
            item2.localRotation = pos2.localRotation;
            item2.localScale = pos2.localScale;
            item3.localPosition = pos3.localPosition;
            item3.localRotation = pos3.localRotation;
            item3.localScale = pos3.localScale;
            // Depths are reapplied for the starting layout at once, then swapped a quarter of the
            // way in so the arriving item goes in front during the slide.
            UpdatePanel(depth1, depth2, depth3, 0.0f);
            iTween.MoveTo(item1.gameObject, iTween.Hash("position", pos3.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item2.gameObject, iTween.Hash("position", pos1.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item3.gameObject, iTween.Hash("position", pos2.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item1.gameObject, iTween.Hash("scale", pos3.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item2.gameObject, iTween.Hash("scale", pos1.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item3.gameObject, iTween.Hash("scale", pos2.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item1.gameObject, iTween.Hash("rotation", pos3.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item2.gameObject, iTween.Hash("rotation", pos1.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item3.gameObject, iTween.Hash("rotation", pos2.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            UpdatePanel(depth2, depth1, depth3, time/4);
        }
        else if (index == 0 && id == 2)
        {
            item1.localPosition = pos1.localPosition;
            item1.localRotation = pos1.localRotation;
            item1.localScale = pos1.localScale;
            item2.localPosition = pos2.localPosition;
            item2.localRotation = pos2.localRotation;
            item2.localScale = pos2.localScale;
            item3.localPosition = pos3.localPosition;
            item3.localRotation = pos3.localRotation;
            item3.localScale = pos3.localScale;
            UpdatePanel(depth1, depth3, depth2, 0.0f);
            iTween.MoveTo(item1.gameObject, iTween.Hash("position", pos2.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item2.gameObject, iTween.Hash("position", pos3.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item3.gameObject, iTween.Hash("position", pos1.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item1.gameObject, iTween.Hash("scale", pos2.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item2.gameObject, iTween.Hash("scale", pos3.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item3.gameObject, iTween.Hash("scale", pos1.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item1.gameObject, iTween.Hash("rotation", pos2.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item2.gameObject, iTween.Hash("rotation", pos3.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item3.gameObject, iTween.Hash("rotation", pos1.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            UpdatePanel(depth2, depth3, depth1, time/4);
        }
        else if (index == 2 && id == 1)
        {
            item1.localPosition = pos2.localPosition;
            item1.localRotation = pos2.localRotation;
            item1.localScale = pos2.localScale;
            item2.localPosition = pos3.localPosition;
            item2.localRotation = pos3.localRotation;
            item2.localScale = pos3.localScale;
            item3.localPosition = pos1.localPosition;
            item3.localRotation = pos1.localRotation;
            item3.localScale = pos1.localScale;
            UpdatePanel(depth3, depth2, depth1, 0.0f);
            iTween.MoveTo(item1.gameObject, iTween.Hash("position", pos3.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item2.gameObject, iTween.Hash("position", pos1.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item3.gameObject, iTween.Hash("position", pos2.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item1.gameObject, iTween.Hash("scale", pos3.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item2.gameObject, iTween.Hash("scale", pos1.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item3.gameObject, iTween.Hash("scale", pos2.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item1.gameObject, iTween.Hash("rotation", pos3.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item2.gameObject, iTween.Hash("rotation", pos1.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item3.gameObject, iTween.Hash("rotation", pos2.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            UpdatePanel(depth3, depth1, depth2, time/4);
        }
        else if (index == 2 && id == 0)
        {
            item1.localPosition = pos2.localPosition;
            item1.localRotation = pos2.localRotation;
            item1.localScale = pos2.localScale;
            item2.localPosition = pos3.localPosition;
            item2.localRotation = pos3.localRotation;
            item2.localScale = pos3.localScale;
            item3.localPosition = pos1.localPosition;
            item3.localRotation = pos1.localRotation;
            item3.localScale = pos1.localScale;
            UpdatePanel(depth2, depth3, depth1, 0.0f);
            iTween.MoveTo(item1.gameObject, iTween.Hash("position", pos1.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item2.gameObject, iTween.Hash("position", pos2.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item3.gameObject, iTween.Hash("position", pos3.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item1.gameObject, iTween.Hash("scale", pos1.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item2.gameObject, iTween.Hash("scale", pos2.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item3.gameObject, iTween.Hash("scale", pos3.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item1.gameObject, iTween.Hash("rotation", pos1.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item2.gameObject, iTween.Hash("rotation", pos2.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item3.gameObject, iTween.Hash("rotation", pos3.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            UpdatePanel(depth1, depth3, depth2, time/4);
        }
        else if (index == 1 && id == 0)
        {
            item1.localPosition = pos3.localPosition;
            item1.localRotation = pos3.localRotation;
            item1.localScale = pos3.localScale;
            item2.localPosition = pos1.localPosition;
            item2.localRotation = pos1.localRotation;
            item2.localScale = pos1.localScale;
            item3.localPosition = pos2.localPosition;
            item3.localRotation = pos2.localRotation;
            item3.localScale = pos2.localScale;
            UpdatePanel(depth2, depth1, depth3, 0.0f);
            iTween.MoveTo(item1.gameObject, iTween.Hash("position", pos1.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item2.gameObject, iTween.Hash("position", pos2.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item3.gameObject, iTween.Hash("position", pos3.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item1.gameObject, iTween.Hash("scale", pos1.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item2.gameObject, iTween.Hash("scale", pos2.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item3.gameObject, iTween.Hash("scale", pos3.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item1.gameObject, iTween.Hash("rotation", pos1.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item2.gameObject, iTween.Hash("rotation", pos2.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item3.gameObject, iTween.Hash("rotation", pos3.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            UpdatePanel(depth1, depth2, depth3, time/4);
        }
        else if (index == 1 && id == 2)
        {
            item1.localPosition = pos3.localPosition;
            item1.localRotation = pos3.localRotation;
            item1.localScale = pos3.localScale;
            item2.localPosition = pos1.localPosition;
            item2.localRotation = pos1.localRotation;
            item2.localScale = pos1.localScale;
            item3.localPosition = pos2.localPosition;
            item3.localRotation = pos2.localRotation;
            item3.localScale = pos2.localScale;
            UpdatePanel(depth3, depth1, depth2, 0.0f);
            iTween.MoveTo(item1.gameObject, iTween.Hash("position", pos2.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item2.gameObject, iTween.Hash("position", pos3.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.MoveTo(item3.gameObject, iTween.Hash("position", pos1.localPosition, "islocal", true, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item1.gameObject, iTween.Hash("scale", pos2.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item2.gameObject, iTween.Hash("scale", pos3.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.ScaleTo(item3.gameObject, iTween.Hash("scale", pos1.localScale, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item1.gameObject, iTween.Hash("rotation", pos2.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item2.gameObject, iTween.Hash("rotation", pos3.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            iTween.RotateTo(item3.gameObject, iTween.Hash("rotation", pos1.rotation.eulerAngles, "easetype", iTween.EaseType.linear, "time", time));
            UpdatePanel(depth3, depth2, depth1, time/4);
        }
        // index changes only after the tweens are queued, so every branch above reads the old
        // value.
        index = id;

        // After time seconds the transition effect is replaced by the idle one.
        StartCoroutine(SetFinish());
    }

    private void UpdatePanel(int a, int b, int c, float time)
    {
        StartCoroutine(DoUpdatePanel(a, b, c, time));
    }

    System.Collections.IEnumerator DoUpdatePanel(int a, int b, int c, float time)
    {
        // With zero delay nothing is yielded, so the depths are applied during the StartCoroutine
        // call itself.
        if (time > 0.0f)
            yield return new WaitForSeconds(time);
        panel1.depth = a;
        panel2.depth = b;
        panel3.depth = c;
    }

    private void Update()
    {
        if (isDisabled || ControllerGvE.Instance != null)
            return;
        // Example: deltaX 30 and a press at x 500; dragging to 465 gives d of -35, a left step,
        // while 480 gives -20 and nothing happens yet.
        float d = Input.mousePosition.x - lastPos;
        // A left drag steps 0 to 1 to 2 to 0; a right drag steps the other way, 0 to 2 to 1 to 0.
        if (d <= -deltaX)
        {
            if (index == 0)
            {
                // The owning panel is told of the target index before the items start moving.
                OnCheck(1);
                CenterOn(1);
            }
            else if (index == 1)
            {
                OnCheck(2);
                CenterOn(2);
            }
            else
            {
                OnCheck(0);
                CenterOn(0);
            }
            // One swipe per press: further movement is ignored until the next accepted press.
            isDisabled = true;
        }
        else if (d >= deltaX)
        {
            if (index == 0)
            {
                OnCheck(2);
                CenterOn(2);
            }
            else if (index == 1)
            {
                OnCheck(0);
                CenterOn(0);
            }
            else
            {
                OnCheck(1);
                CenterOn(1);
            }
            isDisabled = true;
        }
    }

    /// <summary>播放Tip表情.</summary> <param name = "bShow">播放或停止.</param> <param name = "bLeft">左/右方向.</param>
    public void ShowTip(bool bShow, bool bLeft)
    {
        // A destroyed Unity object compares equal to null, so after destruction the next show
        // request creates a new tip.
        if (!bShow && objTip != null)
        {
            DestroyImmediate(objTip.gameObject);
        }
        else if (bShow && objTip == null)
        {
            // The tip is parented and oriented inside the callback because objTip is only set once
            // PlayAt delivers the object; a null object leaves no tip.
            UIEffect.PlayAt(tipEffect, transform, (GameObject obj) => 
            {
                if (obj != null)
                {
                    objTip = obj.transform;
                    NGUITools.SetChild(gameObject, obj);
                    UpdateTip(bLeft);
                }
            }, null);
        }

        // An existing tip is only turned to face the new direction.
        if (bShow)
        {
            UpdateTip(bLeft);
        }
    }

    private void UpdateTip(bool bLeft)
    {
        if (objTip != null)
        {
            Transform t1 = NGUITools.FindChild(objTip.gameObject, "RightToLeft");
            Transform t2 = NGUITools.FindChild(objTip.gameObject, "LeftToRight");
            // The two direction children are toggled opposite each other; bLeft true shows
            // RightToLeft.
            if (t1 != null)
            {
                t1.gameObject.SetActive(bLeft);
                t2.gameObject.SetActive(!bLeft);
            }
        }
    }

    private void OnCheck(int index)
    {
        // Any tip on screen is removed before the check is reported.
        ShowTip(false, false);

        if (panel != null)
        {
            panel.SendMessage("OnCheckWarriorBtn", index);
        }
    }
}
