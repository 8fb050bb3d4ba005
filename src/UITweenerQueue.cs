/*
 * Plays NGUI tweens one after another. Each pushed tween is rewound, its object is hidden, and its
 * finish event is pointed back at the queue. StartTweener stores the completion callback and
 * starts the first tween. Each finish then dequeues, shows and plays the next tween, and an empty
 * queue calls AllFinish once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class UITweenerQueue  {

	public delegate void VoidDelegate();
	//动作队列
	private Queue<UITweener> actionQueue = new Queue<UITweener>();
	private UITweener		currentTween ;
	
	private float			lastTimeByTween = 0f;
	
	//队列完成回调
	public VoidDelegate		AllFinish;
	
	public void PushTweener(UITweener tween)
	{
		if (tween == null) return;
		tween.ResetToBeginning();
		tween.gameObject.SetActive(false);
		tween.SetOnFinished(new EventDelegate(OnFinishedByTween));
		actionQueue.Enqueue(tween);
	}
	
	/// <summary>
	/// 清空队列
	/// </summary>
	public void ClearTweener()
	{
		currentTween = null;
		lastTimeByTween = 0f;
		actionQueue.Clear();
		AllFinish = null;
	}
	
	/// <summary>
	/// 按队列启动
	/// </summary>
	public void StartTweener(VoidDelegate finishCallback)
	{
		AllFinish = finishCallback;
		OnFinishedByTween();
	}
	
	//当前动作完成事件
	private void OnFinishedByTween()
	{
		if (actionQueue.Count > 0)
		{
			UITweener tween = actionQueue.Dequeue();
			tween.ResetToBeginning();
			tween.gameObject.SetActive(true);
			tween.PlayForward();
			currentTween = tween;
			lastTimeByTween = Time.time;
			return;
		}
		
		currentTween = null;
		lastTimeByTween = 0f;
		
		if (AllFinish != null)
		{
			AllFinish();
		}
	}
	
	/// <summary>
	///  防止EventFinish回调不触发的情况
	/// </summary>
	public void UpdateTween()
	{
		if (currentTween == null) return;
		
		// A tween with delay 0.2 and duration 0.5 is treated as finished 1.9 s after it started,
		// even if its finish event never came. This only works while the owner calls UpdateTween
		// every frame.
		if (Time.time - lastTimeByTween < currentTween.delay + currentTween.duration + 1.2f) return;
		
		OnFinishedByTween();
		
	}
}
