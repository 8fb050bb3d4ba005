/*
 * Exposes NGUI's UICenterOnChild to Lua as the library UICenterOnChild, with MonoBehaviour as its
 * base type, so scripts also reach the members of MonoBehaviour through it. Each method checks its
 * argument count, reads the arguments, calls UICenterOnChild and pushes any result. New raises an
 * error: a UICenterOnChild comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UICenterOnChildWrap
{
	private static Type classType = typeof(UICenterOnChild);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CenterOn", CenterOn),
			new LuaMethod("New", _CreateUICenterOnChild),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UICenterOnChild", typeof(UICenterOnChild), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUICenterOnChild(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UICenterOnChild class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CenterOn(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UICenterOnChild obj = (UICenterOnChild)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UICenterOnChild");
		Transform arg0 = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
		obj.CenterOn(arg0);
		return 0;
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
