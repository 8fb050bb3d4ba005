/*
 * Groups reward rows by rewardEntry so that one entry can yield several rewards, then serves them
 * as a single row, as one entry's list, or merged from many entries. OnFinished fills the static
 * rewardData map from GetAll, and every static getter reads only that map, so until OnFinished has
 * run they find nothing. The multi-entry GetRewards builds on the single-entry one, then sorts by
 * showPrority, filters, merges repeated items and trims to a maximum.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardTemplateData : TemplateDict<int, RewardTemplate>
{
    /// <summary>
    /// Keyed by rewardEntry. Each list keeps its rows in GetAll order.
    /// </summary>
    static Dictionary<int, List<RewardTemplate>> rewardData = new Dictionary<int, List<RewardTemplate>>();
    protected override void OnFinished()
    {
        RewardTemplate[] alltemplate = GetAll();
        for(int i=0;i<alltemplate.Length;i++)
        {
            List<RewardTemplate> group = null;
            if (!rewardData.TryGetValue(alltemplate[i].rewardEntry, out group))
            {
                group = new List<RewardTemplate>();
                rewardData.Add(alltemplate[i].rewardEntry, group);
            }
            group.Add(alltemplate[i]);
        }

    }
    /// <summary>
    /// Returns the first row of the entry's group, so which row is returned depends on GetAll
    /// order. Returns null when the entry is missing or its group is empty.
    /// </summary>
    public static RewardTemplate GetReward(int rewardEntry)
    {
        List<RewardTemplate> groups = GetRewards(rewardEntry);
        if (groups != null && groups.Count > 0)
        {
            return groups[0];
        }
        return null;
    }
    public static List<RewardTemplate> GetRewards(int rewardEntry,bool clone=false)
    {
        List<RewardTemplate> ret = null;
        if (!rewardData.TryGetValue(rewardEntry, out ret))
        {
            // A missing entry only logs a warning, so ret stays null and null is returned.
            Debug.LogWarning("Can't find data with " + rewardEntry + " (at RewardTemplateData )");
        }
        // With clone set, the caller gets new RewardTemplate objects made by the copy constructor,
        // so changing them leaves the objects in the cached list alone.
        if (ret!=null && clone)
        {
            List<RewardTemplate> list = new List<RewardTemplate>();
            for (int i = 0; i < ret.Count; i++)
            {
                RewardTemplate reward = new RewardTemplate(ret[i]);
                list.Add(reward);
            }
            ret = list;
        }
        return ret;
    }
    public static List<RewardTemplate> GetRewards(int[] rewardEntries, bool removePrority = true,bool removeDuplicated=true,int maxCount=8)
    {
        List<RewardTemplate> ret = new List<RewardTemplate>();
        if (rewardEntries != null)
        {
            for (int i = 0; i < rewardEntries.Length; i++)
            {
                // Entries of zero or below are skipped.
                if (rewardEntries[i] > 0)
                {
                    // removeDuplicated is also passed as the clone flag, because the merge below
                    // adds to itemCount in place.
                    var rewards = GetRewards(rewardEntries[i],removeDuplicated);
                    if (rewards!=null)
                    {
                        ret.AddRange(rewards);
                    }
                }
            }
        }
        
        // Sorts by showPrority from high to low, so the trim at the end keeps the highest-priority
        // rewards.
        ret.Sort((s1, s2) =>
        {
            if (s1.showPrority > s2.showPrority)
            {
                return -1;
            }
            else if (s1.showPrority < s2.showPrority)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        });
        if (removePrority)
        {
            // Drops rows whose showPrority is zero or less.
            ret.RemoveAll(s => { return s.showPrority <= 0; });
        }
        if (removeDuplicated)
        {
            // Walks backward so RemoveAt(i) shifts only rows that were already visited. FindIndex
            // finds the first row with the same itemEntry; if that is not i, row i's count is
            // added to it and row i is removed. Example: [A×2, B×1, A×3] becomes [A×5, B×1].
            for (int i=ret.Count-1;i>=0;i--)
            {
                var find= ret.FindIndex(t => { return ret[i].itemEntry == t.itemEntry; });
                if (find!=i)
                {
                    ret[find].itemCount += ret[i].itemCount;
                    ret.RemoveAt(i);
                }
            }
        }
        // A maxCount of -1 turns off the limit; otherwise only the first maxCount rows are kept.
        if (maxCount!=-1 && ret.Count>maxCount)
        {
            ret.RemoveRange(maxCount, ret.Count - maxCount);
        }
        return ret;
    }
}
