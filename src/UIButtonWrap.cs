/*
 * Exposes NGUI's UIButton to Lua as the library UIButton, with UIButtonColor as its base type, so
 * scripts also reach the members of UIButtonColor through it. Each field has a getter and, unless
 * read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot 1
 * holds no UIButton. New raises an error: a UIButton comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIButtonWrap
{
	/// <summary>
	/// The Type that GetClassType pushes; the same object is pushed on every call.
	/// </summary>
	private static Type classType = typeof(UIButton);

	public static void Register(IntPtr L)
	{
		// Library-level functions; __eq is registered with them so that == between two UIButton
		// values from Lua reaches Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIButton),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("onClick", get_onClick, set_onClick),
			new LuaField("isEnabled", get_isEnabled, set_isEnabled),
		};

		LuaScriptMgr.RegisterLib(L, "UIButton", typeof(UIButton), regs, fields, typeof(UIButtonColor));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIButton(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIButton class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onClick(IntPtr L)
	{
		// Slot 1 holds the object being indexed; a null result means it held no wrapped object,
		// and the error below tells a plain Lua table apart from anything else.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButton obj = (UIButton)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onClick on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.onClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnabled(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButton obj = (UIButton)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			else
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isEnabled);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onClick(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButton obj = (UIButton)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onClick");
			else
				LuaDLL.luaL_error(L, "attempt to index onClick on a nil value");
		}

		// The setter replaces the whole delegate list with the one converted from slot 3, rather
		// than adding to the list already on the button.
		obj.onClick = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnabled(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIButton obj = (UIButton)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			else
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
		}

		// GetBoolean converts slot 3 to the value assigned to isEnabled.
		obj.isEnabled = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both arguments pass through "as UnityEngine.Object", so a value that is not a Unity
		// object becomes null; two such values therefore compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both operands are typed UnityEngine.Object, so Unity's overloaded == is used, under
		// which a destroyed object compares equal to null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
