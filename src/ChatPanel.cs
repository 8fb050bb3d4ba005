using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 聊天的总体界面
/// </summary>
public class ChatPanel : PanelLogic
{
    // 私聊 玩家头像列表
    public LitUIScrollView viewWhisperPlayers;
    public UILabel lblWisperTarget;

    //频道
    public ChatChannelType currentChannel = ChatChannelType.All;

    // 消息发送间隔
    public float sendInterval = 5;
    public float whisperSendInterval = 1;

    // 消息容纳上限
    public int maxAllMsgCount = 250;

    public int maxWorldMsgCount = 50;
    public int maxGuildMsgCount = 50;
    public int maxWhisperMsgCount = 50;
    public int maxTeamMsgCount = 50;
    public int maxUnionMsgCount = 50;

    public static int minChatLevel = 10;

    public static bool isAutoWorldVoice;

    public static bool isAutoGuildVoice = true;

    public static bool isAutoWorldBattleVoice = true;

    public static bool isAutoUniServerVoice = true;

    public static LuaInterface.LuaFunction luaShowChatServerName;

    // 页面状态
    private bool isHiding = true;
    private bool isTweening = false;

    public GameObject normalView;  //聊天显示界面
    public GameObject wisperView;   //私聊界面

    // 聊天消息内容
    public LitUIScrollView viewMsgs;
    public LitUIScrollView viewWisperMsgs;
    public LitUIScrollView viewSmallMsgs;

    // 输入框
    public UIInput input;

    //UI
    public UIToggle btnWorldToggle;
    public UIToggle btnGuildToggle;
    public UIToggle btnWhisperToggle;
    public UIToggle btnAllToggle;
    public UIToggle btnTeamToggle;
    public UIToggle btnUnionToggle;
    public UIToggle btnUniServerToggle { get; set; }

    public UIButton btnInputSwitch;
    public UIButton btnVoiceInput;

    public UIChatVoice voiceControl;
    public UITweener tweenOpen;

    public UIButton btnSend;
    public UIButton btnVoice;

    public GameObject objLvLimit;
    public GameObject objGuildLimit;

    public UIChatUserTips userTips;

    // 未读信息提示
    public GameObject goUnreadWhisperStatus;
    public GameObject goUnreadStatus;

    // 遮罩
    public GameObject maskObject;

    public GameObject objGuildDisable;

    public UIPopupList channelChoose;

    public UILabel channelChooseLabel;
    public GameObject btnTalkWorld;
    public GameObject btnTalkGuild;

    public GameObject voiceSet;

    public UIToggle btnWorldVoiceToggle;
    public UIToggle btnGuildVoiceToggle;
    private UIToggle btnWorldBattleVoiceToggle;
    private UIToggle btnUniServerVoiceToggle;

    private SortedList<long, ChatClientMessage> allMsgs = null;
    private SortedList<long, ChatClientMessage> normalMsgs = null;
    private SortedList<long, ChatClientMessage> guildMsgs = null;
    private SortedList<long, ChatClientMessage> whisperMsgs = null;
    private SortedList<long, ChatClientMessage> gveMsgs = null;
    private SortedList<long, ChatClientMessage> teamMsgs = null;
    private SortedList<long, ChatClientMessage> unionMsgs = null;
    private SortedList<long, ChatClientMessage> uniServerMsgs = null;

    public GameObject objChatFrame;
    public GameObject objTeamLimitLabel;

    private ChatClientMessage lastMessage = null;
    private void RefreshWhisperPlayerList()
    {
        if (isHiding)
        {
            return;
        }
        if (viewWhisperPlayers)
        {
            viewWhisperPlayers.RefreshData();
        }
    }

    private void OnUpdateWhisperPlayerItem(LitUIScrollViewItem item)
    {
        var lst = ChatClient.instance.currentWhisperPlayers;
        item.FillUserItems((index, obj) =>
        {
            UIChatWhisperItem script = obj.GetComponent<UIChatWhisperItem>();
            ChatWhisperPlayerInfo info = lst.Count<=index ? null : lst[index];
            script.SetWhisperPlayer(info);
            return info != null;
        });
    }

    private void OnUpdateWhisperMessageData(LitUIScrollViewItem item)
    {
        item.FillUserItems((index, obj) =>
        {
            UIChatWhisperMsgItem script = obj.GetComponent<UIChatWhisperMsgItem>();
            ChatClientMessage msg = whisperMsgs != null && whisperMsgs.Count > index ? whisperMsgs.Values[index] : null;
            script.ShowMessage(msg);
            return msg != null;
        });
    }

    public void OnUpdateWhisperMessageExData(LitUIScrollViewItem item)
    {
        item.FillUserItems((index, obj) =>
        {
            UIChatWhisperMsgExItem script = obj.GetComponent<UIChatWhisperMsgExItem>();
            ChatClientMessage msg = whisperMsgs != null && whisperMsgs.Count > index ? whisperMsgs.Values[index] : null;
            script.ShowMessage(msg);
            return msg != null;
        });
    }

    public static void ShowForDebug(ChatPanel obj)
    {
        obj.gameObject.SetActive(true);
        obj.OnOpen();
    }

    void Awake()
    {
        minChatLevel = (int)TemplateLuaData.GetConstFromLua("MinChatLevel");
        if (minChatLevel == 0)
        {
            minChatLevel = 10;
        }
        ChatPanel.isAutoWorldVoice = TemplateLuaData.GetConstBoolFromLua("isAutoWorldVoice");
        ChatPanel.isAutoGuildVoice = TemplateLuaData.GetConstBoolFromLua("isAutoGuildVoice");
        ChatPanel.isAutoWorldBattleVoice = TemplateLuaData.GetConstBoolFromLua("isAutoWorldBattleVoice");
        ChatPanel.isAutoUniServerVoice = TemplateLuaData.GetConstBoolFromLua("isAutoUniServerVoice");
        ChatPanel.isAutoWorldVoice = PlayerPrefs.GetInt("isAutoWorldVoice", ChatPanel.isAutoWorldVoice ? 1 : 0) == 1;
        ChatPanel.isAutoGuildVoice = PlayerPrefs.GetInt("isAutoGuildVoice", ChatPanel.isAutoGuildVoice ? 1 : 0) == 1;
        ChatPanel.isAutoWorldBattleVoice = PlayerPrefs.GetInt("isAutoWorldBattleVoice", ChatPanel.isAutoWorldBattleVoice ? 1 : 0) == 1;
        ChatPanel.isAutoUniServerVoice = PlayerPrefs.GetInt("isAutoUniServerVoice", ChatPanel.isAutoUniServerVoice ? 1 : 0) == 1;
        luaShowChatServerName = LuaScriptMgr.Instance.GetLuaFunction("ConstantTemplate.IsShowChatServerName");
        dictPopupListItemIndex = new Dictionary<int, int>();
        if (this.channelChoose != null)
        {
            LuaInterface.LuaFunction GetChatPopupChannel = LuaScriptMgr.Instance.GetLuaFunction("ConstantTemplate.GetChatPopupChannel");
            if (GetChatPopupChannel != null)
            {
                for (int i = 0; i < this.channelChoose.items.Count; i++)
                {
                    object channel = GetChatPopupChannel.Call(this.channelChoose.items[i])[0];
                    if (channel != null)
                    {
                        dictPopupListItemIndex[(int)(double)channel] = i;
                    }
                }
            }
            else
            {
                dictPopupListItemIndex[(int)ChatChannelType.All] = 0;
                dictPopupListItemIndex[(int)ChatChannelType.World] = 1;
                dictPopupListItemIndex[(int)ChatChannelType.Universe] = 2;
                dictPopupListItemIndex[(int)ChatChannelType.UniServer] = 3;
            }
        }

        tweenOpen.onFinished.Add(new EventDelegate(() =>
        {
            isHiding = !isHiding;
            if (isHiding)
            {
                KofJoystickEvent.isForceHide = false;
            }
            if (maskObject)
            {
                maskObject.SetActive(!isHiding);
            }
            isTweening = false;
            if (!isHiding)
            {
                RefreshShowChannel();
            }
            else
            {
                tweenOpen.gameObject.SetActive(false);
            }
        }
            ));

        if (GameConfig.IsTcpJsonNet)
        {
            isHiding = false;
        }
        var etouch = btnVoice.GetComponent<LitUITouchEvent>();
        if (etouch == null)
        {
            etouch = btnVoice.gameObject.AddComponent<LitUITouchEvent>();
        }
        etouch.longPressMessage.Regist(this, "OnLongPressVoiceBtn");
        etouch.touchMessage.Regist(this, "OnTouchVoiceBtn");
        if (btnTalkWorld)
        {
            etouch = btnTalkWorld.GetComponent<LitUITouchEvent>();
            if (etouch == null)
            {
                etouch = btnTalkWorld.AddComponent<LitUITouchEvent>();
            }
            etouch.longPressMessage.Regist(this, "OnLongPressVoiceBtn");
            etouch.touchMessage.Regist(this, "OnTouchVoiceBtn");
        }
        if (this.btnTalkGuild != null)
        {
            etouch = btnTalkGuild.GetComponent<LitUITouchEvent>();
            if (etouch == null)
            {
                etouch = btnTalkGuild.AddComponent<LitUITouchEvent>();
            }
            etouch.longPressMessage.Regist(this, "OnLongPressVoiceBtn");
            etouch.touchMessage.Regist(this, "OnTouchVoiceBtn");
        }
        Transform WorldBattle = NGUITools.FindChild(this.gameObject, "Toggle7");
        if (WorldBattle != null)
        {
            btnUniServerToggle = WorldBattle.GetComponent<UIToggle>();
        }
    }

    /// <summary>
    /// 显示聊天窗口
    /// </summary>
    public static void Show()
    {
        UIUtility.ShowPanel("ChatPanel");
    }


    private int countInit = 0;

    private int totalCountEmpty = 0;
    private int countEmpty = 0;

    /// <summary>
    /// 数据Panel打开的时候会调用响应的OnOpen函数。
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        if (LevelLoader.Instance.CurLevel != null && LevelLoader.Instance.CurLevel.LevelType == LevelTypes.PKBattle)
        {
            currentChannel = ChatChannelType.Universe;
        }

        ChatClient.instance.onReady.Regist(this, "OnChatReady");
        ChatClient.instance.onReceiveMessage.Regist(this, "OnGotChatMessage");

        objChatWait = NGUITools.FindChild(objChatFrame, "BtnCountdown").gameObject;
        lblWaitTime = NGUITools.FindChild(objChatWait, "Label").GetComponent<UILabel>();
        Transform WorldBattle = NGUITools.FindChild(this.voiceSet, "WorldBattle");
        if (WorldBattle != null)
        {
            btnWorldBattleVoiceToggle = WorldBattle.gameObject.GetComponent<UIToggle>();
        }
        Transform UniServer = NGUITools.FindChild(this.voiceSet, "UniServer");
        if (UniServer != null)
        {
            btnUniServerVoiceToggle = UniServer.gameObject.GetComponent<UIToggle>();
        }

        RefreshShowChannel();

        funcOpenWnd.Call(this);

        if (viewMsgs == null)
        {
            return;
        }

        Transform child = NGUITools.FindChild(viewMsgs.gameObject, "NewsList01");
        if (child == null)
        {
            return;
        }

        chatItemScript = child.gameObject.GetComponent<UIChatItem>();

        if (chatItemScript == null)
        {
            return;
        }

        spriteObj = chatItemScript.emotionSprite;

        headLenght = CalculateHeadLenght(currentChannel, Player.mainPlayer.vipLevel, Player.mainPlayer.nickname, chatItemScript);
        curInputLenght += headLenght;
        if (GameConfig.Instance != null && (int)GameConfig.Instance.gameType >= (int)GameConfig.GameType.PKGlory &&
            (int)GameConfig.Instance.gameType <= (int)GameConfig.GameType.NewComer) {
        } else {
            tweenOpen.gameObject.SetActive(false);
        }
    }

    protected override void OnClose()
    {
        base.OnClose();
        if (!isHiding)
        {
            KofJoystickEvent.isForceHide = false;
        }
    }

    void OnEnable()
    {
        RefreshShowChannel();
    }

    /// <summary>
    /// 到聊天服回调
    /// </summary>
    void OnChatReady( bool ready)
    {
        btnSend.enabled = ready;
    }

    /// <summary>
    /// 服务器推送聊天消息
    /// </summary>
    public void OnGotChatMessage(ChatMessageTarget targetType)
    {
        if (!isHiding && targetType == ChatMessageTarget.CHANNEL)
        {
            if (currentChannel == ChatChannelType.World)
            {
                RefreshWorldMessage();
            }
            else if (currentChannel == ChatChannelType.Guild)
            {
                RefreshGuildMessage();
            }
            else if (currentChannel == ChatChannelType.Team)
            {
                RefreshTeamMessage();
            }
            else if (currentChannel == ChatChannelType.Universe)
            {
                RefreshUnionMessage();
            }
            else if (currentChannel == ChatChannelType.UniServer)
            {
                RefreshUniServerMessage();
            }
            RefreshAllMessage();
        }
        if (targetType == ChatMessageTarget.WHISPER)
        {
            RefreshWhisperMessage();
        }
        RefreshGVEMessage();
        RefreshSmallMessage();
        RefreshUnreadMsgStatus();
    }

    private void OnUpdateNormalMessageData(LitUIScrollViewItem item)
    {
        item.FillUserItems((index, obj) =>
        {
            UIChatItem script = obj.GetComponent<UIChatItem>();
            ChatClientMessage msg = null;
            ChatChannelType messageChannel = currentChannel;
            switch (currentChannel)
            {
                case ChatChannelType.All:
                    msg = allMsgs != null && allMsgs.Count > index ? allMsgs.Values[index] : null;
                    if (normalMsgs != null && normalMsgs.ContainsValue(msg))
                    {
                        messageChannel = ChatChannelType.World;
                    }
                    else if (guildMsgs != null && guildMsgs.ContainsValue(msg))
                    {
                        messageChannel = ChatChannelType.Guild;
                    }
                    else if (teamMsgs != null && teamMsgs.ContainsValue(msg))
                    {
                        messageChannel = ChatChannelType.Team;
                    }
                    else if (unionMsgs != null && unionMsgs.ContainsValue(msg))
                    {
                        messageChannel = ChatChannelType.Universe;
                    }
                    else if (uniServerMsgs != null && uniServerMsgs.ContainsValue(msg))
                    {
                        messageChannel = ChatChannelType.UniServer;
                    }
                    else
                    {
                        messageChannel = ChatChannelType.World;
                    }
                    break;
                case ChatChannelType.Guild:
                    msg = guildMsgs != null && guildMsgs.Count > index ? guildMsgs.Values[index] : null;
                    break;
                case ChatChannelType.World:
                    msg = normalMsgs != null && normalMsgs.Count > index ? normalMsgs.Values[index] : null;
                    break;
                case ChatChannelType.Team:
                    msg = teamMsgs != null && teamMsgs.Count > index ? teamMsgs.Values[index] : null;
                    break;
                case ChatChannelType.Universe:
                    msg = unionMsgs != null && unionMsgs.Count > index ? unionMsgs.Values[index] : null;
                    break;
                case ChatChannelType.UniServer:
                    msg = uniServerMsgs != null && uniServerMsgs.Count > index ? uniServerMsgs.Values[index] : null;
                    break;
            }
            script.ShowMessage(msg, messageChannel);
            return msg != null;
        });
    }

    public void OnUpdateGVEMessageData(LitUIScrollViewItem item)
    {
        item.FillUserItems((index, obj) =>
        {
            UIChatItem script = obj.GetComponent<UIChatItem>();
            ChatClientMessage msg = gveMsgs != null && gveMsgs.Count > index ? gveMsgs.Values[index] : null;
            ChatChannelType messageChannel = ChatChannelType.GVE;
            script.ShowMessage(msg, messageChannel);
            return msg != null;
        });
    }

    private void OnUpdateSmallMessageData(LitUIScrollViewItem item)
    {
        LitUIScrollViewItem[] lst = item.uiScrollView.GetLstItems();
        int i2 = 0;
        for (int i = 0; i < lst.Length; i++)
        {
            if (item == lst[i])
            {
                i2 = i;
                break;
            }
        }
        if (allMsgs != null && i2 == 0)
        {
            if (++countInit > 4)
            {
                countInit = 1;
            }
            if (countInit == 1)
            {
                int start = -1;
                item.FillUserItems((index, obj) =>
                {
                    start = index - 1;
                    return false;
                });

                int normalItemCount = item.uiScrollView.normalItemCount;

                for (int i = allMsgs.Count - 1; i >= start && i >= 0; i--)
                {
                    ChatClientMessage newMsg = allMsgs.Values[i];

                    int maxHeight = 1;
                    foreach (UIChatItem script in item.GetSubItemComponent<UIChatItem>())
                    {
                        ChatChannelType messageChannel;
                        if (normalMsgs != null && normalMsgs.ContainsValue(newMsg))
                        {
                            messageChannel = ChatChannelType.World;
                        }
                        else if (guildMsgs != null && guildMsgs.ContainsValue(newMsg))
                        {
                            messageChannel = ChatChannelType.Guild;
                        }
                        else if (teamMsgs != null && teamMsgs.ContainsValue(newMsg))
                        {
                            messageChannel = ChatChannelType.Team;
                        }
                        else if (unionMsgs != null && unionMsgs.ContainsValue(newMsg))
                        {
                            messageChannel = ChatChannelType.Universe;
                        }
                        else if (uniServerMsgs != null && uniServerMsgs.ContainsValue(newMsg))
                        {
                            messageChannel = ChatChannelType.UniServer;
                        }
                        else
                        {
                            messageChannel = ChatChannelType.World;
                        }
                        script.ShowMessage(newMsg, messageChannel);
                        if (script.heightSize > maxHeight)
                        {
                            maxHeight = script.heightSize;
                        }
                    }

                    normalItemCount -= maxHeight;
                    if (normalItemCount < 0)
                    {
                        if (start != i + 1)
                        {
                            item.uiScrollView.ScrollToEnd(i + 1);
                            return;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                countInit = -1;
            }

            countEmpty = totalCountEmpty = 0;
        }


        if (allMsgs != null && countInit > 3)
        {
            item.FillUserItems((index, obj) => {return true;});
            return;
        }

        item.FillUserItems((index, obj) =>
        {
            index = index - (this.totalCountEmpty - this.countEmpty);
            UIChatItem script = obj.GetComponent<UIChatItem>();
            ChatClientMessage msg = allMsgs != null && allMsgs.Count > index ? allMsgs.Values[index] : null;
            ChatChannelType messageChannel;
            if (normalMsgs != null && normalMsgs.ContainsValue(msg))
            {
                messageChannel = ChatChannelType.World;
            }
            else if (guildMsgs != null && guildMsgs.ContainsValue(msg))
            {
                messageChannel = ChatChannelType.Guild;
            }
            else if (teamMsgs != null && teamMsgs.ContainsValue(msg))
            {
                messageChannel = ChatChannelType.Team;
            }
            else if (unionMsgs != null && unionMsgs.ContainsValue(msg))
            {
                messageChannel = ChatChannelType.Universe;
            }
            else if (uniServerMsgs != null && uniServerMsgs.ContainsValue(msg))
            {
                messageChannel = ChatChannelType.UniServer;
            }
            else
            {
                messageChannel = ChatChannelType.World;
            }
            script.ShowMessage(this.countEmpty <= 0 ? msg : null, messageChannel);

            if (this.countEmpty == 0 && script.heightSize > 1)
            {
                this.countEmpty += script.heightSize - 1;
                this.totalCountEmpty += script.heightSize - 1;
            } else if (this.countEmpty > 0)
            {
                this.countEmpty--;
            }

            return msg != null || this.countInit == 2;
        });
    }

    private void RefreshToggle()
    {
        if (btnWorldToggle)
        {
            btnWorldToggle.value = ChatChannelType.World == currentChannel;
        }
        if (btnGuildToggle)
        {
            btnGuildToggle.value = ChatChannelType.Guild == currentChannel;
        }
        if (btnWhisperToggle)
        {
            btnWhisperToggle.value = ChatChannelType.Whisper == currentChannel;
        }
        if (btnAllToggle)
        {
            btnAllToggle.value = ChatChannelType.All == currentChannel;
        }
        if (btnTeamToggle)
        {
            btnTeamToggle.value = ChatChannelType.Team == currentChannel;
        }
        if (btnUnionToggle)
        {
            btnUnionToggle.value = ChatChannelType.Universe == currentChannel;
        }
        if (btnUniServerToggle)
        {
            btnUniServerToggle.value = ChatChannelType.UniServer == currentChannel;
        }
        if (currentChannel == ChatChannelType.All)
        {
            channelChoose.enabled = true;
        }
        else
        {
            int showIndex = 1;
            if (dictPopupListItemIndex.ContainsKey((int)currentChannel))
            {
                showIndex = dictPopupListItemIndex[(int)currentChannel];
            }
            else if (dictPopupListItemIndex.ContainsKey((int)ChatChannelType.World))
            {
                showIndex = dictPopupListItemIndex[(int)ChatChannelType.World];
            }
            this.channelChoose.value = this.channelChoose.items[showIndex];
            channelChoose.enabled = false;
        }
    }

    private void RefreshVoiceToggle()
    {
        this.btnGuildVoiceToggle.value = ChatPanel.isAutoGuildVoice;
        this.btnWorldVoiceToggle.value = ChatPanel.isAutoWorldVoice;
        if (this.btnWorldBattleVoiceToggle != null)
        {
            this.btnWorldBattleVoiceToggle.value = ChatPanel.isAutoWorldBattleVoice;
        }
        if (this.btnUniServerVoiceToggle != null)
        {
            this.btnUniServerVoiceToggle.value = ChatPanel.isAutoUniServerVoice;
        }
    }
    /// <summary>
    /// 刷新频道数据
    /// </summary>
    private void RefreshShowChannel()
    {
        // 设置切换按钮选中状态
        RefreshToggle();
        RefreshVoiceToggle();

        // 刷新左侧聊天信息
        normalView.SetActive(currentChannel == ChatChannelType.World ||
            currentChannel == ChatChannelType.Guild || currentChannel == ChatChannelType.All || currentChannel == ChatChannelType.Team || currentChannel == ChatChannelType.Universe || ChatChannelType.UniServer == currentChannel);
        this.objGuildDisable.SetActive(ChatChannelType.Guild == currentChannel);
        if (wisperView)
        {
            wisperView.SetActive(ChatChannelType.Whisper == currentChannel);
        }
        this.objChatFrame.SetActive(ChatChannelType.Team != currentChannel);
        this.objTeamLimitLabel.SetActive(ChatChannelType.Team == currentChannel);
        if (currentChannel == ChatChannelType.Whisper)
        {
            RefreshWhisperMessage();
        }
        else if (currentChannel == ChatChannelType.Guild)
        {
            RefreshGuildMessage();
        }
        else if (currentChannel == ChatChannelType.World)
        {
            RefreshWorldMessage();
        }
        else if (currentChannel == ChatChannelType.All)
        {
            RefreshAllMessage();
        }
        else if (currentChannel == ChatChannelType.Team)
        {
            RefreshTeamMessage();
        }
        else if (currentChannel == ChatChannelType.Universe)
        {
            RefreshUnionMessage();
        }
        else if (currentChannel == ChatChannelType.UniServer)
        {
            RefreshUniServerMessage();
        }
        RefreshSmallMessage();
        OnTextChanged();
    }

    /// <summary>
    /// 刷新左下角小信息
    /// </summary>
    private void RefreshSmallMessage()
    {
        normalMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.World);
        guildMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Guild);
        teamMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Team);
        unionMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Universe);
        uniServerMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.UniServer);
        allMsgs = new SortedList<long, ChatClientMessage>();

        if (normalMsgs != null)
            foreach (KeyValuePair<long, ChatClientMessage> pair in normalMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }

        if (guildMsgs != null)
            foreach (KeyValuePair<long, ChatClientMessage> pair in guildMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }

        if (teamMsgs != null)
            foreach (KeyValuePair<long, ChatClientMessage> pair in teamMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        if (unionMsgs != null)
            foreach (KeyValuePair<long, ChatClientMessage> pair in unionMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        if (uniServerMsgs != null)
            foreach (KeyValuePair<long, ChatClientMessage> pair in uniServerMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        if (allMsgs.Count > 0)
        {
            while (maxAllMsgCount > 0 && allMsgs.Count > maxAllMsgCount)
            {
                allMsgs.RemoveAt(0);
            }
            if (viewSmallMsgs && viewSmallMsgs.isActiveAndEnabled)
            {
                viewSmallMsgs.ScrollToEnd(allMsgs.Count >= viewSmallMsgs.normalItemCount ? allMsgs.Count - viewSmallMsgs.normalItemCount : 0);
            }
            AutoPlayVoice();
        }
        else if (viewSmallMsgs && viewSmallMsgs.isActiveAndEnabled)
        {
            viewSmallMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    private void AutoPlayVoice()
    {
        var audioMsg = allMsgs.Values[allMsgs.Count - 1];

        bool autoPlay = false;
        if (audioMsg.media == null || audioMsg.isSelfSendedMessage || audioMsg == lastMessage)
        {
            return;
        }
        lastMessage = audioMsg;
        if (this.guildMsgs != null && this.guildMsgs.ContainsValue(audioMsg))
        {
            autoPlay = ChatPanel.isAutoGuildVoice;
        }
        else if (this.unionMsgs != null && this.unionMsgs.ContainsValue(audioMsg))
        {
            autoPlay = ChatPanel.isAutoWorldBattleVoice;
        }
        else if (this.uniServerMsgs != null && this.uniServerMsgs.ContainsValue(audioMsg))
        {
            autoPlay = ChatPanel.isAutoUniServerVoice;
        }
        else
        {
            autoPlay = ChatPanel.isAutoWorldVoice;
        }
        if (autoPlay)
        {
            if (isHiding)
            {
                if (viewSmallMsgs)
                {
                    viewSmallMsgs.VisitItems<UIChatItem>((item) =>
                    {
                        if (item.message == audioMsg)
                        {
                            item.OnClickAudioButton();
                        }
                    });
                }
            }
            else
            {
                viewMsgs.VisitItems<UIChatItem>((item) =>
                {
                    if (item.message == audioMsg)
                    {
                        item.OnClickAudioButton();
                    }
                });
            }
        }
    }

    public int GetCurWhisperMessage()
    {
        whisperMsgs = ChatClient.instance.GetCurrentWhisperMessages();
        if (whisperMsgs != null && whisperMsgs.Count != 0)
        {
            while (maxWhisperMsgCount > 0 && whisperMsgs.Count > maxWhisperMsgCount)
            {
                whisperMsgs.RemoveAt(0);
            }
            return whisperMsgs.Count;
        }
        return 0;
    }

    /// <summary>
    /// 聊后提示信息显示
    /// </summary>
    public void RefreshWhisperMessage()
    {
        GetCurWhisperMessage();

        if (ChatClient.instance != null && ChatClient.instance.currentForceActivePlayer != null && whisperMsgs != null)
        {
            LuaSystem.Instance().CacheCall("OnWhisperMessage", new object[]{ ChatClient.instance.currentForceActivePlayer.playerId,
                ChatClient.instance.GetCurrentWhisperMessagePlayerCount(), whisperMsgs.Count});
        }
        RefreshUnreadMsgStatus();
    }

    public void RefreshGVEMessage()
    {
        gveMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.GVE);
        LuaSystem.Instance().CacheCall("OnGVEMessage", new object[] { gveMsgs != null ? gveMsgs.Count : 0 });
        RefreshUnreadMsgStatus();
    }

    /// <summary>
    /// 世界消息显示
    /// </summary>
    private void RefreshWorldMessage()
    {
        if (currentChannel != ChatChannelType.World)
        {
            return;
        }
        normalMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.World);
        if (normalMsgs != null && normalMsgs.Count != 0)
        {
            while (maxWorldMsgCount > 0 && normalMsgs.Count > maxWorldMsgCount)
            {
                normalMsgs.RemoveAt(0);
            }
            viewMsgs.ScrollToEnd(normalMsgs.Count >= viewMsgs.normalItemCount ? normalMsgs.Count - viewMsgs.normalItemCount : 0);
            ChatClient.instance.MarkReaded(ChatChannelType.World);
        }
        else
        {
            viewMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    public void RefreshGuildMessage()
    {
        if (currentChannel != ChatChannelType.Guild)
        {
            return;
        }
        guildMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Guild);
        if (guildMsgs != null && guildMsgs.Count != 0)
        {
            while (maxGuildMsgCount > 0 && guildMsgs.Count > maxGuildMsgCount)
            {
                guildMsgs.RemoveAt(0);
            }
            viewMsgs.ScrollToEnd(guildMsgs.Count >= viewMsgs.normalItemCount ? guildMsgs.Count - viewMsgs.normalItemCount : 0);
            ChatClient.instance.MarkReaded(ChatChannelType.Guild);
        }
        else
        {
            viewMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    private void RefreshAllMessage()
    {
        if (currentChannel != ChatChannelType.All)
        {
            return;
        }
        allMsgs = new SortedList<long, ChatClientMessage>();
        normalMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.World);
        if (normalMsgs != null && normalMsgs.Count != 0)
        {
            ChatClient.instance.MarkReaded(ChatChannelType.World);
            foreach (KeyValuePair<long, ChatClientMessage> pair in normalMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        }
        guildMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Guild);
        if (guildMsgs != null && guildMsgs.Count != 0)
        {
            ChatClient.instance.MarkReaded(ChatChannelType.Guild);
            foreach (KeyValuePair<long, ChatClientMessage> pair in guildMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        }
        teamMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Team);
        if (teamMsgs != null && teamMsgs.Count != 0)
        {
            ChatClient.instance.MarkReaded(ChatChannelType.Team);
            foreach (KeyValuePair<long, ChatClientMessage> pair in teamMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        }

        unionMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Universe);
        if (unionMsgs != null && unionMsgs.Count != 0)
        {
            ChatClient.instance.MarkReaded(ChatChannelType.Universe);
            foreach (KeyValuePair<long, ChatClientMessage> pair in unionMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        }
        uniServerMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.UniServer);
        if (uniServerMsgs != null && uniServerMsgs.Count != 0)
        {
            ChatClient.instance.MarkReaded(ChatChannelType.UniServer);
            foreach (KeyValuePair<long, ChatClientMessage> pair in uniServerMsgs)
            {
                allMsgs.Add(pair.Key, pair.Value);
            }
        }
        if (allMsgs.Count > 0)
        {
            while (maxAllMsgCount > 0 && allMsgs.Count > maxAllMsgCount)
            {
                allMsgs.RemoveAt(0);
            }
            viewMsgs.ScrollToEnd(allMsgs.Count >= viewMsgs.normalItemCount ? allMsgs.Count - viewMsgs.normalItemCount : 0);
        }
        else
        {
            viewMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    public void RefreshTeamMessage()
    {
        if (currentChannel != ChatChannelType.Team)
        {
            return;
        }
        teamMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Team);
        if (teamMsgs != null && teamMsgs.Count != 0)
        {
            while (maxTeamMsgCount > 0 && teamMsgs.Count > maxTeamMsgCount)
            {
                teamMsgs.RemoveAt(0);
            }
            viewMsgs.ScrollToEnd(teamMsgs.Count >= viewMsgs.normalItemCount ? teamMsgs.Count - viewMsgs.normalItemCount : 0);
            ChatClient.instance.MarkReaded(ChatChannelType.Team);
        }
        else
        {
            viewMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    public void RefreshUnionMessage()
    {
        if (currentChannel != ChatChannelType.Universe)
        {
            return;
        }
        unionMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.Universe);
        if (unionMsgs != null && unionMsgs.Count != 0)
        {
            while (maxUnionMsgCount > 0 && unionMsgs.Count > maxUnionMsgCount)
            {
                unionMsgs.RemoveAt(0);
            }
            viewMsgs.ScrollToEnd(unionMsgs.Count >= viewMsgs.normalItemCount ? unionMsgs.Count - viewMsgs.normalItemCount : 0);
            ChatClient.instance.MarkReaded(ChatChannelType.Universe);
        }
        else
        {
            viewMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    public void RefreshUniServerMessage()
    {
        if (currentChannel != ChatChannelType.UniServer)
        {
            return;
        }
        uniServerMsgs = ChatClient.instance.GetChannelMessages(ChatChannelType.UniServer);
        if (uniServerMsgs != null && uniServerMsgs.Count != 0)
        {
            while (maxUnionMsgCount > 0 && uniServerMsgs.Count > maxUnionMsgCount)
            {
                uniServerMsgs.RemoveAt(0);
            }
            viewMsgs.ScrollToEnd(uniServerMsgs.Count >= viewMsgs.normalItemCount ? uniServerMsgs.Count - viewMsgs.normalItemCount : 0);
            ChatClient.instance.MarkReaded(ChatChannelType.UniServer);
        }
        else
        {
            viewMsgs.RefreshData();
        }
        RefreshUnreadMsgStatus();
    }

    public void OnClickAllToggle()
    {
        RefreshToggle();
        if (currentChannel == ChatChannelType.All || !ChatClient.ready)
        {
            return;
        }
        currentChannel = ChatChannelType.All;
        RefreshShowChannel();
    }

    public void OnClickWorldToggle()
    {
        RefreshToggle();
        if (currentChannel == ChatChannelType.World || !ChatClient.ready)
        {
            return;
        }
        currentChannel = ChatChannelType.World;
        RefreshShowChannel();
    }

    public void OnClickGuildToggle()
    {
        RefreshToggle();

        if (!ChatClient.ready)
        {
            return;
        }

        if (currentChannel == ChatChannelType.Guild)
        {
            return;
        }
        currentChannel = ChatChannelType.Guild;
        RefreshShowChannel();
    }

    public void OnClickWhisperToggle()
    {
        RefreshToggle();

        if (!ChatClient.ready)
        {
            return;
        }

        if (currentChannel == ChatChannelType.Whisper)
        {
            return;
        }

        SwitchWhisperToggle();
    }

    public void OnClickTeamToggle()
    {
        RefreshToggle();
        if (currentChannel == ChatChannelType.Team || !ChatClient.ready)
        {
            return;
        }

        currentChannel = ChatChannelType.Team;
        RefreshShowChannel();
    }

    public void OnClickUnionToggle()
    {
        RefreshToggle();
        if (!(bool)LuaSystem.Instance().CacheCall("IsBattleChatChannelOpen", new object[] { (int)ChatChannelType.Universe })[0])
        {
            return;
        }
        if (currentChannel == ChatChannelType.Universe || !ChatClient.ready)
        {
            return;
        }

        currentChannel = ChatChannelType.Universe;
        RefreshShowChannel();
    }

    public void OnClickUniServerToggle()
    {
        RefreshToggle();
        if (!(bool)LuaSystem.Instance().CacheCall("IsBattleChatChannelOpen", new object[] { (int)ChatChannelType.UniServer })[0])
        {
            return;
        }
        if (currentChannel == ChatChannelType.UniServer || !ChatClient.ready)
        {
            return;
        }

        currentChannel = ChatChannelType.UniServer;
        RefreshShowChannel();
    }

    private void SwitchWhisperToggle()
    {
        currentChannel = ChatChannelType.Whisper;
        if (ChatClient.instance.currentForceActivePlayer == null && ChatClient.instance.currentWhisperPlayers.Count > 0)
        {
            ChatClient.instance.SetCurrentActiveWhisper(ChatClient.instance.currentWhisperPlayers[0]);
        }
        RefreshShowChannel();
    }

    public void OnClickInputSwitcher()
    {
    }

    public ChatChannelType GetChoosedChannelType()
    {
        ChatChannelType type = currentChannel;
        if (type == ChatChannelType.All)
        {
            int index = this.channelChoose.items.IndexOf(this.channelChoose.value);
            foreach (KeyValuePair<int, int> pair in dictPopupListItemIndex)
            {
                if (pair.Value == index)
                {
                    type = (ChatChannelType)pair.Key;
                    break;
                }
            }
        }
        return type;
    }

    private bool CheckInterval(bool whisper)
    {
        ChatChannelType checkChannelType = GetChoosedChannelType();
        if (checkChannelType == ChatChannelType.Whisper || whisper)
        {
            return ChatClient.instance.sendInterval >= whisperSendInterval;
        }
        else if (checkChannelType == ChatChannelType.Guild)
        {
            return ChatClient.instance.sendGuildInterval >= whisperSendInterval;
        }
        else if (checkChannelType == ChatChannelType.Universe)
        {
            return ChatClient.instance.sendUnionInterval >= whisperSendInterval;
        }
        else if (checkChannelType == ChatChannelType.UniServer)
        {
            return ChatClient.instance.sendUniServerInterval >= sendInterval;
        }
        else
        {
            return ChatClient.instance.sendInterval >= sendInterval;
        }
    }

    private void OnLongPressVoiceBtn(LitUITouchEvent e)
    {
        if (!ChatClient.ready)
        {
            return;
        }

        if (!CheckInterval(false))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        if (e.isLongPressing)
        {
            ChatReceiver receiver = null;
            ChatChannelType checkChannelType = this.currentChannel;
            if (e.gameObject == this.btnTalkGuild)
            {
                checkChannelType = ChatChannelType.Guild;
            }
            else if (e.gameObject == this.btnTalkWorld)
            {
                checkChannelType = ChatChannelType.World;
            }
            if (checkChannelType == ChatChannelType.All)
            {
                checkChannelType = GetChoosedChannelType();
            }
            if (checkChannelType == ChatChannelType.Guild || checkChannelType == ChatChannelType.World || checkChannelType == ChatChannelType.Universe || checkChannelType == ChatChannelType.UniServer)
            {
                receiver = ChatReceiver.create(checkChannelType);
            }
            else if (checkChannelType == ChatChannelType.Whisper)
            {
                if (ChatClient.instance.currentForceActivePlayer == null)
                {
                    return;
                }
                receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);
            }
            if (receiver == null)
            {
                return;
            }

            voiceControl.StartTalking(receiver);
        }
        else if (e.isMouseOverIn)
        {
            voiceControl.StopAndSend();
        }
        else
        {
            voiceControl.CancelRecord();
        }
    }

    public void OnGVELongPressVoiceBtn(LitUITouchLuaEvent e)
    {
        if (!ChatClient.ready)
        {
            return;
        }

        if (!CheckInterval(true))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        if (e.isLongPressing)
        {
            ChatReceiver receiver = null;
            receiver = ChatReceiver.create(ChatChannelType.GVE);
            voiceControl.StartTalking(receiver);
        }
        else if (e.isMouseOverIn)
        {
            voiceControl.StopAndSend();
        }
        else
        {
            voiceControl.CancelRecord();
        }
    }

    public void OnWhisperLongPressVoiceBtn(LitUITouchLuaEvent e)
    {
        if (!ChatClient.ready)
        {
            return;
        }

        if (!CheckInterval(true))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        if (e.isLongPressing)
        {
            ChatReceiver receiver = null;
            if (ChatClient.instance.currentForceActivePlayer == null)
            {
                return;
            }
            receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);
            if (receiver == null)
            {
                return;
            }

            voiceControl.StartTalking(receiver);
        }
        else if (e.isMouseOverIn)
        {
            voiceControl.StopAndSend();
        }
        else
        {
            voiceControl.CancelRecord();
        }
    }

    /// <summary>
    /// 发送聊天
    /// </summary>
    public void OnClickSend()
    {
        if (!ChatClient.ready)
        {
            // 未与服务器建立连接
            return;
        }

        if (input.value.Trim() == string.Empty)
        {
            return;
        }

        if (!CheckInterval(false))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        ChatChannelType sendChannelType = currentChannel;
        if (sendChannelType == ChatChannelType.All)
        {
            sendChannelType = GetChoosedChannelType();
        }
        if (!(bool)LuaSystem.Instance().CacheCall("CheckChat", new object[] { (int)sendChannelType, input.value, null })[0])
        {
            return;
        }
        ChatReceiver receiver = null;
        ChatClientMessage msg = ChatClientMessage.createTextMessage();
        if (sendChannelType == ChatChannelType.Guild || sendChannelType == ChatChannelType.World || sendChannelType == ChatChannelType.Universe || sendChannelType == ChatChannelType.UniServer)
        {
            receiver = ChatReceiver.create(sendChannelType);
            if (sendChannelType == ChatChannelType.World)
            {
                LuaSystem.Instance().CacheCall("SendTalkWChannelOnceMsg");
            }
        }
        else
        {
            if (ChatClient.instance.currentForceActivePlayer == null)
            {
                return;
            }
            receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);
        }
        if (receiver == null || msg == null)
        {
            return;
        }
        msg.text.text = input.value;
        ChatClient.instance.SendChatMessage(receiver, msg);

        input.value = string.Empty;
    }

    public void OnWorldSend(string text)
    {
        if (!ChatClient.ready)
        {
            // 未与服务器建立连接
            return;
        }

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        if (!CheckInterval(false))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        ChatChannelType sendChannelType = ChatChannelType.Team;
        ChatReceiver receiver = null;
        ChatClientMessage msg = ChatClientMessage.createTextMessage();
        if (sendChannelType == ChatChannelType.Guild || sendChannelType == ChatChannelType.World || sendChannelType == ChatChannelType.Team)
        {
            receiver = ChatReceiver.create(sendChannelType);
        }
        else
        {
            if (ChatClient.instance.currentForceActivePlayer == null)
            {
                return;
            }
            receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);
        }
        if (receiver == null || msg == null)
        {
            return;
        }
        msg.text.text = text;
        ChatClient.instance.SendChatMessage(receiver, msg);
    }

    public void OnWhisperSend(UIInput input)
    {
        if (!ChatClient.ready || input == null)
        {
            // 未与服务器建立连接
            return;
        }

        if (input.value.Trim() == string.Empty)
        {
            return;
        }

        if (!CheckInterval(true))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        if (!(bool)LuaSystem.Instance().CacheCall("CheckChat", new object[] { (int)ChatChannelType.Whisper, input.value, null })[0])
        {
            return;
        }

        ChatReceiver receiver = null;
        ChatClientMessage msg = ChatClientMessage.createTextMessage();
        if (ChatClient.instance.currentForceActivePlayer == null)
        {
            return;
        }
        receiver = ChatReceiver.create(ChatClient.instance.currentForceActivePlayer.playerId);
        if (receiver == null || msg == null)
        {
            return;
        }
        msg.text.text = input.value;
        ChatClient.instance.SendChatMessage(receiver, msg);

        input.value = string.Empty;
    }

    public void OnGVESend(UIInput input)
    {
        if (!ChatClient.ready || input == null)
        {
            // 未与服务器建立连接
            return;
        }

        if (input.value.Trim() == string.Empty)
        {
            return;
        }

        if (!CheckInterval(true))
        {
            MessageBoxPanel.ShowMessage(GameLocalization.GetValue("ui_Chat_Interval"), 1.0f);
            return;
        }

        if (!(bool)LuaSystem.Instance().CacheCall("CheckChat", new object[] { (int)ChatChannelType.GVE, input.value, null })[0])
        {
            return;
        }

        ChatReceiver receiver = null;
        ChatClientMessage msg = ChatClientMessage.createTextMessage();
        receiver = ChatReceiver.create(ChatChannelType.GVE);
        if (receiver == null || msg == null)
        {
            return;
        }
        msg.text.text = input.value;
        ChatClient.instance.SendChatMessage(receiver, msg);

        input.value = string.Empty;
    }

    public void OnTextChanged()
    {
        ChatChannelType sendChannelType = currentChannel;
        if (sendChannelType == ChatChannelType.All)
        {
            sendChannelType = GetChoosedChannelType();
        }
        if (sendChannelType == ChatChannelType.Guild)
        {
            bool inGuild = (bool)LuaSystem.Instance().CacheCall("IsInGuild")[0];
            objGuildLimit.SetActive(!inGuild);
            this.objGuildDisable.SetActive(currentChannel == ChatChannelType.Guild && !inGuild);
            objLvLimit.SetActive(false);
            btnVoice.gameObject.SetActive(inGuild && input.value.Length == 0);
            btnSend.gameObject.SetActive(inGuild && input.value.Length != 0);
        }
        else
        {
            bool limitEnough = CheckTalkLimitLv();
            objGuildLimit.SetActive(false);
            objLvLimit.SetActive(!limitEnough);
            btnVoice.gameObject.SetActive(limitEnough && input.value.Length == 0);
            btnSend.gameObject.SetActive(limitEnough && input.value.Length != 0);
        }

        if (chatItemScript != null && !isAddEmotion)
        {
            var strchlength = input.value.Length - lastStrIndex;

            if (strchlength > 0)
            {
                var temLenght = CalculateMessageLenght(input.value, headLenght, chatItemScript);

                if (temLenght > chatItemScript.widthMessageLabel)
                {
                    input.value = input.value.Remove(lastStrIndex, strchlength);
                    return;
                }

                curInputLenght = temLenght;
                lastStrIndex = input.value.Length;
                lastInputStr = input.value;
            }
            else if (strchlength < 0)
            {
                if (string.IsNullOrEmpty(input.value))
                {
                    curInputLenght = headLenght;
                    lastStrIndex = 0;
                    lastInputStr = string.Empty;
                    return;
                }
                
                curInputLenght = CalculateMessageLenght(input.value, headLenght, chatItemScript);
                lastStrIndex = input.value.Length;
                lastInputStr = input.value;
            }
            else
            {
                return;
            }
        }
        if (isAddEmotion)
        {
            isAddEmotion = false;
            lastStrIndex = input.value.Length;
            lastInputStr = input.value;
        }
    }

    public void Update()
    {
        if (isHiding)
        {
            return;
        }
        ChatChannelType checkChannelType = currentChannel;
        if (checkChannelType == ChatChannelType.All)
        {
            checkChannelType = GetChoosedChannelType();
        }
        float remainSeconds = 0;
        if (checkChannelType == ChatChannelType.Guild)
        {
            remainSeconds = whisperSendInterval - ChatClient.instance.sendGuildInterval;
        }
        else if (checkChannelType == ChatChannelType.Universe)
        {
            remainSeconds = whisperSendInterval - ChatClient.instance.sendUnionInterval;
        }
        else if (checkChannelType == ChatChannelType.UniServer)
        {
            remainSeconds = sendInterval - ChatClient.instance.sendUniServerInterval;
        }
        else
        {
            remainSeconds = sendInterval - ChatClient.instance.sendInterval;
        }
        if (remainSeconds > 0)
        {
            objChatWait.SetActive(true);
            lblWaitTime.text = Mathf.Ceil(remainSeconds).ToString();
        }
        else
        {
            objChatWait.SetActive(false);
        }
    }

    public void OnOpenVoiceSet()
    {
        voiceSet.SetActive(!voiceSet.activeSelf);
    }

    public void OnToggleVoiceSet()
    {
        ChatPanel.isAutoWorldVoice = btnWorldVoiceToggle.value;
        ChatPanel.isAutoGuildVoice = btnGuildVoiceToggle.value;
        if (this.btnWorldBattleVoiceToggle != null)
        {
            ChatPanel.isAutoWorldBattleVoice = btnWorldBattleVoiceToggle.value;
        }
        if (this.btnUniServerVoiceToggle != null)
        {
            ChatPanel.isAutoUniServerVoice = btnUniServerVoiceToggle.value;
        }
        PlayerPrefs.SetInt("isAutoWorldVoice", ChatPanel.isAutoWorldVoice ? 1 : 0);
        PlayerPrefs.SetInt("isAutoGuildVoice", ChatPanel.isAutoGuildVoice ? 1 : 0);
        PlayerPrefs.SetInt("isAutoWorldBattleVoice", ChatPanel.isAutoWorldBattleVoice ? 1 : 0);
        PlayerPrefs.SetInt("isAutoUniServerVoice", ChatPanel.isAutoUniServerVoice ? 1 : 0);
    }

    public void OnClickOpenGuild()
    {
        OnClickBtnShow();
        LuaSystem.Instance().RunScript("CToolBarPanel:OnClickClub()");
    }

    public void OnClickBtnShow()
    {
        if (isTweening)
        {
            return;
        }

        ShowPanel(isHiding);
    }

    public void ShowPanel(bool bShow)
    {
        isTweening = true;
        isHiding = bShow;
        if (bShow)
        {
            KofJoystickEvent.isForceHide = true;
            tweenOpen.gameObject.SetActive(true);
            if (maskObject)
            {
                maskObject.SetActive(isHiding);
            }
            tweenOpen.PlayForward();
        }
        else
        {
            tweenOpen.PlayReverse();
        }
    }

    /// <summary>
    /// 刷新未读聊天信息状态
    /// </summary>
    private void RefreshUnreadMsgStatus()
    {
        if (goUnreadWhisperStatus)
        {
            goUnreadWhisperStatus.SetActive(ChatClient.instance.HasUnreadMessage(ChatChannelType.Whisper));
        }
        if (goUnreadStatus)
        {
            goUnreadStatus.SetActive(isHiding && (ChatClient.instance.HasUnreadMessage(ChatChannelType.World) ||
                ChatClient.instance.HasUnreadMessage(ChatChannelType.Guild) ||
                ChatClient.instance.HasUnreadMessage(ChatChannelType.Whisper) ||
                ChatClient.instance.HasUnreadMessage(ChatChannelType.Team) ||
                ChatClient.instance.HasUnreadMessage(ChatChannelType.Universe) ||
                ChatClient.instance.HasUnreadMessage(ChatChannelType.UniServer)));
        }
    }

    // 计算消息长度
    private float CalculateMessageLenght(string baseStr, float lenght, UIChatItem script, int lastIndex = 0)
    {
        if (script.lblTextMessage != null)
        {
            script.lblTextMessage.text = baseStr;
            script.lblTextMessage.ShowEmotionLabel(script.emotionSprite, 100000, false, string.Empty);
            return script.lblTextMessage.RealSize.x + lenght;
        }
        return 0;
    }

    // 计算头部长度
    private float CalculateHeadLenght(ChatChannelType type, int viplv, string name, UIChatItem script)
    {
        if (script == null)
        {
            return 0;
        }

        float lenght = 0;

        bool showServerName = false;
        switch (type)
        {
            case ChatChannelType.All:
                lenght += script.objChanelSys.GetComponent<UIWidget>().width;
                break;
            case ChatChannelType.World:
                lenght += script.objChanelWorld.GetComponent<UIWidget>().width;
                break;
            case ChatChannelType.Guild:
                lenght += script.objChanelGuild.GetComponent<UIWidget>().width;
                break;
            case ChatChannelType.Team:
                lenght += script.objChanelTeam.GetComponent<UIWidget>().width;
                break;
            case ChatChannelType.Universe:
                lenght += script.objChanelUniverse.GetComponent<UIWidget>().width;
                showServerName = true;
                break;
            case ChatChannelType.UniServer:
                lenght += script.objChanelUniSever.GetComponent<UIWidget>().width;
                showServerName = true;
                break;
        }
        if (ChatPanel.luaShowChatServerName != null)
        {
            showServerName = (bool)ChatPanel.luaShowChatServerName.Call((double)type)[0];
        }
        if (showServerName && script.nameOfServer != null)
        {
            script.nameOfServer.text = string.Format(TemplateLuaData.GetMessageFromLua("WB_Chat_ServerName"), Player.mainPlayer.wbServer.ToString());
            lenght += script.nameOfServer.printedSize.x;
        }
        //vip是选填，如果等级大于0，则需要添加，否则不显示vip字样
        if (viplv > 0)
        {
            lenght += script.wgtVipLevel.width;
        }

        string nameString = GameLocalization.GetValue("ui_Chat_Player");
        //处理统一字体的昵称显示
        script.lblNickname.text = (name == string.Empty) ? name : string.Format(nameString, name);
        lenght += script.lblNickname.printedSize.x;

        //处理尾部带输入框文本
        script.lblTextMessage.text = "　";
        {
            Vector2 v = script.lblTextMessage.printedSize;
            float cHdLen = v.x;

            //半角数量补偿
            lenght += 0.5f * cHdLen;

            //判定尾部预留空白框是否够当前字符
            float remainBuffer = lenght % cHdLen;

            int extNumber = 1;
            //根据尾部预留空位自动补充足够的尾部空白
            extNumber += Mathf.FloorToInt(lenght / cHdLen);

            string extStr = string.Empty;
            extStr = extStr.PadLeft(extNumber, '　');

            script.lblTextMessage.text = extStr;

            //将长度刷新为尾部空白实际长度
            lenght = script.lblTextMessage.printedSize.x + remainBuffer;

            return lenght;
        }
    }

    public int lastStrIndex = 0;

    private string lastInputStr = string.Empty;

    private float headLenght;

    public GameObject spriteObj;

    public UIChatItem chatItemScript;

    public bool isAddEmotion = false;

    private GameObject objChatWait;
    private UILabel lblWaitTime;

    public float curInputLenght = 0.0f;

    private int lastChannelIndex;

    public void OnPopupListValueChange()
    {
        ChatChannelType chooseChannelType = currentChannel;
        if (chooseChannelType == ChatChannelType.All)
        {
            chooseChannelType = GetChoosedChannelType();
            if (chooseChannelType == ChatChannelType.Universe)
            {
                if (!(bool)LuaSystem.Instance().CacheCall("IsBattleChatChannelOpen", new object[] { (int)ChatChannelType.Universe })[0])
                {
                    this.channelChoose.value = this.channelChoose.items[this.lastChannelIndex];
                    this.channelChooseLabel.text = channelChoose.value;
                    return;
                }
            }
            else if (chooseChannelType == ChatChannelType.UniServer &&
                !(bool)LuaSystem.Instance().CacheCall("IsBattleChatChannelOpen", new object[] { (int)ChatChannelType.UniServer })[0])
            {
                this.channelChoose.value = this.channelChoose.items[this.lastChannelIndex];
                this.channelChooseLabel.text = channelChoose.value;
                return;
            }
        }

        if (chooseChannelType == ChatChannelType.Guild)
        {
            var inGuild = (bool)LuaSystem.Instance().CacheCall("IsInGuild")[0];
            this.objGuildLimit.SetActive(!inGuild);
            this.objGuildDisable.SetActive(currentChannel == ChatChannelType.Guild && !inGuild);
            this.objLvLimit.SetActive(false);
            this.btnVoice.gameObject.SetActive(inGuild && input.value.Length == 0);
            this.btnSend.gameObject.SetActive(inGuild && input.value.Length != 0);
        }
        else
        {
            var limitEnough = CheckTalkLimitLv();
            this.objGuildLimit.SetActive(false);
            this.objLvLimit.SetActive(!limitEnough);
            this.btnVoice.gameObject.SetActive(limitEnough && input.value.Length == 0);
            this.btnSend.gameObject.SetActive(limitEnough && input.value.Length != 0);
        }
    }

    public void OnClickChannelList()
    {
        this.lastChannelIndex = this.channelChoose.items.IndexOf(this.channelChoose.value);
    }

    public static bool IsShowServerName(ChatChannelType channel)
    {
        if (ChatPanel.luaShowChatServerName != null)
        {
            return (bool)ChatPanel.luaShowChatServerName.Call((double)channel)[0];
        }
        else
        {
            return (channel == ChatChannelType.Universe || channel == ChatChannelType.UniServer);
        }
    }

    public static Dictionary<int, int> dictPopupListItemIndex;

    public bool CheckTalkLimitLv()
    {
        return (bool)LuaSystem.Instance().CacheCall("CheckTalkLimitLv")[0];
    }
}
