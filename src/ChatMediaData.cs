// The media part of a chat message.
public class ChatMediaData
{
    public enum MediaType
    {
        Audio = 1,
        Voice = Audio,
    }

    public MediaType mediaType = MediaType.Audio;
    public string url = string.Empty;
    public int playLength;
}
