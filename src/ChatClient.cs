// The main player's chat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;
using msg;

public class ChatClient
{
    /// <summary>
    /// The one shared chat; SetupChat must run for each new main player before messages are stored
    /// for them.
    /// </summary>
    public static readonly ChatClient instance = new ChatClient();
    /// <summary>
    /// False until the first SetupChat; nothing in this class sets it back to false.
    /// </summary>
    public static bool ready { get; private set; }

    /// <summary>
    /// onReady is emitted with ready on every SetupChat; onReceiveMessage is emitted with CHANNEL
    /// or WHISPER whenever a message is added or changes status.
    /// </summary>
    public MonoMessageObserver onReady = new MonoMessageObserver();
    public MonoMessageObserver onReceiveMessage = new MonoMessageObserver();

    /// <summary>
    /// Set only through SetCurrentActiveWhisper, so when not null it is the instance held in
    /// currentWhisperPlayers.
    /// </summary>
    public ChatWhisperPlayerInfo currentForceActivePlayer { get; private set; }
    public List<ChatWhisperPlayerInfo> currentWhisperPlayers = new List<ChatWhisperPlayerInfo>();

    /// <summary>
    /// Used both ways: sending looks up a channel's command, and receiving searches the values to
    /// find the channel. A channel missing here, such as All, cannot be sent to, and its messages
    /// are dropped on receipt.
    /// </summary>
    static readonly Dictionary<ChatChannelType, CHAT_CMD> channelCmds = new Dictionary<ChatChannelType, CHAT_CMD>
    {
        { ChatChannelType.Whisper, CHAT_CMD.CHAT_CMD_PRIVATE },
        { ChatChannelType.World, CHAT_CMD.CHAT_CMD_WORLD },
        { ChatChannelType.Guild, CHAT_CMD.CHAT_CMD_CONSORTIA },
        { ChatChannelType.GVE, CHAT_CMD.CHAT_CMD_GVE },
        { ChatChannelType.Team, CHAT_CMD.CHAT_CMD_TEAM },
        { ChatChannelType.Universe, CHAT_CMD.CHAT_CMD_WB_CHAT },
        { ChatChannelType.UniServer, CHAT_CMD.CHAT_CMD_UNISERVER_CHAT },
    };

    /// <summary>
    /// Channel lists are keyed by lastKey values; whisper lists are keyed first by partner id, then
    /// by lastKey.
    /// </summary>
    Dictionary<ChatChannelType, SortedList<long, ChatClientMessage>> channels = new Dictionary<ChatChannelType, SortedList<long, ChatClientMessage>>();
    Dictionary<long, SortedList<long, ChatClientMessage>> whispers = new Dictionary<long, SortedList<long, ChatClientMessage>>();
    HashSet<ChatChannelType> unreadChannels = new HashSet<ChatChannelType>();
    /// <summary>
    /// A list, not a set, so it keeps the order in which partners first got an unread message.
    /// </summary>
    List<long> unreadWhispers = new List<long>();
    /// <summary>
    /// Own messages waiting for the server's echo, keyed by their sendIndex.
    /// </summary>
    Dictionary<int, ChatClientMessage> sending = new Dictionary<int, ChatClientMessage>();
    /// <summary>
    /// SetupChat does not reset this, so send indices keep rising across main players.
    /// </summary>
    int lastSendIndex;
    long lastKey;

    /// <summary>
    /// Starting at -1000 makes each interval property read at least 1000 seconds before its first
    /// send.
    /// </summary>
    float lastSend = -1000f;
    float lastGuildSend = -1000f;
    float lastUnionSend = -1000f;
    float lastUniServerSend = -1000f;

    // seconds since the last send on world, team, GvE or whisper, on guild, on universe, on uniserver
    public float sendInterval { get { return Time.realtimeSinceStartup - lastSend; } }
    public float sendGuildInterval { get { return Time.realtimeSinceStartup - lastGuildSend; } }
    public float sendUnionInterval { get { return Time.realtimeSinceStartup - lastUnionSend; } }
    public float sendUniServerInterval { get { return Time.realtimeSinceStartup - lastUniServerSend; } }

    // a new main player: the chat starts empty
    public void SetupChat()
    {
        channels.Clear();
        whispers.Clear();
        unreadChannels.Clear();
        unreadWhispers.Clear();
        sending.Clear();
        currentWhisperPlayers.Clear();
        currentForceActivePlayer = null;

        ready = true;
        onReady.Emit(ready);
    }

    public static string GetMediaLocalPath(string url)
    {
        return Path.Combine(GameConfig.writablePath, "voice", Path.GetFileName(url));
    }

    public SortedList<long, ChatClientMessage> GetChannelMessages(ChatChannelType channel)
    {
        SortedList<long, ChatClientMessage> list;
        return channels.TryGetValue(channel, out list) ? list : null;
    }

    public SortedList<long, ChatClientMessage> GetCurrentWhisperMessages()
    {
        SortedList<long, ChatClientMessage> list;
        // Null when no partner is active or the active partner has no stored messages yet.
        if (currentForceActivePlayer == null || !whispers.TryGetValue(currentForceActivePlayer.playerId, out list))
            return null;
        return list;
    }

    public void MarkReaded(ChatChannelType channel)
    {
        unreadChannels.Remove(channel);
    }

    public void MarkReaded(long playerId)
    {
        unreadWhispers.Remove(playerId);
    }

    public bool HasUnreadMessage(ChatChannelType channel)
    {
        // For Whisper, true when any partner has unread messages.
        return channel == ChatChannelType.Whisper ? unreadWhispers.Count > 0 : unreadChannels.Contains(channel);
    }

    public bool HasUnreadMessage(long playerId)
    {
        return unreadWhispers.Contains(playerId);
    }

    // how many whisper partners have unread messages, and which of them wrote first
    public int GetCurrentWhisperMessagePlayerCount()
    {
        return unreadWhispers.Count;
    }

    public long GetNextWhisperMessagePlayerId()
    {
        // Index 0 is the partner who has waited longest; 0 stands for none.
        return unreadWhispers.Count > 0 ? unreadWhispers[0] : 0L;
    }

    public void CleanChannel(ChatChannelType channel)
    {
        // GetChannelMessages returns null for this channel until a new message recreates its list.
        channels.Remove(channel);
        unreadChannels.Remove(channel);
    }

    // the partner as listed, the newest first
    public ChatWhisperPlayerInfo AddWhisperTarget(ChatWhisperPlayerInfo player)
    {
        // Matches by playerId, so a second info object for the same player returns the listed one
        // and adds no duplicate.
        ChatWhisperPlayerInfo listed = currentWhisperPlayers.Find(p => p.playerId == player.playerId);
        if (listed != null)
            return listed;
        currentWhisperPlayers.Insert(0, player);
        return player;
    }

    public void SetCurrentActiveWhisper(ChatWhisperPlayerInfo player)
    {
        currentForceActivePlayer = player == null ? null : AddWhisperTarget(player);
    }

    // a system line on the world channel
    public void AddServerChat(string content)
    {
        ChatClientMessage message = ChatClientMessage.createTextMessage();
        message.text.text = content;
        // Stored under partner 0 and marked unread.
        AddMessage(ChatChannelType.World, 0, message, true);
        onReceiveMessage.Emit(ChatMessageTarget.CHANNEL);
    }

    public void SendChatMessage(ChatReceiver receiver, ChatClientMessage message)
    {
        if (receiver == null || message == null)
            return;

        // Keep runs before the send, so the message shows in its list even if sending fails.
        Keep(receiver, message);
        CHAT_CMD cmd;
        MsgChat chat = new MsgChat();
        bool sent = channelCmds.TryGetValue(receiver.channel, out cmd)
            && chat.CreateChat(cmd, receiver.channel == ChatChannelType.Whisper ? receiver.playerId : GameClient.pid, Player.mainPlayer.nickname,
                message.media != null ? (byte)message.media.mediaType : (byte)0, message.sharedChatMessage.sendIndex,
                message.media != null ? message.media.playLength + " " + message.media.url : message.text.text)
            && chat.SendMsg() > 0;

        // A failed message is not put in sending, so no echo can mark it Sended.
        message.status = sent ? ChatClientMessage.Status.Sending : ChatClientMessage.Status.SendFaild;
        if (sent)
        {
            sending[message.sharedChatMessage.sendIndex] = message;
        }

        // The channel's timer is reset whether or not the send succeeded.
        float now = Time.realtimeSinceStartup;
        if (receiver.channel == ChatChannelType.Guild)
            lastGuildSend = now;
        else if (receiver.channel == ChatChannelType.Universe)
            lastUnionSend = now;
        else if (receiver.channel == ChatChannelType.UniServer)
            lastUniServerSend = now;
        else
            lastSend = now;

        onReceiveMessage.Emit(receiver.channel == ChatChannelType.Whisper ? ChatMessageTarget.WHISPER : ChatMessageTarget.CHANNEL);
    }

    // the voice is kept under its own name, posted to the upload server and sent as its url
    public void SendChatMediaMessage(ChatReceiver receiver, ChatClientMessage message, byte[] data)
    {
        if (receiver == null || message == null || data == null)
            return;

        // Named by pid and tick count, such as "42_<ticks>.spx", so names from one player do not
        // collide.
        string name = string.Format("{0}_{1}.spx", GameClient.pid, DateTime.UtcNow.Ticks);
        string path = GetMediaLocalPath(name);
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        File.WriteAllBytes(path, data);

        // The url ends in the same file name that was just written, so GetMediaLocalPath(url)
        // finds the local copy.
        message.media.url = string.Format("http://{0}/voice/{1}", GameConfig.Instance.currentServer.uploadServer, name);
        message.status = ChatClientMessage.Status.Uploading;
        // Shown as Uploading before the upload, which blocks inside this call.
        Keep(receiver, message);

        WWWForm form = new WWWForm();
        form.AddField("d", Convert.ToBase64String(data));
        bool uploaded = false;
        try
        {
            // The post goes to the same url the message will carry; only an OK status counts as
            // uploaded.
            using (HttpWebResponse response = HttpWebResponseUtility.CreatePostHttpResponse(message.media.url, form, 5000))
            {
                uploaded = response.StatusCode == HttpStatusCode.OK;
            }
        }
        catch (Exception e)
        {
            Debug.LogWarning("Upload voice failed:" + e.Message);
        }

        if (uploaded)
        {
            // Keep inside SendChatMessage returns at once, since this message already has a
            // sendIndex.
            SendChatMessage(receiver, message);
        }
        else
        {
            message.status = ChatClientMessage.Status.UploadFaild;
            onReceiveMessage.Emit(receiver.channel == ChatChannelType.Whisper ? ChatMessageTarget.WHISPER : ChatMessageTarget.CHANNEL);
        }
    }

    // a message that MsgChat took off the game connection
    public void OnReceiveMessage(CHAT_CMD cmd, long sender, string name, byte mediaType, int sendTime, int sendIndex, string content)
    {
        // Bulletins and server lines become system lines on the World channel.
        if (cmd == CHAT_CMD.CHAT_CMD_BULLETIN || cmd == CHAT_CMD.CHAT_CMD_SERVER)
        {
            AddServerChat(content);
            return;
        }

        // All serves as "no match"; an unknown command returns without storing or emitting.
        ChatChannelType channel = ChatChannelType.All;
        foreach (KeyValuePair<ChatChannelType, CHAT_CMD> pair in channelCmds)
        {
            if (pair.Value == cmd)
                channel = pair.Key;
        }
        if (channel == ChatChannelType.All)
            return;

        ChatClientMessage message;
        // The server's echo of an own pending message only changes its status and adds no second
        // copy.
        if (sender == GameClient.pid && sending.TryGetValue(sendIndex, out message))
        {
            sending.Remove(sendIndex);
            message.status = ChatClientMessage.Status.Sended;
        }
        else
        {
            if (mediaType == 0)
            {
                message = ChatClientMessage.createTextMessage();
                message.text.text = content;
            }
            else
            {
                message = ChatClientMessage.createMediaMessage();
                // Without a space the whole content is parsed as the length and the url is empty;
                // a length that fails to parse leaves playLength 0.
                int space = content.IndexOf(' ');
                message.media.mediaType = (ChatMediaData.MediaType)mediaType;
                int.TryParse(space < 0 ? content : content.Substring(0, space), out message.media.playLength);
                message.media.url = space < 0 ? string.Empty : content.Substring(space + 1);
            }
            message.senderInfo.pid = sender;
            message.sharedChatMessage.senderName = name;
            message.sharedChatMessage.sendIndex = sendIndex;
            // sendTime is Unix seconds, stored as local ticks to match the DateTime.Now ticks
            // AddMessage sets for own messages.
            message.sharedChatMessage._timestamp = DateTimeOffset.FromUnixTimeSeconds(sendTime).LocalDateTime.Ticks;
            if (channel == ChatChannelType.Whisper)
            {
                // The sender joins the whisper partner list, newest first, if not yet listed.
                AddWhisperTarget(ChatWhisperPlayerInfo.FromPlayer(sender, name));
            }
            // Own messages from the server that are not pending are stored but not marked unread.
            AddMessage(channel, sender, message, sender != GameClient.pid);
        }

        onReceiveMessage.Emit(channel == ChatChannelType.Whisper ? ChatMessageTarget.WHISPER : ChatMessageTarget.CHANNEL);
    }

    // the first send of an own message numbers it, signs it with the main player and keeps it
    void Keep(ChatReceiver receiver, ChatClientMessage message)
    {
        // Only a message with sendIndex 0 is numbered and stored, so a resend or a voice message
        // passing through twice is kept once.
        if (message.sharedChatMessage.sendIndex != 0)
            return;

        Player player = Player.mainPlayer;
        message.sharedChatMessage.sendIndex = ++lastSendIndex;
        message.sharedChatMessage.senderName = player.nickname;
        message.senderInfo.pid = GameClient.pid;
        message.senderInfo.level = player.level;
        message.senderInfo.vipLevel = player.vipLevel;
        message.senderInfo.iconEntry = player.icon;
        message.senderInfo.titleLevel = player.title.level;
        message.senderServerInfo.text = player.idServer.ToString();
        AddMessage(receiver.channel, receiver.playerId, message, false);
    }

    void AddMessage(ChatChannelType channel, long partner, ChatClientMessage message, bool unread)
    {
        SortedList<long, ChatClientMessage> list;
        if (channel == ChatChannelType.Whisper)
        {
            // A whisper list is created on the partner's first message.
            if (!whispers.TryGetValue(partner, out list))
                whispers[partner] = list = new SortedList<long, ChatClientMessage>();
            // A partner is listed once, at the place of their first unread message.
            if (unread && !unreadWhispers.Contains(partner))
                unreadWhispers.Add(partner);
        }
        else
        {
            if (!channels.TryGetValue(channel, out list))
                channels[channel] = list = new SortedList<long, ChatClientMessage>();
            if (unread)
                unreadChannels.Add(channel);
        }

        // A timestamp of 0 counts as unset and is filled with local time.
        if (message.sharedChatMessage._timestamp == 0)
            message.sharedChatMessage._timestamp = DateTime.Now.Ticks;

        // keys order the messages of all lists together, so the views can merge them
        lastKey = Math.Max(lastKey + 1, DateTime.UtcNow.Ticks);
        list.Add(lastKey, message);
    }
}
