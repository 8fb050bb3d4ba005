/*
 * Exposes NGUI's UISlider to Lua as the library UISlider, with UIProgressBar as its base type, so
 * scripts also reach the members of UIProgressBar through it. Each method checks its argument
 * count, reads the arguments, calls UISlider and pushes any result. New raises an error: a UISlider
 * comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UISliderWrap
{
	private static Type classType = typeof(UISlider);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("PlayAnimateBg", PlayAnimateBg),
			new LuaMethod("IsAnimate", IsAnimate),
			new LuaMethod("New", _CreateUISlider),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		LuaScriptMgr.RegisterLib(L, "UISlider", typeof(UISlider), regs, fields, typeof(UIProgressBar));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUISlider(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UISlider class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAnimateBg(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISlider obj = (UISlider)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISlider");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.PlayAnimateBg(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsAnimate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UISlider obj = (UISlider)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISlider");
		bool o = obj.IsAnimate();
		LuaScriptMgr.Push(L, o);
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
