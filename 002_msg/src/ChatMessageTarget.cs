// What a received chat message belongs to: a channel, or a whisper conversation.
public enum ChatMessageTarget
{
    CHANNEL,
    WHISPER,
}
