/*
 * Opens a named UI panel after an optional startDelay. When waitFinish is set, the action stays
 * busy until that panel is no longer showing. It can also close the panel on its own after
 * waitHideTime.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionShowPanel : SceneActionBase
{
    public string panelname;
    public float startDelay = 0;
    public bool isWaitHidePanel = false;
    public float waitHideTime = 0;


    public bool waitFinish = true;

    static public bool waitRun = true;

    public override void DoAction()
    {
        isBusy = true;

        waitRun = true;
        StartCoroutine(ShowPanel());

        if (isWaitHidePanel)
        {
            StartCoroutine(HidePanel());
        }
    }

    public IEnumerator ShowPanel()
    {
        if (startDelay > 0)
        {
            yield return new WaitForSeconds(startDelay);
        }

        UIUtility.ShowPanel(panelname);

		// With waitFinish false, isBusy clears in the same frame the panel is shown; otherwise the
		// panel is checked every frame until it closes.
		while (waitFinish && UIUtility.IsPanelShowing(panelname))
		{
			yield return null;
		}


        isBusy = false;
    }

    private IEnumerator HidePanel()
    {
        if (waitHideTime <= float.Epsilon)
        {
            yield break;
        }

        // startDelay is added so the hide time counts from when the panel opened. For example, a
        // delay of 1 and a hide time of 2 close it 3 seconds after DoAction.
        yield return new WaitForSeconds(startDelay + waitHideTime);
        if (UIUtility.IsPanelShowing(panelname))
        {
            UIUtility.HidePanel(panelname);
        }
    }
}
