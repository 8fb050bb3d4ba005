/*
 * Holds a timed scene row whose time strings stay unparsed. Init parses Award into rewardMap and
 * drops entries whose value is zero or below.
 */
using System;
using AssetManager;
using GameDataSet;
using System.Collections.Generic;

[Serializable]
[ConfigStructAttr]
public class SystemSceneTimeTemplate:ITemplate<int>
{
    public int entry;
    public string timeInDay;
    public string weekDays;
    public string dayInYear;
    public string dec;
    public string Award;
    public string name;

    [NonSerialized]
    public Dictionary<int, int> rewardMap;

    public void Init()
    {
        rewardMap = TypeParser.ParseDictionary<int, int>(Award,';',',');
        // Collects the keys first and removes them in a second loop, because removing from a
        // Dictionary while enumerating it throws. Example: {1:5, 2:0, 3:-1} ends as {1:5}.
        List<int> removeList = new List<int>();
        foreach (int key in rewardMap.Keys)
        {
            if (rewardMap[key] <= 0)
            {
                removeList.Add(key);
            }
        }
        foreach (var key in removeList)
        {
            rewardMap.Remove(key);
        }

    }

    public int GetKey()
    {
        return entry;
    }
}
