// Marks an object as a goal of the auto battle.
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
