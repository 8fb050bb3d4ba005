// Stand-in for the Bugly crash-reporting SDK: in debug mode it logs its calls with Debug.Log; no report is sent anywhere.
using UnityEngine;

public static class BuglyAgent
{
    private static bool debugMode;

    public static void ConfigDebugMode(bool enable)
    {
        debugMode = enable;
    }

    public static void ConfigDefault(string channel, string version, string user, long delay)
    {
        Trace("channel " + channel + ", version " + version + ", user " + user + ", delay " + delay);
    }

    public static void EnableExceptionHandler()
    {
        Trace("exception handler enabled");
    }

    public static void SetUserId(string userId)
    {
        Trace("user id " + userId);
    }

    private static void Trace(string message)
    {
        if (debugMode)
        {
            Debug.Log("[Bugly] " + message);
        }
    }
}
