// One chat message as the chat views show it.
public class ChatClientMessage
{
    /// <summary>
    /// Normal is the default, since it is the first member.
    /// </summary>
    public enum Status
    {
        Normal,
        Sending,
        Sended,
        SendFaild,
        Uploading,
        UploadFaild,
        Downloading,
        DownloadFaild,
    }

    public class TextData
    {
        public string text = string.Empty;
    }

    public class SenderInfo
    {
        public long pid;
        public int level;
        public int vipLevel;
        public int iconEntry;
        public int titleLevel;
    }

    public class SharedMessage
    {
        public string senderName = string.Empty;
        /// <summary>
        /// 0 means not yet numbered by ChatClient.Keep.
        /// </summary>
        public int sendIndex;
        /// <summary>
        /// 0 means unset; ChatClient.AddMessage fills it in local ticks.
        /// </summary>
        public long _timestamp;
    }

    public Status status;
    /// <summary>
    /// Only createTextMessage sets text and only createMediaMessage sets media, so the other one
    /// stays null; ChatClient tests media for null to choose between them.
    /// </summary>
    public TextData text;
    public ChatMediaData media;
    public SenderInfo senderInfo = new SenderInfo();
    public TextData senderServerInfo = new TextData();
    public TextData senderClubInfo;
    public SharedMessage sharedChatMessage = new SharedMessage();

    /// <summary>
    /// True while a send, upload or download is under way.
    /// </summary>
    public bool isBusy
    {
        get { return status == Status.Sending || status == Status.Uploading || status == Status.Downloading; }
    }

    public bool isSelfSendedMessage
    {
        // A sender pid of 0, as in server lines, never counts as own.
        get { return senderInfo.pid != 0 && senderInfo.pid == GameClient.pid; }
    }

    public static ChatClientMessage createTextMessage()
    {
        ChatClientMessage message = new ChatClientMessage();
        message.text = new TextData();
        return message;
    }

    public static ChatClientMessage createMediaMessage()
    {
        ChatClientMessage message = new ChatClientMessage();
        message.media = new ChatMediaData();
        return message;
    }
}
