/*
 * Exposes NGUI's UITable to Lua as the library UITable, with MonoBehaviour as its base type, so
 * scripts also reach the members of MonoBehaviour through it. Each field has a getter and, unless
 * read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot 1
 * holds no UITable. Each method checks its argument count, reads the arguments, calls UITable and
 * pushes any result. New raises an error: a UITable comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Static-only bridge: Register installs the UITable table, and each callback reads its receiver
/// and arguments from the Lua stack it is given.
/// </summary>
public class UITableWrap
{
	/// <summary>
	/// Created once and pushed by GetClassType, so every call returns the same System.Type object.
	/// </summary>
	private static Type classType = typeof(UITable);

	public static void Register(IntPtr L)
	{
		// Reposition is the only UITable method exposed; New, GetClassType and __eq are the same
		// helpers every wrapper in this set registers.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Reposition", Reposition),
			new LuaMethod("New", _CreateUITable),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All four entries have setters, so columns, padding, hideInactive and repositionNow are
		// all writable from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("columns", get_columns, set_columns),
			new LuaField("padding", get_padding, set_padding),
			new LuaField("hideInactive", get_hideInactive, set_hideInactive),
			new LuaField("repositionNow", get_repositionNow, set_repositionNow),
		};

		LuaScriptMgr.RegisterLib(L, "UITable", typeof(UITable), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUITable(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UITable class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_columns(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A direct cast: a non-null receiver of another .NET type throws InvalidCastException here
		// and never reaches the Lua error branch.
		UITable obj = (UITable)o;

		// A Lua table at slot 1 is reported as an unknown member name, meaning a script table was
		// indexed with this name; any other value is reported as indexing nil.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name columns");
			else
				LuaDLL.luaL_error(L, "attempt to index columns on a nil value");
		}

		LuaScriptMgr.Push(L, obj.columns);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_padding(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name padding");
			else
				LuaDLL.luaL_error(L, "attempt to index padding on a nil value");
		}

		LuaScriptMgr.Push(L, obj.padding);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hideInactive(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hideInactive");
			else
				LuaDLL.luaL_error(L, "attempt to index hideInactive on a nil value");
		}

		LuaScriptMgr.Push(L, obj.hideInactive);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_repositionNow(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name repositionNow");
			else
				LuaDLL.luaL_error(L, "attempt to index repositionNow on a nil value");
		}

		LuaScriptMgr.Push(L, obj.repositionNow);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_columns(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name columns");
			else
				LuaDLL.luaL_error(L, "attempt to index columns on a nil value");
		}

		// The int cast truncates toward zero, so assigning 2.7 stores 2 columns and -1.5 stores
		// -1.
		obj.columns = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_padding(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name padding");
			else
				LuaDLL.luaL_error(L, "attempt to index padding on a nil value");
		}

		// GetVector2 converts the Lua value at slot 3 into a Vector2, and both components are
		// stored together.
		obj.padding = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hideInactive(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hideInactive");
			else
				LuaDLL.luaL_error(L, "attempt to index hideInactive on a nil value");
		}

		// hideInactive and repositionNow both take their bool from slot 3 through GetBoolean.
		obj.hideInactive = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_repositionNow(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITable obj = (UITable)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name repositionNow");
			else
				LuaDLL.luaL_error(L, "attempt to index repositionNow on a nil value");
		}

		obj.repositionNow = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reposition(IntPtr L)
	{
		// The receiver counts as the one argument, so scripts must call table:Reposition() with
		// colon syntax.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UITable obj = (UITable)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITable");
		obj.Reposition();
		// Nothing is pushed, so zero results go back to Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast makes any operand that is not a UnityEngine.Object null, so two such
		// operands compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == makes a destroyed UITable compare equal to nil.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
