/*
 * Turns a held press into a repeating event. Pressing records the time, and Update fires the C#
 * and Lua continue callbacks once the hold passes startPressTime, then again every triggerTime
 * seconds until release. Release fires the release callbacks and the named Lua UI script, then
 * clears the timers.
 */
using UnityEngine;
using LuaInterface;

public class UIPressContinueEvent : MonoBehaviour {
	
	public delegate void OnContinueEvent();
	public OnContinueEvent OnContinue;
	public OnContinueEvent OnPressRelease;
	
	public LuaFunction OnLuaContinue;
	public LuaFunction OnLuaPressRelease;

	public string luaFunctionRelease;

	public float startPressTime = 1.5f;
	public float triggerTime = 0.5f;
	private float bornTraggerTime;

	private float enterLongPress = 0f;
	private float lastEventTime  = 0f;
	
	void Awake()
	{
		bornTraggerTime = triggerTime;
		UIEventTrigger trigger = gameObject.GetComponent<UIEventTrigger>();
		if (trigger == null){
			trigger = gameObject.AddComponent<UIEventTrigger>();
		}
		trigger.onPress.Clear();
		// The handlers are bound by method name, so renaming OnContinuePress or OnContinueRelease
		// breaks the binding.
		trigger.onPress.Add(new EventDelegate(this, "OnContinuePress"));
		
		trigger.onRelease.Clear();
		trigger.onRelease.Add(new EventDelegate(this, "OnContinueRelease"));
	}
	
	public void OnContinuePress()
	{
		enterLongPress = Time.time;
		lastEventTime = 0f;
	}
	
	public void OnContinueRelease()
	{
		if (OnPressRelease != null)
			OnPressRelease();
		if (OnLuaPressRelease != null)
			OnLuaPressRelease.Call();
		LuaSystem.Instance().RunUIScript(luaFunctionRelease,this);
		enterLongPress = 0f;
		lastEventTime  = 0f;
		triggerTime    = bornTraggerTime;
	}
	
	void OnDestroy()
	{
		if (OnLuaContinue !=null )
		{
			OnLuaContinue.Dispose();
		}
		
		if (OnLuaPressRelease != null )
		{
			OnLuaPressRelease.Dispose();
		}
	}
	
	void Update()
	{
		if (enterLongPress <= 0)
			return;
		
		// With the defaults, a press at t=10 fires first at 11.5, because lastEventTime is 0, then
		// again at 12.0, 12.5 and so on.
		if (Time.time - enterLongPress < startPressTime)
			return;
		
		if (Time.time - lastEventTime < triggerTime)
			return;
		
		lastEventTime = Time.time;
		
		if (triggerTime < 0.05f)
			triggerTime = 0.05f;
		
		if (OnContinue != null)
		{
			OnContinue();
		}
		
		if (OnLuaContinue != null)
		{
			OnLuaContinue.Call();
		}
		
	}
	
}
