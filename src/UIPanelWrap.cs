/*
 * Exposes NGUI's UIPanel to Lua as the library UIPanel, with UIRect as its base type, so scripts
 * also reach the members of UIRect through it. Each field has a getter and, unless read-only, a
 * setter that takes the new value from slot 3; both raise a Lua error when slot 1 holds no UIPanel.
 * Each method checks its argument count, reads the arguments, calls UIPanel and pushes any result.
 * New raises an error: a UIPanel comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIPanelWrap
{
	/// <summary>
	/// The Type object handed to Lua by GetClassType.
	/// </summary>
	private static Type classType = typeof(UIPanel);

	public static void Register(IntPtr L)
	{
		// Only four UIPanel methods are exposed, plus New, GetClassType and the "__eq" metamethod.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetViewSize", GetViewSize),
			new LuaMethod("AddWidget", AddWidget),
			new LuaMethod("RemoveWidget", RemoveWidget),
			new LuaMethod("Refresh", Refresh),
			new LuaMethod("New", _CreateUIPanel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// list is a static field of UIPanel, and finalClipRegion has no setter, so it is read-only
		// from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("list", get_list, set_list),
			new LuaField("widgets", get_widgets, set_widgets),
			new LuaField("depth", get_depth, set_depth),
			new LuaField("clipOffset", get_clipOffset, set_clipOffset),
			new LuaField("clipSoftness", get_clipSoftness, set_clipSoftness),
			new LuaField("finalClipRegion", get_finalClipRegion, null),
		};

		LuaScriptMgr.RegisterLib(L, "UIPanel", typeof(UIPanel), regs, fields, typeof(UIRect));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIPanel(IntPtr L)
	{
		// luaL_error does not return normally, so the return after it is not reached.
		LuaDLL.luaL_error(L, "UIPanel class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_list(IntPtr L)
	{
		// list is static, so slot 1 is neither read nor checked. PushObject hands Lua the List
		// itself as an object.
		LuaScriptMgr.PushObject(L, UIPanel.list);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_widgets(IntPtr L)
	{
		// The instance getters below share this pattern: a table in slot 1 means an unknown member
		// name, and any other value means indexing nil.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name widgets");
			else
				LuaDLL.luaL_error(L, "attempt to index widgets on a nil value");
		}

		// widgets is pushed as an object, so Lua gets the List itself and can change it.
		LuaScriptMgr.PushObject(L, obj.widgets);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_depth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depth");
			else
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
		}

		// depth is pushed to Lua as a number.
		LuaScriptMgr.Push(L, obj.depth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clipOffset(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clipOffset");
			else
				LuaDLL.luaL_error(L, "attempt to index clipOffset on a nil value");
		}

		// clipOffset is pushed as a Vector2.
		LuaScriptMgr.Push(L, obj.clipOffset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clipSoftness(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clipSoftness");
			else
				LuaDLL.luaL_error(L, "attempt to index clipSoftness on a nil value");
		}

		// clipSoftness is pushed as a Vector2.
		LuaScriptMgr.Push(L, obj.clipSoftness);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_finalClipRegion(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name finalClipRegion");
			else
				LuaDLL.luaL_error(L, "attempt to index finalClipRegion on a nil value");
		}

		// finalClipRegion is only ever read; this getter is its only Lua access.
		LuaScriptMgr.Push(L, obj.finalClipRegion);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_list(IntPtr L)
	{
		// With no instance check, any script assignment replaces UIPanel's static list for every
		// caller. The value is converted from slot 3 as a List of UIPanel.
		UIPanel.list = (List<UIPanel>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<UIPanel>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_widgets(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name widgets");
			else
				LuaDLL.luaL_error(L, "attempt to index widgets on a nil value");
		}

		// The whole widgets list is replaced, not merged, with the List read from slot 3.
		obj.widgets = (List<UIWidget>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<UIWidget>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_depth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depth");
			else
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
		}

		// The (int) cast truncates toward zero, so a depth of 3.9 becomes 3.
		obj.depth = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clipOffset(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clipOffset");
			else
				LuaDLL.luaL_error(L, "attempt to index clipOffset on a nil value");
		}

		// Slot 3 must convert to a Vector2 through GetVector2.
		obj.clipOffset = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clipSoftness(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIPanel obj = (UIPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clipSoftness");
			else
				LuaDLL.luaL_error(L, "attempt to index clipSoftness on a nil value");
		}

		// clipSoftness is set from a Vector2 in the same way as clipOffset.
		obj.clipSoftness = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetViewSize(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPanel obj = (UIPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPanel");
		// The Vector2 returned by GetViewSize is pushed as the single result.
		Vector2 o = obj.GetViewSize();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddWidget(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIPanel obj = (UIPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPanel");
		// The widget in slot 2 is read as a Unity object of type UIWidget.
		UIWidget arg0 = (UIWidget)LuaScriptMgr.GetUnityObject(L, 2, typeof(UIWidget));
		obj.AddWidget(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveWidget(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIPanel obj = (UIPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPanel");
		// RemoveWidget reads its widget argument the same way as AddWidget.
		UIWidget arg0 = (UIWidget)LuaScriptMgr.GetUnityObject(L, 2, typeof(UIWidget));
		obj.RemoveWidget(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Refresh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPanel obj = (UIPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPanel");
		// Refresh takes no arguments beyond the panel and returns nothing to Lua.
		obj.Refresh();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Non-Unity values turn into null through "as".
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == treats a destroyed panel as null, so it equals nil from Lua.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
