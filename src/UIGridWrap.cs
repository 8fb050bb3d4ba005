/*
 * Exposes NGUI's UIGrid to Lua as the library UIGrid, with MonoBehaviour as its base type, so
 * scripts also reach the members of MonoBehaviour through it. Each field has a getter and, unless
 * read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot 1
 * holds no UIGrid. Each method checks its argument count, reads the arguments, calls UIGrid and
 * pushes any result. New raises an error: a UIGrid comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIGridWrap
{
	/// <summary>
	/// Type object that GetClassType pushes. As a static field it is set once when the class
	/// initializes and is shared by every Lua state that registers this library.
	/// </summary>
	private static Type classType = typeof(UIGrid);

	/// <summary>
	/// Builds the method table and the field table and passes both to LuaScriptMgr.RegisterLib
	/// under the name UIGrid. The string in each entry is the key scripts use, not the C# method
	/// name. Renaming a callback therefore changes nothing for Lua, while editing a string breaks
	/// every script that used the old name.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// __eq is the Lua equality metamethod, so Lua_Eq runs when scripts compare two values with
		// ==. New maps to a callback that only raises an error.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Reposition", Reposition),
			new LuaMethod("New", _CreateUIGrid),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("arrangement", get_arrangement, set_arrangement),
			new LuaField("maxPerLine", get_maxPerLine, set_maxPerLine),
			new LuaField("cellWidth", get_cellWidth, set_cellWidth),
			new LuaField("cellHeight", get_cellHeight, set_cellHeight),
			new LuaField("hideInactive", get_hideInactive, set_hideInactive),
			new LuaField("repositionNow", get_repositionNow, set_repositionNow),
		};

		LuaScriptMgr.RegisterLib(L, "UIGrid", typeof(UIGrid), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// luaL_error does not return to its caller, so the return 0 after it is never reached; it only
	/// satisfies the C# signature.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIGrid(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIGrid class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Reads nothing from the stack; the return of 1 tells Lua that one result, the cached Type,
	/// was pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Every getter takes the same steps: fetch slot 1, cast it, raise a Lua error when nothing was
	/// found, push the property and return 1 as the result count.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_arrangement(IntPtr L)
	{
		// GetLuaObject's result is reference-cast, so a null passes through to the check below,
		// while an object of another type makes the cast throw.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			// The Lua type of slot 1 only picks the wording of the error. A table gets the
			// unknown-member text; any other type, nil included, gets the index-on-nil text.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name arrangement");
			else
				LuaDLL.luaL_error(L, "attempt to index arrangement on a nil value");
		}

		// Reached only with a non-null obj, because luaL_error above does not return. The property
		// is read afresh on every call and the wrapper keeps no copy.
		LuaScriptMgr.Push(L, obj.arrangement);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_maxPerLine(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// The field name is spelled out in both messages and again in its LuaField entry, so
			// renaming a field means changing all three strings together.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name maxPerLine");
			else
				LuaDLL.luaL_error(L, "attempt to index maxPerLine on a nil value");
		}

		LuaScriptMgr.Push(L, obj.maxPerLine);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cellWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cellWidth");
			else
				LuaDLL.luaL_error(L, "attempt to index cellWidth on a nil value");
		}

		LuaScriptMgr.Push(L, obj.cellWidth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cellHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cellHeight");
			else
				LuaDLL.luaL_error(L, "attempt to index cellHeight on a nil value");
		}

		LuaScriptMgr.Push(L, obj.cellHeight);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hideInactive(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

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
		UIGrid obj = (UIGrid)o;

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

	/// <summary>
	/// Each setter repeats the getter's slot 1 check with the same messages, writes the value taken
	/// from slot 3 and returns 0, so Lua receives no results.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_arrangement(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name arrangement");
			else
				LuaDLL.luaL_error(L, "attempt to index arrangement on a nil value");
		}

		// GetNetObject returns an object that is unboxed to UIGrid.Arrangement; a null result
		// makes the unboxing throw NullReferenceException.
		obj.arrangement = (UIGrid.Arrangement)LuaScriptMgr.GetNetObject(L, 3, typeof(UIGrid.Arrangement));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_maxPerLine(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name maxPerLine");
			else
				LuaDLL.luaL_error(L, "attempt to index maxPerLine on a nil value");
		}

		// The int cast truncates the Lua number toward zero: 2.9 becomes 2 and -1.5 becomes -1.
		obj.maxPerLine = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cellWidth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cellWidth");
			else
				LuaDLL.luaL_error(L, "attempt to index cellWidth on a nil value");
		}

		// The double from GetNumber is narrowed to float, so a value such as 0.1 is stored at
		// float precision.
		obj.cellWidth = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cellHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cellHeight");
			else
				LuaDLL.luaL_error(L, "attempt to index cellHeight on a nil value");
		}

		obj.cellHeight = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hideInactive(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hideInactive");
			else
				LuaDLL.luaL_error(L, "attempt to index hideInactive on a nil value");
		}

		obj.hideInactive = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_repositionNow(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIGrid obj = (UIGrid)o;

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
		// The one expected argument is the grid itself, which the colon call grid:Reposition()
		// places in slot 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIGrid obj = (UIGrid)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIGrid");
		// Nothing is pushed afterwards, so the Lua call yields no values.
		obj.Reposition();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any value that is not a UnityEngine.Object into null instead of
		// throwing, so comparing two such values yields true.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This is UnityEngine.Object's overloaded ==, which also treats a destroyed object as
		// equal to null. For example, a destroyed grid compared with a non-Unity value gives true.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
