/*
 * A small popup showing a sender's name, level and icon, opened through ShowWithReceivedMessage.
 * Confirming makes that sender the active whisper target and switches the chat panel to whispers;
 * either button closes the popup.
 */
using UnityEngine;

/// <summary>
/// 用户小提示面板
/// </summary>
public class UIChatUserTips : MonoBehaviour
{
    public UITexture headIcon;
    public UILabel levelLabel;
    public UILabel nameLabel;
    public UILabel unitedLabel;

    public ChatClientMessage receivedMsg;

    /// <summary>
    /// 通过消息显示用户头像菜单
    /// </summary>
    public void ShowWithReceivedMessage(ChatClientMessage message)
    {
        receivedMsg = message;
        RefreshUI();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void RefreshUI()
    {
        nameLabel.text = receivedMsg.sharedChatMessage.senderName;
        
        levelLabel.text = receivedMsg.senderInfo.level.ToString();

        IconTemplate template = TemplateDict<int, IconTemplate>.GetTemplate(receivedMsg.senderInfo.iconEntry);
        // An icon entry with no template gives a texture with an empty path.
        headIcon.MainTexture = new TextureEx(template == null ? string.Empty : template.iconPath);
    }
    
    /// <summary>
    /// 单击密聊名字时的事件处理.
    /// </summary>
    public void OnClickOK()
    {
        SetWhisperTarget();
        Hide();
    }


    /// <summary>
    /// 单击取消.
    /// </summary>
    public void OnClickCancel()
    {
        Hide();
    }

    /// <summary>
    /// 隐藏提示.
    /// </summary>
    private void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 设置为当前密聊.
    /// </summary>
    private void SetWhisperTarget()
    {

        ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
        // The info returned by AddWhisperTarget, not the newly built one, is what becomes the
        // active whisper.
        ChatWhisperPlayerInfo whisperPlayer = ChatClient.instance.AddWhisperTarget(ChatWhisperPlayerInfo.FromReceivedMessage(receivedMsg));
        ChatClient.instance.SetCurrentActiveWhisper(whisperPlayer);
        // SendMessage resolves SwitchWhisperToggle by name at run time on the panel's GameObject.
        chatPanel.SendMessage("SwitchWhisperToggle");
    }
}
