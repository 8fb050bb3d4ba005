/*
 * Releases stage groups one at a time, in array order. Each ReleaseStage call either detaches the
 * children of the current group or, if the group carries a LevelPvP2Tower, activates the group
 * itself. It then advances curStage. Once every group has been released, further calls do nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LevelSubStages : MonoBehaviour
{
    public GameObject[] vecStage;
    int curStage = 0;

    public int GetCurStage()
    {
        return curStage;
    }

    public void ReleaseStage()
    {
        if (vecStage.Length > curStage)
        {
            GameObject parent = vecStage[curStage];
            if (parent.GetComponent<LevelPvP2Tower>() == null)
            {
                List<Transform> child = new List<Transform>();
                for (int i = 0; i < parent.transform.childCount; ++i)
                {
                    Transform c = parent.transform.GetChild(i);

                    child.Add(c);
                }

                child.ForEach(c => { c.parent = null; });
            }
            else
            {
                parent.SetActive(true);
            }
            ++curStage;
        }
    }
}
