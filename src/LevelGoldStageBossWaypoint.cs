/*
 * Marks one point in a linked chain of boss waypoints. At Awake it snaps onto the nearest navmesh
 * point within 2 units, and it enables the listed objects when OnWaypointReach runs.
 */
using UnityEngine;

public class LevelGoldStageBossWaypoint : MonoBehaviour {

    public LevelGoldStageBossWaypoint nextWaypoint;
    public GameObject[] activateGoOnReach;

    void Awake()
    {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(transform.position, out hit, 2f, -1))
        {
            transform.position = hit.position;
        }
    }

    void OnWaypointReach()
    {
        foreach (GameObject go in activateGoOnReach)
            go.SetActive(true);
    }
}
