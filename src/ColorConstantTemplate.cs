/*
 * Holds config entries that map a key to a color string; Init parses the string into color, and
 * GetValue finds an entry by key, giving white when none has that key.
 */
using System;
using UnityEngine;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class ColorConstantTemplate : ITemplate<string>
{
    public string key = string.Empty;
    public string value = string.Empty;
    [NonSerialized]
    public Color color;

    public void Init()
    {
        TypeParser.TryParseColor(value, out color);
    }

    public string GetKey()
    {
        return key;
    }
}


public class ColorConstantTemplateData : TemplateDict<string, ColorConstantTemplate>
{
    public static Color GetValue(string key)
    {
        ColorConstantTemplate template = GetTemplate(key);
        return template == null ? Color.white : template.color;
    }
}
