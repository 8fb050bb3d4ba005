/*
 * Exposes the Doodad component to Lua using the same register-and-forward pattern as the
 * CityBuilding binding, under the "Doodad" library with MonoBehaviour as its base and no fields.
 * Each callback checks the argument count including self, reads the Doodad from slot 1, converts
 * any further argument and forwards the call. Only GetClassType and the equality metamethod push a
 * result back.
 */
using System;
using UnityEngine;
using LuaInterface;

public class DoodadWrap
{
	static Type classType = typeof(Doodad);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Awake", Awake),
			new LuaMethod("Start", Start),
			new LuaMethod("OnClick", OnClick),
			new LuaMethod("OnSelect", OnSelect),
			new LuaMethod("OnEnter", OnEnter),
			new LuaMethod("OnExit", OnExit),
			new LuaMethod("OnPress", OnPress),
			new LuaMethod("UnOnPress", UnOnPress),
			new LuaMethod("New", _CreateDoodad),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// The field table is empty, so Doodad exposes no properties to Lua through this binding.
		LuaField[] fields = new LuaField[]
		{
		};

		// Registering with MonoBehaviour as the base gives Doodad a parent library;
		// CityBuildingWrap in turn names Doodad as its own base.
		LuaScriptMgr.RegisterLib(L, "Doodad", typeof(Doodad), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Bound to "New" and always raises an error, so Doodads reach Lua only as existing objects.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateDoodad(IntPtr L)
	{
		LuaDLL.luaL_error(L, "Doodad class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Awake and Start take only self; a script calls them directly, separately from Unity's own
	/// lifecycle calls.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Awake(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		obj.Awake();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		obj.Start();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		obj.OnClick();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSelect(IntPtr L)
	{
		// Takes two arguments: the Doodad, and a boolean read from slot 2 with GetBoolean.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.OnSelect(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEnter(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.OnEnter(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnExit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.OnExit(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		obj.OnPress();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnOnPress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Doodad obj = (Doodad)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Doodad");
		obj.UnOnPress();
		return 0;
	}

	/// <summary>
	/// Same equality rule as in CityBuildingWrap: non-Unity operands become null before Unity's
	/// overloaded == compares them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object l = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object r = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = l == r;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
