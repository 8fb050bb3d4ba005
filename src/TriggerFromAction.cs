// A trigger that a scene action starts (Action3's FocusTrigger).
using System.Collections;
using UnityEngine;

public class TriggerFromAction : MonoBehaviour
{
    public SceneActionBase[] actions;

    public bool isTriggerFinished { get; private set; }

    /// <summary>
    /// Clears the finished flag before the coroutine starts, so a caller polling isTriggerFinished
    /// sees false until every action has run.
    /// </summary>
    public void StartTrigger()
    {
        isTriggerFinished = false;
        StartCoroutine(RunActions());
    }

    IEnumerator RunActions()
    {
        // With no actions array the coroutine reaches the end without yielding, so
        // isTriggerFinished becomes true within StartTrigger itself.
        if (actions != null)
        {
            foreach (SceneActionBase action in actions)
            {
                if (action == null)
                {
                    continue;
                }
                action.DoAction();
                // Every action costs at least one frame, even one that never reports busy.
                yield return null;
                while (action.isBusy)
                {
                    yield return null;
                }
            }
        }
        isTriggerFinished = true;
    }
}
