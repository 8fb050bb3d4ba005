/*
 * Renders one chat message as a left-hand bubble for other senders or a right-hand bubble for the
 * local player, with text, a voice button, the sender's icon and waiting or failure markers.
 * ShowMessage picks the side and does the first render. Update then polls every frame: it stops
 * the playing animation once the shared VoicePlayer moves to another URL, and it re-renders
 * whenever the message status differs from the cached prevStatus. The click handlers either resend
 * a failed message or start and stop voice playback, and they turn on the animation that Update
 * later turns off.
 */
using UnityEngine;

public class UIChatWhisperMsgItem : MonoBehaviour
{
    public GameObject objLeftStyle;
    public GameObject objRightStyle;
    public UILabel lblLeftMessage;
    public UILabel lblRightMessage;
    public UITexture texLeftIcon;
    public UITexture texRightIcon;
    public UIButton btnLeftVoice;
    public UIButton btnRightVoice;
    public GameObject objLeftStatus;
    public GameObject objRightStatus;
    public GameObject objLeftWaiting;
    public GameObject objRightWaiting;
    public GameObject objLeftFailure;
    public GameObject objRightFailure;
    public UILabel lblLeftPlayTime;
    public UILabel lblRightPlayTime;
    public UITweener animLeftPlaying;
    public UITweener animRightPlaying;

    // cache values to optimize performance
    private ChatClientMessage.Status prevStatus;
    /// <summary>
    /// Widest a text label may grow on one row before both refresh methods switch it to a fixed
    /// width that wraps.
    /// </summary>
    public int maxWidthSingleRow = 924;

    public ChatClientMessage message { get; private set; }

    public bool isLeft { get; private set; }

    /// <summary>
    /// Hides both styles and status objects and stops both animations, so a reused item starts
    /// blank before ShowMessage turns on one side.
    /// </summary>
    private void Clear()
    {
        objLeftStyle.SetActive(false);
        objRightStyle.SetActive(false);
        objLeftStatus.SetActive(false);
        objRightStatus.SetActive(false);
        animLeftPlaying.enabled = false;
        animRightPlaying.enabled = false;
    }

    void Update()
    {
        if (message == null)
            return;
        if (animLeftPlaying.enabled)
        {
            // The animation ends when the player's current URL differs from this message's URL; if
            // media or the player is missing, it is left running.
            if (message.media != null && VoicePlayer.current != null && VoicePlayer.current.currentPlayingUrl != message.media.url)
            {
                animLeftPlaying.enabled = false;
            }
        }
        else
        {
            if (animRightPlaying.enabled)
            {
                if (message.media != null && VoicePlayer.current != null && VoicePlayer.current.currentPlayingUrl != message.media.url)
                {
                    animRightPlaying.enabled = false;
                }
            }
        }
        // if the message's status changed
        if (prevStatus != message.status)
        {
            this.OnMessageStatusChange();
            prevStatus = message.status;
        }
    }

    private void OnMessageStatusChange()
    {
        RefreshUI();
    }

    /// <summary>
    /// Player.mainPlayer must be set, because a sender pid that differs from the local pid selects
    /// the left style. Passing null only clears the item and leaves message null, so Update returns
    /// early.
    /// </summary>
    public void ShowMessage(ChatClientMessage message)
    {
        Clear();
        this.message = message;
        if (message == null)
            return;
        // Seeding prevStatus here stops the next Update from redrawing the same status again.
        prevStatus = message.status;
        isLeft = message.senderInfo.pid != Player.mainPlayer.pid;
        objLeftStyle.SetActive(isLeft);
        objRightStyle.SetActive(!isLeft);
        RefreshUI();
    }

    private void RefreshUI()
    {
        if (isLeft)
            RefreshLeftStyleUI();
        else
            RefreshRightStyleUI();
    }

    private void RefreshLeftStyleUI()
    {
        IconTemplate iconTemplate = null;
        iconTemplate = TemplateDict<int, IconTemplate>.GetTemplate(message.senderInfo.iconEntry);
        // A missing icon template gives an empty texture path rather than an error.
        texLeftIcon.MainTexture = new TextureEx(iconTemplate == null ? string.Empty : iconTemplate.iconPath, null);

        lblLeftMessage.gameObject.SetActive(message.text != null);
        btnLeftVoice.gameObject.SetActive(message.media != null);
        if (message.text != null)
        {
            // The label is first allowed to grow freely so it can measure the text on one row.
            // Text printing 1200 wide, for example, is then switched to a 924-wide label that
            // grows in height.
            lblLeftMessage.overflowMethod = UILabel.Overflow.ResizeFreely;
            lblLeftMessage.text = message.text.text;
            if (lblLeftMessage.printedSize.x > maxWidthSingleRow)
            {
                lblLeftMessage.overflowMethod = UILabel.Overflow.ResizeHeight;
                lblLeftMessage.width = maxWidthSingleRow;
            }
        }
        else if (message.media != null)
        {
            // Play time is only written when there is no text. playLength is scaled by 0.1 and
            // shown whole here, so 37 shows as 4", while the right side shows 3.7".
            lblLeftPlayTime.text = string.Format("{0}\"", ((double)message.media.playLength * 0.1).ToString("0"));
        }
        // The failure marker covers the three failure statuses, while the waiting marker follows
        // isBusy.
        objLeftFailure.SetActive(message.status == ChatClientMessage.Status.DownloadFaild || message.status == ChatClientMessage.Status.SendFaild || message.status == ChatClientMessage.Status.UploadFaild);
        objLeftWaiting.SetActive(message.isBusy);
    }

    private void RefreshRightStyleUI()
    {
        IconTemplate iconTemplate = null;
        iconTemplate = TemplateDict<int, IconTemplate>.GetTemplate(message.senderInfo.iconEntry);
        texRightIcon.MainTexture = new TextureEx(iconTemplate == null ? string.Empty : iconTemplate.iconPath, null);

        lblRightMessage.gameObject.SetActive(message.text != null);
        btnRightVoice.gameObject.SetActive(message.media != null);
        if (message.text != null)
        {
            lblRightMessage.overflowMethod = UILabel.Overflow.ResizeFreely;
            lblRightMessage.text = message.text.text;
            if (lblRightMessage.printedSize.x > maxWidthSingleRow)
            {
                lblRightMessage.overflowMethod = UILabel.Overflow.ResizeHeight;
                lblRightMessage.width = maxWidthSingleRow;
            }
        }
        else if (message.media != null)
        {
            lblRightPlayTime.text = string.Format("{0}\"", ((double)message.media.playLength * 0.1).ToString("0.0"));
        }
        objRightFailure.SetActive(message.status == ChatClientMessage.Status.DownloadFaild || message.status == ChatClientMessage.Status.SendFaild || message.status == ChatClientMessage.Status.UploadFaild);
        objRightWaiting.SetActive(message.isBusy);
    }

    public void OnClickRetry()
    {
        if (!ChatClient.ready || message == null)
            return;
        ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
        ChatReceiver receiver = null;
        // World and ServerGroup send to the channel, and Whisper sends to the currently active
        // player; any other channel leaves receiver null.
        if (chatPanel.currentChannel == ChatChannelType.World || chatPanel.currentChannel == ChatChannelType.ServerGroup)
            receiver = ChatReceiver.create(chatPanel.currentChannel);
        else if (chatPanel.currentChannel == ChatChannelType.Whisper)
            receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);

        // Only a failed send is retried, by resending the same message object; an upload failure
        // has no action.
        if (message.status == ChatClientMessage.Status.UploadFaild)
        {
        }
        else if (message.status == ChatClientMessage.Status.SendFaild)
        {
            ChatClient.instance.SendChatMessage(receiver, message);
        }
    }

    /// <summary>
    /// Works as a toggle: tapping the message that is playing stops it, and tapping another voice
    /// message starts it and enables this side's animation. Non-voice media and empty URLs are
    /// ignored.
    /// </summary>
    public void OnClickAudioButton()
    {
        if (VoicePlayer.current == null)
            return;
        if (message == null)
            return;
        if (message.media == null || message.media.mediaType != ChatMediaData.MediaType.Voice)
            return;
        string url = message.media.url;
        if (string.IsNullOrEmpty(url))
            return;
        if (VoicePlayer.current.currentPlayingUrl == url)
        {
            VoicePlayer.current.StopPlaying();
        }
        else
        {
            VoicePlayer.current.PlayWithClientMessage(message);
            if (isLeft)
            {
                animLeftPlaying.enabled = true;
            }
            else
            {
                animRightPlaying.enabled = true;
            }
        }
    }
}
