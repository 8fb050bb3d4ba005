/*
 * Holds the settings for one stage type, keyed by stageType: text, icon, stamina cost, reward,
 * challenge count and challenge cooldown.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class StageTypeTemplate:ITemplate<int>
{
    public int stageType;
    public string title;
    public string description;
    [AssetPathAttr]
    public string iconPath;
    public int needStamina;
    public int rewardPExp;
    public int challengeCount;
    public int challengeCD;

    public void Init()
    {
    }

    public int GetKey()
    {
        return this.stageType;
    }
}
