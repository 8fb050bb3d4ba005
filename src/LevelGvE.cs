/*
 * Tracks the loot and invite state of a GvE run. The constructor expands reward templates into
 * entries of count one, splits off exclusive items and reverses the pool. ReserveSceneLoot divides
 * the remaining gold and items among a scene's creatures. RequestGoldLoot and RequestItemLoot then
 * hand out shares one creature at a time, taking items from the front of itemRewardLeft.
 * Subclasses supply LoadLevel, SceneCount and mission timing, and OnContinue bumps the level index
 * before loading the next level.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;





public class LevelGvE : LevelBase
{
    public int entry;           // 地图入口
    public int invitePlayerId;  // 跨服求援玩家ID
    public float invitePlayerFightTime;   // 跨服求援玩家战斗时间

    public float invitePlayerFightLeftTime;   // 跨服求援玩家战斗剩余时间

    public int collectedGold;
    public int collectedItemCount;

    public List<RewardTemplate> collectedItems = new List<RewardTemplate>();

    protected int _curLevelIndex;

    public static LevelGvE current
    {
        get { return LevelLoader.Instance.CurLevel != null ? LevelLoader.Instance.CurLevel as LevelGvE : null; }
    }

    public int currentStage { get; set; }

    public bool missionComplete;

    protected int goldLeft;
    protected int sceneGoldLeft;
    protected int sceneGoldLootLeft;
    protected int sceneItemCount;
    protected int sceneItemLeft;
    protected int sceneItemLootLeft;

    protected List<RewardTemplate> itemRewardLeft = new List<RewardTemplate>();

    public LevelGvE(int entry, int invitePlayerId, int[] rewardEntries)
    {
        levelType = LevelTypes.GVE;
        this.entry = entry;
        this.invitePlayerId = invitePlayerId;

        List<RewardTemplate> item_rewards = null;
        // Without explicit entries, a fixed built-in reward list is used.
        if (rewardEntries != null)
        {
            item_rewards = RewardTemplateData.GetRewards(rewardEntries);
        }
        else
        {
            item_rewards = RewardTemplateData.GetRewards(new int[] {
                24000107,
                24000106,
                24000104,
                24000101,
                24000100
            });
        }

        // Each reward with itemCount n becomes n entries of count 1, so loot can be dealt out one
        // item at a time; an entry with itemCount 3 adds three entries.
        for (int i = 0; i < item_rewards.Count; ++i)
        {
            for (int j = 0; j < item_rewards[i].itemCount; ++j)
            {
                RewardTemplate reward = new RewardTemplate(item_rewards[i]);
                reward.itemCount = 1;
                itemRewardLeft.Add(reward);
            }
        }

        PartExclusiveItems();

        // Reversal happens after the exclusive split, and RequestItemLoot takes items from the
        // front of the reversed list.
        itemRewardLeft.Reverse();
    }

    public List<WarriorCard> GetTeam(PlayerBase player)
    {
        return player.fullTeam;
    }

    public virtual int SceneCount
    {
        get { return 1; }
    }

    public void StartInvite()//GVE玩家使用求援
    {
        if (invitePlayerId != 0) 
        {
            invitePlayerFightTime = Time.time;
            invitePlayerFightLeftTime = ConstantTemplateData.GetValue("STAGE_INVITE_FIGHT_TIME");
        }
    }

    public bool inviteExpired
    {
        get
        {
            // Both invite states need a start time above zero; they differ only in whether the
            // remaining time is still positive.
            return invitePlayerFightTime > 0 && invitePlayerFightLeftTime <= 0;
        }
    }

    public bool inviting
    {
        get
        {
            return invitePlayerFightTime > 0 && invitePlayerFightLeftTime > 0;
        }
    }

    public int useInvite
    {
        get
        {
            // Reported as 1 once an invite has started, otherwise 0.
            return invitePlayerFightTime > 0 ? 1 : 0;
        }
    }

    public virtual int missionLeftTime
    {
        get
        {
            return -1;
        }
    }

    public virtual float fmissionLeftTime
    {
        get
        {
            return -1;
        }
    }

    public string collectedItemsStr
    {
        get
        {
            return GetCollectedItems();
        }
    }

    public int curLevelIndex
    {
        get { return _curLevelIndex; }
    }

    public List<RewardTemplate> leftItemRewards
    {
        get
        {
            return itemRewardLeft;
        }
    }

    public List<RewardTemplate> ExclusiveItems = new List<RewardTemplate>();

    private void PartExclusiveItems()
    {
        ExclusiveItems.Clear();

        // Walks backwards so that removing the current entry does not skip the entry after it.
        for (int i = itemRewardLeft.Count - 1; i >= 0; i--)
        {
            if (itemRewardLeft[i].showPrority == 99)
            {
                ExclusiveItems.Add(itemRewardLeft[i]);
                itemRewardLeft.Remove(itemRewardLeft[i]);
            }
        }
    }

    protected virtual void ClearData()
    {
        _curLevelIndex = 0;
        collectedGold = 0;
        collectedItemCount = 0;

        invitePlayerFightTime = 0;
        invitePlayerFightLeftTime = 0;

        missionComplete = false;
    }

    public virtual int CalcStarLv()
    {
        return 0;
    }

    protected override void OnStart()
    {
        ClearData();

        LoadLevel(_curLevelIndex);
    }

    protected override void OnEnd()
    {
    }

    protected override void OnDestroy(object param)
    {
    }

    protected override void OnContinue()
    {
        _curLevelIndex++;
        LoadLevel(_curLevelIndex);
    }

    protected virtual bool LoadLevel(int index, System.Action onLoaded = null)
    {
        return false;
    }

    public virtual void ReserveSceneLoot(int creatureCount)
    {
        // left counts the scenes not yet played, including this one. Gold is split evenly; for
        // example, 900 gold with 3 scenes at index 0 reserves 300 for this scene.
        int left = SceneCount - curLevelIndex;

        sceneGoldLeft = Mathf.Max(0, goldLeft / left);
        goldLeft -= sceneGoldLeft;

        sceneGoldLootLeft = creatureCount;
        if (SceneCount == 1)
        {
            sceneItemCount = itemRewardLeft.Count;
        }
        else
        {
            // With several scenes, each scene before the last gets 40% of the pool divided by
            // SceneCount - 1, and the last scene takes what that 40% cut leaves. For example, 20
            // items and 3 scenes give (int)(8 / 2) = 4 per early scene, while a last scene with 12
            // items left takes 12 - 4 = 8.
            sceneItemCount = left <= 1 ? itemRewardLeft.Count - (int)(itemRewardLeft.Count * 0.4f) : (int)(itemRewardLeft.Count * 0.4f / (SceneCount - 1));
        }

        sceneItemLeft = sceneItemCount;
        sceneItemLootLeft = creatureCount;
    }

    public virtual int RequestGoldLoot(Creature creature)
    {
        // Gold is split evenly over the creatures still owed loot, and the last creature takes the
        // remainder. For example, 100 gold over 3 creatures gives 33, then 67 / 2 = 33, then the
        // final 34.
        int creatureGold = sceneGoldLootLeft > 1 ? Mathf.Max(0, sceneGoldLeft / sceneGoldLootLeft) : sceneGoldLeft;
        sceneGoldLeft -= creatureGold;
        sceneGoldLootLeft--;

        return creatureGold;
    }

    public virtual List<RewardTemplate> RequestItemLoot(Creature creature)
    {
        List<RewardTemplate> ret = new List<RewardTemplate>();

        // A positive weight earns a chance-based share, a negative weight takes the whole
        // remaining pool, and a zero weight gets nothing here apart from exclusives.
        if (creature.lootWeight > 0)
        {
            bool isHaveItem = true;
            // While more than one creature is still owed loot, 70 of the 100 possible rolls give
            // nothing; the last creature skips the roll.
            if (sceneItemLootLeft > 1)
            {
                int rangeOut = UnityEngine.Random.Range(0, 100);
                if (rangeOut < 70) //   0-69
                {
                    isHaveItem = false;
                }
            }

            if (isHaveItem)
            {
                // The share is lootWeight times sceneItemCount, truncated, and the last creature
                // takes whatever is left for the scene. For example, a weight of 0.25 with 8 scene
                // items gives 2.
                int creatureItem = sceneItemLootLeft > 1 ? (int)(creature.lootWeight * sceneItemCount) : sceneItemLeft;


                // A share that truncates to zero is raised to one while scene items remain.
                if (creatureItem <= 0 && sceneItemLeft > 0)
                {
                    creatureItem = 1;
                }

                if (creatureItem > 0)
                {
                    if (creatureItem >= itemRewardLeft.Count)
                    {
                        ret.AddRange(itemRewardLeft);
                        itemRewardLeft.Clear();
                    }
                    else
                    {
                        ret.AddRange(itemRewardLeft.GetRange(0, creatureItem));
                        itemRewardLeft.RemoveRange(0, creatureItem);
                    }
                }
            }
        }
        else if (creature.lootWeight < 0)
        {
            ret.AddRange(itemRewardLeft);
            itemRewardLeft.Clear();
        }
        
        // All exclusive items go to the first creature that has ExclusiveDrop set.
        if (ExclusiveItems.Count > 0 && creature.ExclusiveDrop)
        {
            ret.AddRange(ExclusiveItems.GetRange(0, ExclusiveItems.Count));
            ExclusiveItems.Clear();
        }

        // Exclusive items also count against sceneItemLeft.
        sceneItemLeft -= ret.Count;
        sceneItemLootLeft--;

        return ret;
    }

    public string GetCollectedItems()
    {
        List<RewardTemplate> merge = new List<RewardTemplate>();

        collectedItems.ForEach(rt =>
        {
            merge.Add(new RewardTemplate(rt));
        });



        // This backward pass merges duplicates. FindIndex returns the earliest entry with the same
        // itemEntry, so a later duplicate adds its count there and is removed. For example, (5,1),
        // (7,2), (5,3) become "5,4;7,2".
        for (int i = merge.Count - 1; i >= 0; i--)
        {
            int index = merge.FindIndex(t =>
            {
                return merge[i].itemEntry == t.itemEntry;
            });

            if (index != i)
            {
                merge[index].itemCount += merge[i].itemCount;
                merge.RemoveAt(i);
            }
        }

        List<string> strs = new List<string>();

        merge.ForEach(rt =>
        {
            strs.Add(string.Format("{0},{1}", rt.itemEntry, rt.itemCount));
        });

        return string.Join(";", strs.ToArray());
    }
}
