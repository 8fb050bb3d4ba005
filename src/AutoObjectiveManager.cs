// The auto-battle goals of a level, in the order they were added.
using System.Collections.Generic;
using UnityEngine;

public class AutoObjectiveManager
{
    const float ENGAGE_RADIUS = 4f;
    const float REACH_DISTANCE = 1f;

    List<AutoObjective> objectives = new List<AutoObjective>();

    /// <summary>
    /// Null and duplicate objectives are ignored, so adding one twice keeps a single entry.
    /// </summary>
    public void Add(AutoObjective objective)
    {
        if (objective != null && !objectives.Contains(objective))
        {
            objectives.Add(objective);
        }
    }

    public void Add(AutoObjective[] list)
    {
        foreach (AutoObjective objective in list)
        {
            Add(objective);
        }
    }

    /// <summary>
    /// Completed and destroyed objectives are dropped for good. Then the highest priority active
    /// one that isn't NoAuto is chosen. On a tie the earliest added wins, because only a strictly
    /// higher priority replaces it.
    /// </summary>
    public AutoObjective GetNext()
    {
        objectives.RemoveAll(o => o == null || o.isComplete);
        AutoObjective next = null;
        foreach (AutoObjective o in objectives)
        {
            if (o.objectiveType != AutoObjectiveTypes.NoAuto && o.gameObject.activeInHierarchy && (next == null || o.priority > next.priority))
            {
                next = o;
            }
        }
        return next;
    }

    /// <summary>
    /// A Move goal completes within REACH_DISTANCE (1 unit) and otherwise runs the warrior there.
    /// Every other type runs the warrior to the goal only while no enemy is within ENGAGE_RADIUS.
    /// </summary>
    public void UpdateWarriorAutoObjective(Warrior warrior, bool working, bool interrupted = false)
    {
        if (!working || interrupted || warrior == null || warrior.isDead || warrior.isSpellProcessing || FightMgr.pause)
        {
            return;
        }
        AutoObjective next = GetNext();
        if (next == null)
        {
            return;
        }
        Vector3 goal = next.transform.position;
        if (next.objectiveType == AutoObjectiveTypes.Move)
        {
            if ((goal - warrior.transform.position).magnitude <= REACH_DISTANCE)
            {
                next.SetComplete();
                return;
            }
            warrior.RunTo(goal, 0.5f, false);
        }
        else if (warrior.FindNearestEnemy(ENGAGE_RADIUS) == null)
        {
            warrior.RunTo(goal, 0.8f, false);
        }
    }
}
