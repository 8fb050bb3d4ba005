/*
 * Exposes the UIScreenMask component to Lua as the library UIScreenMask, with UITexture given as
 * its base type. Scripts get AddWindow, RemoveWindow and ClearWindow, plus the mWindows and
 * isEnabled fields. AddWindow chooses an overload from the argument count and types at call time
 * and returns the int result from the component. The field getters and setters raise a Lua error
 * when the receiver is nil or a plain table, the same guard used by the other wrapper.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIScreenMaskWrap
{
	public UIScreenMaskWrap()
	{
	}

	/// <summary>
	/// Cached Type object that GetClassType pushes.
	/// </summary>
	private static Type classType = typeof(UIScreenMask);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("AddWindow", AddWindow),
			new LuaMethod("RemoveWindow", RemoveWindow),
			new LuaMethod("ClearWindow", ClearWindow),
			new LuaMethod("New", _CreateUIScreenMask),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mWindows", get_mWindows, set_mWindows),
			new LuaField("isEnabled", get_isEnabled, set_isEnabled)
		};
		// The names in both tables are the identifiers scripts use.
		LuaScriptMgr.RegisterLib(L, "UIScreenMask", typeof(UIScreenMask), regs, fields, typeof(UITexture));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUIScreenMask(IntPtr L)
	{
		// Every New call raises this error, so instances reach scripts only from C#.
		LuaDLL.luaL_error(L, "UIScreenMask class does not have a constructor function", new object[0]);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_mWindows(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UIScreenMask uiscreenMask = (UIScreenMask)luaobject;
		if (uiscreenMask == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index mWindows on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name mWindows", new object[0]);
			}
		}
		// PushObject is used because the value is a plain .NET list rather than a Unity object.
		LuaScriptMgr.PushObject(L, uiscreenMask.mWindows);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isEnabled(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UIScreenMask uiscreenMask = (UIScreenMask)luaobject;
		if (uiscreenMask == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name isEnabled", new object[0]);
			}
		}
		LuaScriptMgr.Push(L, uiscreenMask.isEnabled);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_mWindows(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UIScreenMask uiscreenMask = (UIScreenMask)luaobject;
		if (uiscreenMask == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index mWindows on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name mWindows", new object[0]);
			}
		}
		// The value at index 3 is read as a List<Rect>, and the assignment replaces the whole list
		// on the component.
		uiscreenMask.mWindows = (List<Rect>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<Rect>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isEnabled(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UIScreenMask uiscreenMask = (UIScreenMask)luaobject;
		if (uiscreenMask == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name isEnabled", new object[0]);
			}
		}
		uiscreenMask.isEnabled = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddWindow(IntPtr L)
	{
		// lua_gettop gives the argument count including self. The branches below are tried in
		// order, and the first one that matches handles the call.
		int num = LuaDLL.lua_gettop(L);
		// CheckTypes starts at index 1, so it tests self and the second argument. A UIWidget there
		// selects the widget overload.
		if (num == 2 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(UIScreenMask),
			typeof(UIWidget)
		}))
		{
			UIScreenMask uiscreenMask = (UIScreenMask)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScreenMask");
			UIWidget w = (UIWidget)LuaScriptMgr.GetLuaObject(L, 2);
			int d = uiscreenMask.AddWindow(w);
			LuaScriptMgr.Push(L, d);
			return 1;
		}
		// Reached only when the second argument is not a UIWidget. A BoxCollider there selects the
		// collider overload.
		if (num == 2 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(UIScreenMask),
			typeof(BoxCollider)
		}))
		{
			UIScreenMask colliderMask = (UIScreenMask)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScreenMask");
			BoxCollider c = (BoxCollider)LuaScriptMgr.GetLuaObject(L, 2);
			int colliderWindow = colliderMask.AddWindow(c);
			LuaScriptMgr.Push(L, colliderWindow);
			return 1;
		}
		// Five arguments are not type-checked. Each number is truncated to int, so x = 10.6
		// becomes 10, and the call becomes AddWindow(x, y, width, h).
		if (num == 5)
		{
			UIScreenMask rectMask = (UIScreenMask)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScreenMask");
			int x = (int)LuaScriptMgr.GetNumber(L, 2);
			int y = (int)LuaScriptMgr.GetNumber(L, 3);
			int width = (int)LuaScriptMgr.GetNumber(L, 4);
			int h = (int)LuaScriptMgr.GetNumber(L, 5);
			int rectWindow = rectMask.AddWindow(x, y, width, h);
			LuaScriptMgr.Push(L, rectWindow);
			return 1;
		}
		// Any other count, or a two-argument call whose second value is neither a widget nor a
		// collider, ends here with an error.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIScreenMask.AddWindow", new object[0]);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RemoveWindow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScreenMask uiscreenMask = (UIScreenMask)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScreenMask");
		// The index is truncated to int before RemoveWindow, so 3.7 arrives as 3.
		int index = (int)LuaScriptMgr.GetNumber(L, 2);
		uiscreenMask.RemoveWindow(index);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearWindow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIScreenMask uiscreenMask = (UIScreenMask)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScreenMask");
		uiscreenMask.ClearWindow();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not Unity objects become null, so comparing two of them returns true. A
		// destroyed object compares equal to nil through Unity's == operator.
		UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool b = left == right;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
