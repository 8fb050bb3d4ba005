/*
 * Exposes the engine's PlayerPrefs, the player's saved settings, to Lua as the library PlayerPrefs,
 * with no base type. Each callback reads its arguments from the Lua stack, calls the static member
 * of PlayerPrefs and pushes its result. New raises an error, as PlayerPrefs is used only through
 * its static members. GetInt, GetFloat and GetString take the default value as an optional second
 * argument.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PlayerPrefsWrap
{
	private static Type classType = typeof(PlayerPrefs);

	public static void Register(IntPtr L)
	{
		// Each name here becomes a function in the Lua PlayerPrefs table, bound to the callback
		// beside it.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetInt", SetInt),
			new LuaMethod("SetFloat", SetFloat),
			new LuaMethod("SetString", SetString),
			new LuaMethod("GetInt", GetInt),
			new LuaMethod("GetFloat", GetFloat),
			new LuaMethod("GetString", GetString),
			new LuaMethod("HasKey", HasKey),
			new LuaMethod("New", _CreatePlayerPrefs),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		// A null base type means Lua lookups on PlayerPrefs find only the functions registered
		// here.
		LuaScriptMgr.RegisterLib(L, "PlayerPrefs", typeof(PlayerPrefs), regs, fields, null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePlayerPrefs(IntPtr L)
	{
		LuaDLL.luaL_error(L, "PlayerPrefs class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetInt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Lua numbers are doubles, and the cast truncates toward zero, so SetInt("k", 2.7) stores
		// 2 and -2.7 stores -2.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		PlayerPrefs.SetInt(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFloat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Narrowing to float can lose precision, so a value read back with GetFloat may differ
		// slightly from the Lua double passed in.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		PlayerPrefs.SetFloat(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetString(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		PlayerPrefs.SetString(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetInt(IntPtr L)
	{
		// The argument count picks the overload: one argument uses PlayerPrefs' own default, and
		// two pass the caller's default.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			int o = PlayerPrefs.GetInt(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			// For a key never stored, GetInt("k", 5) returns 5.
			int o = PlayerPrefs.GetInt(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			// Zero or three and more arguments reach this Lua error instead of a call.
			LuaDLL.luaL_error(L, "invalid arguments to method: PlayerPrefs.GetInt");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFloat(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			float o = PlayerPrefs.GetFloat(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			// The default is narrowed to float as well, so the returned value is a float even when
			// Lua passed a double.
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
			float o = PlayerPrefs.GetFloat(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PlayerPrefs.GetFloat");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetString(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string o = PlayerPrefs.GetString(arg0);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			// The second argument is read as a string and returned unchanged when the key is
			// absent.
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			string o = PlayerPrefs.GetString(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PlayerPrefs.GetString");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HasKey(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// HasKey reports whether the key is stored, whatever type it was saved as.
		bool o = PlayerPrefs.HasKey(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
