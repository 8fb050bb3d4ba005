/*
 * Exposes NGUI's UIProgressBar to Lua as the library UIProgressBar, with MonoBehaviour as its base
 * type, so scripts also reach the members of MonoBehaviour through it. Each field has a getter and,
 * unless read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot
 * 1 holds no UIProgressBar. New raises an error: a UIProgressBar comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIProgressBarWrap
{
	/// <summary>
	/// This is the Type object that GetClassType hands back to Lua.
	/// </summary>
	private static Type classType = typeof(UIProgressBar);

	public static void Register(IntPtr L)
	{
		// Only New, GetClassType and the __eq metamethod are registered as functions. Every other
		// member of the bar is reached through the field table below or through the MonoBehaviour
		// base.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIProgressBar),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All six fields are writable, so each entry names both a getter and a setter. The name
		// strings are the keys scripts index with, e.g. bar.value.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("foregroundWidget", get_foregroundWidget, set_foregroundWidget),
			new LuaField("backgroundWidget", get_backgroundWidget, set_backgroundWidget),
			new LuaField("onChange", get_onChange, set_onChange),
			new LuaField("fillDirection", get_fillDirection, set_fillDirection),
			new LuaField("value", get_value, set_value),
			new LuaField("alpha", get_alpha, set_alpha),
		};

		// UISliderWrap passes typeof(UIProgressBar) as the base type of its own library, so the
		// fields listed here are also the ones a UISlider script works with.
		LuaScriptMgr.RegisterLib(L, "UIProgressBar", typeof(UIProgressBar), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIProgressBar(IntPtr L)
	{
		// The message names the class, so a script author can see which New call failed.
		LuaDLL.luaL_error(L, "UIProgressBar class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_foregroundWidget(IntPtr L)
	{
		// The bar comes from slot 1. Because the cast is direct, a non-bar object throws
		// InvalidCastException rather than taking the error branch.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 means a plain Lua table was indexed instead of a bar. Nil or any
			// other value gets the nil-index message instead.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name foregroundWidget");
			else
				LuaDLL.luaL_error(L, "attempt to index foregroundWidget on a nil value");
		}

		// foregroundWidget is a UIWidget, and the Push overload is chosen at compile time from
		// that static type.
		LuaScriptMgr.Push(L, obj.foregroundWidget);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_backgroundWidget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name backgroundWidget");
			else
				LuaDLL.luaL_error(L, "attempt to index backgroundWidget on a nil value");
		}

		// The same read as foregroundWidget, but for the background widget.
		LuaScriptMgr.Push(L, obj.backgroundWidget);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onChange(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onChange");
			else
				LuaDLL.luaL_error(L, "attempt to index onChange on a nil value");
		}

		// onChange is a List<EventDelegate> and is pushed with PushObject as a .NET object.
		LuaScriptMgr.PushObject(L, obj.onChange);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fillDirection(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fillDirection");
			else
				LuaDLL.luaL_error(L, "attempt to index fillDirection on a nil value");
		}

		// fillDirection is a UIProgressBar.FillDirection enum value, and the Push overload follows
		// that type.
		LuaScriptMgr.Push(L, obj.fillDirection);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		// value is a float widened to a Lua number. A value set from Lua therefore reads back
		// float-rounded, e.g. 0.1 comes back as about 0.100000001.
		LuaScriptMgr.Push(L, obj.value);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_alpha(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name alpha");
			else
				LuaDLL.luaL_error(L, "attempt to index alpha on a nil value");
		}

		// alpha is a float read in the same way as value.
		LuaScriptMgr.Push(L, obj.alpha);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_foregroundWidget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name foregroundWidget");
			else
				LuaDLL.luaL_error(L, "attempt to index foregroundWidget on a nil value");
		}

		// GetUnityObject reads slot 3 as a UIWidget, and the result replaces the current
		// foreground widget outright.
		obj.foregroundWidget = (UIWidget)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIWidget));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_backgroundWidget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name backgroundWidget");
			else
				LuaDLL.luaL_error(L, "attempt to index backgroundWidget on a nil value");
		}

		// Nothing here compares the new background widget with foregroundWidget. The two setters
		// are independent.
		obj.backgroundWidget = (UIWidget)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIWidget));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onChange(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onChange");
			else
				LuaDLL.luaL_error(L, "attempt to index onChange on a nil value");
		}

		// The whole List<EventDelegate> from slot 3 is assigned, which replaces every callback in
		// the old list.
		obj.onChange = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fillDirection(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fillDirection");
			else
				LuaDLL.luaL_error(L, "attempt to index fillDirection on a nil value");
		}

		// GetNetObject fetches slot 3 as a FillDirection, and the cast unboxes it into the enum
		// field.
		obj.fillDirection = (UIProgressBar.FillDirection)LuaScriptMgr.GetNetObject(L, 3, typeof(UIProgressBar.FillDirection));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		// Lua numbers are doubles and the cast narrows them to float. Precision beyond about seven
		// significant digits is lost before the bar receives the value.
		obj.value = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_alpha(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIProgressBar obj = (UIProgressBar)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name alpha");
			else
				LuaDLL.luaL_error(L, "attempt to index alpha on a nil value");
		}

		// No range check happens here. For example, 1.5 reaches the alpha property with nothing
		// changed apart from the float narrowing.
		obj.alpha = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Exactly two arguments are required because Lua passes both operands of == to the __eq
		// metamethod.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's == compares object identity and treats destroyed objects as null. Two references
		// to one bar give true, and a destroyed bar equals any non-Unity operand.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
