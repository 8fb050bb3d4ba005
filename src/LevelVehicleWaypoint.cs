/*
 * Links to the next waypoint and lists the objects to release on arrival; Awake snaps the waypoint
 * onto the nav mesh if a point lies within 2 units.
 */
using UnityEngine;

public class LevelVehicleWaypoint : MonoBehaviour
{
    public LevelVehicleWaypoint nextWaypoint;

    public GameObject[] activateGoOnReach;

    void Awake()
    {
        NavMeshHit hit;

        if (NavMesh.SamplePosition(transform.position, out hit, 2f, NavMesh.AllAreas))
        {
            transform.position = hit.position;
        }
    }

    // ReSharper disable once UnusedMember.Local
    void OnWaypointReach()
    {

    }
}
