/*
 * Represents a tournament level identified by a scene entry. Create rejects entries that are not
 * positive, OnStart loads that scene, and leaving always returns to the city scene. Callers supply
 * a combat-finish callback, a delayed-finish callback and an optional function that chooses each
 * player's team. OnFinishCombat runs the first callback and then reports the result to Lua.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LevelTournament : LevelBase
{
    /// <summary>
    /// Copied into the PvP controller by LevelTournamentScript.Init.
    /// </summary>
    public bool manualUltimateSpell { get; protected set; }

    private int entryLevelID;
    public int entry { get { return entryLevelID; } }

    private Action onFinishCallback;
    private Action<bool, float, LevelTournament> onFinishAfterDelayCallback;
    private Func<PlayerBase, List<WarriorCard>> getTeamFunc;

    public LevelTournament(int entry, bool manualUltimateSpell, Action onFinish, Action<bool, float, LevelTournament> onFinishAfterDelay, Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        levelType = LevelTypes.Tournament;
        entryLevelID = entry;
        getTeamFunc = getTeam;
        this.manualUltimateSpell = manualUltimateSpell;
        onFinishCallback = onFinish;
        onFinishAfterDelayCallback = onFinishAfterDelay;
    }

    public static LevelTournament current
    {
        get { return LevelLoader.Instance.CurLevel != null ? LevelLoader.Instance.CurLevel as LevelTournament : null; }
    }

    /// <summary>
    /// Falls back to the player's full team when no selector was supplied.
    /// </summary>
    public List<WarriorCard> GetTeam(PlayerBase player)
    {
        if (getTeamFunc != null)
        {
            return getTeamFunc(player);
        }

        return player.fullTeam;
    }

    public void OnFinishCombat(bool isWinner, float combatTime)
    {
        if (onFinishCallback != null)
        {
            onFinishCallback();
        }

        // Lua is notified after the callback, whether or not a callback was given.
        LuaSystem.Instance().CacheCall("OnTournamentResult", new object[] { isWinner });
    }

    public void OnFinishCombatAfterDelay(bool isWinner, float combatTime)
    {
        if (onFinishAfterDelayCallback != null)
        {
            // Passes the level itself so the handler can read its state.
            onFinishAfterDelayCallback(isWinner, combatTime, this);
        }
    }

    protected override void OnStart()
    {
        Debug.Log("OnStart tournament scene.");
        LoadLevel();
    }

    protected override void OnEnd()
    {
        
    }

    /// <summary>
    /// Waits for action playback and then pause to end, pauses the fight, and reports OnBattleWin
    /// with the elapsed time and 1. OnFinishStage is sent only when the current level is a
    /// LevelStage.
    /// </summary>
    IEnumerator FinishStage()
    {
        while (GameMode.isActionPlay)
        {
            yield return null;
        }
        if (LevelStage.current != null)
        {
            LuaSystem.Instance().CacheCall("OnFinishStage", new object[] { LevelStage.current.entry });
        }

        while (FightMgr.pause)
        {
            yield return null;
        }

        FightMgr.pause = true;

        LuaSystem.Instance().CacheCall("OnBattleWin", new object[] { this.ElapsedTime, 1 });
        KofJoystickEvent.SetVisible(false);
    }

    protected override void OnDestroy(object param)
    {
        Scene.LoadScene(Scene.CITY_ID, (Action)null);
    }

    bool LoadLevel(Action onLoaded = null)
    {
        // A non-positive entry returns false without loading anything.
        if (entryLevelID <= 0)
        {
            return false;
        }

        Scene.LoadScene(entryLevelID, onLoaded);
        return true;
    }

    public static LevelTournament Create(int entry, bool manualUltimateSpell, Action onFinish, Action<bool, float, LevelTournament> onFinishAfterDelay, Func<PlayerBase, List<WarriorCard>> getTeam = null)
    {
        if (entry <= 0)
        {
            return null;
        }

        return new LevelTournament(entry, manualUltimateSpell, onFinish, onFinishAfterDelay, getTeam);
    }
}
