/*
 * Formats a message with string.Format and sends it to Unity's console at the matching severity;
 * placeholders in str must match args.
 */
using UnityEngine;
using LuaInterface;

public static class Debugger
{
    public static void Log(string str, params object[] args)
    {
        str = string.Format(str, args);                
        Debug.Log(str);        
    }

    public static void LogWarning(string str, params object[] args)
    {
        str = string.Format(str, args);
        Debug.LogWarning(str);
    }

    public static void LogError(string str, params object[] args)
    {       
        str = string.Format(str, args);
        Debug.LogError(str);
    }
}
