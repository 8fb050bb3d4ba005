/*
 * Ends the stage once every kill objective, whether by id or by unit reference, is complete. It
 * marks the mission complete, makes the active hero invincible and runs FinishStage. FinishStage
 * waits out any action play, stops units, snaps the camera to the hero, plays the KO and end
 * vibration, slows time briefly and ends the level.
 */
using System.Collections;
using UnityEngine;

public class Terminator : Doodad
{
    public ObjectiveKillMonsterByIdParam[] KillTargetList;
    /// <summary>
    /// Units that must die, referenced directly rather than by monster id.
    /// </summary>
    public GameUnit[] KillTargetListByRef;

    public override void Awake()
    {
        if(KillTargetList != null)
        foreach (ObjectiveKillMonsterByIdParam cmdKillMonsterById in KillTargetList)
        {
            Objective objective = new Objective(ObjectiveTypes.KillMonsterById, ObjectiveCmpTypes.GreatEqual, cmdKillMonsterById);
            objective.OnCompletedEvent += OnObjectiveCompleted;
            objectives.Add(objective);
        }

        if(KillTargetListByRef != null)
        foreach (GameUnit gameUnit in KillTargetListByRef)
        {
            Objective objective = new Objective(ObjectiveTypes.KillMonsterByRef, ObjectiveCmpTypes.GreatEqual, gameUnit);
            objective.OnCompletedEvent += OnObjectiveCompleted;
            objectives.Add(objective);
        }
    }

    /// <summary>
    /// Called for each completed objective; only the call that finds all of them complete goes on.
    /// </summary>
    void OnObjectiveCompleted(Objective objective)
    {
        foreach (Objective o in objectives)
        {
            if (o.Status != ObjectiveStatus.Complete)
                return;
        }
        if (LevelPvE.current != null)
        {
            LevelPvE.current.missionComplete = true;
        }
        //通关后hero无敌
        if (FightMgr.Instance.activeWarrior != null)
        {
            FightMgr.Instance.activeWarrior.invincible = true;
        }
        //通关时，停止playingTime向准
        LevelLoader.Instance.CurLevel.IsStart = false;
        // FinishStage runs as a coroutine on this object, so the Terminator must stay active until
        // EndLevel.
        StartCoroutine(FinishStage());
    }

    IEnumerator FinishStage()
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.StopCalcTime();
        }
        // Waits out any action sequence still playing before game over is declared.
        while (GameMode.isActionPlay)
        {
            yield return null;
        }

        FightMgr.IsGameOver = true;

        if (PvpFightPanel3.Instance != null && ControllerPvE.Instance != null && ControllerPvE.Instance.bIsExpedition)
        {
            PvpFightPanel3.Instance.OnGameOver();
        }

        FightMgr.StopAllUnits();

        yield return new WaitForSeconds(0.2f);
        // Only the first controller found, PvE and then GvE, has its camera limit lifted and its
        // target snapped to the active hero.
        if (ControllerPvE.Instance != null)
        {
            ControllerPvE.Instance.cameraController.IsBreakLimit = true;
            if (FightMgr.Instance.activeWarrior != null)
                ControllerPvE.Instance.cameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);
        }
        else if (ControllerGvE.Instance != null)
        {
            ControllerGvE.Instance.cameraController.IsBreakLimit = true;
            if (FightMgr.Instance.activeWarrior != null)
                ControllerGvE.Instance.cameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);
        }
        // Requires the bottom panel to be open.
        PveFightBottomPanel.instance.OnKO();
        if (LevelScript.Instance != null)
        {
            CameraVibrationHelper.Vibrate(Camera.main, LevelScript.Instance.VibrateOnEnd,false,false);
        }
        //0.2f的游戏速度持续0.6秒结束战斗
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 0.2f);

        yield return new WaitForSeconds(0.6f);

        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 1f);

        // After normal speed returns, one more second passes before the level ends.
        yield return new WaitForSeconds(1f);

        LevelLoader.Instance.EndLevel();
    }
}
