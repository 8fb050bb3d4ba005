/*
 * Runs a GvE scene that advances stage by stage: Init sends the ready message, puts the tower
 * arrays on the creature and player teams, picks the spawn point for the stage index Lua reports,
 * then builds the controller and UI. Teleporter callbacks record border positions, raise curStage
 * and update the progress panels. OnWhichStage applies a server stage message: it sets the stage
 * timer and hides that stage's obstacle.
 */
using UnityEngine;
using System.Collections;
using msg;
using System.Collections.Generic;

public class LevelGvEGoScript : LevelGvEScript
{
    public GameObject[] vecStage;
    public GameObject[] vecStageStacle;

    public LevelPvP2Tower[] vecSelfTower;
    public LevelPvP2Tower[] vecEnemyTower;

    public Transform[] vecSpawnPoint;

    /// <summary>
    /// Zero-based stage index into vecStage and vecSpawnPoint; set from Lua in Init and raised by
    /// one per finished teleport.
    /// </summary>
    private int curStage = 0;

    [HideInInspector]
    public GameObject LastDoor = null;

    [HideInInspector]
    public Vector3 BorderPos = Vector3.zero;
    [HideInInspector]
    public Vector3 OldBorderPos = Vector3.zero;

    public override int GetSceneCreatureCount()
    {
        // Inactive children count too, since includeInactive is true.
        CreatureLoader[] creatureLoaders = gameObject.GetComponentsInChildren<CreatureLoader>(true);
        Creature[] creatures = gameObject.GetComponentsInChildren<Creature>(true);
        return creatureLoaders.Length + creatures.Length;
    }

    public override void Init()
    {
        // 战斗准备  /////
        MsgGvE msg = new MsgGvE();
        // The ready message goes out before any of the scene setup below.
        msg.CreateGvEReady();
        msg.SendMsg();

        if (vecEnemyTower != null)
        {
            for (int i = 0; i < vecEnemyTower.Length; ++i)
            {
                vecEnemyTower[i].team = (int)CombatUnitTeams.Creature;
            }
        }

        if (vecSelfTower != null)
        {
            for (int i = 0; i < vecSelfTower.Length; ++i)
            {
                vecSelfTower[i].team = (int)CombatUnitTeams.MainPlayer;
            }
        }

        // The Lua result comes back as a boxed double; an index past vecSpawnPoint leaves
        // spawnPoint as it was.
        curStage = (int)(double)LuaSystem.Instance().CacheCall("GetCurGVEStageIndex")[0];
        if (curStage < vecSpawnPoint.Length)
        {
            spawnPoint = vecSpawnPoint[curStage];
        }

        base.InitSceneLoot();
        ReleaseStage();
        controller = InitController();
        ShowUI();



        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(1f);
    }

    void ReleaseStage()
    {
    }

    public bool IsLastStage()
    {
        // With 3 stages this turns true at index 2; an empty vecStage makes it true at once.
        return curStage >= vecStage.Length - 1;
    }

    public void OnTeleporterGoStart(GameObject ObjSource)
    {
        // Keeps the previous border before taking the teleporter's position.
        OldBorderPos = BorderPos;
        BorderPos = ObjSource.transform.position;
    }

    public void OnTeleporterGoFinished(GameObject ObjSource)
    {
        curStage++;

        // curStage can reach vecStage.Length here, so progress can read 3 of 3; the top-right
        // panel is only updated when no ControllerGvE exists.
        if (curStage <= vecStage.Length && ControllerGvE.Instance == null)
            PveFightRightTopPanel.Instance.UdpateWaveProgress(curStage, vecStage.Length);

        if (curStage <= vecStage.Length && PveFightPanel.instance != null)
            PveFightPanel.instance.UdpateWaveProgress(curStage, vecStage.Length);

        ReleaseStage();


		if (IsLastStage())
		{
			// On the last stage the border is moved 100 units further along x, with the old one
			// saved first.
			OldBorderPos = BorderPos;
			BorderPos.x = BorderPos.x + 100f;
		}

		if (PveFightBottomPanel.instance != null)
			PveFightBottomPanel.instance.OnNextGoStage();

    }

    void OnTeleporterCloseDoor(GameObject ObjDoor)
    {
        LastDoor = ObjDoor;
    }



    public void OnWhichStage(msg.GVE_GOGOGO stage)
    {
        if (PveFightRightTopPanel.Instance != null)
            PveFightRightTopPanel.Instance.UdpateWaveProgress(stage.nCurStage, stage.nMaxStage);

        if (PveFightPanel.instance != null)
            PveFightPanel.instance.UdpateWaveProgress(stage.nCurStage, stage.nMaxStage);


        if (LevelGvEStage.current != null)
        {
            LevelGvEStage.current.currentStage = stage.nCurStage;
            // A positive limit starts the stage timer; zero or less clears it, so
            // LevelGvEStage.OnTimer reports no timeout.
            if (stage.nTimeLimit > 0)
            {
                LevelGvEStage.current.levelTime.StartUp(stage.nTimeLimit);
            }
            else
            {
                LevelGvEStage.current.levelTime.Clear();
            }
        }

        if (PveFightBottomPanel.instance != null)
            PveFightBottomPanel.instance.OnNextGoStage();

        // 移除挡路的物件
        if (stage.nCurStage > 0 && stage.nCurStage < vecStageStacle.Length)
        {
            // Stage 0 removes nothing; stage 2 hides obstacle 2, and numbers past the array are
            // skipped.
            if (vecStageStacle[stage.nCurStage] != null)
            {
                vecStageStacle[stage.nCurStage].SetActive(false);
            }
        }
    }
}
