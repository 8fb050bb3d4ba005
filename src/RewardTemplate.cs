/*
 * Reward row keyed by entry, naming a reward group, an item, the item count and a display
 * priority.
 */
using System;

[Serializable]
[GameDataSet.ConfigStructAttr]
public class RewardTemplate : ITemplate<int>
{
    public int entry;
    public int rewardEntry;
    public int itemEntry;
    public int itemCount;
    public int showPrority;

    public RewardTemplate()
    {
    }

    /// <summary>
    /// Copies all five int fields, so later edits to the copy leave rhs unchanged.
    /// </summary>
    public RewardTemplate(RewardTemplate rhs)
    {
        entry = rhs.entry;
        rewardEntry = rhs.rewardEntry;
        itemEntry = rhs.itemEntry;
        itemCount = rhs.itemCount;
        showPrority = rhs.showPrority;
    }

    public void Init()
    {

    }

    public int GetKey()
    {
        return entry;
    }
}
