/*
 * Shakes the main camera with the named vibration preset, can hide the screen UI, and stays busy
 * for fWaitTime seconds before clearing isBusy and bringing the UI back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 播放震动效果
/// </summary>
public class ActionPlayVibrate : SceneActionBase {
	

    public float fWaitTime = 0;
    
    public bool hideUI = false;

    public string strVibrate = "vibrate_01";

    public bool isResetCameraMatrix = true;


	/// <summary>
	/// isBusy is set before the coroutine starts, so anything reading it sees the action as running
	/// until Wait clears it.
	/// </summary>
	public override void DoAction() {
        isBusy = true;
        CameraVibrationHelper.Vibrate(Camera.main, strVibrate, false, true);

        if (hideUI) {
            UIUtility.SetScreenVisible(false);
        }

        StartCoroutine(Wait());
	}
    
    IEnumerator Wait() {
        yield return new WaitForSeconds(fWaitTime);
        isBusy = false;

        if (hideUI) {
            UIUtility.SetScreenVisible(true);
        }
    }
}
