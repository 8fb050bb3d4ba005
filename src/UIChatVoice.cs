/*
 * Drives the voice-recording overlay. StartTalking begins a VoiceRecorder session and shows the
 * overlay, Update shows the elapsed time as mm:ss, and the user then cancels or stops and sends.
 * The receiver given at start is kept until StopAndSend builds an audio message from the
 * recorder's copied data.
 */
using System;
using UnityEngine;

/// <summary>
/// 聊天的语音监控
/// </summary>
public class UIChatVoice : MonoBehaviour
{
    /// <summary>
    /// 存储录音的Label对象.
    /// </summary>
    public UILabel lblTimer;

    /// <summary>
    /// 接收人.
    /// </summary>
    private ChatReceiver receiver;

    /// <summary>
    /// 开始进行录音机.
    /// </summary>
    /// <param name="receiver">Receiver.</param>
    public void StartTalking(ChatReceiver receiver)
    {
        // The overlay is not shown for a null receiver, while a recording is already running, or
        // when the recorder fails to start.
        if (receiver == null) { return; }

        if (VoiceRecorder.instance.isRecording) { return; }

        if (!VoiceRecorder.instance.StartRecording()) { return; }

        this.receiver = receiver;

        gameObject.SetActive(true);
        lblTimer.text = string.Empty;
    }

    /// <summary>
    /// 更新.
    /// </summary>
    private void Update()
    {
        if (!VoiceRecorder.instance.isRecording) { return; }

        TimeSpan timeSpan = TimeSpan.FromSeconds(VoiceRecorder.instance.recordingTime);
        // Example: 75.4 seconds of recording is shown as 01:15.
        lblTimer.text = string.Format("{0}:{1}", timeSpan.Minutes.ToString("00"), timeSpan.Seconds.ToString("00"));
    }

    /// <summary>
    /// 取消录音.
    /// </summary>
    public void CancelRecord()
    {
        VoiceRecorder.instance.StopRecording();

        Hide();
    }

    /// <summary>
    /// 停止并发送.
    /// </summary>
    public void StopAndSend()
    {
        VoiceRecorder.instance.StopRecording();

        // A recording is sent only while the overlay is still visible, the recorder holds valid
        // data and the recording lasted at least one second; otherwise it is dropped.
        if (gameObject.activeSelf && VoiceRecorder.instance.isValidData && VoiceRecorder.instance.recordingTime >= 1)
        {
            ChatClientMessage message = ChatClientMessage.createMediaMessage();
            message.media.mediaType = ChatMediaData.MediaType.Audio;
            // The length is stored in tenths of a second, truncated, so 3.46 seconds becomes 34.
            message.media.playLength = (int)(VoiceRecorder.instance.recordingTime * 10);

            ChatClient.instance.SendChatMediaMessage(receiver, message, VoiceRecorder.instance.GetCurrentCopiedData());
        }

        Hide();
    }


    /// <summary>
    /// 隐藏.
    /// </summary>
    private void Hide()
    {
        gameObject.SetActive(false);
    }
}
