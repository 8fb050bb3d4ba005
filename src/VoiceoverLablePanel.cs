/*
 * Shows a text label for a set time and then hides itself. The request lives in static fields:
 * ShowForSeconds opens the panel, or restarts an already open one with the new text, and OnClose
 * runs the collected callbacks and clears the request.
 */
using System;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using UnityEngine;
using Object = System.Object;

/// <summary>
/// 动画口播
/// </summary>
public class VoiceoverLablePanel : PanelLogic
{
    private static string text = string.Empty;
    private static float duration = 0f;
    private static Action onFinish = null;

    public UILabel lblTips;

    private float timer;

    public static void ShowForSeconds(string text, float duration, Action onFinish = null)
    {
        VoiceoverLablePanel.text = text;
        VoiceoverLablePanel.duration = duration;
        // Callbacks are added rather than replaced, so every caller since the last close is
        // notified once when the panel closes.
        VoiceoverLablePanel.onFinish += onFinish;

        var go = UIUtility.GetPanelGameObject("VoiceoverLablePanel");
        if (go == null)
        {
            UIUtility.ShowPanel("VoiceoverLablePanel");
        }
        else
        {
            go.GetComponent<VoiceoverLablePanel>().Reset();
        }
    }

    void Update()
    {
        if (timer == -1)
            return;

        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            UIUtility.HidePanel("VoiceoverLablePanel");
        }
    }

    protected override void OnOpen()
    {
        Reset();
    }

    protected override void OnClose()
    {
        // The callbacks are copied and cleared before they run, so a callback that calls
        // ShowForSeconds again keeps its new callback.
        var callback = onFinish;
        onFinish = null;
        text = string.Empty;
        duration = 0f;
        if (callback != null)
            callback();
    }

    void Reset()
    {
        lblTips.text = text;
        timer = duration;
    }
}
