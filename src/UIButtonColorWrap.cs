/*
 * Exposes NGUI's UIButtonColor to Lua as the library UIButtonColor, with MonoBehaviour as its base
 * type, so scripts also reach the members of MonoBehaviour through it. Each field has a getter and,
 * unless read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot
 * 1 holds no UIButtonColor. New raises an error: a UIButtonColor comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIButtonColorWrap
{
	/// <summary>
	/// Cached Type pushed by GetClassType.
	/// </summary>
	private static Type classType = typeof(UIButtonColor);

	/// <summary>
	/// Registers New, GetClassType and __eq, plus tweenTarget and defaultColor. MonoBehaviour is
	/// the base type for member lookups not listed here.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIButtonColor),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("tweenTarget", get_tweenTarget, set_tweenTarget),
			new LuaField("defaultColor", get_defaultColor, set_defaultColor),
		};

		LuaScriptMgr.RegisterLib(L, "UIButtonColor", typeof(UIButtonColor), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Always raises a Lua error, so nothing is pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIButtonColor(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIButtonColor class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// The component comes from slot 1. luaL_error does not return, so tweenTarget is read only
	/// from a live UIButtonColor.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tweenTarget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButtonColor obj = (UIButtonColor)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name tweenTarget");
			else
				LuaDLL.luaL_error(L, "attempt to index tweenTarget on a nil value");
		}

		LuaScriptMgr.Push(L, obj.tweenTarget);
		return 1;
	}

	/// <summary>
	/// Same check as get_tweenTarget, then pushes defaultColor.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_defaultColor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButtonColor obj = (UIButtonColor)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name defaultColor");
			else
				LuaDLL.luaL_error(L, "attempt to index defaultColor on a nil value");
		}

		// Color is a struct, so Lua receives the value as it is now, and later changes to the
		// field are not reflected in it.
		LuaScriptMgr.Push(L, obj.defaultColor);
		return 1;
	}

	/// <summary>
	/// Assignment arrives as table, key, value, so the GameObject is read from slot 3. The result
	/// is cast to GameObject.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tweenTarget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButtonColor obj = (UIButtonColor)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name tweenTarget");
			else
				LuaDLL.luaL_error(L, "attempt to index tweenTarget on a nil value");
		}

		obj.tweenTarget = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_defaultColor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButtonColor obj = (UIButtonColor)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name defaultColor");
			else
				LuaDLL.luaL_error(L, "attempt to index defaultColor on a nil value");
		}

		// GetColor converts the slot-3 Lua value into a Color, which is stored directly in
		// defaultColor.
		obj.defaultColor = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	/// <summary>
	/// Both sides are converted with as UnityEngine.Object and compared with Unity's ==. Two values
	/// that are not Unity objects both become null and compare equal.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
