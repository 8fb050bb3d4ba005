/// <summary>
/// Event payload holding a chat channel number, sender name and message text.
/// </summary>
public class ChatEvent : EventBase
{
    public int iChannel;

    public string sName;

    public string sContent;
}
