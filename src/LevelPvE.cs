/*
 * Holds one PvE stage's reward state and deals it out as loot. The constructor turns Lua reward
 * entries into single-item rewards and splits off exclusive ones. ReserveSceneLoot then sizes each
 * scene's gold and item share from its creature count, and the two Request methods are called once
 * per creature to draw from those shares. OnStart and OnContinue step through scenes by index.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class LevelPvE : LevelBase
{
    public int entry;
    public int invitePlayerId = 0;
    public float invitePlayerFightTime = 0f;
    public float invitePlayerFightLeftTime = 0f;
    public int collectedGold = 0;
    public int collectedItemCount = 0;
    protected int _curLevelIndex = 0;
    public List<RewardTemplate> collectedItems = new List<RewardTemplate>();
    public bool missionComplete = false;

    /// <summary>
    /// Level-wide gold not yet given to a scene; each ReserveSceneLoot takes an even share of what
    /// remains.
    /// </summary>
    protected int goldLeft = 0;
    protected int sceneGoldLeft = 0;
    /// <summary>
    /// Number of creatures still expected to ask for gold; the last one receives _sceneGoldLast.
    /// </summary>
    protected int sceneGoldLootLeft = 0;
    protected int _sceneGoldLast = 0;
    protected int sceneItemCount = 0;
    protected int sceneItemLeft = 0;
    protected int sceneItemLootLeft = 0;
    /// <summary>
    /// One entry per single item, handed out from the front by RequestItemLoot.
    /// </summary>
    protected List<RewardTemplate> itemRewardLeft = new List<RewardTemplate>();
    public List<RewardTemplate> ExclusiveItems = new List<RewardTemplate>();

    public static LevelPvE current
    {
        get { return (LevelLoader.Instance.CurLevel != null) ? LevelLoader.Instance.CurLevel as LevelPvE : null; }
    }
    //LuaTable
    public LuaTable luatable { get; set; }

    public LevelPvE(int entry, int invitePlayerId, int[] rewardEntries)
    {
        this.entry = entry;
        this.invitePlayerId = invitePlayerId;

        List<RewardTemplate> rewardItems = null;
        if (rewardEntries != null)
        {
            rewardItems = GetRewardsForLua(rewardEntries);
        }
        else
        {
            rewardItems = GetRewardsForLua(new int[] { 24000107, 24000106, 24000104, 24000101, 24000100 });
        }

        //group->item  ex: group has 3 ore1
        for (int i = 0; i < rewardItems.Count; ++i)
        {
            for (int j = 0; j < rewardItems[i].itemCount; ++j)
            {
                RewardTemplate rt = new RewardTemplate(rewardItems[i]);
                rt.itemCount = 1;   //force 1 in reward item list
                itemRewardLeft.Add(rt);
            }
        }

        //extract exclusive items
        PartExclusiveItems();

        // The list is reversed after the exclusive split, so items from the last reward entries
        // are handed out first.
        itemRewardLeft.Reverse();
    }

    /// <summary>
    /// Does nothing without an invited player; otherwise it records the start time that the invite
    /// properties below test.
    /// </summary>
    public void StartInvite()
    {
        if (invitePlayerId != 0)
        {
            invitePlayerFightTime = Time.time;
            invitePlayerFightLeftTime = ConstantTemplateData.GetValue("STAGE_INVITE_FIGHT_TIME");
        }
    }

    /// <summary>
    /// This and inviting stay false until StartInvite stores a positive time; after that, the sign
    /// of the remaining time decides which one holds.
    /// </summary>
    public bool inviteExpired { get { return invitePlayerFightTime > 0f && invitePlayerFightLeftTime <= 0f; } }

    public bool inviting { get { return invitePlayerFightTime > 0f && invitePlayerFightLeftTime > 0f; } }

    public int useInvite { get { return invitePlayerFightTime > 0f ? 1 : 0; } }

    public string collectedItemsStr
    {
        get { return GetCollectedItems(); }
    }

    public int curLevelIndex { get { return _curLevelIndex; } }

    public virtual int SceneCount { get { return 1; } }

    public int sceneGoldLast { get { return _sceneGoldLast; } }

    public List<RewardTemplate> leftItemRewards { get { return itemRewardLeft; } }

    public virtual string stageTarget
    {
        get { return luatable["stageTarget"] as string; }
    }

    /// <summary>
    /// Calls the Lua function Template.GetRewards once per entry and copies each 1-based row into a
    /// RewardTemplate, casting Lua's double numbers to int; a missing or empty table adds nothing.
    /// </summary>
    private List<RewardTemplate> GetRewardsForLua(int[] rewardEntries)
    {
        List<RewardTemplate> result = new List<RewardTemplate>();

        for (int i = 0; i < rewardEntries.Length; i++)
        {
            List<RewardTemplate> rewardGroup = new List<RewardTemplate>();
            LuaTable rewardTable = (LuaTable)LuaSystem.Instance().CacheCall("Template.GetRewards", rewardEntries[i])[0];
            if (rewardTable != null)
            {
                for (int j = 1; j <= rewardTable.Count; ++j)
                {
                    LuaTable subTable = rewardTable[j] as LuaTable;
                    RewardTemplate luaItem = new RewardTemplate();
                    luaItem.entry = (int)(double)subTable["entry"];
                    luaItem.rewardEntry = (int)(double)subTable["rewardEntry"];
                    luaItem.itemEntry = (int)(double)subTable["itemEntry"];
                    luaItem.itemCount = (int)(double)subTable["itemCount"];
                    luaItem.showPrority = (int)(double)subTable["showPrority"];
                    rewardGroup.Add(luaItem);
                }
            }
            if (rewardGroup.Count > 0)
            {
                result.AddRange(rewardGroup);
            }
        }

        return result;
    }

    /// <summary>
    /// Moves every item with showPrority 99 into ExclusiveItems; walking backwards keeps each
    /// removal from shifting items not yet checked.
    /// </summary>
    private void PartExclusiveItems()
    {
        ExclusiveItems.Clear();
        for (int i = itemRewardLeft.Count - 1; i >= 0; i--)
        {
            if (itemRewardLeft[i].showPrority == 99)
            {
                ExclusiveItems.Add(itemRewardLeft[i]);
                itemRewardLeft.Remove(itemRewardLeft[i]);
            }
        }
    }

    /// <summary>
    /// Resets the counters only; the reward lists and gold pools keep their state.
    /// </summary>
    protected virtual void ClearData()
    {
        _curLevelIndex = 0;
        collectedGold = 0;
        collectedItemCount = 0;
        invitePlayerFightTime = 0f;
        invitePlayerFightLeftTime = 0f;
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

    protected override void OnEnd() { }

    protected override void OnDestroy(object param) { }

    protected override void OnContinue()
    {
        ++_curLevelIndex;
        LoadLevel(_curLevelIndex);
    }

    protected virtual bool LoadLevel(int index, System.Action onLoaded = null)
    {
        return false;
    }

    /// <summary>
    /// Called once per scene before creatures spawn. Example with SceneCount 3, index 0, goldLeft
    /// 300 and 20 creatures: sceneLeft is 3, sceneGoldLeft 100 and goldLeft 200. A curRandomGold of
    /// 7 then gives _sceneGoldLast = 7*100/20 = 35, leaving 65 to share.
    /// </summary>
    public virtual void ReserveSceneLoot(int creatureCount)
    {
        int sceneLeft = SceneCount - curLevelIndex;

        sceneGoldLeft = Math.Max(0, goldLeft / sceneLeft);
        goldLeft -= sceneGoldLeft;

        sceneGoldLootLeft = creatureCount;

        //new GoldLogic
        FightMgr.curRandomGold = UnityEngine.Random.Range(5, 10);

        if (LevelScript.Instance is LevelGuardScript)
        {
            LevelGuardScript levelGuard = LevelScript.Instance as LevelGuardScript;
            if (levelGuard.isGoldRep)
            {
                FightMgr.curRandomGold = 1;
            }
        }

        // When curRandomGold reaches creatureCount, the whole scene share is kept for the last
        // looter and nothing is left to share.
        if (FightMgr.curRandomGold < creatureCount)
        {
            _sceneGoldLast = FightMgr.curRandomGold * sceneGoldLeft / creatureCount;
        }
        else
        {
            _sceneGoldLast = sceneGoldLeft;
        }

        sceneGoldLeft -= _sceneGoldLast;

        // A scene that is not the last gets 40% of the items still left, divided by SceneCount-1;
        // 10 left across 3 scenes gives (int)(4/2)=2. The last scene gets the rest minus 40%,
        // 10-4=6.
        if (SceneCount == 1)
        {
            sceneItemCount = itemRewardLeft.Count;
        }
        else
        {
            sceneItemCount = (sceneLeft <= 1) ? itemRewardLeft.Count - (int)(itemRewardLeft.Count * 0.4f) : (int)(itemRewardLeft.Count * 0.4f / (SceneCount - 1));
        }

        sceneItemLeft = sceneItemCount;
        sceneItemLootLeft = creatureCount;
    }

    /// <summary>
    /// With 20 looters left and 65 gold, a looter gets 65/20=3. With two left, that looter takes
    /// all of sceneGoldLeft, and the final looter gets _sceneGoldLast.
    /// </summary>
    public virtual int RequestGoldLoot(Creature creature)
    {
        int myLoot = 0;
        if (sceneGoldLootLeft <= 1)
        {
            myLoot = _sceneGoldLast;
        }
        else if (sceneGoldLootLeft > 2)
        {
            myLoot = Math.Max(0, sceneGoldLeft / sceneGoldLootLeft);
        }
        else
        {
            myLoot = sceneGoldLeft;
        }

        sceneGoldLeft -= myLoot;
        --sceneGoldLootLeft;

        return myLoot;
    }

    /// <summary>
    /// A positive lootWeight gives a share and a negative one takes everything left. Zero takes
    /// nothing but can still receive the exclusive items.
    /// </summary>
    public virtual List<RewardTemplate> RequestItemLoot(Creature creature)
    {
        List<RewardTemplate> myLootItems = new List<RewardTemplate>();

        if (creature.lootWeight > 0f)
        {
            bool canLoot = true;

            // While more than one looter remains, a roll below 70 out of 0-99 skips this creature,
            // so each one gets items with a 30% chance.
            if (sceneItemLootLeft > 1)
            {
                int randomValue = UnityEngine.Random.Range(0, 100);

                if (randomValue < 70)
                {
                    canLoot = false;
                }
            }

            if (canLoot)
            {
                // The share is lootWeight times sceneItemCount, truncated, so 0.25 of 6 gives 1. A
                // zero becomes 1 while items remain, and the last looter takes all of
                // sceneItemLeft.
                int myCreaturedItemCount = (sceneItemLootLeft > 1) ? (int)(creature.lootWeight * sceneItemCount) : sceneItemLeft;
                if (myCreaturedItemCount <= 0 && sceneItemLeft > 0)
                {
                    myCreaturedItemCount = 1;
                }

                if (myCreaturedItemCount > 0)
                {
                    if (myCreaturedItemCount >= itemRewardLeft.Count)
                    {
                        myLootItems.AddRange(itemRewardLeft);
                        itemRewardLeft.Clear();
                    }
                    else
                    {
                        myLootItems.AddRange(itemRewardLeft.GetRange(0, myCreaturedItemCount));
                        itemRewardLeft.RemoveRange(0, myCreaturedItemCount);
                    }
                }
            }
        }
        else if (creature.lootWeight < 0f)
        {
            myLootItems.AddRange(itemRewardLeft);
            itemRewardLeft.Clear();
        }

        //如果该怪物时掉落专属道具的怪物 则会将专属道具的掉落权交给该怪物
        if (ExclusiveItems.Count > 0 && creature.ExclusiveDrop)
        {
            myLootItems.AddRange(ExclusiveItems.GetRange(0, ExclusiveItems.Count));
            ExclusiveItems.Clear();
        }

        sceneItemLeft -= myLootItems.Count;
        --sceneItemLootLeft;

        return myLootItems;
    }

    /// <summary>
    /// Sums counts by itemEntry into new RewardTemplate objects and joins them as entry,count pairs
    /// separated by ';'. For example, 5x1, 7x2 and 5x3 become "5,4;7,2": walking backwards, the
    /// later 5 folds into the first index holding 5 and is removed.
    /// </summary>
    public string GetCollectedItems()
    {
        //整合一下
        List<RewardTemplate> merge = new List<RewardTemplate>();
        collectedItems.ForEach(rt =>
        {
            merge.Add(new RewardTemplate(rt));
        });

        for (var i = merge.Count - 1; i >= 0; i--)
        {
            var merged = merge.FindIndex(t => { return merge[i].itemEntry == t.itemEntry; });
            if (merged != i)
            {
                merge[merged].itemCount += merge[i].itemCount;
                merge.RemoveAt(i);
            }
        }
        List<string> strs = new List<string>();
        merge.ForEach(rt =>
        {
            strs.Add(string.Format("{0},{1}", rt.itemEntry, rt.itemCount));
        }
        );
        return String.Join(";", strs.ToArray());
    }
}
