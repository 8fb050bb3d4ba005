/*
 * Holds one scenario row, an asset path and a name, looked up by entry; Init does nothing.
 */
using System;
using AssetManager;
using GameDataSet;

[Serializable]
[ConfigStructAttr]
public class ScenarioTemplate : ITemplate<int>
{
    public int entry;
    [AssetPathAttr]
    public string scenarioAsset;
    public string name;

    public void Init()
    {
    }

    public int GetKey()
    {
        return entry;
    }


}
