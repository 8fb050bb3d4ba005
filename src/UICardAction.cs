/*
 * Plays a list of keyframes on a target transform, each moving position, rotation and scale from
 * where the previous one ended to its own values over its length. Play sets the range and
 * callback, Update advances time and interpolates, and when a keyframe completes the current
 * transform is recaptured as the start of the next. Past the last frame of the range the action
 * stops and the finish callback runs once.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 为了优化动画播放效果。改用使用当前值插值到目标值的方式来做...
/// </summary>
[Serializable]
public class UICardActionData {
    public float length = 0;
    public Vector3 position = Vector3.zero;
    public Vector3 scale = Vector3.zero;
    public Quaternion rotation = Quaternion.identity;

    public bool valid {
        get { return length > 0; }
    }

    /// <summary>
    /// Blends from the given values toward this keyframe; perc 0 keeps them and 1 reaches the
    /// target.
    /// </summary>
    public void Lerp(float perc,ref Vector3 pos, ref Quaternion rot, ref Vector3 sca){
        pos = Vector3.Lerp(pos, position, perc);
        rot = Quaternion.Slerp(rot, rotation, perc);
        sca = Vector3.Lerp(sca, scale, perc);
    }

    /// <summary>
    /// Interpolates from fixed start values, so perc is absolute progress rather than a per-frame
    /// step.
    /// </summary>
    public void Lerp(float perc,Transform trans,Vector3 oPos,Quaternion oRat,Vector3 oSca){
        Lerp(perc, ref oPos, ref oRat, ref oSca);
        trans.localScale = oSca;
        trans.localPosition = oPos;
        trans.localRotation = oRat;
    }
}



/// <summary>
/// 卡牌动画处理.
/// 支持任意Gameobject播放任意在制作界面制作的动作...
/// </summary>
public class UICardAction : MonoBehaviour {
    public float time;                          // 计算播放时间

    public GameObject actionTarget;             // 动作目标.

    private Vector3 originalPosition;           // 原位置.
    private Vector3 originalScale;              // 原缩放.
    private Quaternion originalRotation;        // 原旋转.

    private Action<UICardAction> onFinish = null;//完成之后的回掉.

    private float timeElapse;                   // 动作经过时间.
    public List<UICardActionData> keyActions = new List<UICardActionData>(); // 关键帧动作序列.

    private int keyPos = -1;                    // 动作当前关键帧的位置....
    private int endingPos = -1;                 // 动作结束动作空间的位置....
    public UICardActionData currentAction {
        get { return (keyPos >= 0 && keyPos <= endingPos) ? keyActions[keyPos] : null; }
    }

    public bool isPlaying{
        get { return keyPos != -1; }
    }

    public void Play(int _beginFrame = 0, int _endFrame = -1,Action<UICardAction> _onFinish = null){
        onFinish = _onFinish;
        startAction(_beginFrame,_endFrame);
    }

    /// <summary>
    /// Drops keyframes with zero or negative length, walking backwards so removals do not skip
    /// entries; the target defaults to this object.
    /// </summary>
    void Awake(){
        for(int r = keyActions.Count - 1;r >= 0;r-- ){
            if(!keyActions[r].valid){
                Debug.LogWarning("Invalid Action Data ! Index :" + r);
                keyActions.RemoveAt(r);
            }
        }

        if(actionTarget == null) actionTarget = gameObject;
    }

	void Update(){
        if(keyPos == -1)return;
        UICardActionData action = currentAction;
        if(action == null){
            stopAction();
            return;
        }

        timeElapse += Time.deltaTime;
        float perc = Mathf.Clamp01(timeElapse / action.length);
        action.Lerp(perc, actionTarget.transform,originalPosition, originalRotation, originalScale);
        // Clamp01 yields exactly 1 once time reaches the length, so this comparison holds;
        // leftover time is discarded when the next frame starts.
        if(perc == 1) startAction(++keyPos,endingPos);
	}

    /// <summary>
    /// An end of -1 or past the list means the last keyframe, e.g. Play(1) on four frames plays 1
    /// to 3. Start values are captured here, so each frame begins from the current transform.
    /// </summary>
    void startAction(int frame,int end){
        keyPos = frame;
        if(end == -1 || end >= keyActions.Count) end = keyActions.Count - 1;
        endingPos = end;
        timeElapse = 0;
        originalPosition = actionTarget.transform.localPosition;
        originalRotation = actionTarget.transform.localRotation;
        originalScale = actionTarget.transform.localScale;
    }
    /// <summary>
    /// Clears the callback first, so stopping by hand runs no callback.
    /// </summary>
    public void Stop(){
        onFinish = null;
        stopAction();
    }

    /// <summary>
    /// Clears the callback before invoking it, so a callback that calls Play can register a new one
    /// without it being wiped.
    /// </summary>
    public void stopAction(){
        keyPos = -1;
        timeElapse = 0;
        endingPos = -1;
        if(onFinish != null){
            Action<UICardAction> callback = onFinish;
            onFinish = null;
            callback(this);
        }
    }
}
