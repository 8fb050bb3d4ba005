/*
 * Snaps the main camera's LookTargetCamera to targetPos and switches it back on, then clears
 * isBusy after fWaitTime seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionResumeCamera : SceneActionBase
{
    public float fWaitTime = 0;
    public Transform targetPos;

    public override void DoAction()
    {
        LookTargetCamera cmpLookTargetCamera = Camera.main.GetComponent<LookTargetCamera>();
        if (cmpLookTargetCamera != null)
        {
            cmpLookTargetCamera.UpdateTargetPosImmediate(targetPos.position);
            cmpLookTargetCamera.enabled = true;
        }
        // The wait and the isBusy reset run whether or not the camera component was found.
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(fWaitTime);
        isBusy = false;
    }
}
