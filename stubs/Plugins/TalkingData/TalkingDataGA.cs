// Stand-in for the TalkingData game analytics SDK: the session end is only noted; nothing is sent.
public static class TalkingDataGA
{
    public static void OnEnd()
    {
    }
}
