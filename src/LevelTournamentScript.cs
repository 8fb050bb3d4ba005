/*
 * Sets up a tournament scene. Init picks the controller by level entry: ControllerPvP4 for
 * JJC_ENTRY, ControllerPvP3 for ZYZD_ENTRY and ControllerPvP otherwise. It gives that controller
 * the spawn points, camera points and manual-ultimate flag, then starts a loop that places buff
 * prefabs at the buff points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LevelTournamentScript : LevelScript
{
    public const int JJC_ENTRY = 700001;
    public const int ZYZD_ENTRY = 700005;

    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public Transform cameraStartPos;
    public Transform cameraStopPos;
    public Transform[] buffPoints;
    public GameObject[] buffDataBases;
    GameObject[] buffTraps;
    public float buffRefreshIntarval = 10f;

    public override void Init()
    {
        base.Init();
        // Init needs the current level to be a LevelTournament for the entry lookup.
        LevelTournament level = (LevelLoader.Instance.CurLevel as LevelTournament);
        if (level.entry == JJC_ENTRY)
        {
            ControllerPvP4 c = this.gameObject.AddComponent<ControllerPvP4>();
            c.selfSpawnPoints = selfSpawnPoints;
            c.enemySpawnPoints = enemySpawnPoints;
            c.cameraStartPoint = cameraStartPos;
            c.cameraStopPoint = cameraStopPos;
            c.manualUltimateSpell = level.manualUltimateSpell;
        }
        else if(level.entry == ZYZD_ENTRY)
        {
            ControllerPvP3 c = this.gameObject.AddComponent<ControllerPvP3>();
            c.selfSpawnPoints = selfSpawnPoints;
            c.enemySpawnPoints = enemySpawnPoints;
            c.cameraStartPoint = cameraStartPos;
            c.cameraStopPoint = cameraStopPos;
            c.manualUltimateSpell = level.manualUltimateSpell;
        }
        else
        {
            ControllerPvP c = this.gameObject.AddComponent<ControllerPvP>();
            c.selfSpawnPoints = selfSpawnPoints;
            c.enemySpawnPoints = enemySpawnPoints;
            c.cameraStartPoint = cameraStartPos;
            c.cameraStopPoint = cameraStopPos;
            c.manualUltimateSpell = level.manualUltimateSpell;
        }

        StartCoroutine(BuffPointsConroute());
    }

    /// <summary>
    /// With no buff points the loop exits at once. Otherwise, every buffRefreshIntarval seconds
    /// each empty point gets a randomly chosen prefab from buffDataBases. The game-over check runs
    /// after each wait, so one last fill happens before it stops.
    /// </summary>
    IEnumerator BuffPointsConroute()
    {
        if (buffPoints.Length <= 0)
            yield break;

        buffTraps = new GameObject[buffPoints.Length];

        while(true)
        {
            for (int i = 0; i < buffPoints.Length; i++)
            {
                int idx = UnityEngine.Random.Range(0, buffDataBases.Length);
                // A destroyed trap reads as null, so a point refills only after its trap is gone.
                // Drawing a null prefab skips that point for this round.
                if(buffDataBases[idx] != null && buffTraps[i] == null)
                {
                    buffTraps[i] = UnityEngine.Object.Instantiate(buffDataBases[idx], buffPoints[i].position, buffPoints[i].rotation) as GameObject;
                }
            }
            yield return new WaitForSeconds(buffRefreshIntarval);

            if (FightMgr.IsGameOver)
                break;
        }
    }
}
