/*
 * Holds one warrior card row and finds its art through other template stores. Init splits the
 * comma-separated avatar, fashion and featureID strings into int arrays. The avatar getters pass
 * qualityLV to GetAvatarByIndex to get an avatar id and read the matching AvatarTemplateData row.
 * The job and card icons are looked up in UITextureTemplateData by the jobIcon and cardIcon
 * strings, and each string getter returns an empty string when its lookup yields null.
 */
using System;
using UnityEngine;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class WarriorCardTemplate : ITemplate<int>
{
    public int entry;
    public int sex;
    public string name = string.Empty;

    public string avatar = string.Empty;
    [NonSerialized]
    public int[] avatarArray;

    public string fashion = string.Empty;
    [NonSerialized]
    public int[] fashionArray;
    [AssetPathAttr]
    public string warriorPath;
    public int weapon;
    public int weapon2;
    public float actionValue;

    public int job;
    public string jobName;
    [AssetPathAttr]
    public string jobIcon;
    [AssetPathAttr]
    public string cardIcon;

    public string featureID;
    [NonSerialized]
    public int[] featureArray;
    public int compound;
    public int resolve;
    public string desc;
    public string remark;

    /// <summary>
    /// Until Init runs the arrays are null, and GetAvatarByIndex and GetFashionByIndex then return
    /// 0.
    /// </summary>
    public void Init()
    {
        avatarArray = TypeParser.ParseArray<int>(avatar, ',');
        fashionArray = TypeParser.ParseArray<int>(fashion, ',');
        featureArray=TypeParser.ParseArray<int>(featureID, ',');
    }

    public int GetKey()
    {
        return entry;
    }

    public AvatarTemplate GetAvatarTemplate(int qualityLV)
    {
        return AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));
    }

    /// <summary>
    /// Does the same avatar lookup as GetAvatarTemplate and returns avatarPath, or an empty string
    /// when no row is found.
    /// </summary>
    public string GetAvatarPath(int qualityLV)
    {
        AvatarTemplate avatarTemplate = AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));

        if (avatarTemplate != null)
            return avatarTemplate.avatarPath;

        return string.Empty;
    }

    public string GetWarriorIcon(int qualityLV)
    {
        AvatarTemplate avatarTemplate = AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));
        if (avatarTemplate != null)
        {
            return avatarTemplate.iconPath;
        }
        return string.Empty;
    }

    public string GetWarriorHalfIcon(int qualityLV)
    {
        AvatarTemplate avatarTemplate = AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));
        if (avatarTemplate != null)
        {
            return avatarTemplate.halfIcon;
        }
        return string.Empty;
    }

    public string GetWarriorHalfBGIcon(int qualityLV)
    {
        AvatarTemplate avatarTemplate = AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));
        if (avatarTemplate != null)
        {
            return avatarTemplate.halfBGIcon;
        }
        return string.Empty;
    }

    public string GetWarriorJobIcon()
    {
        // Uses jobIcon as a UITextureTemplate name key and takes the path from that row.
        UITextureTemplate template = UITextureTemplateData.GetTemplate(jobIcon);
        return template != null ? template.assetPath : string.Empty;
    }

    public string GetWarriorCardIcon()
    {
        UITextureTemplate template = UITextureTemplateData.GetTemplate(cardIcon);
        return template != null ? template.assetPath : string.Empty;
    }

    /// <summary>
    /// An index past the end falls back to the first avatar id, and a null or empty array gives 0.
    /// Example: avatarArray [101, 102] with index 5 gives 101.
    /// </summary>
    public int GetAvatarByIndex(int index)
    {
        if (avatarArray == null || avatarArray.Length <= index)
        {
            return avatarArray != null && avatarArray.Length > 0 ? avatarArray[0] : 0;
        }

        return avatarArray[index];
    }

    /// <summary>
    /// Unlike avatars, a missing fashion index gives 0 rather than the first entry.
    /// </summary>
    public int GetFashionByIndex(int index)
    {
        if (fashionArray == null || fashionArray.Length <= index)
        {
            return 0;
        }
        return fashionArray[index];
    }
}
