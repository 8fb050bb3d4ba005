/*
 * Exposes the UIEventLuaTrigger component to Lua, with MonoBehaviour as its base type: the lists of
 * delegates run on press and on release, and the Lua text run when a dragged card hovers in and out.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIEventLuaTriggerWrap
{
	/// <summary>
	/// The Type that GetClassType pushes to Lua.
	/// </summary>
	static Type classType = typeof(UIEventLuaTrigger);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIEventLuaTrigger),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Two delegate-list fields and two string fields, each with a getter and a setter.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("onPressEvent", get_onPressEvent, set_onPressEvent),
			new LuaField("onReleaseEvent", get_onReleaseEvent, set_onReleaseEvent),
			new LuaField("onHoverOver", get_onHoverOver, set_onHoverOver),
			new LuaField("onHoverOut", get_onHoverOut, set_onHoverOut),
		};

		LuaScriptMgr.RegisterLib(L, "UIEventLuaTrigger", typeof(UIEventLuaTrigger), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIEventLuaTrigger(IntPtr L)
	{
		// New always errors, so a UIEventLuaTrigger reaches Lua only as an object pushed from C#.
		LuaDLL.luaL_error(L, "UIEventLuaTrigger class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onPressEvent(IntPtr L)
	{
		// Slot 1 is the object being indexed; null means no wrapped object was there.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A plain Lua table in slot 1 is reported as an unknown member, and any other
			// non-object value as indexing nil.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onPressEvent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onPressEvent on a nil value");
			}
		}

		// The list object itself is pushed, not its delegates one by one.
		LuaScriptMgr.PushObject(L, obj.onPressEvent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onReleaseEvent(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onReleaseEvent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onReleaseEvent on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.onReleaseEvent);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onHoverOver(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onHoverOver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onHoverOver on a nil value");
			}
		}

		// The string is pushed as it is stored on the component.
		LuaScriptMgr.Push(L, obj.onHoverOver);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onHoverOut(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onHoverOut");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onHoverOut on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.onHoverOut);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onPressEvent(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onPressEvent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onPressEvent on a nil value");
			}
		}

		// The list converted from slot 3 replaces the whole press list, rather than being added to
		// it.
		obj.onPressEvent = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onReleaseEvent(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onReleaseEvent");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onReleaseEvent on a nil value");
			}
		}

		// Likewise, the release list is replaced outright by the value in slot 3.
		obj.onReleaseEvent = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onHoverOver(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onHoverOver");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onHoverOver on a nil value");
			}
		}

		// GetString converts slot 3 to the text stored on the component.
		obj.onHoverOver = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onHoverOut(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIEventLuaTrigger obj = (UIEventLuaTrigger)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onHoverOut");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onHoverOut on a nil value");
			}
		}

		// Assigns onHoverOut the same way, from slot 3.
		obj.onHoverOut = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Arguments that are not Unity objects become null through "as", so two of them compare
		// equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used, under which a destroyed component equals null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
