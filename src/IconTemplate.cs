/*
 * Maps a warrior card entry to an icon path. GetIconPath returns that path, or an empty string
 * when no row has the entry.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class IconTemplate : ITemplate<int>
{
    public int warriorCardEntry;
    public string iconPath;

    public void Init()
    {

    }

    public int GetKey()
    {
        return warriorCardEntry;
    }
}


public class IconTemplateData : TemplateDict<int, IconTemplate>
{
    public static string GetIconPath(int entry)
    {
        IconTemplate it = TemplateDict<int, IconTemplate>.GetTemplate(entry);
        return it != null ? it.iconPath : string.Empty;
    }
}
