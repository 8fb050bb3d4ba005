// What a received chat message belongs to.
public enum ChatMessageTarget
{
    CHANNEL,
    WHISPER,
}
