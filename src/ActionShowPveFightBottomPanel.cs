/*
 * When the PveFightBottomPanel instance exists, shows or hides the default UI screen and sets
 * KofJoystickEvent.isActionHide to the opposite of isShow. It then stays busy for fWaitTime
 * seconds; a wait of 0 or less is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionShowPveFightBottomPanel : SceneActionBase
{
    public bool isShow;
    public float fWaitTime = 0;

    public override void DoAction()
    {
        isBusy = true;
        if (PveFightBottomPanel.instance != null)
        {
            UIUtility.SetScreenVisible(UIUtility.DEFAULT_SCREEN, isShow);

            KofJoystickEvent.isActionHide = !isShow;
        }

        StartCoroutine(Wait());
    }

    public IEnumerator Wait()
    {
        if (fWaitTime > 0)
        {
            yield return new WaitForSeconds(fWaitTime);
        }
        isBusy = false;
    }
}
