/*
 * Pauses the fight, or resumes it when isResume is set. It flags the PvE controller, sets
 * FightMgr.pause, stops the active warrior on pause and releases any long press held on the bottom
 * panel. isBusy rises and falls within the same frame.
 */
using System.Collections;
using UnityEngine;

public class Action4 : SceneActionBase
{
    public bool isResume = false;

    public override void DoAction()
    {
        StartCoroutine(DoActionInternal());
    }

    IEnumerator DoActionInternal()
    {
        if (ControllerPvE.Instance)
        {
            ControllerPvE.Instance.isAfterPauseAction = true;
        }
        isBusy = true;
        FightMgr.pause = !isResume;
        if (FightMgr.pause && FightMgr.Instance.activeWarrior != null)
        {
            FightMgr.Instance.activeWarrior.Stop();
        }
        if (PveFightBottomPanel.instance != null && PveFightBottomPanel.instance.longPressEvent != null)
        {
            PveFightBottomPanel.instance.longPressEvent.OnContinueRelease();
        }
        isBusy = false;
        yield return null;
    }
}
