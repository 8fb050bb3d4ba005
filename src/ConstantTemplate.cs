/*
 * Holds config entries that map a key to numbers written with ';' between them; Init parses them
 * into values. GetTable gives that array, or an empty one for an unknown key, and GetValue gives
 * its first number.
 */
using System;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class ConstantTemplate : ITemplate<string>
{
    public string key = string.Empty;
    public string value = string.Empty;
    [NonSerialized]
    public float[] values;

    public void Init()
    {
        values = TypeParser.ParseArray<float>(value, ';');
    }

    public string GetKey()
    {
        return key;
    }
}


public class ConstantTemplateData : TemplateDict<string, ConstantTemplate>
{
    public static float GetValue(string key)
    {
        float[] table = GetTable(key);
        // "1.5;2" gives 1.5; an unknown key gives an empty table and so 0.
        return table.Length > 0 ? table[0] : 0f;
    }

    public static float[] GetTable(string key)
    {
        ConstantTemplate template = GetTemplate(key);
        return template == null ? new float[0] : template.values;
    }
}
