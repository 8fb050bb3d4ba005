/*
 * One entry in the whisper contact list. SetWhisperPlayer fills it from a ChatWhisperPlayerInfo,
 * and a click makes that player the active whisper and switches the chat panel to the whisper
 * view.
 */
using UnityEngine;

/// <summary>
/// UI的密聊对象Item，为了生成最后一次密聊的对象
/// </summary>
public class UIChatWhisperItem : MonoBehaviour
{
    public UILabel lblNickname;
    public GameObject objUnreadFlag;
    public GameObject objActived;

    private ChatWhisperPlayerInfo whisper;

    /// <summary>
    /// The click is routed through LitUITouchEvent by method name, so OnClickItem must keep its
    /// name.
    /// </summary>
    void Start() { GetComponent<LitUITouchEvent>().clickMessage.Regist(this, "OnClickItem"); }

    /// <summary>
    /// 透传密聊的角色信息.
    /// </summary>
    /// <param name="whisper">密聊角色信息.</param>
    public void SetWhisperPlayer(ChatWhisperPlayerInfo whisper)
    {
        this.whisper = whisper;

        // Passing null clears the entry. The active marker and the unread flag never show
        // together: the unread flag appears only for a player who is not active and has unread
        // messages.
        objActived.SetActive(whisper != null && whisper.isForceActiveWhisper);
        objUnreadFlag.SetActive(whisper != null && !whisper.isForceActiveWhisper && ChatClient.instance.HasUnreadMessage(whisper.playerId));
        lblNickname.text = (whisper != null ? whisper.nickName : string.Empty);
    }

    /// <summary>
    /// 密聊Item被点击.
    /// </summary>
    public void OnClickItem()
    {
        // Clicking the player who is already active does nothing.
        if (ChatClient.instance.currentForceActivePlayer == null || ChatClient.instance.currentForceActivePlayer.playerId != whisper.playerId)
        {
            ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
            ChatClient.instance.SetCurrentActiveWhisper(whisper);
            chatPanel.SendMessage("SwitchWhisperToggle");
        }
    }
}
