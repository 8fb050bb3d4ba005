/*
 * Animates a UISlider and an optional UILabel toward a target value in fixed time steps, showing
 * progress within stepped thresholds. Initialize, or the Lua wrappers that convert a table of
 * numbers, sets the starting state. SetTargetValue sets a target and a step size that Update walks
 * toward every 0.05 seconds, while SetValue jumps at once. UpdateUI maps currentValue onto the
 * threshold list for both the slider fill and the "n/m" text.
 */
using System;
using UnityEngine;

public class UISliderAnimation : MonoBehaviour
{
	public UISlider operatorSlider;
	public UILabel numberRate;
	public int currentValue;
	/// <summary>
	/// Ascending thresholds; UpdateUI stops at the first one currentValue has not reached. An empty
	/// array shows a full bar and the raw value.
	/// </summary>
	public int[] maxValue = new int[0];
	public bool fullMax;
	private int targetValue;
	private int moveSpeed = 20;
	private bool flareSlider;
	private float lastTime;
	/// <summary>
	/// When true, each span is measured from the previous threshold and the shown count restarts
	/// after each passed threshold.
	/// </summary>
	public bool fold = true;

	public int finalValue
	{
		get{ return targetValue; }
	}
	
	private void BuildAnimation()
	{
		if (operatorSlider.foregroundWidget == null)
			return;
		// An existing TweenAlpha is reused rather than stacked; the looping curve pulses alpha 1,
		// 1.5, 1, 0.5 over half a second.
		GameObject node = operatorSlider.foregroundWidget.gameObject;
		TweenAlpha alpha = node.GetComponent<TweenAlpha>();
		if (alpha == null)
			alpha = node.AddComponent<TweenAlpha>();
		Keyframe[] timeline = new Keyframe[4];
		timeline[0] = new Keyframe(0f, 1f);
		timeline[0].tangentMode = 0;
		
		timeline[1] = new Keyframe(0.25f, 1.5f);
		timeline[1].tangentMode = 0;
		
		timeline[2] = new Keyframe(0.5f, 1f);
		timeline[2].tangentMode = 0;
		
		timeline[3] = new Keyframe(0.75f, 0.5f);
		timeline[3].tangentMode = 0;
		
		alpha.animationCurve = new AnimationCurve(timeline);
		alpha.duration = 0.5f;
		alpha.style = UITweener.Style.Loop;
	}
	
	private void ClearAnimation()
	{
		if (operatorSlider == null || operatorSlider.foregroundWidget == null)
			return;
		GameObject node = operatorSlider.foregroundWidget.gameObject;
		TweenAlpha alpha = node.GetComponent<TweenAlpha>();
		if (alpha != null)
			UnityEngine.Object.Destroy(alpha);
	}

	public void InitializeByLua(UISlider slider, UILabel label, int init, object max, bool flare)
	{
		if (max == null)
			return ;
		// The table's numbers arrive as doubles and are truncated to int thresholds.
		var t = (LuaInterface.LuaTable)max;
		var valuesByDouble = t.ToArray<double>();
		var values = new int[t.Count];
		for(int i=0; i<valuesByDouble.Length; i++)
			values[i] = (int)valuesByDouble[i];
		Initialize(slider, label, init, values, flare);
	}

	public void InitializeByLuaNoLabel(UISlider slider, int init, object max, bool flare)
	{
		if (max == null)
			return ;
		var t = (LuaInterface.LuaTable)max;
		var valuesByDouble = t.ToArray<double>();
		var values = new int[t.Count];
		for(int i=0; i<valuesByDouble.Length; i++)
			values[i] = (int)valuesByDouble[i];
		Initialize(slider, null, init, values, flare);
	}

	public void Initialize (UISlider slider, UILabel label, int init, int[] max,  bool flare = false)
	{
		if (max == null)
			return ;
		lastTime = Time.time;
		operatorSlider = slider;
		numberRate = label;
		currentValue = init;
		maxValue = max;
		targetValue = currentValue;
		UpdateUI();

		flareSlider = flare;
		if (flareSlider)
			BuildAnimation();
		else
			ClearAnimation();;
	}
	
	public void SetValue(int newValue)
	{
		lastTime = Time.time;
		// With target equal to current, Update does nothing; SetTargetValue recomputes the speed
		// before any later animated move.
		moveSpeed = 0;
		if(newValue < 0)
			newValue = 0;
		currentValue = newValue;
		targetValue = currentValue;
		UpdateUI();
	}

	public void SetTargetValue(int newValue)
	{
		lastTime = Time.time;
		if(newValue < 0)
			newValue = 0;
		targetValue = newValue;
		// Aims for about 15 steps: from 0 to 300 the speed is 20, and Update lands on 300 after 14
		// ticks.
		moveSpeed = (int)(Mathf.Abs(targetValue - currentValue)/15f);
		if (moveSpeed<1)
			moveSpeed=1;
	}

	/// <summary>
	/// Example with maxValue {100, 250}, fold on and currentValue 130: index 0 is passed, so
	/// showNum becomes 30; index 1 gives showRate 150 and ends the loop, showing 30/150 and a fill
	/// of 0.2.
	/// </summary>
	private void UpdateUI()
	{
		int showNum = currentValue;
		int showRate = 0;
		for (int i=0; i<maxValue.Length; i++)
		{
			if (fold && i-1 >=0 )
			    showRate = maxValue[i] - maxValue[i-1];
			else
			    showRate = maxValue[i];
			if (currentValue < maxValue[i])
				break;

			if (fold && i+1 < maxValue.Length )
				showNum = currentValue - maxValue[i];
		}
		if (operatorSlider!=null)
		{
			if (maxValue.Length == 0 || fullMax){
				operatorSlider.value= 1.0f;
			}else{
				operatorSlider.value = (float)showNum/(float)showRate;
			}
		}
		if (numberRate!=null)
		{
			if (maxValue.Length == 0)
				numberRate.text = currentValue >= 0 ? currentValue.ToString() : 0.ToString();
			else if (showNum<0 || showRate <0)
				numberRate.text = "--/--";
			else
				numberRate.text = showNum.ToString()+"/"+showRate.ToString();
			if(fullMax)
				numberRate.text = "MAX";
		}
	}
	
	private void Update ()
	{
		if (targetValue == currentValue)
			return ;
		// Limits movement to one step per 0.05 seconds, whatever the frame rate.
		if (Time.time - lastTime < 0.05f)
			return ;
		lastTime = Time.time;
		int dirSpeed = targetValue - currentValue;
		// Reduces the difference to +1 or -1; the equality check above keeps it from being zero.
		dirSpeed /= Mathf.Abs(dirSpeed);
		currentValue += dirSpeed * moveSpeed;
		
		// Snaps once within one step, so the last step lands exactly on the target.
		if(Mathf.Abs(currentValue - targetValue) <= moveSpeed)
			currentValue = targetValue;
		UpdateUI();
	}
}
