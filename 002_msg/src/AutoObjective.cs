/*
 * Marks an object as a goal of the auto battle: a unit to kill (Kill, or KillWarrior for the tower
 * defence creatures that hunt heroes), a place to walk to (Move), or an object that auto battle
 * leaves alone (NoAuto). Higher priority goes first. The goal is done once SetComplete is called
 * or its unit dies.
 */
using UnityEngine;

public class AutoObjective : MonoBehaviour
{
    public int priority;
    public AutoObjectiveTypes objectiveType = AutoObjectiveTypes.Kill;

    public bool isComplete { get; private set; }

    public void SetComplete()
    {
        isComplete = true;
    }

    void OnDead()
    {
        SetComplete();
    }
}
