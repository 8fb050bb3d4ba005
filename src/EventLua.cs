/*
 * Runs one Lua function when its chosen event fires: when an OnTimer countdown expires, or when
 * the component is disabled or destroyed.
 */
using UnityEngine;

public class EventLua : MonoBehaviour
{
	public string eventtype;
	public string functionLua;
	private CTimer mTimer;

	void Start ()
	{
	}

	public void SetEventData(string strType,string strLua,float nSec)
	{
		if(strType == "OnTimer")
		{
			mTimer = new CTimer();
			mTimer.StartUp(nSec);
		}

		eventtype = strType;
		functionLua= strLua;
	}
	
	void Update ()
	{
	  if(eventtype=="OnTimer" && mTimer != null && mTimer.IsActive() && mTimer.IsTimeOut())
	  {
		  LuaSystem.Instance().RunScript(functionLua);
		  mTimer.Clear();
		  // This removes only this component. It still raises OnDestroy, but eventtype is
		  // "OnTimer", so the script does not run a second time.
		  Destroy(this);
	  }
   }
	
	void OnDisable()
	{
		if(functionLua!=null && eventtype=="OnDisable")
		{
			LuaSystem.Instance().RunScript(functionLua);
		}
	}
	
	void OnDestroy()
	{
		// mTimer is only created for "OnTimer" events, so on this "OnDestroy" path it is null and
		// the script runs.
		if(functionLua!=null && eventtype=="OnDestroy" && (mTimer == null || mTimer.IsActive()))
		{
			LuaSystem.Instance().RunScript(functionLua);
			if(mTimer != null)
				mTimer.Clear();
		}
	}
}
