/*
 * Exposes NGUI's UIWidgetContainer component to Lua as the library UIWidgetContainer, with
 * MonoBehaviour as its base type: scripts get GetClassType, == between two instances and the
 * members of MonoBehaviour. New raises an error: a UIWidgetContainer comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIWidgetContainerWrap
{
	private static Type classType = typeof(UIWidgetContainer);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIWidgetContainer),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UIWidgetContainer", typeof(UIWidgetContainer), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIWidgetContainer(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIWidgetContainer class does not have a constructor function");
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
