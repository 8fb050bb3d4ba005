/*
 * Exposes NGUI's TypewriterEffect component to Lua as the library TypewriterEffect, with
 * MonoBehaviour as its base type: scripts get GetClassType, == between two instances and the
 * members of MonoBehaviour. New raises an error: a TypewriterEffect comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class TypewriterEffectWrap
{
	private static Type classType = typeof(TypewriterEffect);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateTypewriterEffect),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "TypewriterEffect", typeof(TypewriterEffect), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTypewriterEffect(IntPtr L)
	{
		LuaDLL.luaL_error(L, "TypewriterEffect class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
