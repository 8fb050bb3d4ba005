// Stand-in for the uLua runtime (LuaInterface): the raw stack calls the wraps make, handed on to the Lua 5.4 VM of KeraLua, plus the small types the wraps name.
using System;
using KeraLua;
using LuaInterface;

namespace LuaInterface
{
	public enum LuaTypes
	{
		LUA_TNONE = -1,
		LUA_TNIL = 0,
		LUA_TBOOLEAN = 1,
		LUA_TLIGHTUSERDATA = 2,
		LUA_TNUMBER = 3,
		LUA_TSTRING = 4,
		LUA_TTABLE = 5,
		LUA_TFUNCTION = 6,
		LUA_TUSERDATA = 7,
		LUA_TTHREAD = 8,
	}

	public static class LuaDLL
	{
		public static LuaTypes lua_type(IntPtr L, int index)
		{
			return (LuaTypes)LuaScriptMgr.S(L).Type(index);
		}

		public static int lua_gettop(IntPtr L)
		{
			return LuaScriptMgr.S(L).GetTop();
		}

		public static double lua_tonumber(IntPtr L, int index)
		{
			return LuaScriptMgr.S(L).ToNumber(index);
		}

		public static bool lua_toboolean(IntPtr L, int index)
		{
			return LuaScriptMgr.S(L).ToBoolean(index);
		}

		// Never jumps out of a managed frame: the exception reaches the guard every C# function runs
		// behind, which hands the message to Lua as an error.
		public static int luaL_error(IntPtr L, string message, params object[] args)
		{
			throw new LuaScriptException(args.Length == 0 ? message : string.Format(message, args));
		}
	}

	public class LuaScriptException : Exception
	{
		public LuaScriptException(string message) : base(message)
		{
		}
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class MonoPInvokeCallbackAttribute : Attribute
	{
		public MonoPInvokeCallbackAttribute(Type type)
		{
		}
	}

	public class NoToLuaAttribute : Attribute
	{
	}
}

// Outside the namespace, like LuaScriptMgr: some wraps name the three without a using of LuaInterface.
public struct LuaMethod
{
	public string name;
	public LuaCSFunction func;

	public LuaMethod(string name, LuaCSFunction func)
	{
		this.name = name;
		this.func = func;
	}
}

public struct LuaField
{
	public string name;
	public LuaCSFunction getter;
	public LuaCSFunction setter;

	public LuaField(string name, LuaCSFunction getter, LuaCSFunction setter)
	{
		this.name = name;
		this.getter = getter;
		this.setter = setter;
	}
}
