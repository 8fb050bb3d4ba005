/*
 * Converts the serialized patrol points into a runtime array of positions, actions and parameters,
 * returns it with the patrol mode through GetPatrolPath, and draws the route as gizmo lines.
 * Start, or any gizmo draw outside play mode, rebuilds the array. RndPoint mode joins every pair
 * of points, other modes chain consecutive points, and Loop also links the last point back to the
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode]
public class PatrolPath : MonoBehaviour {
    public PatrolTypes patrolType;
	public PatrolPathPoint[] points = new PatrolPathPoint[0];

	public Color pathColor = Color.white;

    private RuntimePatrolPathPoint[] runtimePath;

	// Use this for initialization
	void Start () {
        InitRuntimePatrolPathPoint();
	}

    public void InitRuntimePatrolPathPoint()
    {
        List<RuntimePatrolPathPoint> runtimeList = new List<RuntimePatrolPathPoint>();

        foreach (PatrolPathPoint point in points)
        {
            RuntimePatrolPathPoint runtimePoint = new RuntimePatrolPathPoint();
            // A point without a transform is dropped, so every later point moves up one index in
            // the runtime array compared with points.
            if (null == point.pathObj)
            {
                continue;
            }
            // Vector3 is a value type, so this snapshots the position, and moving the transform
            // later has no effect until InitRuntimePatrolPathPoint runs again.
            runtimePoint.position = point.pathObj.position;
            runtimePoint.action = point.action;
            runtimePoint.actionParam = point.actionParam;
            runtimeList.Add(runtimePoint);
        }

        runtimePath = runtimeList.ToArray();
    }

    public void GetPatrolPath(out PatrolTypes patrolType, out RuntimePatrolPathPoint[] path)
    {
        patrolType = this.patrolType;
        path = runtimePath;
    }

    void OnDrawGizmos()
    {
        // Outside play mode the path is rebuilt on every gizmo draw, so the lines follow
        // transforms as they are moved in the editor.
        if (Application.isEditor == true)
        {
            if (Application.isPlaying == false)
            {
                Start();
            }
        }

        if (runtimePath == null || runtimePath.Length == 0)
        {
            return;
        }


        if (PatrolTypes.RndPoint == patrolType)
        {
            // Every pair is joined, so n points give n(n-1)/2 lines; for example, 4 points draw 6
            // lines.
            for (int i = 0; i < runtimePath.Length; i++)
                for (int j = i + 1; j < runtimePath.Length; j++)
                {
                    Gizmos.color = pathColor;
                    Gizmos.DrawLine(runtimePath[i].position, runtimePath[j].position);
                }
        }
        else
        {
            RuntimePatrolPathPoint prevPoint = null;
            for (int i = 0; i < runtimePath.Length; i++)
            {
                RuntimePatrolPathPoint point = runtimePath[i];
                if (point != null)
                {
                    if (prevPoint != null)
                    {
                        Gizmos.color = pathColor;
                        Gizmos.DrawLine(prevPoint.position, point.position);
                    }
                    prevPoint = point;
                }
            }


            // With points A, B and C this draws C-A after A-B and B-C; with a single point it is
            // skipped because prevPoint is already runtimePath[0].
            if (PatrolTypes.Loop == patrolType && runtimePath.Length > 0 && prevPoint != runtimePath[0])
            {
                Gizmos.color = pathColor;
                Gizmos.DrawLine(prevPoint.position, runtimePath[0].position);
            }
        }



    }
}

[System.Serializable]
public class PatrolPathPoint
{
    public Transform pathObj;

    public PatrolActions action;
    public string actionParam;
}

public class RuntimePatrolPathPoint
{
    public Vector3 position;

    public PatrolActions action;
    public string actionParam;
}
