using UnityEngine;
using System;

public class BowDragScrollView : MonoBehaviour
{
	public BowScrollView scrollView;		// Reference to the scroll view parent this object should use
	public bool normalDisable = false;		// if disable normal drag & drag event
	public bool horizontal4DragOnly = false; //仅在拖动方向为x轴时能拖动
	public bool vertical4DragOnly = false; //仅在拖动方向为y轴时能拖动
	public Func<Vector3, bool> FuncSetDragEnableByDirect;    //允许自行实现根据拖动方向返回是否允许继续拖动的方法
	Vector3 lastDragDirection = Vector3.zero;  //记录这次拖动的方向

	bool _enableDrag = true;

	LitUITouchLuaEvent touchLuaEvent;
	LitUITouchEvent touchEvent;

	public BowDragScrollView OnClone(BowDragScrollView newer)
	{
		newer.FuncSetDragEnableByDirect = this.FuncSetDragEnableByDirect;
		return newer;
	}


	void Start ()
	{
		if((scrollView = NGUITools.FindInParents<BowScrollView>(transform)) == null)
		{
			enabled = false;
			return;
		}

		if ((touchLuaEvent = GetComponent<LitUITouchLuaEvent>()) != null)
		{
			// chcker mode parallel to CardManager
			touchLuaEvent._cardDragMode = LitUITouchLuaEvent.CardDragMode.Parallel2Card;

			// register a message function
			touchLuaEvent.touchMessageOb.Regist(this, "OnItemTouch");		// will be container own when registered
			touchLuaEvent.dragMesssageOb.Regist(this, "OnItemDrag");		// will be container own when registered
		}
		else if ((touchEvent = GetComponent<LitUITouchEvent>()) != null)
		{
			// chcker mode parallel to CardManager
			touchEvent._cardDragMode = LitUITouchEvent.CardDragMode.Parallel2Card;

			// register a message function
			touchEvent.touchMessage.Regist(this, "OnItemTouch");		// will be container own when registered
			touchEvent.dragMesssage.Regist(this, "OnItemDrag");		// will be container own when registered
		}
		else
		{
			enabled = false;
			return;
		}
	}

	void OnItemTouch(LitUITouchLuaEvent e)
	{
		if(enabled == false)
			return;

		if(e.isTouching == false)
		{
			//松手，拖动过则回弹
			if (lastDragDirection.sqrMagnitude != 0.0f)
			{
				scrollView.Stretch();
			}
			lastDragDirection = Vector3.zero;
		}
		else
		{
			_enableDrag = true;
			__checkFlag = true;
		}
	}

    bool __checkFlag;       //做标记，当过手后才去触发drag事件,只执行一次

	void OnItemDrag(LitUITouchLuaEvent e)
	{
		if (!enabled || e.lastDragingOffset.sqrMagnitude == 0)
			return;

		if (__checkFlag)
		{
			if (FuncSetDragEnableByDirect != null)   //自行实现允许拖动，以此判断为准
			{
				_enableDrag = FuncSetDragEnableByDirect.Invoke(e.lastDragingOffset);
				__checkFlag = false;
			}
			else if (horizontal4DragOnly)   //根据水平拖动判断是否允许后面操作
			{
				_enableDrag = Mathf.Abs(e.lastDragingOffset.x) > Mathf.Abs(e.lastDragingOffset.y);
				__checkFlag = false;
			}
			else if (vertical4DragOnly) //根据垂直拖动判断是否允许后面操作
			{
				_enableDrag = Mathf.Abs(e.lastDragingOffset.y) > Mathf.Abs(e.lastDragingOffset.x);
				__checkFlag = false;
			}
			else
			{
				__checkFlag = true;
				_enableDrag = true;
			}
		}


		if (!_enableDrag)    //过手后首次拖动时禁止后面操作就啥都不做
			return;

		lastDragDirection = e.lastDragingOffset;

		scrollView.ScrollItem(e.lastDragingOffset);
	}
}
