/*
 * Every notifyInterval seconds, shows the most recent world-chat message as a short animated
 * banner while the chat panel is collapsed. Update compares elapsed real time with the interval.
 * When it passes, the parameterless NotifyMessageHidenMode picks a message, and the overload shows
 * it and restarts the tween, whose finish callback hides the banner again.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 聊天时面板最近一条信息的通知界面
/// </summary>
public class UIChatNotifiedPanel : MonoBehaviour
{
    public UILabel lblNotifiedText;
    public UITweener animNotifing;
    public UIWidget wgtNotifiedTextPanel;

    public Vector3 posLeftNotifiedText;
    public Vector3 posRightNotifiedText;

    /// <summary>
    /// Real time of the last check. realtimeSinceStartup ignores Time.timeScale, so the interval
    /// keeps running while the game is slowed or paused.
    /// </summary>
    private float lastGetNotifyStemp;

    /// <summary>
    /// 间隔通知间隔，单位：s
    /// </summary>
    public float notifyInterval = 30.0f;

    void Awake()
    {
        // The banner hides itself when the tween finishes, so each notice lasts one run of the
        // tween.
        animNotifing.onFinished.Add(new EventDelegate(() =>
        {
            wgtNotifiedTextPanel.gameObject.SetActive(false);
        }));

        lastGetNotifyStemp = Time.realtimeSinceStartup;
        wgtNotifiedTextPanel.gameObject.SetActive(false);
    }

    void Update()
    {
        if (!ChatClient.ready) { return; }

        if (Time.realtimeSinceStartup - lastGetNotifyStemp > notifyInterval)
        {
            NotifyMessageHidenMode();
            // The timer resets after every check, whether or not anything was shown.
            lastGetNotifyStemp = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// 显示聊天主面板
    /// </summary>
    private void NotifyMessageHidenMode()
    {
        SortedList<long, ChatClientMessage> messagesList = ChatClient.instance.GetChannelMessages(ChatChannelType.World);
       
        //如果当前聊天是扩展模式，不显示通知
        if (messagesList == null || messagesList.Count == 0 || UIUtility.GetPanelScript<ChatPanel>("ChatPanel").maskObject.activeSelf) { return; }

        ChatClientMessage messageToNotify = null;
        int count = messagesList.Values.Count;
        // SortedList keeps its keys in ascending order, so walking back from the end finds the
        // message with the highest key that has text and was not sent by the local player.
        for(int index = count - 1 ; index >= 0; index--)
        {
            //排除自己发送的言语
            if(messagesList.Values[index].text != null && !messagesList.Values[index].isSelfSendedMessage)
            {
                messageToNotify = messagesList.Values[index];
                break;
            }
        }

        if (messageToNotify == null) { return; }

        NotifyMessageHidenMode(messageToNotify); 
    }

    /// <summary>
    /// 通知收起的聊天面板时通知内容
    /// </summary>
    /// <param name="message">The message.</param>
    private void NotifyMessageHidenMode(ChatClientMessage message)
    {
        wgtNotifiedTextPanel.gameObject.SetActive(true);
        lblNotifiedText.text = string.Format(GameLocalization.GetValue("ui_Chat_Player"), message.sharedChatMessage.senderName) + message.text.text;

        // Resetting first replays the tween from its start even if the previous notice is still
        // animating.
        animNotifing.ResetToBeginning();

        animNotifing.PlayForward();
    }

}
