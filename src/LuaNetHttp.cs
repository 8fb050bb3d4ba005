/*
 * Gives Lua scripts static access to HttpManager. The Add*KeyValue methods and SendMsg forward
 * outgoing parameters, and the read methods walk the message ProcessListMsg is handling through
 * the cursor s_ht. ResetLevel points the cursor at HttpManager.mHashTableRecv and empties the
 * lastHt stack. SetLevel descends into a nested table and pushes the parent, and SetLastLevel pops
 * back, so each successful SetLevel needs one matching SetLastLevel. The read methods return 0,
 * null or an empty string rather than letting an exception escape.
 */
using System;
using System.Collections;

public class LuaNetHttp
{
    /// <summary>
    /// Cursor into the received message; it is null until the first ResetLevel.
    /// </summary>
    private static Hashtable s_ht = null;
    /// <summary>
    /// Stack of parent tables pushed by SetLevel.
    /// </summary>
    private static ArrayList lastHt = new ArrayList();

    public static void AddIntKeyValue(string strKey, int nValue)
    {
        // Empty or null keys are ignored, so nothing is added to the request.
        if (string.IsNullOrEmpty(strKey))
        {
            return;
        }

		// 纪录命令协议上下文
        HttpManager.Instance().AddSendData(strKey, nValue.ToString());
    }

    public static void AddFloatKeyValue(string strKey, float fValue)
    {
        if (string.IsNullOrEmpty(strKey))
        {
            return;
        }

        // Invariant culture keeps '.' as the decimal mark whatever the locale, so the URL and the
        // signature stay the same on every device.
        HttpManager.Instance().AddSendData(strKey, fValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    public static void AddStringKeyValue(string strKey, string strValue)
    {
        if (string.IsNullOrEmpty(strKey))
        {
            return;
        }

		// 纪录命令协议上下文
        HttpManager.Instance().AddSendData(strKey, strValue);
    }

    public static void SendMsg(bool bWait)
    {
        HttpManager.Instance().SendMsg(bWait);
    }

    public static void ReSendMsg()
    {
        HttpManager.Instance().ReSendMsg(true);
    }

    /////////////////////////////
    public static int GetIntKeyValue(string strKey)
    {
        // A missing key returns 0 without logging, so an absent count field simply reads as zero.
        if (s_ht == null)
        {
            UnityEngine.Debug.LogError("Hashtable is null:");
            return 0;
        }

        if (!s_ht.ContainsKey(strKey))
        {
            return 0;
        }

        try
        {        	
	        if (s_ht[strKey] is string)
	        {
	            return int.Parse(s_ht[strKey] as string);
	        }
	        else if (s_ht[strKey] is double)
	        {
	            return (int)(double)s_ht[strKey];
	        }
	       
	        // Any type other than string or double gives int.Parse a null here; the catch turns
	        // that into 0.
	        return int.Parse(s_ht[strKey] as string);
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log("GetIntKeyValue failed!" + ex.Message + "key:" + strKey);
        }
        
        return 0;
    }

    public static string GetStringKeyValue(string strKey)
    {
        if (s_ht == null)
        {
            UnityEngine.Debug.LogError("Hashtable is null:");
            return null;
        }

        if (!s_ht.ContainsKey(strKey))
        {       
            UnityEngine.Debug.LogError("Hashtable has not key:" + strKey);
            return null;
        }

        try
        {        	
	        if (s_ht[strKey] is string)
	        {
	            return s_ht[strKey] as string;
	        }
	        else if (s_ht[strKey] is double)
	        {
	            return s_ht[strKey].ToString();
	        }

	        return s_ht[strKey] as string;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log("GetStringKeyValue failed!" + ex.Message + "key:" + strKey);
        }
        return string.Empty;
    }

    public static Hashtable GetHashKeyValue(string strKey)
    {
        if (s_ht == null)
        {
            UnityEngine.Debug.LogError("Hashtable is null:");
            return null;
        }

        if (!s_ht.ContainsKey(strKey))
        {
            UnityEngine.Debug.LogError("Hashtable has not key:" + strKey);
            return null;
        }

        if (!s_ht.ContainsKey(strKey))
        {
            UnityEngine.Debug.LogError("Hashtable has not key:" + strKey);
            return null;
        }

        try
        {
            // Needs an exact Hashtable type; a null value throws into the catch and returns null.
            if (s_ht[strKey].GetType() == typeof(Hashtable))
            {
                return s_ht[strKey] as Hashtable;
            }
            return null;
        }
        catch (System.Exception ex)
        {
            UnityEngine.Debug.Log("GetStringKeyValue failed!" + ex.Message + "key:" + strKey);
        }

        return null;
    }

    public static void ResetLevel()
    {
        s_ht = HttpManager.Instance().mHashTableRecv;
        lastHt.Clear();
    }

    public static void SetLastLevel()
    {
        if (lastHt == null || lastHt.Count < 1) return;

        // Restores the parent saved by the latest SetLevel; with an empty stack it does nothing.
        s_ht = lastHt[lastHt.Count - 1] as Hashtable;
        lastHt.RemoveAt(lastHt.Count - 1);
    }

    public static string SetLevel(string strKey)
    {
        // Returns "ok" on descent and null otherwise, leaving the cursor unchanged when the key is
        // missing or not a table.
        if (s_ht == null || !s_ht.ContainsKey(strKey))
            return null;

        Hashtable h = s_ht[strKey] as Hashtable;
        if (h != null)
        {
            lastHt.Add(s_ht);
            s_ht = h;
            return "ok";
        }

        return null;
    }

    public static string GetDataValue(string strKey)
    {
        return GetStringKeyValue(strKey);
    }

    public static bool HasKey(string strKey)
    {
        // False when no message is loaded.
        if (s_ht == null || !s_ht.ContainsKey(strKey))
            return false;

        return true;
    }
}
