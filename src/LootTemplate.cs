/*
 * Loot table rows keyed by entry, each naming a loot group through lootEntry, a reward entry, a
 * group number and weights. After all rows load, LootTemplateData groups them by lootEntry into
 * lootData and sorts each list by group. GetLoots and GetLootRewards read only that index, so they
 * find nothing before OnFinished runs.
 */
using System;
using System.Collections.Generic;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class LootTemplate : ITemplate<int>
{
    public int entry;
    public int lootEntry;
    public int rewardEntry;
    public int group;
    public int weight;
    public int chooseWeight;

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}


public class LootTemplateData : TemplateDict<int, LootTemplate>
{
    /// <summary>
    /// Maps lootEntry to its rows sorted by group. It is built in OnFinished and is empty until
    /// then.
    /// </summary>
    private static Dictionary<int, List<LootTemplate>> lootData = new Dictionary<int, List<LootTemplate>>();

    protected override void OnFinished()
    {
        LootTemplate[] templates = LootTemplateData.GetAll();
        foreach (LootTemplate item in templates)
        {
            List<LootTemplate> lootList = null;
            if (!lootData.TryGetValue(item.lootEntry, out lootList))
            {
                lootList = new List<LootTemplate>();
                lootData.Add(item.lootEntry, lootList);
            }

            lootList.Add(item);
        }

        foreach (List<LootTemplate> lootList in lootData.Values)
        {
            // List.Sort is not stable, so rows with an equal group may end up in any order.
            lootList.Sort((LootTemplate s1, LootTemplate s2) =>
            {
                return s1.group.CompareTo(s2.group);
            });
        }
    }

    /// <summary>
    /// Collects the reward entry of every row under each positive loot entry, in group order, and
    /// keeps duplicates. A null array or non-positive entries add nothing. An unknown entry also
    /// adds nothing, but GetLoots logs a warning for it.
    /// </summary>
    public static List<int> GetLootRewards(int[] lootEntries)
    {
        List<int> rewards = new List<int>();

        if (lootEntries != null)
        {
            for (int i = 0; i < lootEntries.Length; ++i)
            {
                if (lootEntries[i] > 0)
                {
                    List<LootTemplate> lootList = GetLoots(lootEntries[i]);
                    if (lootList != null)
                    {
                        foreach (LootTemplate item in lootList)
                        {
                            rewards.Add(item.rewardEntry);
                        }
                    }
                }
            }
        }    
        return rewards;
    }

    public static List<LootTemplate> GetLoots(int lootEntry)
    {
        List<LootTemplate> dataList = null;
        // Returns null and logs a warning when the loot entry is unknown, so callers must check
        // for null.
        if (!lootData.TryGetValue(lootEntry, out dataList))
        {
            UnityEngine.Debug.LogWarning("Can't find data with " + lootEntry + " (at LootTemplateData )");
        }

        return dataList;
    }
}
