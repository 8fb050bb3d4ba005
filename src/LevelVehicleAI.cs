/*
 * Drives a unit along a chain of LevelVehicleWaypoint objects. Every 0.2 s it either runs toward
 * the current waypoint or, once it is there, notifies the waypoint, releases the waypoint's listed
 * objects, and moves on to nextWaypoint. It stops when the chain ends or when OnDead disables it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelVehicleAI : MonoBehaviour
{
    public LevelVehicleWaypoint waypoint;

    GameUnit gameunit;

    float updateTimer;

    void Start()
    {
        gameunit = GetComponent<GameUnit>();
        if (gameunit == null)
        {
            enabled = false;
            return;
        }
    }

    void Update()
    {
        updateTimer -= Time.deltaTime;

        if (updateTimer > 0)
        {
            return;
        }

        // The timer starts at zero, so the first check happens on the first Update.
        updateTimer=0.2f;

        if (waypoint == null)
        {
            return;
        }

        if (gameunit.CheckPosition(waypoint.transform.position))
        {
            waypoint.SendMessage("OnWaypointReach", SendMessageOptions.DontRequireReceiver);

            if (waypoint.activateGoOnReach != null && waypoint.activateGoOnReach.Length > 0)
            {
                // Plays the Open animation while BornCreatures detaches the listed objects'
                // children.
                gameunit.animator.CrossFade("Open", 0f, 0);

                StartCoroutine(BornCreatures(waypoint.activateGoOnReach));
            }

            waypoint = waypoint.nextWaypoint;
        }
        else
        {
            gameunit.RunTo(waypoint.transform.position,0.8f);
        }
	}

    /// <summary>
    /// After 0.9 s, unparents each child of each listed object, one roughly every 0.5 s. The
    /// children are copied into a list first because unparenting changes childCount and child
    /// indices. For example, an object with two children releases the first after about 0.9 s and
    /// the second after about 1.4 s.
    /// </summary>
    IEnumerator BornCreatures(GameObject[] activateGoOnReach)
    {
        yield return new WaitForSeconds(0.9f);

        for (int i = 0; i < activateGoOnReach.Length; i++)
        {
            List<Transform> children = new List<Transform>();

            for (int j = 0; j < activateGoOnReach[i].transform.childCount; j++)
            {
                Transform child = activateGoOnReach[i].transform.GetChild(j);

                children.Add(child);
            }

            for (int k = 0; k < children.Count; k++)
            {
                yield return StartCoroutine(BornCreature(children[k]));
                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    IEnumerator BornCreature(Transform activateGo)
    {
        activateGo.parent = null;

        yield return null;
    }

    void OnDead()
    {
        enabled = false;
    }
}
