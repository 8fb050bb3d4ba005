/*
 * Exposes the PanelCtrlMgr component to Lua under the global name PanelCtrlMgr, registered with
 * PanelLogic as its parent type. Scripts can read and replace the vecCtrl and objScripts object
 * arrays and the luaTable field. They can also look up controls by index or name and fetch NGUI
 * buttons, sprites, toggles and labels by index. Tooltip, copy, destroy and close requests are
 * forwarded to the component. Every callback takes its self object from stack slot 1, raises a Lua
 * error on a bad self or wrong argument count, and returns the number of values it pushed.
 */
using System;
using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

public class PanelCtrlMgrWrap
{
	private static Type classType = typeof(PanelCtrlMgr);

	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("GetCtrl", GetCtrl),
			new LuaMethod("GetButton", GetButton),
			new LuaMethod("GetSprite", GetSprite),
			new LuaMethod("GetToggle", GetToggle),
			new LuaMethod("GetLabel", GetLabel),
			new LuaMethod("OnTooltip", OnTooltip),
			new LuaMethod("CopyFromCtrlMgr", CopyFromCtrlMgr),
			new LuaMethod("OnDestroy", OnDestroy),
			new LuaMethod("CloseWnd", CloseWnd),
			new LuaMethod("New", _CreatePanelCtrlMgr),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("vecCtrl", get_vecCtrl, set_vecCtrl),
			new LuaField("objScripts", get_objScripts, set_objScripts),
			new LuaField("luaTable", get_luaTable, set_luaTable),
		};

		LuaScriptMgr.RegisterLib(L, "PanelCtrlMgr", typeof(PanelCtrlMgr), methods, fields, typeof(PanelLogic));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePanelCtrlMgr(IntPtr L)
	{
		// New always raises an error, so scripts cannot construct a PanelCtrlMgr through this
		// binding.
		LuaDLL.luaL_error(L, "PanelCtrlMgr class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vecCtrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)o;

		// All six field accessors share this check. luaL_error does not return, so the dereference
		// below runs only with a valid self; a table self means the script used a name this
		// binding does not know.
		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name vecCtrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index vecCtrl on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.vecCtrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_objScripts(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name objScripts");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index objScripts on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.objScripts);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaTable(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaTable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaTable on a nil value");
			}
		}

		// luaTable is pushed with Push rather than PushArray, as a single value.
		LuaScriptMgr.Push(L, obj.luaTable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_vecCtrl(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name vecCtrl");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index vecCtrl on a nil value");
			}
		}

		// Slot 3 holds the assigned value, following Lua's (object, key, value) order for field
		// assignment; the array replaces vecCtrl as a whole.
		obj.vecCtrl = LuaScriptMgr.GetArrayObject<GameObject>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_objScripts(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name objScripts");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index objScripts on a nil value");
			}
		}

		obj.objScripts = LuaScriptMgr.GetArrayObject<GameObject>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaTable(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaTable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaTable on a nil value");
			}
		}

		// The assigned value is read from slot 3 as a Lua table and replaces the stored one.
		obj.luaTable = LuaScriptMgr.GetLuaTable(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCtrl(IntPtr L)
	{
		// The overload is chosen from how many values the script passed, counting self.
		int count = LuaDLL.lua_gettop(L);

		// A number selects the index overload, which is tried first. The lua_tonumber result is
		// cast to int, which truncates toward zero, so GetCtrl(2.7) looks up index 2.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(PanelCtrlMgr), typeof(int)))
		{
			PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
			int arg0 = (int)LuaDLL.lua_tonumber(L, 2);
			GameObject o = obj.GetCtrl(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(PanelCtrlMgr), typeof(string)))
		{
			PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
			string arg0 = LuaScriptMgr.GetString(L, 2);
			GameObject o = obj.GetCtrl(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PanelCtrlMgr.GetCtrl");
		}

		// Every successful path returns earlier, and luaL_error above does not return.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetButton(IntPtr L)
	{
		// CheckArgsCount demands exactly self plus one index. The index is truncated to int in the
		// same way, so 1.9 becomes 1.
		LuaScriptMgr.CheckArgsCount(L, 2);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIButton o = obj.GetButton(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSprite(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		// Same index conversion as GetButton: the number is read with GetNumber and truncated to
		// int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		UISprite o = obj.GetSprite(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetToggle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIToggle o = obj.GetToggle(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLabel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		UILabel o = obj.GetLabel(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnTooltip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		// The flag is read with GetBoolean and passed straight to OnTooltip. Nothing is pushed, so
		// the Lua call returns no values.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.OnTooltip(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyFromCtrlMgr(IntPtr L)
	{
		// CopyFromCtrlMgr, OnDestroy and CloseWnd each take only self and push nothing back to
		// Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		obj.CopyFromCtrlMgr();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDestroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		obj.OnDestroy();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CloseWnd(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		PanelCtrlMgr obj = (PanelCtrlMgr)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelCtrlMgr");
		obj.CloseWnd();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as Object;
		Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as Object;
		// Uses UnityEngine.Object's overloaded ==, so equality follows Unity's identity rules
		// rather than Lua's raw comparison.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
