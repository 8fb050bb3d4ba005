/*
 * Exposes NGUI's TweenScale tween to Lua as the library TweenScale, with UITweener as its base
 * type, so scripts also reach the members of UITweener through it. Each field has a getter and,
 * unless read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot
 * 1 holds no TweenScale. New raises an error: a TweenScale comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class TweenScaleWrap
{
	/// <summary>
	/// Cached Type returned by GetClassType.
	/// </summary>
	private static Type classType = typeof(TweenScale);

	/// <summary>
	/// Registers New, GetClassType and __eq, with no Begin, plus the Vector3 members from, to and
	/// value. The UITweener base supplies the remaining tween members to scripts.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateTweenScale),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("from", get_from, set_from),
			new LuaField("to", get_to, set_to),
			new LuaField("value", get_value, set_value),
		};

		LuaScriptMgr.RegisterLib(L, "TweenScale", typeof(TweenScale), regs, fields, typeof(UITweener));
	}

	/// <summary>
	/// Raises a Lua error because instances come only from C#, and pushes nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTweenScale(IntPtr L)
	{
		LuaDLL.luaL_error(L, "TweenScale class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getter pattern: object in slot 1, name in slot 2. luaL_error does not return, so the push is
	/// reached only with a live TweenScale.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_from(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TweenScale obj = (TweenScale)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name from");
			else
				LuaDLL.luaL_error(L, "attempt to index from on a nil value");
		}

		// Pushes a Vector3 value.
		LuaScriptMgr.Push(L, obj.from);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_to(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TweenScale obj = (TweenScale)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name to");
			else
				LuaDLL.luaL_error(L, "attempt to index to on a nil value");
		}

		LuaScriptMgr.Push(L, obj.to);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TweenScale obj = (TweenScale)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		LuaScriptMgr.Push(L, obj.value);
		return 1;
	}

	/// <summary>
	/// The new scale is in slot 3, the value side of table, key, value, and is read as a Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_from(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TweenScale obj = (TweenScale)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name from");
			else
				LuaDLL.luaL_error(L, "attempt to index from on a nil value");
		}

		obj.from = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_to(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TweenScale obj = (TweenScale)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name to");
			else
				LuaDLL.luaL_error(L, "attempt to index to on a nil value");
		}

		// Same read as set_from, stored into to.
		obj.to = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TweenScale obj = (TweenScale)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		// Overwrites value directly.
		obj.value = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	/// <summary>
	/// Each side is converted with as UnityEngine.Object before Unity's ==, so a destroyed
	/// TweenScale equals null.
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
