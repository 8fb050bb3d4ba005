/*
 * Exposes NGUI's UIPopupList to Lua as the library UIPopupList, with MonoBehaviour as its base
 * type, so scripts also reach the members of MonoBehaviour through it. Each field has a getter and,
 * unless read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot
 * 1 holds no UIPopupList. New raises an error: a UIPopupList comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIPopupListWrap
{
	private static Type classType = typeof(UIPopupList);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIPopupList),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("items", get_items, set_items),
			new LuaField("onChange", get_onChange, set_onChange),
			new LuaField("value", get_value, set_value),
		};

		LuaScriptMgr.RegisterLib(L, "UIPopupList", typeof(UIPopupList), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIPopupList(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so the return after it is
		// never reached and exists only because the method must return an int.
		LuaDLL.luaL_error(L, "UIPopupList class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_items(IntPtr L)
	{
		// The receiver comes from slot 1. The cast is a direct one, so an object of some other
		// type throws InvalidCastException instead of reaching the null check below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPopupList obj = (UIPopupList)o;

		if (obj == null)
		{
			// The Lua type of slot 1 decides the message. A table gets "unknown member name", and
			// any other value, nil included, gets the nil-index text. Either way luaL_error does
			// not return, so obj is never dereferenced while null.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name items");
			else
				LuaDLL.luaL_error(L, "attempt to index items on a nil value");
		}

		// The return value 1 tells Lua that one result, the items list, sits on top of the stack.
		LuaScriptMgr.PushObject(L, obj.items);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onChange(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPopupList obj = (UIPopupList)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onChange");
			else
				LuaDLL.luaL_error(L, "attempt to index onChange on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.onChange);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPopupList obj = (UIPopupList)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		// value is a string and goes out through Push, not PushObject.
		LuaScriptMgr.Push(L, obj.value);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_items(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPopupList obj = (UIPopupList)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name items");
			else
				LuaDLL.luaL_error(L, "attempt to index items on a nil value");
		}

		// Slot 3 must hold a List<string> that already exists on the C# side. The assignment
		// replaces the whole list held by the popup rather than adding entries to it.
		obj.items = (List<string>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<string>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onChange(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPopupList obj = (UIPopupList)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onChange");
			else
				LuaDLL.luaL_error(L, "attempt to index onChange on a nil value");
		}

		// As with items, the whole List<EventDelegate> is swapped for the one in slot 3, so
		// callbacks in the old list no longer belong to this popup.
		obj.onChange = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPopupList obj = (UIPopupList)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		// GetString reads slot 3. The return value 0 tells Lua that a setter pushes no results.
		obj.value = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast yields null for anything that is not a UnityEngine.Object, so two such
		// values compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == on UnityEngine.Object also treats a destroyed object as null, so a
		// destroyed popup compares equal to any non-Unity operand.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
