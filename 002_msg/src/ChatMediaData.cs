// The media part of a chat message: a recorded voice, its url and its length in tenths of a second.
// Audio and Voice are one type under two names.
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
