/*
 * Tracks one level run's state (start and end times, pause, revive count) and turns game-unit
 * events into objective notifications. LevelScript forwards unit switches, spawns and deaths, plus
 * a timer tick about once a second. Each event first goes to the virtual HandleObjective and is
 * then emitted to listeners added through Regist, as an object array whose first element is the
 * ObjectiveTypes value. Start, End, Pause and Resume update the isStart and isPaused flags and the
 * System game-speed layer before calling their virtual On* hooks. Warrior combat stats are built
 * once per card and cached until ClearWarriorCombatData.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBase
{
    /// <summary>
    /// Receives every objective event emitted below; listeners join through Regist.
    /// </summary>
    private MonoMessageObserver objectiveObserver;
    protected LevelTypes levelType;

    public enum LeaveTypes
    {
        Retry = 0,
        Leave = 1,
        Next = 2,
        RetWBScene = 3,
    }

    public int FinalTimes;
    /// <summary>
    /// Whole-second and fractional copies of the start and end times are kept in parallel, so
    /// ElapsedTime and ElapsedTimeF each read their own pair.
    /// </summary>
    protected int startTime;
    protected float fstartTime;

    protected int endTime;
    protected float fendTime;

    protected bool isStart;
    protected bool isPaused;

    protected int reviveCount;

    /// <summary>
    /// Filled by GetWarriorCombatData. While an entry exists, later lookups for the same card
    /// return it instead of rebuilding from the card's properties.
    /// </summary>
    public Dictionary<WarriorCard, GameUnitCombatData> warriorsInStage;

    public LevelBase()
    {
        warriorsInStage = new Dictionary<WarriorCard, GameUnitCombatData>();
        objectiveObserver = new MonoMessageObserver();
    }

    public void Regist(MonoBehaviour script, string method)
    {
        objectiveObserver.Regist(script, method);
    }

    public void OnGameUnitSwitch(GameUnit old, GameUnit unit)
    {
        // Only warrior targets raise WarriorChange; switching to any other unit type is ignored,
        // and old is not used here.
        if (unit is Warrior)
        {
            Warrior hero = unit as Warrior;

            HandleObjective(ObjectiveTypes.WarriorChange, hero);
            objectiveObserver.Emit(new object[] { ObjectiveTypes.WarriorChange, hero });
        }
    }

    public void OnGameUnitSpawn(GameUnit unit)
    {
        // Only creatures are counted. Boss and elite spawns also notify the current LevelStage.
        // The increment here is paired with the decrement in OnGameUnitDead.
        if (unit is Creature)
        {
            Creature creature = unit as Creature;
            if (creature != null)
            {
                if (creature.IsBoss || creature.IsElite)
                {
                    if (LevelStage.current != null)
                    {
                        LevelStage.current.OnCheckBossSpawn(creature.creatureEntry);
                    }
                }
                FightMgr.CreatureNum++;
            }
        }
    }

    public void OnGameUnitDead(GameUnit unit)
    {
        // A warrior death raises only WarriorDead. Every other unit, creature or not, falls
        // through to the three kill objectives below.
        if (unit is Warrior)
        {
            Warrior hero = unit as Warrior;

            HandleObjective(ObjectiveTypes.WarriorDead, hero);
            objectiveObserver.Emit(new object[] { ObjectiveTypes.WarriorDead, hero });
        }
        else
        {
            if (unit is Creature)
            {
                Creature creature = unit as Creature;
                if (creature != null)
                {
                    // When a template exists for the creature's entry, the Lua hook
                    // "OnCreatureKilled" gets the fight entry and the template, and curCreatorType
                    // records the killed creature's rank.
                    CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(creature.creatureEntry);
                    if (template != null)
                    {
                        LuaSystem.Instance().CacheCall("OnCreatureKilled", FightMgr.Instance.entry, template);
                        FightMgr.curCreatorType = template.rank;
                    }
                    
                    if (creature.IsBoss || creature.IsElite)
                    {
                        if (LevelStage.current != null)
                        {
                            LevelStage.current.OnCheckBossDead(creature.creatureEntry);
                        }
                    }
                }
                FightMgr.CreatureNum--;
            }

            // The same dead unit is passed for KillCount, KillMonsterByRef and KillMonsterById, in
            // that order, so each objective type reads what it needs from it.
            HandleObjective(ObjectiveTypes.KillCount, unit);
            objectiveObserver.Emit(new object[] { ObjectiveTypes.KillCount, unit });

            HandleObjective(ObjectiveTypes.KillMonsterByRef, unit);
            objectiveObserver.Emit(new object[] { ObjectiveTypes.KillMonsterByRef, unit });

            HandleObjective(ObjectiveTypes.KillMonsterById, unit);
            objectiveObserver.Emit(new object[] { ObjectiveTypes.KillMonsterById, unit });
        }
    }

    /// <summary>
    /// LevelScript.Update calls this with the seconds since the previous tick. diff is not used
    /// here; the whole-second ElapsedTime is sent as StagePlayTime instead.
    /// </summary>
    public virtual void OnTimer(float diff)
    {
        HandleObjective(ObjectiveTypes.StagePlayTime, ElapsedTime);
        objectiveObserver.Emit(new object[] { ObjectiveTypes.StagePlayTime, ElapsedTime });
    }

    /// <summary>
    /// The base version only returns early for a level that has not started. The Emit calls that
    /// follow each HandleObjective run whether or not the level has started.
    /// </summary>
    public virtual void HandleObjective(ObjectiveTypes type, params object[] objs)
    {
        if (!isStart)
        {
            return;
        }
    }

    public LevelTypes LevelType
    {
        get
        {
            return levelType;
        }
    }

    /// <summary>
    /// True only for PvP2, GVE, PK, PKBattle and ClubStage; false when no level is loaded.
    /// </summary>
    public static bool IsMultiPlayerLevel()
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            if (
                LevelLoader.Instance.CurLevel.LevelType == LevelTypes.PvP2 
                || LevelLoader.Instance.CurLevel.LevelType == LevelTypes.GVE   
                || LevelLoader.Instance.CurLevel.LevelType == LevelTypes.PK 
                || LevelLoader.Instance.CurLevel.LevelType == LevelTypes.PKBattle
                || LevelLoader.Instance.CurLevel.levelType == LevelTypes.ClubStage
                )
            {
                return true;
            }
        }
        return false;
    }

    public static bool IsWorldBossLevel()
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            if (LevelLoader.Instance.CurLevel.LevelType == LevelTypes.WorldBoss)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only ClubStage levels turn this on; with no loaded level it is false.
    /// </summary>
    public static bool IsNormalCreatureAIOn 
    {
        get {  return LevelLoader.Instance.CurLevel != null && (LevelLoader.Instance.CurLevel.levelType == LevelTypes.ClubStage); }
    }

    public static bool IsGuideLevel
    {
        get
        {
            if (LevelLoader.Instance.CurLevel != null)
            {
                if (LevelLoader.Instance.CurLevel.LevelType == LevelTypes.GuideStage)
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// While the level runs, each read moves endTime to the current whole second; after End or
    /// StopCalcTime the value stays frozen. Example: start at Time.time 12.7 is stored as 12, and a
    /// read at 40.2 gives 40 - 12 = 28. Both ends are truncated separately, so the result can
    /// differ from ElapsedTimeF by up to a second.
    /// </summary>
    public int ElapsedTime
    {
        get
        {
            if (isStart)
            {
                endTime = (int)Time.time;
            }
            return endTime - startTime;
        }
    }

    /// <summary>
    /// The base level reports -1 here and in fmissionLeftTime; overrides supply a real value.
    /// </summary>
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

    /// <summary>
    /// Uses the same scheme as ElapsedTime without truncation, so the 12.7 start and 40.2 read give
    /// 27.5.
    /// </summary>
    public float ElapsedTimeF
    {
        get
        {
            if (isStart)
            {
                fendTime = Time.time;
            }
            return fendTime - fstartTime;
        }
    }

    public bool IsStart
    {
        get
        {
            return isStart;
        }
        set
        {
            isStart = value;
        }
    }

    public bool IsPaused
    {
        get
        {
            return isPaused;
        }
    }

    public int ReviveCount
    {
        get
        {
            return reviveCount;
        }
        set
        {
            reviveCount = value;
        }
    }

    /// <summary>
    /// Resets only the start times, without touching isStart, pause state or game speed.
    /// </summary>
    public void InitStartTime()
    {
        startTime = (int)Time.time;
        fstartTime = Time.time;
    }

    /// <summary>
    /// Runs in this order: the running flag and start times are set, the System speed layer is
    /// restored in case a pause left it at 0, and the revive count is cleared. Then the current
    /// level script's OnLevelStart runs, then the subclass OnStart hook.
    /// </summary>
    public void Start()
    {
        isStart = true;
        startTime = (int)Time.time;
        fstartTime = Time.time;
        isPaused = false;
        GameSpeedMgr.ResetSpeed(GameSpeedLayer.System);
        reviveCount = 0;
        if (LevelSelector.CurLevelSript != null)
        {
            LevelSelector.CurLevelSript.OnLevelStart();
        }
        OnStart();
    }

    /// <summary>
    /// Resumes first so the System speed layer is not left at 0 after the level ends. End times are
    /// captured only while the level is running, so a repeated End keeps the first end time. The
    /// level script's OnLevelEnd runs before OnEnd.
    /// </summary>
    public void End()
    {
        if (IsPaused)
        {
            Resume();
        }
        if (isStart)
        {
            isStart = false;
            endTime = (int)Time.time;
            fendTime = Time.time;
        }
        if (LevelSelector.CurLevelSript != null)
        {
            LevelSelector.CurLevelSript.OnLevelEnd();
        }
        OnEnd();
    }

    /// <summary>
    /// Freezes both timers as End does, but without resuming, notifying the level script or calling
    /// OnEnd.
    /// </summary>
    public void StopCalcTime()
    {
        isStart = false;
        endTime = (int)Time.time;
        fendTime = Time.time;        
    }

    public void Continue()
    {
        OnContinue();
    }

    public void Destroy(object param = null)
    {
        OnDestroy(param);
    }

    /// <summary>
    /// Pause sets the System speed layer to 0 and Resume resets it. Neither checks the current
    /// state, so repeated calls run their hooks again.
    /// </summary>
    public void Pause()
    {
        isPaused = true;
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 0);
        OnPaused();
    }

    public void Resume()
    {
        isPaused = false;
        GameSpeedMgr.ResetSpeed(GameSpeedLayer.System);
        OnResumed();
    }

    public void Summarize(object param)
    {
        OnSummarize(param);
    }

    protected virtual void OnStart()
    {        
    }

    protected virtual void OnEnd()
    {        
    }

    protected virtual void OnContinue()
    {
    }

    protected virtual void OnDestroy(object param)
    {
    }

    protected virtual void OnPaused()
    {
    }

    protected virtual void OnResumed()
    {
    }

    protected virtual void OnSummarize(object param)
    {
    }

    public void ClearWarriorCombatData()
    {
        warriorsInStage.Clear();
    }

    public virtual WarriorCard GetCaptainWarriorCard()
    {
        return Player.mainPlayer.captainWarriorCard;
    }

    public virtual WarriorCard[] GetFirstTeamCard()
    {
        return Player.mainPlayer.GetFirstTeamCard();
    }

    public virtual WarriorCard[] GetFightTeamCard()
    {
        return Player.mainPlayer.GetFightTeamCard();
    }

    /// <summary>
    /// Per-level stat scale used by GetWarriorCombatData; the base level leaves stats unscaled.
    /// </summary>
    protected virtual float GetLevelMultiplier(WarriorCard card)
    {
        return 1f;
    }

    /// <summary>
    /// On a cache hit the stored data is returned and the caller's multiplier is ignored. Otherwise
    /// most stats are scaled by multiplier times GetLevelMultiplier: multiplier 2 with level
    /// multiplier 1.5 gives 3, so maxHP 1000 becomes hp and maxHp 3000. A card without
    /// finalProperty gets a default object that is not cached.
    /// </summary>
    public virtual GameUnitCombatData GetWarriorCombatData(WarriorCard card, float multiplier = 1f)
    {
        GameUnitCombatData data;
        bool found = warriorsInStage.TryGetValue(card, out data);
        if (found)
        {
            return data;
        }

        data = new GameUnitCombatData();
        if (card.finalProperty == null)
        {
            return data;
        }

        float extraMultiplier = multiplier * GetLevelMultiplier(card);

        data.hp = card.finalProperty.maxHP;
        data.hp *= extraMultiplier;
        data.maxHp = card.finalProperty.maxHP;
        data.maxHp *= extraMultiplier;
        data.damage = card.finalProperty.damage;
        data.damage *= extraMultiplier;
        data.armor = card.finalProperty.armor;
        data.armor *= extraMultiplier;
        data.crit = card.finalProperty.crit;
        data.crit *= extraMultiplier;
        data.dodge = card.finalProperty.dodge;
        data.dodge *= extraMultiplier;
        data.critDmgRatio = card.finalProperty.critDmgRatio;
        data.critDmgRatio *= extraMultiplier;
        data.hpSteal = card.finalProperty.hpSteal;
        data.hpSteal *= extraMultiplier;
        data.dmgPower = card.finalProperty.dmgPower;
        data.dmgPower *= extraMultiplier;
        data.dmgReduction = card.finalProperty.dmgReduction;
        data.dmgReduction *= extraMultiplier;
        data.armorReduction = card.finalProperty.armorReduction;
        data.armorReduction *= extraMultiplier;
        // speed is copied without the multiplier, as are ragePoint (truncated to int) and
        // BuffDmgUp below.
        data.speed = card.finalProperty.speed;
        data.hit = card.finalProperty.hit;
        data.hit *= extraMultiplier;
        data.finaldmgUp = card.finalProperty.FinalDmgUp;
        data.finaldmgUp *= extraMultiplier;
        data.finaldmgDown = card.finalProperty.FinalDmgDown;
        data.finaldmgDown *= extraMultiplier;
        data.Resist = card.finalProperty.Resist;
        data.Resist *= extraMultiplier;
        data.physicdef = card.finalProperty.PhysicDef;
        data.physicdef *= extraMultiplier;
        data.magicdef = card.finalProperty.MagicDef;
        data.magicdef *= extraMultiplier;
        data.StormDefence = card.finalProperty.StormDefence;
        data.StormDefence *= extraMultiplier;
        data.StrategyDefence = card.finalProperty.StrategyDefence;
        data.StrategyDefence *= extraMultiplier;
        data.NaturalDefence = card.finalProperty.NaturalDefence;
        data.NaturalDefence *= extraMultiplier;
        data.CareerDefDec = card.finalProperty.CareerDefDec;
        data.CareerDefDec *= extraMultiplier;
        data.ragePoint = (int)card.finalProperty.ragePoint;
        data.lastAttend = float.MinValue;
		data.BuffDmgUp = card.finalProperty.BuffDmgUp;
        
        // A stored current HP between 0 and the scaled maxHp replaces the full starting hp,
        // unscaled. With maxHP 1000 and factor 3, curHP 500 gives hp 500, while curHP -1 leaves hp
        // at 3000.
        if (card.finalProperty.curHP >= 0 && card.finalProperty.curHP <= data.maxHp)
        {
            data.hp = card.finalProperty.curHP;
        }
        data.dodgePoint = 3;

        // The entry is cached only after it is fully built, so the early returns above never store
        // anything.
        warriorsInStage[card] = data;

        return data;
    }
}
