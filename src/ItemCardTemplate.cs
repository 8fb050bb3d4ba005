/*
 * Item card config row keyed by entry. Init splits the comma-separated avatar and fashion strings
 * into int arrays. GetAvatarPath and GetItemIcon pick an avatar entry by quality index and read
 * the matching AvatarTemplate, returning an empty string when no template is found.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class ItemCardTemplate : ITemplate<int>
{
    public int entry;
    public string name = string.Empty;
    public string avatar = string.Empty;
    public string fashion = string.Empty;

    [NonSerialized]
    public int[] avatarArray;

    [NonSerialized]
    public int[] fashionArray;

    public int twoHandsUser;
    public string desc;
    public string remark;

    public void Init()
    {
        avatarArray = TypeParser.ParseArray<int>(avatar, ',');
        fashionArray = TypeParser.ParseArray<int>(fashion, ',');
    }

    public int GetKey()
    {
        return entry;
    }

    public string GetAvatarPath(int qualityLV)
    {
        AvatarTemplate temp = AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));
        return temp != null ? temp.avatarPath : string.Empty;
    }

    public string GetItemIcon(int qualityLV)
    {
        AvatarTemplate temp = AvatarTemplateData.GetTemplate(GetAvatarByIndex(qualityLV));
        return temp != null ? temp.iconPath : string.Empty;
    }

    public int GetAvatarByIndex(int index)
    {
        // An empty or unparsed avatar list yields 0, which is then used as the AvatarTemplate key.
        if (avatarArray == null || avatarArray.Length == 0)
        {
            return 0;
        }

        // An index past the end falls back to the first avatar. E.g. avatars {7,8} with index 5
        // give 7.
        return avatarArray.Length <= index ? avatarArray[0] : avatarArray[index];
    }

    public int GetFashionByIndex(int index)
    {
        // Unlike avatars, an out-of-range fashion index yields 0 rather than the first element.
        return fashionArray == null || fashionArray.Length <= index ? 0 : fashionArray[index];
    }
}


public class ItemCardTemplateData : TemplateDict<int, ItemCardTemplate>
{
}
