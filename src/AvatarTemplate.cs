/*
 * Holds a config row for an avatar, keyed by entry, with asset paths and GUI placement. Init
 * parses the serialized guiPosition, guiScale and guiRotate strings into vectors, and parses
 * bindEffects into a list of int and string pairs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class AvatarTemplate : ITemplate<int>
{
    public int entry;
    [AssetPathAttr]
    public string avatarPath;
    [AssetPathAttr]
    public string eventPath;
    [AssetPathAttr]
    public string materialPath;
    [AssetPathAttr]
    public string iconPath;
    [AssetPathAttr]
    public string halfIcon;
    [AssetPathAttr]
    public string halfBGIcon;
    [AssetPathAttr]
    public string fullBGIcon;

    public string guiPosition = string.Empty;
    [NonSerialized]
    public Vector3 guiAvatarPosition;
    public string guiScale = string.Empty;
    [NonSerialized]
    public Vector3 guiAvatarScale;
    public string guiRotate = string.Empty;
    [NonSerialized]
    public Vector3 guiAvatarRotate;

    public string desc;
    public string bindEffects;
    [NonSerialized]
    public List<KeyValuePair<int, string>> bindEffectMap;

    public int isAlwaysAnimate;
    public int isloadcityres;

    public void Init()
    {
        // The parsed vectors and the effect list sit in NonSerialized fields, so they are not
        // restored on load and Init has to run again after each load.
        TypeParser.TryParseVector3(guiPosition, out guiAvatarPosition);
        TypeParser.TryParseVector3(guiScale, out guiAvatarScale);
        TypeParser.TryParseVector3(guiRotate, out guiAvatarRotate);
        // The result is a List of pairs rather than a dictionary, so the order from the string is
        // kept and one int key may appear more than once.
        bindEffectMap = TypeParser.ParseList<int, string>(bindEffects, ';', ',');
    }

    public int GetKey()
    {
        return entry;
    }
}


public class AvatarTemplateData : TemplateDict<int, AvatarTemplate>
{
}
