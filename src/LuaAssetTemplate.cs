/*
 * Maps a Lua asset entry to its asset path. As each row loads, its entry is appended to the static
 * allEntrys list unless already present, so the list holds each entry once, in load order.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class LuaAssetTemplate : ITemplate<int>
{
    public int entry;
    [AssetManager.AssetPathAttr]
    public string path;

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}

public class LuaAssetTemplateData : TemplateDict<int, LuaAssetTemplate>
{
    public static List<int> allEntrys = new List<int>();
    protected override void OnRowFinished(LuaAssetTemplate template)
    {
        if (allEntrys.Contains(template.entry))
        {
            return;
        }

        allEntrys.Add(template.entry);
    }

}
