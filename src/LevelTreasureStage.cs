/*
 * This is the level for a treasure stage whose settings are read from a Lua template table: title,
 * time limit, stage type, reward gold, scene list and star conditions. Create reads the template,
 * builds the level only for stage type 3 and attaches the table, so every template-backed property
 * assumes luatemplate is set. While the stage runs, OnTimer summarizes it once elapsed time
 * reaches the limit. On end or summary, the elapsed time, killed gold and star level go to a Lua
 * callback. Boss spawners share scene gold through GetSceneGold and StealSceneGold and add their
 * payouts to KilledGold.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using msg;
using UnityEngine;

public class LevelTreasureStage : LevelPvE
{
    public int bosshpnum {
        // Lua numbers arrive as double, so each numeric template field is unboxed to double before
        // it is truncated to int.
        get { return (int)((double)luatemplate["bosshpnum"]); }
    }

    /// <summary>
    /// This is null when the loaded level is not a treasure stage.
    /// </summary>
    public static LevelTreasureStage current
    {
        get { return LevelLoader.Instance.CurLevel as LevelTreasureStage; }
    }

    public TreasureStageTemplate template;
    public LuaTable luatemplate; //for lua access only

    public override int SceneCount
    {
        get
        {
            return ((LuaTable)luatemplate["sceneEntryList"]).Count;
        }
    }

    public string title
    {
        get { return luatemplate["title"] as string; }
    }

    /// <summary>
    /// The value -2 means not yet read. Any template value of -1 or above is cached, including -1,
    /// which means no limit.
    /// </summary>
    private int _timeLimit = -2;
    public int timeLimit
    {
        get
        {
            if (_timeLimit < -1)
            {
                _timeLimit = (int)((double)luatemplate["timeLimit"]);
            }
            return _timeLimit;
        }
    }

    /// <summary>
    /// Uses the same lazy caching scheme as timeLimit.
    /// </summary>
    private int _stageType = -2;
    public int stageType
    {
        get
        {
            if (_stageType < -1) {
                _stageType = (int)((double)luatemplate["stageType"]);
            }
            return _stageType;
        }
    }

    public override int missionLeftTime
    {
        get
        {
            // Returns -1 when there is no limit. Otherwise it returns the remaining seconds
            // floored at 0, so a limit of 120 with 130 elapsed gives 0.
            if (timeLimit >= 0)
            {
                return System.Math.Max(0, timeLimit - ElapsedTime);
            }
            return -1;
        }
    }

    public override string stageTarget
    {
        get
        {
            return luatemplate["stageTarget"] as string;
        }
    }

    public int rewardGold
    {
        get { return (int)((double)luatemplate["rewardGold"]); }
    }

    /// <summary>
    /// These are the team cards resolved from the ids given to the constructor. Ids the player does
    /// not own are skipped.
    /// </summary>
    private List<WarriorCard> warriors = new List<WarriorCard>();
    private int _KilledGold = 0;
    public int KilledGold
    {
        get { return _KilledGold; }
        set { _KilledGold = value; }
    }

    public LevelTreasureStage(int stageEntry, int[] team, int inviteId, int[] rewardEntries, TreasureStageTemplate stageTemplate)
        : base(stageEntry, inviteId, rewardEntries)
    {
        levelType = LevelTypes.TreasureStage;
        template = stageTemplate;
        InitFollowerCond(team);
    }

    protected override void ClearData()
    {
        base.ClearData();
        // Resets goldLeft to the template reward each time level data is cleared.
        goldLeft = (int)(double)luatemplate["rewardGold"];
    }

    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        // OnEnd passes 1 as the last argument where OnSummarize passes 0; the other arguments
        // match.
        LuaSystem.Instance().CacheCall("OnTreasureWin", new object[]{ElapsedTime, KilledGold, CalcStarLv(), 1});
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        LevelBase.LeaveTypes t = (param == null) ? LevelBase.LeaveTypes.Leave : (LevelBase.LeaveTypes)param;
        // Every leave type returns to the city scene, with an empty callback.
        Scene.LoadScene(Scene.CITY_ID, () =>
        {
        });
    }

    protected override void OnSummarize(object param)
    {
        LuaSystem.Instance().CacheCall("OnTreasureWin", new object[]{ElapsedTime, KilledGold, CalcStarLv(), 0});

        KofJoystickEvent.SetVisible(false);
    }

    public override int CalcStarLv()
    {
        // Each scoreTimeList entry is a comma-separated string. Its first number selects a star
        // condition, and its second, where used, is the threshold. Each satisfied entry adds one
        // star, and unknown conditions add none.
        LuaTable scoreTimeListTable = (LuaTable)luatemplate["scoreTimeList"];
        if (scoreTimeListTable == null)
        {
            Debug.LogWarning("luatemplate luascoreTimeList not found ");
            return 0;
        }
        int starLv = 0;
        // Lua tables are 1-based, so the loop runs from 1 to Count inclusive.
        for (int i = 1; i <= scoreTimeListTable.Count; i++)
        {
            int[] scorefield = TypeParser.ParseArray<int>(scoreTimeListTable[i] as string, ',');
            if (scorefield.Length <= 0)
                continue;

            if (scorefield[0] == (int)STAR_CONDITION.PASS)
            {
                starLv++;
            }
            else if (scorefield[0] == (int)STAR_CONDITION.PASS_INTIME)
            {
                // The comparison is strictly less than: with a threshold of 60, finishing at 60
                // seconds earns no star.
                if (ElapsedTime < scorefield[1]) {
                    starLv++;
                }
            }
            else if (scorefield[0] == (int)STAR_CONDITION.MAIN_HP)
            {
                Warrior w = FightMgr.Instance.activeWarrior;
                // The threshold is a percentage of the active warrior's max HP. A value of 30 with
                // maxHp 2000 needs at least 600 HP.
                float hplimit = scorefield[1] * w.maxHp/100f;
                if (w.hp >= hplimit) {
                    starLv++;
                }
            }
            else if (scorefield[0] == (int)STAR_CONDITION.NO_DEATH)
            {
                if (ControllerPvE.Instance.IsAllHeroAlive())
                {
                    starLv++;
                }
            }
        }
        return starLv;
    }

    public override void OnTimer(float diff)
    {
        base.OnTimer(diff);
        // Requiring timeLimit > 0 means a limit of 0 or -1 never ends the stage by time. A
        // completed mission is not summarized again.
        if (IsStart && !missionComplete && timeLimit > 0)
        {
            if (ElapsedTime >= timeLimit)
                LevelLoader.Instance.SummarizeLevel(null);
        }
    }

    protected override bool LoadLevel(int index, Action onLoaded = null)
    {
        // Callers pass a 0-based index. The Lua list is 1-based, so entry index+1 is loaded, and
        // each entry holds a scene id as a string.
        LuaTable sceneEntryListTable = (LuaTable)luatemplate["sceneEntryList"];
        if (sceneEntryListTable == null)
        {
            Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);
            return false;
        }
        if (index < 0 || index >= sceneEntryListTable.Count)
        {
            Debug.LogWarning("Stage level index out of range " + index);
            return false;
        }

        Scene.LoadScene(int.Parse(sceneEntryListTable[index + 1] as string), onLoaded);

        return true;
    }

    public override WarriorCard[] GetFirstTeamCard()
    {
        return Player.mainPlayer.GetFirstTeamCard();
    }

    public override WarriorCard[] GetFightTeamCard()
    {
        // The array length follows the player's team count, and slots beyond the resolved warriors
        // stay null. For example, 3 teams and 2 warriors give [w0, w1, null].
        WarriorCard[] cards = new WarriorCard[Player.mainPlayer.teams.Count];
        for (int i = 0; i < cards.Length; ++i)
        {
            cards[i] = (i < warriors.Count) ? warriors[i] : null;
        }

        return cards;
    }

    protected override float GetLevelMultiplier(WarriorCard card)
    {
        return GetFollowerCondEffect(card);
    }

    private int[] followers;
    private void InitFollowerCond(int[] team)
    {
        followers = team;

        foreach (int wc in followers)
        {
            WarriorCard newWC = Player.mainPlayer.GetWarriorCard(wc);
            if (newWC != null)
            {
                warriors.Add(newWC);
            }
        }
    }
    private bool followerCondFulfilled = false;
    /// <summary>
    /// Returns 1 for every card, so the level multiplier stays neutral.
    /// </summary>
    private float GetFollowerCondEffect(WarriorCard card)
    {
        float multiplier = 1.0f;
        return multiplier;
    }

    public static LevelTreasureStage Create(int entry, int[] team, int invitePlayerId, int[] rewardEntries)
    {
        LuaTable luatemplate = (LuaTable)TemplateLuaData.GetStageTemplateData(entry);
        if (luatemplate == null)
        {
            Debug.LogWarning("Lua Invalid stage for " + entry);
            return null;
        }
        int stageType = (int)(double)luatemplate["stageType"];
        LevelTreasureStage ret = null;
        // Type 3 builds the stage. Type 4 leaves ret null, so Create returns null without a
        // warning. Any other type logs a warning and returns null.
        switch (stageType)
        {
            case 4:
                break;
            case 3:
                ret = new LevelTreasureStage(entry, team, invitePlayerId, rewardEntries, null);
                break;
            default:
                Debug.LogWarning("Invalid treasure stage for " + entry);
                return null;
        }
        if (ret != null)
        {
            // The table is attached after construction, so the constructor and anything it calls
            // cannot read template-backed properties.
            ret.luatemplate = luatemplate;
            return ret;
        }
        return null;
    }

    public int GetSceneGold()
    {
        return sceneGoldLeft;
    }

    /// <summary>
    /// Substract scene gold left
    /// </summary>
    /// <param name="amount">amount to steal from scene event loot</param>
    /// <returns>amount actually steal (due to not enough gold left to steal)</returns>
    public int StealSceneGold(int amount)
    {
        // The result is clamped between 0 and what is left. Asking for 700 with 500 left removes
        // and returns 500, and a negative request removes nothing.
        amount = UnityEngine.Mathf.Clamp(amount, 0, sceneGoldLeft);
        
        sceneGoldLeft -= amount;

        return amount;
    }
}
