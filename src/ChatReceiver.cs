// Whom a chat message goes to.
public class ChatReceiver
{
    public ChatChannelType channel { get; private set; }
    public long playerId { get; private set; }

    /// <summary>
    /// A channel receiver keeps playerId 0, which ChatClient ignores outside whispers; the id
    /// overload always makes a whisper receiver.
    /// </summary>
    public static ChatReceiver create(ChatChannelType channel)
    {
        return new ChatReceiver { channel = channel };
    }

    public static ChatReceiver create(long playerId)
    {
        return new ChatReceiver { channel = ChatChannelType.Whisper, playerId = playerId };
    }
}
