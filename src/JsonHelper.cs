/*
 * Wraps LitJson conversions. Parse failures are logged with the offending text and turned into a
 * null or default result instead of an exception. Input can first be cut down to its outermost
 * braces.
 */
using System;
using LitJson;

public static class JsonHelper
{
    /// <summary>
    /// With JsonType.None, only presence is checked; otherwise the value must also have the given
    /// type, so a string value fails a JsonType.Int check.
    /// </summary>
    public static bool IsExsitNode(JsonData node, string name, JsonType jtype = JsonType.None)
    {
        if (jtype == JsonType.None)
            return node[name] != null;
        if (node[name] != null)
            return node[name].GetJsonType() == jtype;
        return false;
    }

    public static string ToJson(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    /// <summary>
    /// Keeps the text from the first "{" to the last "}", inclusive. For abc{"a":1}xyz, start 3 and
    /// end 9 give a 7-character substring, {"a":1}. If either brace is missing, the input is
    /// returned unchanged.
    /// </summary>
    public static string TrimJson(string json)
    {
        int start = json.IndexOf("{");
        if (start == -1)
        {
            return json;
        }

        int end = json.LastIndexOf("}");
        if (end == -1)
        {
            return json;
        }

        return json.Substring(start, end - start + 1);
    }

    public static JsonData ToObject(string json, bool trim = false)
    {
        if (trim) json = TrimJson(json);
        JsonData obj = null; //empty obj
        try
        {
            obj = JsonMapper.ToObject(json);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Json To JsonData Failed! " + e + "\n" + json);
        }
        return obj;
    }

    public static T ToObject<T>(string json, bool trim = false)
    {
        if (trim) json = TrimJson(json);
        T obj = default(T); //empty obj
        try
        {
            obj = JsonMapper.ToObject<T>(json);
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Json To " + typeof(T).Name + " Failed! " + e + "\n" + json);
        }
        return obj;
    }

    //使用int转json对象值时，如果int值过大会超出int范围造成溢出，所以必须给json对象赋值为Int64；
    public static long Int32toInt64(int value)
    {
        return (long)value;
    }
}
