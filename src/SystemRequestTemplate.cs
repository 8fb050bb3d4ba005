/*
 * Holds one row that ties a system id to the level that unlocks it, with an icon, a name and text.
 * level is the key.
 */
using UnityEngine;
using AssetManager;
using GameDataSet;

[System.Serializable]
[ConfigStructAttr]
public class SystemRequestTemplate : ITemplate<int>
{
    public int level;
    public int system;
    [AssetPathAttr]
    public string icon;
    public string name;
    public string desc;

    public void Init()
    {
    }
    public int GetKey()
    {
        return level;
    }
}
