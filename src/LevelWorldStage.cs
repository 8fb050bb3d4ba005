/*
 * Level type for a world stage whose data comes from a Lua template table. Create fetches the
 * table by entry, and the properties read the title, boss HP count, stage type and scene list from
 * it. Per sub-stage, the scene script sets timeLimit and averageScore; levelTime counts down and
 * OnTimer reports a timeout to the PvE controller. Collected loot adds averageScore to
 * fFightScore, which pushes each new value to the fight panels. On end, a coroutine waits for
 * action playback and an unpaused fight, then passes the elapsed time, star count and
 * per-condition star string to Lua.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

//联盟世界
public class LevelWorldStage : LevelPvE
{
    public StageTemplate template;
    public LuaTable luatemplate = null;

    /// <summary>
    /// Marks the level as WorldStage. Create passes a null StageTemplate and fills luatemplate
    /// instead, and every Lua-backed member needs that table before use.
    /// </summary>
    public LevelWorldStage(int stageEntry, int inviteId, int[] rewardEntries, StageTemplate stageTemplate)
        : base(stageEntry, inviteId, rewardEntries)
    {
        template = stageTemplate;
        levelType = LevelTypes.WorldStage;
    }

    public static LevelWorldStage current
    {
        get
        {
            // Null when no level is loaded or when the current level is of another type.
            return (LevelLoader.Instance.CurLevel == null) ? null : (LevelLoader.Instance.CurLevel as LevelWorldStage);
        }
    }

    public int SceneCount
    {
        get
        {
            return ((LuaTable)luatemplate["sceneEntryList"]).Count;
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
            // Lua numbers come back as double, hence the double cast before the int cast, here and
            // in the other template reads.
            return (int)(double)luatemplate["bosshpnum"];
        }
    }

    /// <summary>
    /// -2 means not yet set. Any negative value makes the left-time properties return -1, meaning
    /// there is no limit.
    /// </summary>
    private int _timeLimit = -2;
    public int timeLimit
    {
        get { return _timeLimit; }
        set { _timeLimit = value; }
    }

    private int _stageType = -2;
    public int stageType
    {
        get
        {
            // Read from the template on first access and then cached; a template value below -1
            // would be re-read on every access.
            if (_stageType < -1)
                _stageType = (int)(double)luatemplate["stageType"];
            return _stageType;
        }
    }

    public override int missionLeftTime
    {
        get 
        { 
            // Example: timeLimit 60 and ElapsedTime 45 give 15. Past 60 seconds the result is
            // clamped to 0.
            if (timeLimit >= 0) return Math.Max(0, timeLimit - ElapsedTime);
            else return -1;
        }
    }

    public override float fmissionLeftTime
    {
        get 
        { 
            if (timeLimit >= 0) return Math.Max(0, timeLimit - ElapsedTimeF);
            else return -1;
        }
    }
    
    public CTimer levelTime = new CTimer();
    public float averageScore = 0.0f;
    private float _fFightScore = 0.0f;
    public float fFightScore
    {
        get
        {
            return _fFightScore;
        }
        set
        {
            // Setting the score also refreshes whichever fight panel exists, so the reset to 0 in
            // ClearData updates the UI too.
            _fFightScore = value;
            if (PveFightRightTopPanel.Instance != null)
                PveFightRightTopPanel.Instance.UdpateFightScore(fFightScore);
            if (PveFightPanel.instance != null)
                PveFightPanel.instance.UdpateFightScore(fFightScore);
        }
    }

    public void OnGetFightScore()
    {
        fFightScore += averageScore;
    }

    protected override void ClearData()
    {
        base.ClearData();
        // Reloads the gold and the trivial flag (template value 1) from the template and zeroes
        // the fight score on each reset.
        goldLeft = (int)(double)luatemplate["rewardGold"];
        _IsTrivial = ((int)(double)luatemplate["isTrivial"] == 1) ? true : false;
        scoreTimeIndex = 0;
        fFightScore = 0.0f;
    }

    protected override void OnStart()
    {
        base.OnStart();
        luatable = luatemplate;
        Debug.Log("Start stage: " + this.entry);
    }

    /// <summary>
    /// Seconds left on levelTime. It is saved on reset or pause and used to restart the timer on
    /// resume.
    /// </summary>
    private float pauseTime;
    public void OnReset()
    {
        pauseTime = levelTime.GetLeftSecond();
    }

    public void OnGamePause()
    {
        pauseTime = levelTime.GetLeftSecond();
    }

    public void OnGameResume()
    {
        levelTime.StartUp(pauseTime);
    }

    protected override void OnPaused()
    {
        pauseTime = levelTime.GetLeftSecond();
    }


    protected override void OnResumed()
    {
        levelTime.StartUp(pauseTime);
    }

    protected override void OnEnd()
    {
        base.OnEnd();
        LevelScript.Instance.StartCoroutine(FinishStage());
    }

    IEnumerator FinishStage()
    {
        // Timing stops first so ElapsedTime is fixed. OnFinishStage runs once action playback
        // ends, and OnBattleWin runs only after FightMgr is unpaused. The coroutine then sets the
        // pause itself, freezing the fight.
        if (LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.StopCalcTime();
        }

        while (GameMode.isActionPlay) yield return null;

        LuaSystem.Instance().CacheCall("OnFinishStage", new object[] { LevelWorldStage.current.entry });

        while (FightMgr.pause)
            yield return null;

        FightMgr.pause = true;
        LuaSystem.Instance().CacheCall("OnBattleWin", new object[] { ElapsedTime, CalcStarLv(), GetStarResultString() });
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        // A null param is treated as Leave. Whatever the leave type, the city scene is loaded.
        if (param == null)
            param = LevelBase.LeaveTypes.Leave;
        LevelBase.LeaveTypes lt = (LevelBase.LeaveTypes)(int)param;

        Scene.LoadScene(Scene.CITY_ID, delegate { });
    }

    public override void OnTimer(float diff)
    {
        base.OnTimer(diff);
        // The timeout check is skipped while paused, during the go script's between-stage
        // countdown, or when no creatures remain.
        if (IsPaused || FightMgr.pause || LevelScript.Instance == null || ((LevelWorldStageGoScript)LevelScript.Instance).GetNextTimer().IsActive() || FightMgr.CreatureNum == 0)
            return;
        if (levelTime.IsActive() && levelTime.IsTimeOut())
            ControllerPvE.Instance.OnTimeOut();
    }

    protected override void OnSummarize(object param)
    {
        UIUtility.ShowPanel("StageSummaryPanel");
    }

    protected override bool LoadLevel(int index, Action onLoaded = null)
    {
        // Lua tables are 1-based, so index 0 reads element 1. For example, index 2 loads the scene
        // id parsed from the third entry.
        LuaTable luaSceneEntryList = (LuaTable)luatemplate["sceneEntryList"];
        if (luaSceneEntryList == null)
        {
            Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);
            return false;
        }

        if (index < 0 || index >= luaSceneEntryList.Count)
        {
            Debug.LogWarning("Stage level index out of range " + index);
            return false;
        }

        Scene.LoadScene(int.Parse(luaSceneEntryList[index + 1] as string), onLoaded);
        return true;
    }

    public static LevelWorldStage Create(int entry, int invitePlayerId, int[] rewardEntries)
    {

        LuaTable stageTemplate = TemplateLuaData.GetStageTemplateData(entry);
        if (stageTemplate == null)
        {
            Debug.LogWarning("Lua Invalid stage for " + entry);
            return null;
        }
        else
        {
            LevelWorldStage level = new LevelWorldStage(entry, invitePlayerId, rewardEntries, null);
            level.luatemplate = stageTemplate;

            return level;
        }
    }

    private bool _IsTrivial = false;//星级判断标志
    private int scoreTimeIndex = 0;
    public string GetStarResultString()
    {
        // Joins per-condition results with a trailing comma, so [1,0,1] gives "1,0,1,". It is
        // empty until CalcStarLv has run.
        string str = string.Empty;
        foreach (int item in starResult)
        {
            str += item + ",";
        }
        return str;
    }

    private ArrayList starResult = new ArrayList();
    public override int CalcStarLv()
    {
        // In each scoreTimeList entry, the first number selects a condition and the second is its
        // threshold. A met condition adds a star and records 1 in starResult, otherwise 0; unknown
        // condition codes record 0.
        LuaTable scoreTimeList = (LuaTable)luatemplate["scoreTimeList"];

        if (scoreTimeList == null)
        {
            Debug.LogWarning("luatemplate luascoreTimeList not found ");
            return 0;
        }

        int starNum = 0;

        starResult.Clear();
        for (int i = 1; i <= scoreTimeList.Count; i++)
        {
            int[] tpls = TypeParser.ParseArray<int>(scoreTimeList[i] as string, ',');
            // An empty entry records 0 and earns no star.
            if (tpls.Length <= 0)
            {
                starResult.Add(0);
                continue;
            }

            int starLastNum = starNum;

            switch (tpls[0])
            {
                case (int)STAR_CONDITION.PASS:
                    {
                        ++starNum;
                        break;
                    }
                case (int)STAR_CONDITION.PASS_INTIME:
                    {
                        // Strictly less than: with a threshold of 120, finishing at 119 seconds
                        // earns the star and finishing at 120 does not.
                        if (ElapsedTime < tpls[1])
                        {
                            ++starNum;
                        }

                        break;
                    }
                case (int)STAR_CONDITION.MAIN_HP:
                    {
                        Warrior activeWarrior = FightMgr.Instance.activeWarrior;
                        // The threshold is a percentage of max HP. For example, 30 with maxHp 2000
                        // requires hp of at least 600.
                        float fMinHP = (tpls[1] * activeWarrior.maxHp) / 100.0f;
                        if (activeWarrior.hp >= fMinHP)
                        {
                            ++starNum;
                        }

                        break;
                    }
                case (int)STAR_CONDITION.NO_DEATH:
                    {
                        if (FightMgr.revivetimes <= 0 && ControllerPvE.Instance.IsAllHeroAlive())
                        {
                            ++starNum;
                        }

                        break;
                    }
                case (int)STAR_CONDITION.TOWER_HP:
                    {
                        // Only guard levels have a tower, so elsewhere this condition records 0.
                        // The tower test uses strictly greater than, unlike the hero HP test.
                        if (LevelSelector.CurLevelSript is LevelGuardScript)
                        {
                            LevelGuardScript script = LevelSelector.CurLevelSript as LevelGuardScript;
                            float fMinHP = (tpls[1] * script.vecSelfTower[0].maxHp) / 100.0f;
                            if (script.vecSelfTower[0].hp > fMinHP)
                            {
                                ++starNum;
                            }
                        }


                        break;
                    }
            }

            starResult.Add(starNum > starLastNum ? 1 : 0);
        }

        return starNum;
    }
}
