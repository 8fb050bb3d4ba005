/*
 * Wraps the Lua runtime in a lazily created singleton component. Instance() builds a persistent
 * object and starts the script manager once, and Update forwards each frame tick. The call methods
 * log script errors and return null instead of throwing.
 */
using UnityEngine;
using System;
using LuaInterface;

public class LuaSystem : MonoBehaviour
{
	private static LuaSystem s_Instance = null;
	public string LuaScriptFile = "mainandroid.lua";

	public static bool IsInit()
	{
		if (s_Instance == null)
			return false;

		return true;
	}

	/// <summary>
	/// Creates the object only on the first call, and IsInit stays false until then;
	/// DontDestroyOnLoad keeps the object across scene loads.
	/// </summary>
	public static LuaSystem Instance()
	{
		if (s_Instance == null)
		{
			GameObject temp = new GameObject ("_LuaSystem");
			GameObject.DontDestroyOnLoad (temp);
			s_Instance = temp.AddComponent<LuaSystem> ();
			// Runs right after AddComponent, so LuaScriptFile still holds its default value here.
			s_Instance.Init ();
		}
		return s_Instance;
	}

	void  Init ()
	{
		Singleton<LuaScriptMgr>.Instance.Start(LuaScriptFile);
	}

	/// <summary>
	/// Returns null when the script call throws, so callers must handle a null result.
	/// </summary>
	public object[] Call(string name, params object[] args)
	{
		object[] objs = null;
		try
		{
			objs = Singleton<LuaScriptMgr>.Instance.CallLuaFunction(name, args);
		}
		catch (System.Exception e)
		{		
			Debug.LogError("Lua Call failed--function:" + name + e.Message);
		}
		return objs; 
	}

	public object[] CacheCall(string name, params object[] args)
	{
		object[] objs = null;
		try
		{
			// Unlike Call, this looks the function up first, so a missing name is logged on its
			// own and also yields null.
			LuaFunction func = Singleton<LuaScriptMgr>.Instance.GetLuaFunction(name);
			if (func != null)
			{
				objs = func.Call(args);
			}
			else
			{
				Debug.LogError("Lua CacheCall function nil:" + name);
			}
		}
		catch (System.Exception e)
		{		
			Debug.LogError("Lua CacheCall failed--function:" + name + e.Message);
		}
		return objs; 
	}
	
	// Update is called once per frame
	public void  Update ()
	{
		Singleton<LuaScriptMgr>.Instance.Update();	
	}
	
	/*
	 * 执行一段lua脚本，最原始的一种执行方式，用于lua源码文件的调用
	 * */
	public void RunUIScript(string info,UnityEngine.Object obj)
	{
		if(string.IsNullOrEmpty(info))
		{
			return;
		}

		// Set before the text runs, so it holds obj while the script executes.
		LuaHelp.LastCtrl = obj;
		
		Singleton<LuaScriptMgr>.Instance.DoString(info);
	}

	public void RunScript(string info)
	{
		if(string.IsNullOrEmpty(info))
		{
			return;
		}
		Singleton<LuaScriptMgr>.Instance.DoString(info);
	}

	public void OnQuit()
	{
		if(s_Instance != null)
		{
			Call("OnQuit");
		}
	}

	public static LuaTable GetTable(string talName)
	{
		return Singleton<LuaScriptMgr>.Instance.GetLuaTable(talName); 
	}
}
