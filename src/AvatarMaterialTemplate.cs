/*
 * Holds config rows keyed by entry. Init parses the color string into detailColor, and
 * AvatarMaterialTemplateData finds the row for a given avatar and star pair.
 */
using System;
using UnityEngine;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class AvatarMaterialTemplate : ITemplate<int>
{
    public int entry;
    public int avatar;
    public int star;
    public float mul;
    public string color = string.Empty;
    [NonSerialized]
    public Color detailColor;

    public void Init()
    {
        TypeParser.TryParseColor(color, out detailColor);
    }

    public int GetKey()
    {
        return entry;
    }
}


public class AvatarMaterialTemplateData : TemplateDict<int, AvatarMaterialTemplate>
{
    public static AvatarMaterialTemplate GetTemplate(int avatar, int star)
    {
        // Matches on both avatar and star, and entry plays no part in the match, so the key set by
        // GetKey is not used here.
        return Query(t => t.avatar == avatar && t.star == star);
    }
}
