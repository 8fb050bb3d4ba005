/// <summary>
/// Holds the id and display name of a player in a whisper conversation. The three factory methods
/// build it from a received chat message, a Player object, or a raw id and name, and only they can
/// set the values. isForceActiveWhisper checks whether this player is the chat client's current
/// force-active player.
/// </summary>
public class ChatWhisperPlayerInfo
{

    public long playerId { get; private set; }
    public string nickName { get; private set; }

    public bool isForceActiveWhisper
    {
        get
        {
            // With no force-active player set this reports false, so callers need no null check of
            // their own.
            if(ChatClient.instance.currentForceActivePlayer == null)
            {
                return false;
            }
            return ChatClient.instance.currentForceActivePlayer.playerId == playerId;
        }
    }

    public static ChatWhisperPlayerInfo FromReceivedMessage(ChatClientMessage msg)
    {
        var p = new ChatWhisperPlayerInfo();
        p.nickName = msg.sharedChatMessage.senderName;
        p.playerId = msg.senderInfo.pid;
        return p;
    }

    public static ChatWhisperPlayerInfo FromPlayer(Player player)
    {
        var p = new ChatWhisperPlayerInfo();
        p.nickName = player.nickname;
        p.playerId = player.pid;
        return p;
    }

    public static ChatWhisperPlayerInfo FromPlayer(long id, string name)
    {
        var p = new ChatWhisperPlayerInfo();
        p.nickName = name;
        p.playerId = id;
        return p;
    }
}
