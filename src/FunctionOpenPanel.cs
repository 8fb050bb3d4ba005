/*
 * Plays the unlock animation for a newly opened UI element. OpenFunction hides the real element,
 * stores it and the finish callback in static fields and shows the panel. OnOpen then builds a
 * display-only clone at newFunctionCenter and starts PlayActiveEffect. That coroutine grows the
 * clone, fades the backdrop and moves the clone onto the real element, and PlayFinish then shows
 * the real element, runs the callback and hides the panel. OnClose clears the static request so it
 * is not replayed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class FunctionOpenPanel : PanelLogic
{
    /// <summary>
    /// These fields hold the request between OpenFunction and OnOpen, because the panel is shown by
    /// name and receives no arguments.
    /// </summary>
    static GameObject functionTarget;
    static Action onFinish;
    public Transform newFunctionCenter;
    public UIWidget wndBackGround;
    GameObject targetClone;

    public static bool isPanelShowing 
    {
        get
        {
            FunctionOpenPanel panel = UIUtility.GetPanelScript<FunctionOpenPanel>("FunctionOpenPanel");
            // Reports false when no FunctionOpenPanel script can be found, rather than failing.
            return panel == null ? false : panel.isShowing;
        } 
    }

    public static void OpenFunction(GameObject target, Action onfinish = null)
    {
        target.SetActive(false);
        functionTarget = target;
        onFinish = onfinish;
        UIUtility.ShowPanel("FunctionOpenPanel");
    }

    public static void OpenFunction(string panelName, string subPath, Action onfinish = null)
    {
        var trans = UIUtility.FindPanelChildTransformWithPath(panelName, subPath);
        // If the child path is not found, the error is logged and neither the panel nor onfinish
        // runs.
        if (trans == null)
        {
            Debug.LogError(string.Format("Function Open Faild ! Can not Find Child:{0} In Panel:{1}", subPath, panelName));
            return;
        }
        OpenFunction(trans.gameObject,onfinish);
    }

    protected override void OnOpen()
    {
        // Without a pending target, no clone is built and no animation starts.
        if(functionTarget == null)
        {
            return;
        }

        targetClone = Instantiate(functionTarget, newFunctionCenter.position, newFunctionCenter.rotation) as GameObject;

        targetClone.AddComponent<UIDepthHelper>().SetDepth(100000);

        // The clone stays inactive until PlayActiveEffect switches it on at zero scale, so it
        // never appears at full size first.
        targetClone.SetActive(false);

        targetClone.transform.AttachTo(this.transform,true);

        // The local pose is copied after reparenting, so the clone sits where newFunctionCenter
        // does under the panel.
        targetClone.transform.localPosition = newFunctionCenter.localPosition;

        targetClone.transform.localRotation = newFunctionCenter.localRotation;

        // Removing colliders, tweeners and buttons makes the clone unclickable and stops its own
        // tweens from fighting the scripted animation.
        if (targetClone.GetComponent<BoxCollider>() != null)
            Destroy(targetClone.GetComponent<BoxCollider>());
        if (targetClone.GetComponent<UITweener>() != null)
            Destroy(targetClone.GetComponent<UITweener>());
        if (targetClone.GetComponent<UIButton>() != null)
            Destroy(targetClone.GetComponent<UIButton>());

        var colliders = targetClone.GetComponentsInChildren<BoxCollider>();
        foreach(var t in colliders)
            Destroy(t);

        var tweens = targetClone.GetComponentsInChildren<UITweener>();
        foreach (var t in tweens)
            Destroy(t);

        var buttons = targetClone.GetComponentsInChildren<UIButton>();
        foreach (var t in buttons)
            Destroy(t);

        // Keeps the real element hidden while its clone stands in for it.
        if (functionTarget != null)
            functionTarget.SetActive(false);

        StartCoroutine(PlayActiveEffect());
    }

    protected override void OnClose()
    {
        functionTarget = null;
        onFinish = null;
    }

    IEnumerator PlayUnLockEffect()
    {
        if (functionTarget == null)
            yield break;

        bool waiting = false;

        targetClone.SetActive(true);

        targetClone.transform.localScale = Vector3.zero;

        const float DURATION = 0.4f;
        float timer = 0;
        while (true)
        {
            targetClone.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, timer / DURATION);
            yield return null;
            if (timer >= DURATION)
                break;

            timer = Mathf.Min(DURATION, timer + Time.deltaTime);
            yield return null;
        }
        targetClone.transform.localScale = Vector3.one;

        yield return new WaitForSeconds(0.4f);

        GameObject goEff2 = null;
        waiting = true;
        AssetLoader.Load(TemplateDict<int, UIEffectTemplate>.GetTemplate(23102102).assetPath, (obj) =>
        {
            goEff2 = Instantiate(obj) as GameObject;
            goEff2.SetActive(false);
        });

        SoundManager.Play2DSound(163);
        UIEffect.PlayAt(23102101, targetClone.transform.position, (go) => { waiting = false; });

        wndBackGround.alpha = 1;

        

        const float DURATION2 = 0.4f;
        timer = 0;
        while (true)
        {
            Vector3 scale = Vector3.Lerp(Vector3.one, Vector3.zero, timer / DURATION2);
            float alpha = Mathf.Lerp(1, 0, timer / DURATION2);
            wndBackGround.alpha = alpha;
            targetClone.transform.localScale = scale;
            if (timer >= DURATION)
                break;

            timer = Mathf.Min(DURATION2, timer + Time.deltaTime);
            yield return null;
        }

        while (goEff2 == null || waiting)
            yield return null;

        Vector3 pos = functionTarget.transform.localPosition;
        for (int i = 0; i < 8; i++)
        {
            functionTarget.transform.localPosition = pos + new Vector3(4, 3, 0);
            float tt = 0;
            while (tt < 0.04)
            {
                yield return null;
                tt += Time.deltaTime;
            }
            functionTarget.transform.localPosition = pos + new Vector3(-4, -3, 0);

            tt = 0;
            while (tt < 0.04)
            {
                yield return null;
                tt += Time.deltaTime;
            }
        }
        functionTarget.transform.localPosition = pos;

        Destroy(goEff2);
        goEff2 = null;

        yield return null;

        waiting = true;
        SoundManager.Play2DSound(164);
        while (waiting)
            yield return null;

        PlayFinish();
        yield break;
    }

    IEnumerator PlayActiveEffect()
    {
        targetClone.SetActive(true);

        targetClone.transform.localScale = Vector3.zero;

        const float DURATION = 0.3f;
        float timer = 0;
        // Each pass sets the scale before testing the timer, and the timer is clamped to DURATION,
        // so the last pass lands exactly on full scale; at 60 fps the 0.3 s take about 18 frames.
        while (true)
        {
            Vector3 scale  = Vector3.Lerp(Vector3.zero, Vector3.one, timer / DURATION);
            targetClone.transform.localScale = scale;
            if (timer >= DURATION)
                break;

            timer = Mathf.Min(DURATION, timer + Time.deltaTime);
            yield return null;
        }

        // Holds the grown clone on screen for one second before the backdrop fades.
        yield return new WaitForSeconds(1f);

        // The backdrop alpha then runs from 1 down to 0 over 0.3 seconds.
        wndBackGround.alpha = 1;

        const float DURATION2 = 0.3f;
        timer = 0;
        while (true)
        {
            float alpha = Mathf.Lerp(1, 0, timer / DURATION2);
            wndBackGround.alpha = alpha;
            if (timer >= DURATION)
                break;

            timer = Mathf.Min(DURATION2, timer + Time.deltaTime);
            yield return null;
        }

        // The move is interpolated in world space, from where the clone stood to the real
        // element's current world position.
        Vector3 oPos = targetClone.transform.position;
        const float DURATION3 = 0.4f;
        timer = 0;
        while (true)
        {
            Vector3 s = Vector3.Lerp(oPos, functionTarget.transform.position, timer / DURATION3);
            targetClone.transform.position = s;
            Vector3 ls = targetClone.transform.localPosition;
            // After each step the local coordinates are floored to whole units, so 12.7 becomes 12
            // and -3.2 becomes -4.
            targetClone.transform.localPosition = new Vector3(Mathf.FloorToInt(ls.x), Mathf.FloorToInt(ls.y), Mathf.FloorToInt(ls.z));
            if (timer >= DURATION3)
                break;

            timer = Mathf.Min(DURATION3, timer + Time.deltaTime);
            yield return null;
        }
            
        yield return new WaitForSeconds(0.1f);

        PlayFinish();
        yield break;
    }

    void PlayFinish()
    {
        // The real element is shown and onFinish runs while the static fields still hold them,
        // before the panel is hidden.
        if (functionTarget != null)
            functionTarget.SetActive(true);
        if (onFinish != null)
            onFinish();
        UIUtility.HidePanel("FunctionOpenPanel");
    }
}
