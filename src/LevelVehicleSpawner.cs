/*
 * After spawnDelay seconds, loads creature bossEntry at this transform, replaces its
 * NormalCreatureAI with a LevelVehicleAI starting at bossWaypointHead, and sets its move speed to
 * 9.6.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// instantiate creature.
/// </summary>
public class LevelVehicleSpawner : MonoBehaviour
{
    public float spawnDelay;

    public int bossEntry;

    public LevelVehicleWaypoint bossWaypointHead;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(spawnDelay);

        CreatureLoader2.LoadCreatureAsync(bossEntry, transform, (boss) => {
            if (boss == null) return;
            NormalCreatureAI ai = boss.GetComponent<NormalCreatureAI>();
            if (ai != null)
            {
                // Removing it leaves LevelVehicleAI as the only movement logic the spawner
                // attaches.
                UnityEngine.Object.Destroy(ai);
                ai = null;
            }

            LevelVehicleAI bossAI = boss.gameObject.AddMissingComponent<LevelVehicleAI>();
            bossAI.waypoint = bossWaypointHead;

            boss.SetMoveSpeed(9.6f);
        }, true);
    }
}   
