/*
 * This is the level for a world boss event. It loads the event scene on start, tracks whether the
 * player is fighting, and derives two countdowns from the player's world boss timers minus elapsed
 * level time. Finishing a combat runs the caller's finish callback and reports the result to Lua.
 * A separate delayed callback also receives this level. Leaving either asks the world boss script
 * to re-enter the waiting area or loads the city scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class LevelWorldBoss : LevelBase
{
    public static LevelWorldBoss current
    {
        get { return LevelLoader.Instance.CurLevel as LevelWorldBoss; }
    }

    public bool manualUltimateSpell { get; protected set; }

    public bool isFighting { get; set; }

    public override int missionLeftTime
    {
        get
        {
            // This is the countdown to the event end. It returns -1 when the player has no event
            // time, and otherwise the remaining seconds floored at 0.
            if (Player.mainPlayer.WBtimeLeft >= 0)
            {
                return System.Math.Max(0, Player.mainPlayer.WBtimeLeft - ElapsedTime);
            }
            return -1;
        }
    }

    public int realFightLeftTime
    {
        get
        {
            // Uses the same scheme against WBrepaireTimeLeft. The script keeps the waiting-area
            // obstacle up, and skips auto-join, while this is above 0.
            if (Player.mainPlayer.WBrepaireTimeLeft >= 0)
            {
                return System.Math.Max(0, Player.mainPlayer.WBrepaireTimeLeft - ElapsedTime);
            }
            return -1;
        }
    }
    
    private int entryLevelID;
    private System.Action onFinishCallback;
    private System.Action<bool, float, LevelWorldBoss> onFinishAfterDelayCallback;
    private System.Func<PlayerBase, List<WarriorCard>> getTeamFunc;
    private bool _isAutoJoinFight = false;
    public bool isAutoJoinFight
    {
        get { return _isAutoJoinFight; }
        set { _isAutoJoinFight = value; }
    }

    public LevelWorldBoss(int entry, bool manualUltimateSpell, System.Action onFinish, System.Action<bool, float, LevelWorldBoss> onFinishAfterDelay, System.Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        levelType = LevelTypes.WorldBoss;
        entryLevelID = entry;
        this.getTeamFunc = getTeam;
        this.manualUltimateSpell = manualUltimateSpell;
        this.onFinishCallback = onFinish;
        this.onFinishAfterDelayCallback = onFinishAfterDelay;

        isFighting = false;
    }

    /// <summary>
    /// Uses the team function passed to Create when one was given, and otherwise the player's full
    /// team.
    /// </summary>
    public List<WarriorCard> GetTeam(PlayerBase player)
    {
        if (getTeamFunc != null)
            return getTeamFunc(player);
        return player.fullTeam;
    }

    public void ResetStartTime()
    {
        this.startTime = (int)Time.time;
        this.fstartTime = Time.time;
    }

    public void OnTimerChanged(float delta)
    {
        // The script's OnTimerChanged calls this. The int field moves by the truncated delta, so
        // 2.7 moves startTime back by 2 and fstartTime by 2.7.
        startTime -= (int)delta;
        fstartTime -= delta;
    }

    public void OnFinishCombat(bool isWinner, float combatTime)
    {
        if (onFinishCallback != null)
            onFinishCallback();

        // The callback runs before the result is reported to Lua.
        LuaSystem.Instance().CacheCall("OnTournamentResult", new object[] { isWinner });
    }

    public void OnFinishCombatAfterDelay(bool isWinner, float combatTime)
    {
        if (onFinishAfterDelayCallback != null)
            onFinishAfterDelayCallback(isWinner, combatTime, this);
    }

    protected override void OnStart()
    {
        Debug.Log("OnStart WorldBoss scene.");
        LoadLevel();
    }

    protected override void OnEnd()
    {
    }
    IEnumerator FinishStage()
    {
        while (GameMode.isActionPlay)
        { yield return null;}
        if (LevelStage.current != null)
        {
            LuaSystem.Instance().CacheCall("OnFinishStage", LevelStage.current.entry);
        }
        while (FightMgr.pause)
        { yield return null;}
        FightMgr.pause = true;
        LuaSystem.Instance().CacheCall("OnBattleWin", ElapsedTime, 1);
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        // A null parameter counts as a plain leave, which loads the city.
        if(param == null)
        {
            param = LevelBase.LeaveTypes.Leave;
        }
        LevelBase.LeaveTypes t = (LevelBase.LeaveTypes)param;

        switch (t)
        {
            // RetWBScene keeps the current scene and asks the script to rebuild the waiting area.
            // With no script instance, nothing happens.
            case LevelBase.LeaveTypes.RetWBScene:
                if(LevelWorldBossScript.Instance!=null)
                {
                    LevelWorldBossScript.Instance.ReEnter();
                }
              
                break;
            default:
                Scene.LoadScene(Scene.CITY_ID);
                break;
        }

    }
    private bool LoadLevel(System.Action onLoaded = null)
    {
        // Ids of 0 or below are refused, matching the check in Create.
        if (entryLevelID <= 0)
            return false;

        Scene.LoadScene(entryLevelID, onLoaded);
        
        return true;
    }

    public static LevelWorldBoss Create(int entry, bool manualUltimateSpell, System.Action onFinish, System.Action<bool, float, LevelWorldBoss> onFinishAfterDelay, System.Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        if (entry <= 0)
        {
            return null;
        }

        return new LevelWorldBoss(entry, manualUltimateSpell, onFinish, onFinishAfterDelay, getTeam);
    }
}
