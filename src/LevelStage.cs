/*
 * Runs one PvE stage whose settings come from a Lua template table. Create looks up the template
 * by entry, and ClearData resets the gold and the trivial flag. OnStart prepares boss-timing star
 * data, OnTimer enforces the time limit, and OnEnd starts FinishStage, which waits for action
 * playback and pause before reporting the win to Lua. CalcStarLv evaluates each star condition in
 * scoreTimeList and records a per-condition result that GetStarResultString serializes. Boss spawn
 * and death callbacks record the timing that the boss-time condition reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
public class LevelStage : LevelPvE
{
    public StageTemplate template;
    public LuaInterface.LuaTable luatemplate;
    private bool _IsTrivial;
    private int scoreTimeIndex;
    /// <summary>
    /// -2 marks a value not yet read. The cached getters reload only while the field is below -1,
    /// so a template value of -1 (no limit) is kept once read.
    /// </summary>
    private int _timeLimit = -2;
    private int _stageType = -2;
    private int _recommendatktype = -2;
    private ArrayList starResult = new ArrayList();

    public LevelStage(int stageEntry, int inviteId, int[] rewardEntries, StageTemplate stageTemplate)
        : base(stageEntry, inviteId, rewardEntries)
    {
        levelType = LevelTypes.Stage;
        template = stageTemplate;
    }

    public static LevelStage current
    {
        // The as-cast gives null when the current level is some other level type.
        get { return LevelLoader.Instance.CurLevel != null ? LevelLoader.Instance.CurLevel as LevelStage : null; }
    }

    public override int SceneCount
    {
        // The scene count is the length of the template's sceneEntryList.
        get { return ((LuaInterface.LuaTable)luatemplate["sceneEntryList"]).Count; }
    }

    public bool IsTrivial
    {
        get { return _IsTrivial; }
    }

    public string title
    {
        get { return luatemplate["title"] as string; }
    }


    public int bosshpnum
    {
        // Lua numbers arrive as double, hence the double cast before the int cast.
        get { return (int)(double)luatemplate["bosshpnum"]; }
    }

    public int timeLimit
    {
        get
        {
            if (_timeLimit < -1)
            {
                _timeLimit = (int)(double)luatemplate["timeLimit"];
            }

            return _timeLimit;
        }
    }

    public int stageType
    {
        get
        {
            if (_stageType < -1)
            {
                _stageType = (int)(double)luatemplate["stageType"];
            }

            return _stageType;
        }
    }

    public int recommendatktype
    {
        get
        {
            if (_recommendatktype < -1)
            {
                _recommendatktype = (int)(double)luatemplate["recommendatktype"];
            }

            return _recommendatktype;
        }
    }

    public override int missionLeftTime
    {
        // A negative limit reports -1. Otherwise the remaining seconds are clamped at 0; for
        // example, limit 120 and ElapsedTime 130 gives 0.
        get { return timeLimit < 0 ? -1 : Math.Max(0, timeLimit - ElapsedTime); }
    }

    public override float fmissionLeftTime
    {
        get { return timeLimit < 0 ? -1f : Math.Max(0f, timeLimit - ElapsedTimeF); }
    }

    public float? bossStartTime { get; protected set; }
    float? bossEndTime;
    float? bossPassTime;
    int? bossStarEntry;
    protected override void ClearData()
    {
        base.ClearData();
        // Reads the template, so luatemplate must already be set, as Create does.
        goldLeft = (int)(double)luatemplate["rewardGold"];
        _IsTrivial = ((int)(double)luatemplate["isTrivial"]) == 1;
        scoreTimeIndex = 0;
    }

    protected override void OnStart()
    {
        base.OnStart();
        luatable = luatemplate;
        // Must run after luatemplate is available. It resets the boss timing for this run.
        CheckStarBossEntry();
        Debug.Log("Start stage: " + entry);
    }

    protected override void OnEnd()
    {
        base.OnEnd();


        // The finishing sequence is hosted as a coroutine on the scene's LevelScript instance.
        LevelScript.Instance.StartCoroutine(FinishStage());
    }

    IEnumerator FinishStage()
    {
        float tBegin = Time.time;
        // Reporting waits until action playback has ended.
        while (GameMode.isActionPlay)
        {
            yield return null;
        }
        if (LevelStage.current != null)
        {
            LuaSystem.Instance().CacheCall("OnFinishStage", new object[] { LevelStage.current.entry });
        }
        // Single-hero mode checks only the active warrior; switchable mode checks every hero. The
        // value is taken once, before the pause wait.
        bool isAllDie = ControllerPvE.Instance != null &&
            (!GameMode.IsPveCanSwitchHero ? FightMgr.Instance.activeWarrior.isDead : ControllerPvE.Instance.isAllHeroDie());

        // Waits out a pause unless the heroes were already all dead.
        while (FightMgr.pause && !isAllDie)
        {
            yield return null;
        }

        FightMgr.pause = true;
        FightMgr.StopAllUnits();
        int killNum = 0;
        // Guard stages flagged isGoldRep report OnTreasureWin with collected gold and kill count,
        // then exit without sending OnBattleWin.
        if(LevelScript.Instance is LevelGuardScript)
        {
            LevelGuardScript levelScript = LevelScript.Instance as LevelGuardScript;
            if (levelScript.isGoldRep)
            {
                killNum = levelScript.GetCreatureDeadCount();
                LuaSystem.Instance().CacheCall("OnTreasureWin", new object[] { ElapsedTime, collectedGold, CalcStarLv(), GetStarResultString(), 1, CollectionsTrap.collectNum });
                KofJoystickEvent.SetVisible(false);
                yield break;
            }
        }
        // On this path killNum is still 0, since only the gold branch assigns it.
        LuaSystem.Instance().CacheCall("OnBattleWin", new object[] { ElapsedTime, CalcStarLv(), GetStarResultString(), killNum, CollectionsTrap.collectNum });
        KofJoystickEvent.SetVisible(false);
    }

    /// <summary>
    /// Used when the guard script sets isTimeOutWin. It reports a win immediately, with a kill
    /// count of 0.
    /// </summary>
    public void OnTimeOutWin()
    {
        FightMgr.pause = true;
        FightMgr.StopAllUnits();

        LuaSystem.Instance().CacheCall("OnBattleWin", new object[] { ElapsedTime, CalcStarLv(), GetStarResultString(), 0, CollectionsTrap.collectNum });
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        // A null parameter counts as Leave. Both cases do nothing, and every exit loads the city
        // scene.
        var type = param == null ? LeaveTypes.Leave : (LeaveTypes)param;

        switch (type)
        {
            case LeaveTypes.Leave:
                break;
            case LeaveTypes.Retry:
                break;
        }

        Scene.LoadScene(Scene.CITY_ID, () => { });
    }

    public override void OnTimer(float diff)
    {
        base.OnTimer(diff);

        if (IsStart && !missionComplete)
        {
            // Only a positive limit is enforced. Setting missionComplete before the win keeps this
            // branch from firing again on the next tick.
            if (timeLimit > 0 && ElapsedTime >= timeLimit)
            {
                if (LevelScript.Instance is LevelGuardScript && (LevelScript.Instance as LevelGuardScript).isTimeOutWin)
                {
                    this.missionComplete = true;
                    this.OnTimeOutWin();
                }
                else
                    ControllerPvE.Instance.OnTimeOut();
            }
        }
    }

    /// <summary>
    /// 获取通关监测结果
    /// </summary>
    public string GetStarResultString()
    {
        // Each result is followed by a comma, so [1,0,1] gives "1,0,1," and an empty list gives an
        // empty string.
        string str = string.Empty;

        foreach (int i in starResult)
        {
            str += i.ToString() + ',';
        }
        
        return str; 
    }

    public override int CalcStarLv()
    {
        // scoreTimeList is a 1-based Lua list. Each entry is a comma-separated string: the first
        // code is the condition type and the later codes are its parameters.
        LuaInterface.LuaTable scoreTimeList = (LuaInterface.LuaTable)luatemplate["scoreTimeList"];
        if (scoreTimeList == null)
        {
            Debug.LogWarning("luatemplate luascoreTimeList not found ");
            return 0;
        }

        int starLv = 0;
        // Rebuilt on every call, so GetStarResultString reflects the latest evaluation.
        starResult.Clear();
        for (int i = 1; i <= scoreTimeList.Count; i++)
        {
            // Snapshot used to tell whether this entry earned a star.
            int bakStarLv = starLv;
            
            int[] codes = TypeParser.ParseArray<int>(scoreTimeList[i] as string, ',');
            // An empty entry is recorded as failed.
            if (codes.Length <= 0)
            {
                starResult.Add(0);
                continue;
            }

            // A condition code that matches none of the branches earns no star and is recorded as
            // 0.
            if (codes[0] == (int)STAR_CONDITION.PASS)                //1: 无死亡
            {
                starLv++;
            }
            else if (codes[0] == (int)STAR_CONDITION.PASS_INTIME)           //2: 战斗时间 
            {
                // For example, entry "2,90" passes when the stage took under 90 seconds.
                if (ElapsedTime < codes[1])
                {
                    starLv++;
                }
            }
            else if (codes[0] == (int)STAR_CONDITION.MAIN_HP)         //3:  玩家总血量
            {
                Warrior activeWarrior = FightMgr.Instance.activeWarrior;
                // codes[1] is a percentage. With "3,50" and maxHp 2000, hp must be at least 1000.
                float hp = codes[1] * activeWarrior.maxHp / 100f;
                if (activeWarrior.hp >= hp)
                {
                    starLv++;
                }
            }
            else if (codes[0] == (int)STAR_CONDITION.NO_DEATH)         //4： 复活次数
            {
                if (FightMgr.revivetimes <= 0 && ControllerPvE.Instance.IsAllHeroAlive())
                {
                    starLv++;
                }
            }
            else if (codes[0] == (int)STAR_CONDITION.TOWER_HP)         //5: 主塔被攻击 (塔剩余血量比例)
            {
                // Only guard levels have a tower to check; elsewhere this condition earns no star.
                if (LevelSelector.CurLevelSript is LevelGuardScript)
                {
                    LevelGuardScript script = LevelSelector.CurLevelSript as LevelGuardScript;
                    // Compares against the first self tower with a strict greater-than.
                    float hp = codes[1] * script.vecSelfTower[0].maxHp / 100f;
                    if (script.vecSelfTower[0].hp > hp)
                    {
                        starLv++;
                    }
                }
            }
            else if (codes[0] == (int)STAR_CONDITION.BOSS_INTIME)         //6: boss死前, 血量
            {
                //-1为必达成, 其他传回时间
                if (codes[2] == -1)
                    starLv++;
                else if (bossPassTime != null && bossPassTime < codes[2])
                {
                    // bossPassTime stays null unless the fight panel reported a boss death, so a
                    // timed boss entry fails when the boss never died.
                    starLv++; 
                }
            }

            else if(codes[0] == (int)STAR_CONDITION.COLLECTALL)          //7: 收集藐藐脚印
            {
                // Compares the collected count against the threshold in codes[1].
                if(CollectionsTrap.collectNum >= codes[1])
                {
                    starLv++;
                }
            }

            else if(codes[0] == (int)STAR_CONDITION.NO_GETDAMAGE)          //8: 玩家没有受到伤害
            {
                // A star is given only when no enemy damage to the player was recorded.
                bool result = FightMgr.IsExistEnemyDamage();

                if (result == false)
                {
                    starLv++;
                }
            }

            //记录每一条目标结果
            starResult.Add(starLv > bakStarLv ? 1 : 0);
        }
        return starLv;
    }

    protected override void OnSummarize(object param)
    {
        UIUtility.ShowPanel("StageSummaryPanel");

    }

    protected override bool LoadLevel(int index, Action onLoaded = null)
    {
        // Scene ids are stored as strings in a 1-based list, hence int.Parse and index + 1 for the
        // zero-based index.
        LuaInterface.LuaTable sceneList = (LuaInterface.LuaTable)luatemplate["sceneEntryList"];
        if (sceneList == null)
        {
            Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);

            return false;
        }
        // Returns false without loading when the index is outside 0 to Count-1.
        if (index < 0 || index >= sceneList.Count)
        {
            Debug.LogWarning("Stage level index out of range " + index);

            return false;
        }

        Scene.LoadScene(int.Parse(sceneList[index + 1] as string), onLoaded);
        return true;
    }
    /// <summary>
    /// Returns null for an unknown entry. The StageTemplate is left null and the Lua table is used
    /// instead.
    /// </summary>
    public static LevelStage Create(int entry, int invitePlayerId, int[] rewardEntries)
    {
        var stageTemplateData = TemplateLuaData.GetStageTemplateData(entry);
        if (stageTemplateData == null)
        {
            Debug.LogWarning("Lua Invalid stage for " + entry);
            return null;
        }

        LevelStage result = new LevelStage(entry, invitePlayerId, rewardEntries, null);
        result.luatemplate = stageTemplateData;
        return result;
    }

    /// <summary>
    /// Boss timing is tracked only when the first scoreTimeList entry is BOSS_INTIME; its codes[1]
    /// is the boss creature entry. The third code of entries 2 and 3 is read into bossStar2Time and
    /// bossStar3Time, which are later passed to the fight panel.
    /// </summary>
    void CheckStarBossEntry()
    {
        // Reset first, so a stage without the condition leaves boss tracking off.
        bossStarEntry = null;
        var scoreTimeList = (LuaInterface.LuaTable)luatemplate["scoreTimeList"];
        if (scoreTimeList == null)
        {
            Debug.LogWarning("luatemplate luascoreTimeList not found ");
            return;
        }
        var val1Str = scoreTimeList[1] as string;
        var codes = TypeParser.ParseArray<int>(val1Str, ',');
        if (codes==null || codes.Length== 0)
        {
            return;
        }
        if (codes[0] !=(int)STAR_CONDITION.BOSS_INTIME)
        {
            return;
        }
        bossStarEntry = codes[1];
        bossStartTime = null;
        bossEndTime = null;
        bossPassTime = null;
        var val2Str = scoreTimeList[2] as string;
        var val2 = TypeParser.ParseArray<int>(val2Str, ',');
        bossStar2Time = val2[2];

        var val3Str = scoreTimeList[3] as string;
        var val3 = TypeParser.ParseArray<int>(val3Str, ',');
        bossStar3Time = val3[2];
    }

    int? bossStar2Time;
    int? bossStar3Time;

    /// <summary>
    /// Reacts only to the configured boss entry. It starts the boss clock and gives the panel both
    /// thresholds plus the start time, but only when both thresholds were read.
    /// </summary>
    public void OnCheckBossSpawn(int creatureEntry)
    {
        if (bossStarEntry != null && creatureEntry == bossStarEntry)
        {
            bossStartTime = Time.time;
            if (PveFightPanel.instance != null)
            {
                if (bossStar3Time != null && bossStar2Time!=null)
                {
                    PveFightPanel.instance.OnBossSpawn(bossStar3Time.Value, bossStar2Time.Value,bossStartTime.Value);
                }
            }
        }
    }
    /// <summary>
    /// The panel supplies bossPassTime through the out parameter. Without the panel, bossPassTime
    /// stays null.
    /// </summary>
    public void OnCheckBossDead(int creatureEntry)
    {
        if (bossStarEntry != null && creatureEntry == bossStarEntry)
        {
            bossEndTime = Time.time;
            if (PveFightPanel.instance != null)
            {
                PveFightPanel.instance.OnBossDead(out bossPassTime);
            }
        }
    }
}
