/*
 * Renders one chat message row: a header made of a channel badge, an optional server name, VIP and
 * title widgets and the nickname, followed by a voice bubble, a text body, or both. ShowMessage
 * stores the message and channel and calls RefreshUI. RefreshUI lays out the header, then runs the
 * voice and text layouts, and each places its content at the header width returned by
 * GetChannelAndNameOffset. Update polls the message status every frame and redraws when it
 * changes, so upload, send and download progress appears without a callback. Awake must run before
 * ShowMessage, because it measures the space glyph that the text layout uses as its grid unit.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

/// <summary>
/// UI中的一条聊天记录；不能动态生成实例，需要在Awake的时候隐藏，外部调用ShowMessage来设置显示其聊天信息。
/// </summary>
public class UIChatItem : MonoBehaviour
{
    /// <summary>
    /// The message currently shown; it is null after ShowMessage(null), and then Update and the
    /// click handlers do nothing.
    /// </summary>
    public ChatClientMessage message { get; private set; }
    public ChatChannelType chanelType { get; private set; }

    /// <summary>
    /// Status seen at the last redraw; Update compares it with message.status to detect a change.
    /// </summary>
    private ChatClientMessage.Status                prevStatus;
    private bool                                    isVoiceMessage;

    private string                                  formatSenderName = string.Empty;

    public Vector3                                  posInfoInTextStyle;

    public GameObject                               objChanelSys;
    public GameObject                               objChanelWorld;
    public GameObject                               objChanelGuild;
    public GameObject                               objChanelTeam;
    public GameObject                               objChanelUniverse;
    public  GameObject                              objChanelUniSever { get; set; }
    
    public GameObject                               objTextStyle;
    public GameObject                               objVoiceStyle;
	public GameObject                               objHeadInfo;
    public Vector3                                  posInfoInVoiceStyle;

    public float                                    yPosOffsetInVoiceStyle;
    public float                                    yPosOffsetInTextStyle;

    public UIWidget                                 wgtTitleLevel;
    public UIWidget                                 wgtVipLevel;
    public UIWidget                                 wgtVoiceButton;

    public UILabel                                  lblNickname;
    public UILabel                                  lblVipLevel;
    public UIMultiLabel                             lblTextMessage;
    public UILabel                                  lblAudioLength;

    public UIWidget                                 wgtStatus;
    public GameObject                               objLoadingStatus;
    public GameObject                               objFailureStatus;
    /// <summary>
    /// Fixed wrap width of the text body. It is also the divisor that turns an unwrapped x offset
    /// into a line index when the team-join button is placed.
    /// </summary>
    public int                                      widthMessageLabel = 1316;
    public UITweener                                animPlaying;

    public GameObject                               emotionSprite;

    /// <summary>
    /// Width and height of one full-width space as printed by lblTextMessage, measured again in
    /// Awake. The text body is indented in whole multiples of this width, and heightSize counts
    /// lines in multiples of the height.
    /// </summary>
    float                                           widthOfSpaceSize = 30;
    float                                           heightOfSpaceSize = 50;

    /// <summary>
    /// Number of text lines shown, from 0 to 2, computed at the end of RefreshTextStyleUI.
    /// </summary>
    public int                                      heightSize;

    /// <summary>
    /// 语音类型新增提示
    /// </summary>
    private GameObject                              objVoiceNew;

    /// <summary>
    /// 组队消息
    /// </summary>
    private int                                     gveID = -1;
    /// <summary>
    /// The ids are filled when a team-invite message is parsed; OnClickTeamButton only acts when
    /// both are positive.
    /// </summary>
    private int                                     teamID = -1;
    private GameObject                              objTeamInfo;

    /// <summary>
    /// 名字位置
    /// </summary>
    private float                                   vipObjStartPos;

    public UILabel                                  nameOfServer;
    /// <summary>
    /// Set on each redraw from ChatPanel.IsShowServerName and read again by
    /// GetChannelAndNameOffset.
    /// </summary>
    private bool                                    showServerName;

    #region UNITY_MESSAGE

    void Awake()
    {
        formatSenderName = GameLocalization.GetValue("ui_Chat_Player");
        vipObjStartPos = wgtVipLevel.transform.localPosition.x;
        // The label is switched to free resizing and given a single full-width space, so
        // printedSize reports the size of that one glyph.
        lblTextMessage.overflowMethod = UILabel.Overflow.ResizeFreely;
        lblTextMessage.text = "　";

        widthOfSpaceSize = lblTextMessage.printedSize.x;
        heightOfSpaceSize = lblTextMessage.printedSize.y;

        if (objVoiceNew == null)
        {
            // The new-voice marker is the child named "Sprite" of the voice button.
            objVoiceNew = wgtVoiceButton.transform.Find("Sprite").gameObject;
        }

        // Both child lookups are optional. If "LabelServer" or "EnterTeam" is missing, the
        // cross-server badge and the team-join button stay null and are skipped everywhere.
        Transform t = NGUITools.FindChild(gameObject, "LabelServer");
        if (t != null)
        {
            objChanelUniSever = t.gameObject;
        }

        if(objTeamInfo == null)
        {
            t = NGUITools.FindChild(gameObject, "EnterTeam");
            if (t != null)
            {
                objTeamInfo = t.gameObject;
            }
        }
    }

    void Clear()
    {
        objTextStyle.SetActive(false);
        objVoiceStyle.SetActive(false);
		objHeadInfo.SetActive(false);
        isVoiceMessage = false;

        objFailureStatus.SetActive(false);
        objLoadingStatus.SetActive(false);
    }

    void Update()
    {
        if (message == null) { return; }

        // Stops the playing animation once the voice player's current URL no longer matches this
        // message's media URL, for example because another row started playing.
        if (animPlaying.enabled && message.media != null && VoicePlayer.current != null && VoicePlayer.current.currentPlayingUrl != message.media.url)
        {
            animPlaying.enabled = false;
        }

        // Any status transition triggers one full RefreshUI. prevStatus is then updated so the
        // next frame does not redraw again.
        if (prevStatus != message.status) { OnMessageStatusChange(); prevStatus = message.status; }
    }

    void OnMessageStatusChange() { RefreshUI(); }

    #endregion

    #region LOGIC

    public void ShowMessage(ChatClientMessage message, ChatChannelType chanelType)
    {
        this.message = message;
        this.chanelType = chanelType;

        // A null message hides the whole row.
        if (message == null) { Clear(); return; }

        RefreshUI();
        // Recorded after the redraw so that Update does not at once redraw the same state.
        prevStatus = message.status;
    }

    private void RefreshUI()
    {
        // The badges are optional as a group, keyed on objChanelSys. A pid of 0 marks a system
        // sender and shows only the system badge; otherwise the badge for the channel type is
        // shown.
        if (objChanelSys != null)
        {
            objChanelSys.SetActive(message.senderInfo.pid == 0);
            objChanelWorld.SetActive(message.senderInfo.pid != 0 && this.chanelType == ChatChannelType.World);
            objChanelGuild.SetActive(message.senderInfo.pid != 0 && this.chanelType == ChatChannelType.Guild);
            objChanelTeam.SetActive(message.senderInfo.pid != 0 && this.chanelType == ChatChannelType.Team);
            objChanelUniverse.SetActive(message.senderInfo.pid != 0 && this.chanelType == ChatChannelType.Universe);
            if (objChanelUniSever)
            {
                objChanelUniSever.SetActive(message.senderInfo.pid != 0 && this.chanelType == ChatChannelType.UniServer);
            }
        }

        float serverNameLength = 0;

        showServerName = ChatPanel.IsShowServerName(chanelType);

        if (nameOfServer)
        {
            if (showServerName)
            {
                // The server id text goes through the Lua function FormatServerID and into a
                // localized template. Its printed width then pushes the VIP, title and nickname to
                // the right.
                object[] results = LuaSystem.Instance().CacheCall("FormatServerID", new object[] { message.senderServerInfo.text });
                nameOfServer.text = string.Format(TemplateLuaData.GetMessageFromLua("WB_Chat_ServerName"), results[0]);
                nameOfServer.gameObject.SetActive(true);
                nameOfServer.alignment = NGUIText.Alignment.Left;

                serverNameLength = nameOfServer.printedSize.x;
            }
            else
            {
                nameOfServer.gameObject.SetActive(false);
            }
        }

        string senderName = message.sharedChatMessage.senderName;
        // An empty sender name is shown as it is, without the format.
        lblNickname.text = (senderName != string.Empty ? string.Format(formatSenderName, senderName) : senderName);

        wgtVipLevel.gameObject.SetActive(message.senderInfo.vipLevel != 0);

        lblVipLevel.text = message.senderInfo.vipLevel.ToString();

		objHeadInfo.SetActive (true);

        isVoiceMessage = message.media != null && message.media.mediaType == ChatMediaData.MediaType.Audio;
        // The header is laid out left to right: VIP at its start x plus the server-name width,
        // then the title after the VIP if the VIP is visible, then the nickname after the title if
        // the title is visible. Example: start 10, server name 40 and a visible 36-wide VIP put
        // the VIP at 50 and the title at 86.
        Vector3 pos = wgtVipLevel.transform.localPosition;
        pos.x = vipObjStartPos + serverNameLength;
        wgtVipLevel.transform.localPosition = pos;
        if (wgtVipLevel.gameObject.activeSelf)
            pos.x += wgtVipLevel.width;
        wgtTitleLevel.transform.localPosition = pos;
        if (wgtTitleLevel.gameObject.activeSelf)
            pos.x += wgtTitleLevel.width;
        // The nickname is moved back by half its character spacing on both axes, with the spacing
        // cast to int before halving.
        lblNickname.transform.localPosition = new Vector3(pos.x - (int)lblNickname.spacingX / 2
                                                          , pos.y - (int)lblNickname.spacingY / 2, 0);

        // The two layouts decide on their own: voice shows for audio media, and text shows
        // whenever message.text is set.
        RefreshVoiceStyleUI();
        RefreshTextStyleUI();

        // The failure icon covers the three failed states; the loading icon follows
        // message.isBusy.
        objFailureStatus.SetActive(message.status == ChatClientMessage.Status.DownloadFaild || 
                                   message.status == ChatClientMessage.Status.SendFaild  ||
                                   message.status == ChatClientMessage.Status.UploadFaild);

        objLoadingStatus.SetActive(message.isBusy);
    }

    /// <summary>
    /// Returns the width of the header as it is laid out now, in x only. It adds one channel badge
    /// (the first active one in the order guild, system, world, team, universe, cross-server), the
    /// server name if it is shown, the active VIP and title widgets, and the nickname's printed
    /// width. It must be called after the header has been updated.
    /// </summary>
    public Vector3 GetChannelAndNameOffset()
    {
        Vector3 offset = Vector3.zero;
        if (objChanelSys != null)
        {
            if (objChanelGuild.gameObject.activeSelf)
                offset.x += objChanelGuild.GetComponent<UIWidget>().width;
            else if (objChanelSys.gameObject.activeSelf)
                offset.x += objChanelSys.GetComponent<UIWidget>().width;
            else if (objChanelWorld.gameObject.activeSelf)
                offset.x += objChanelWorld.GetComponent<UIWidget>().width;
            else if (objChanelTeam.gameObject.activeSelf)
                offset.x += objChanelTeam.GetComponent<UIWidget>().width;
            else if (objChanelUniverse.gameObject.activeSelf)
                offset.x += objChanelUniverse.GetComponent<UIWidget>().width;
            else if (objChanelUniSever && objChanelUniSever.gameObject.activeSelf)
                offset.x += objChanelUniSever.GetComponent<UIWidget>().width;
        }

        if (showServerName && nameOfServer)
            offset.x += nameOfServer.printedSize.x;


        if (wgtVipLevel.gameObject.activeSelf)
            offset.x += (int)wgtVipLevel.width;

        if (wgtTitleLevel.gameObject.activeSelf)
            offset.x += (int)wgtTitleLevel.width;

        offset.x += lblNickname.printedSize.x;

        return offset;
    }

    /// <summary>
    /// 刷新语音消息UI.
    /// </summary>
    private void RefreshVoiceStyleUI()
    {
        objVoiceStyle.SetActive(isVoiceMessage);
        if (!isVoiceMessage) { return; }

		//是否是新语音消息
		if (objVoiceNew  != null) 
		{
			// The new-voice marker shows for received audio whose file does not yet exist at its
			// local media path.
			objVoiceNew.SetActive(!message.isSelfSendedMessage && !string.IsNullOrEmpty(message.media.url) && !File.Exists(ChatClient.GetMediaLocalPath(message.media.url)));
		}

        // With no URL the play button is hidden, and the status icon then sits right after the
        // header.
        wgtVoiceButton.gameObject.SetActive(!string.IsNullOrEmpty(message.media.url));

        objHeadInfo.transform.localPosition = posInfoInVoiceStyle;

        // playLength is in tenths of a second, as UIChatVoice.StopAndSend stores it, so 34 is
        // shown as "3.4'".
        lblAudioLength.text = string.Format("{0}'", (message.media.playLength * 0.1).ToString("0.0"));

        Vector3 pos = GetChannelAndNameOffset();
		objVoiceStyle.transform.localPosition = pos;

        if (wgtVoiceButton.gameObject.activeSelf)
            pos.x += wgtVoiceButton.width;
        wgtStatus.transform.localPosition = pos;
    }

    /// <summary>
    /// 刷新文本消息UI.
    /// </summary>
    private void RefreshTextStyleUI()
    {
        // A message without text hides the text body and the team-join button and leaves the rest
        // of the layout as it is.
        objTextStyle.SetActive(message.text != null);
        if (message.text == null)
        {
            if(objTeamInfo != null)
            {
                objTeamInfo.SetActive(false);
            }

			return;
        }
        string txt;

        // System messages (pid 0) are filtered with different flags than player messages.
        if (message.senderInfo.pid == 0 )
        {
            txt = LuaHelp.ReplaceHideWords(message.text.text, true, false);
        }
        else
        {
            txt = LuaHelp.ReplaceHideWords(message.text.text);
        }

        bool isTeam =false;

        // Team invites are encoded in the text. The newer form "gveID<n>=teamID<n>=tempData<n>" is
        // matched by the regex, and on success the shown text becomes what the Lua function
        // GetMsgGveInviteText returns for the gve id and the extra value.
        if(txt.StartsWith("gveID"))
        {
            if(txt.Contains("tempData"))
            {
                string sTemp = "gveID(\\d+)=teamID(\\d+)=tempData(\\d+)";
                Regex reg = new Regex(sTemp);
                Match ma = reg.Match(txt);
                if(ma.Success && ma.Groups.Count >= 4)
                {
                    int tempData = 0;
                    if (int.TryParse(ma.Groups[1].Value, out gveID) &&
                        int.TryParse(ma.Groups[2].Value, out teamID) &&
                        int.TryParse(ma.Groups[3].Value, out tempData))
                    {
                        isTeam = true;
                        txt = (string)LuaSystem.Instance().CacheCall("GetMsgGveInviteText", gveID, tempData)[0];
                    }

                }
            }
            else
            {
                 // The older form "gveID<n>=teamID<n>": removing "gveID" from "gveID12=teamID34"
                 // leaves "12=teamID34". "=teamID" is found at index 2, then "12" and the tail
                 // after its 7 characters, "34", are parsed, and both must be positive.
                 string sTemp = txt;
                //兼容老的
                sTemp = sTemp.Replace("gveID", string.Empty);
                int startPos = sTemp.IndexOf("=teamID");
                if (startPos > 0)
                {
                    if (int.TryParse(sTemp.Substring(0, startPos), out gveID) &&
                        int.TryParse(sTemp.Substring(startPos + 7), out teamID))
                    {
                        if(gveID > 0 && teamID > 0 )
                        {
                            isTeam = true;
                            txt = (string)LuaSystem.Instance().CacheCall("GetMsgGveInviteText", gveID)[0];
                        }
                    }
                }
            }
        }

        // System, world and guild text is wrapped in a localized format for its channel; other
        // channels keep the bare text.
        if (message.senderInfo.pid == 0)
        {
            txt = string.Format(GameLocalization.GetValue("ui_Chat_System"), txt);
        }
        else if (chanelType == ChatChannelType.World)
        {
            txt = string.Format(GameLocalization.GetValue("ui_Chat_World"), txt);
        }
        else if (chanelType == ChatChannelType.Guild)
        {
            txt = string.Format(GameLocalization.GetValue("ui_Chat_Guild"), txt);
        }


        objHeadInfo.transform.localPosition = posInfoInTextStyle;

        Vector3 position = GetChannelAndNameOffset();

        // The text is first printed on one line to measure its unwrapped width, which places the
        // team button below. Then the label is switched to a fixed width that grows in height.
        lblTextMessage.overflowMethod = UILabel.Overflow.ResizeFreely;
        lblTextMessage.text = txt;

        int textLength = 1;
        float widthMessagePrintSize = lblTextMessage.printedSize.x;

        lblTextMessage.overflowMethod = UILabel.Overflow.ResizeHeight;
        lblTextMessage.width = widthMessageLabel;

        // The label is moved by the remainder and padded with whole spaces, so the first line
        // starts after the header while wrapped lines start near the left edge. Example: header
        // 200 and space 30 give 215, textLength 1 + 7 = 8 and label x 5, so the first glyph sits
        // at 5 + 240 = 245, which is always 1.5 spaces past the header.
        position.x += 0.5f * widthOfSpaceSize;

        textLength += Mathf.FloorToInt((float)position.x / widthOfSpaceSize);
        objTextStyle.transform.localPosition = new Vector3(position.x % widthOfSpaceSize, yPosOffsetInTextStyle, 1);

	    lblTextMessage.text = txt.Insert(0, string.Empty.PadLeft(textLength, '　'));

        if(objTeamInfo != null)
        {
            objTeamInfo.SetActive(isTeam);

            // Places the team button at the end of the unwrapped text, mapped onto the wrapped
            // lines. The line index is x divided by widthMessageLabel, and each line moves the
            // button down by one space height. Its x is the remainder within the line plus the
            // remainder within a space. Example: width 1316 and x 1500 give one line down and x
            // 184 + 0.
            float teamInfoPosX = widthMessagePrintSize + position.x;

            objTeamInfo.transform.localPosition = new Vector3(teamInfoPosX % widthOfSpaceSize + teamInfoPosX % widthMessageLabel,  -heightOfSpaceSize * (int)(teamInfoPosX / widthMessageLabel),1);
            // The team button width and the text body width are both added, so the status icon
            // lands after them.
            position.x += objTeamInfo.GetComponent<UILabel>().printedSize.x;
        }

        position.x += lblTextMessage.printedSize.x;

        wgtStatus.transform.localPosition = position;

        lblTextMessage.ShowEmotionLabel(emotionSprite, widthMessageLabel, false, string.Empty);

        // Line count is the printed height divided by one space height, truncated and capped at 2.
        // A height of 150 with 50 per line gives 3, stored as 2.
        heightSize = (int)(lblTextMessage.printedSize.y / heightOfSpaceSize);

        heightSize = heightSize <= 2 ? heightSize : 2;
    }

    #endregion

    #region CLICK_EVENTS

    public void OnClickRetry()
    {
        if (!ChatClient.ready ||  message == null) { return; }

        ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
        ChatReceiver receiver = null;

        // The receiver comes from the panel's currently selected channel, not from the message:
        // world and guild by channel type, whisper by the forced-active whisper player.
        if (chatPanel.currentChannel == ChatChannelType.World || chatPanel.currentChannel == ChatChannelType.Guild)
        {
            receiver = ChatReceiver.create(chatPanel.currentChannel);
        }
        else if (chatPanel.currentChannel == ChatChannelType.Whisper)
        {
            receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);
        }

        if (message.status == ChatClientMessage.Status.UploadFaild)
        {
        }
        else if (message.status == ChatClientMessage.Status.SendFaild)
        {
            // Only a failed send is sent again, reusing the same message object.
            ChatClient.instance.SendChatMessage(receiver, message);
        }
    }

    public void OnClickAudioButton()
    {
        if (VoicePlayer.current == null || message == null || message.media == null || message.media.mediaType != ChatMediaData.MediaType.Audio) { return; }

        string url = message.media.url;
        if (string.IsNullOrEmpty(url)) { return; }

        // Tapping the message that is already playing stops it. Otherwise this message starts
        // playing along with the animation, which Update turns off once playback moves to another
        // URL.
        if (VoicePlayer.current.currentPlayingUrl == url)
        {
            VoicePlayer.current.StopPlaying();
        }
        else
        {
            VoicePlayer.current.PlayWithClientMessage(message);
            animPlaying.enabled = true;
        }
    }

    //加入组队战
    public void OnClickTeamButton()
    {
        // The ids come from the last invite parsed in RefreshTextStyleUI.
        if(message == null || gveID <= 0 || teamID <= 0)
        {
            return;
        }
        LuaSystem.Instance().CacheCall("OnGveInviteEnter",gveID, teamID);
    }

    public void OnClickHeadIcon()
    {
        // No tip is shown for system senders (pid 0), for the local player's own messages, or when
        // sender or server info is missing.
        if (message == null || message.senderInfo == null || message.senderServerInfo == null || message.senderInfo.pid == 0 || message.senderInfo.pid == Player.mainPlayer.pid)
        {
            return;
        }
        // A missing club is passed to the Lua handler as an empty string.
        LuaSystem.Instance().CacheCall("OnChatPanelTips", message.senderInfo.pid, message.sharedChatMessage.senderName, message.senderInfo.iconEntry, message.senderInfo.level, message.senderInfo.vipLevel, message.senderInfo.titleLevel, message.senderClubInfo == null ? string.Empty : message.senderClubInfo.text,message.senderServerInfo.text);
    }

    #endregion
}
