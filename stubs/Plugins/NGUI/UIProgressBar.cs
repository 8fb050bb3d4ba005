// Stands in for NGUI's UIProgressBar, UISlider and UIScrollBar: a 0..1 value that runs onChange when it changes;
// the slider has the project's trailing background bar (PlayAnimateBg), the scroll bar a bar size.
using System.Collections.Generic;
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	public enum FillDirection { LeftToRight, RightToLeft, BottomToTop, TopToBottom }

	public UIWidget foregroundWidget;
	public UIWidget backgroundWidget;
	public List<EventDelegate> onChange = new List<EventDelegate>();

	[SerializeField] protected FillDirection mFill = FillDirection.LeftToRight;
	[SerializeField] protected float mValue = 1f;

	public FillDirection fillDirection
	{
		get { return mFill; }
		set { mFill = value; }
	}

	public float value
	{
		get { return mValue; }
		set
		{
			value = Mathf.Clamp01(value);
			if (mValue == value) return;
			mValue = value;
			EventDelegate.Execute(onChange);
		}
	}

	public float alpha
	{
		get
		{
			if (foregroundWidget != null) return foregroundWidget.alpha;
			return backgroundWidget != null ? backgroundWidget.alpha : 1f;
		}
		set
		{
			if (foregroundWidget != null) foregroundWidget.alpha = value;
			if (backgroundWidget != null) backgroundWidget.alpha = value;
		}
	}
}

public class UISlider : UIProgressBar
{
	// how much of the bar the trailing background covers per second
	const float animateBgSpeed = 1f;

	float mBgValue = 1f;
	float mBgTarget = 1f;
	bool mBgAnimating;

	// lets the background bar follow to the given value over time
	public void PlayAnimateBg(float target)
	{
		mBgTarget = Mathf.Clamp01(target);
		mBgAnimating = mBgValue != mBgTarget;
	}

	public bool IsAnimate() { return mBgAnimating; }

	protected virtual void Update()
	{
		if (!mBgAnimating) return;
		float step = animateBgSpeed * Time.deltaTime;
		float diff = mBgTarget - mBgValue;
		if (Mathf.Abs(diff) <= step)
		{
			mBgValue = mBgTarget;
			mBgAnimating = false;
		}
		else mBgValue += diff > 0f ? step : -step;
	}
}

public class UIScrollBar : UISlider
{
	[SerializeField] protected float mSize = 1f;

	// the part of the content that is visible
	public float barSize
	{
		get { return mSize; }
		set { mSize = Mathf.Clamp01(value); }
	}
}
