/*
 * Sets the global GameMode.isActionPlay flag and stays busy for fWaitTime seconds.
 * LevelPvEMOBAScript.FinishStage waits while this flag is true, so setting it false here lets the
 * victory sequence go on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 停止完成场景内SydaTor播放,用于引导关卡中暂停场景内SydaTor，等待玩家操作后继续播放
/// </summary>
public class ActionStopFinish : SceneActionBase
{
    public float fWaitTime = 0;
    public bool isActionPlay = true;

    public override void DoAction()
    {
        isBusy = true;
        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        GameMode.isActionPlay = isActionPlay;

        yield return new WaitForSeconds(fWaitTime);
        isBusy = false;
    }
}
