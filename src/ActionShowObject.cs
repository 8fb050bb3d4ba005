/*
 * Sets the target active or inactive according to isShow, then stays busy for fWaitTime seconds. A
 * null target only produces the wait.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionShowObject : SceneActionBase
{
    public GameObject target;
    public bool isShow;
    public float fWaitTime = 0;

    public override void DoAction()
    {
        isBusy = true;

        if (target != null)
        {
            target.SetActive(isShow);
        }
        StartCoroutine(Wait());
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(fWaitTime);
        isBusy = false;
    }
}
