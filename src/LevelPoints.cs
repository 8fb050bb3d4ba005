/*
 * Holds a spell point transform and an array of group points, both set in the inspector.
 */
using UnityEngine;

public class LevelPoints : MonoBehaviour
{
    public Transform spellPoint = null;
    public GroupPoint[] groupPoints;
}
