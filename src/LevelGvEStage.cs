/*
 * Holds the state of one GvE stage and reads its settings from a Lua template table: scene list,
 * title, bosshpnum, time limit, stage type, reward gold and star rules. Create builds it from the
 * Lua stage data, LoadLevel turns a level index into a scene id, and OnTimer passes a timeout from
 * levelTime to ControllerGvE. When the level ends, FinishStage stops the clock, waits out action
 * playback and any pause, then pauses the fight and reports time, stars and per-rule results to
 * Lua. Leaving loads the city scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public class LevelGvEStage: LevelGvE
{
    /// <summary>
    /// Create passes null, so stages built there read everything from luatemplate instead.
    /// </summary>
    public StageTemplate template;
    public LuaTable luatemplate; //lua导表对象

    private int _timeLimit = -2; // 关卡规定的通关限定时间
    private int _stageType = -2; // 关卡类型
    private bool _IsTrivial; // 是否是可扫荡的关卡
    /// <summary>
    /// Started or cleared by the GvE scene script when a stage message arrives; OnTimer polls it.
    /// </summary>
    public CTimer levelTime = new CTimer(); // 关卡规定的时间计时器

    //满足的评分条件
    private ArrayList starResult = new ArrayList();

    public LevelGvEStage(int stageEntry, int inviteId, int[] rewardEntries, StageTemplate stageTemplate) : base(stageEntry, inviteId, rewardEntries)
    {
        template = stageTemplate;
    }

    public static LevelGvEStage current
    {
        get
        {
            // The as cast gives null when the current level is of another type, so callers get
            // null outside GvE stages.
            return LevelLoader.Instance.CurLevel != null ? LevelLoader.Instance.CurLevel as LevelGvEStage : null;
        }
    }

    private int scoreTimeIndex = 0;

    public override int SceneCount
    {
        get
        {
            return (luatemplate["sceneEntryList"] as LuaTable).Count;
        }
    }

    public string title
    {
        get
        {
            return luatemplate["title"] as string;
        }
    }

    public int bosshpnum
    {
        get
        {
            // Lua numbers arrive boxed as double, so they are unboxed as double before the int
            // cast; unboxing straight to int would throw.
            return (int)(double)luatemplate["bosshpnum"];
        }
    }

    public int timeLimit
    {
        get
        {
            // -2 marks the value as unread: the first call loads the table value, and any value of
            // -1 or more is then kept for later calls.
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

    public override int missionLeftTime
    {
        get
        {
            // A negative limit means none and reports -1; with limit 120, 100 elapsed gives 20 and
            // 130 elapsed gives 0 rather than -10.
            if (timeLimit >= 0)
            {
                int ret = System.Math.Max(0, timeLimit - ElapsedTime);
                return ret;
            }
            return -1;
        }
    }

    public override float fmissionLeftTime
    {
        get
        {
            if (timeLimit >= 0)
            {
                // Float form of missionLeftTime, clamped at 0 the same way.
                float ret = System.Math.Max(0, timeLimit - ElapsedTimeF);
                return ret;
            }
            return -1;
        }
    }

    protected override void ClearData()
    {
        base.ClearData();
        // Reward gold and the counters below are reset from the template each time ClearData runs.
        goldLeft = (int)(double)luatemplate["rewardGold"];
        // 是否是可扫荡的关卡 1表示可扫荡
        _IsTrivial = (int)(double)luatemplate["isTrivial"] == 1;
        scoreTimeIndex = 0;
    }

    protected override void OnStart()
    {
        base.OnStart();
        Debug.Log("Start stage: " + entry);
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        // This class is created with new and has no coroutine host of its own, so FinishStage runs
        // on the scene's LevelScript.
        LevelScript.Instance.StartCoroutine(FinishStage());
    }

    IEnumerator FinishStage()
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            // Stopping the clock first keeps ElapsedTime fixed while the waits below run, so the
            // reported time and the star checks agree.
            LevelLoader.Instance.CurLevel.StopCalcTime();
        }

        // Waits one frame at a time until any action playback ends.
        while (GameMode.isActionPlay)
        {
            yield return null;
        }

        LuaSystem.Instance().CacheCall("OnFinishStage", LevelGvEStage.current.entry);

        // Waits for any pause held elsewhere to lift, then takes the pause itself before
        // reporting.
        while (FightMgr.pause) { yield return null; }
        FightMgr.pause = true;

        int nCurStage = 1;
        if (LevelGvE.current != null)
        {
            nCurStage = LevelGvE.current.currentStage;

            // Only stage 9 with the mission complete is raised to 10; other stage numbers go out
            // unchanged, and 1 is sent when there is no current GvE level.
            if (nCurStage == 9 && LevelGvE.current.missionComplete)
            {
                nCurStage = 10;
            }
        }

        // Arguments run left to right, so CalcStarLv refills starResult before GetStarResultString
        // reads it.
        LuaSystem.Instance().CacheCall("OnGveBattleWin", ElapsedTime, CalcStarLv(), GetStarResultString(), nCurStage);
        if (UIUtility.IsPanelShowing("PveDeadPanel"))
        {
            UIUtility.HidePanel("PveDeadPanel");
        }
        KofJoystickEvent.SetVisible(false);
    }
    protected override void OnDestroy(object param)
    {
        // A null param counts as Leave; a non-null one must box an int or LeaveTypes for the
        // unboxing cast to work.
        if (param == null)
            param = LeaveTypes.Leave;
        LeaveTypes leaveType = (LeaveTypes)(int)param;

        // The city scene loads whatever the leave type, with an empty callback.
        Scene.LoadScene(Scene.CITY_ID, () =>
        {
        });
    }

    public override void OnTimer(float diff)
    {
        base.OnTimer(diff);
        // Only an active timer that has run out reports a timeout, and the check runs on every
        // tick.
        if (levelTime.IsActive() && levelTime.IsTimeOut())
        {
            ControllerGvE.Instance.OnTimeOut();
        }
    }
    protected override void OnSummarize(object param)
    {
        UIUtility.ShowPanel("StageSummaryPanel");
    }
    protected override bool LoadLevel(int index, System.Action onLoaded = null)
    {
        LuaTable sceneEntryList = luatemplate["sceneEntryList"] as LuaTable;
        if (sceneEntryList == null)
        {
            Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);
            return false;
        }
        if (index < 0 || index >= sceneEntryList.Count)
        {
            Debug.LogWarning("Stage level index out of range " + index);
            return false;
        }
        // Lua tables start at 1, so level index 0 reads entry 1; each entry is a scene id stored
        // as a string and parsed with int.Parse.
        Scene.LoadScene(int.Parse(sceneEntryList[index + 1] as string), onLoaded);
        return true;
    }

    public static LevelGvEStage Create(int entry, int invitePlayerId, int[] rewardEntries)
    {
        LuaTable stageTemplateData = TemplateLuaData.GetStageTemplateData(entry);
        if (stageTemplateData == null)
        {
            Debug.LogWarning("Lua Invalid stage for " + entry);
            return null;
        }
        LevelGvEStage newLevel = new LevelGvEStage(entry, invitePlayerId, rewardEntries, null);

        newLevel.luatemplate = stageTemplateData;

        return newLevel;
    }

    public string GetStarResultString()
    {
        string resultString = string.Empty;
        foreach (int curResult in starResult)
        {
            // Every value gets a trailing comma: rules met, missed, met give "1,0,1,". Before
            // CalcStarLv runs, the string is empty.
            resultString += curResult.ToString() + ',';
        }
        return resultString;
    }

    public override int CalcStarLv()
    {
        LuaTable scoreTimeList = luatemplate["scoreTimeList"] as LuaTable;
        if (scoreTimeList == null)
        {
            Debug.LogWarning("luatemplate luascoreTimeList not found ");
            return 0;
        }

        int curStarLv = 0;
        // Cleared first so repeated calls don't append a second set of results.
        starResult.Clear();

        for (int i = 1; i <= scoreTimeList.Count; i++)
        {
            // Each rule is a comma-separated list of ints: the first picks the condition and the
            // second, where used, is its parameter.
            int[] scoreParams = TypeParser.ParseArray<int>(scoreTimeList[i] as string, ',');
            if (scoreParams.Length <= 0)
            {
                // An empty rule still records 0, keeping one starResult entry per rule.
                starResult.Add(0);
                continue;
            }

            int oldLv = curStarLv;

            if (scoreParams[0] == (int)STAR_CONDITION.PASS)
            {
                curStarLv += 1;
            }
            else if (scoreParams[0] == (int)STAR_CONDITION.PASS_INTIME)
            {
                // Strictly less: with a limit of 60, 59 elapsed earns the star and 60 does not.
                if (ElapsedTime < scoreParams[1])
                {
                    curStarLv += 1;
                }
            }
            else if (scoreParams[0] == (int)STAR_CONDITION.MAIN_HP)
            {
                Warrior hero = FightMgr.Instance.activeWarrior;
                // The parameter is a percentage of max hp: 50 on a 2000 hp hero needs at least
                // 1000 hp.
                float param = scoreParams[1] * hero.maxHp / 100.0f;
                if (hero.hp >= param)
                {
                    curStarLv += 1;
                }
            }
            else if (scoreParams[0] == (int)STAR_CONDITION.NO_DEATH)
            {
                // Needs both no revives used and every hero alive.
                if (FightMgr.revivetimes <= 0 && ControllerPvE.Instance.IsAllHeroAlive())
                {
                    curStarLv += 1;
                }
            }
            else if (scoreParams[0] == (int)STAR_CONDITION.TOWER_HP)
            {
                // Outside the guard scene this rule never earns a star.
                if (LevelSelector.CurLevelSript is LevelGvEGuardScript)
                {
                    LevelGvEGuardScript tmpGuardScript = LevelSelector.CurLevelSript as LevelGvEGuardScript;
                    float param = scoreParams[1] * tmpGuardScript.vecSelfTower[0].maxHp / 100.0f;
                    // Strictly greater, unlike the hero hp rule: 50 on a 1000 hp tower needs more
                    // than 500.
                    if (tmpGuardScript.vecSelfTower[0].hp > param)
                    {
                        curStarLv += 1;
                    }
                }
            }

            // A rule records 1 only if it raised the count, so unknown condition codes record 0.
            starResult.Add(curStarLv <= oldLv ? 0 : 1);
        }
        return curStarLv;
    }
}
