/*
 * Exposes the UIMultiLabel widget, a label that lays out emotion sprites among its text, to Lua,
 * with UILabel as its base type. The TextDirection argument of FixEmotionPosition is passed as its
 * number.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIMultiLabelWrap
{
	/// <summary>
	/// The Type object that GetClassType returns.
	/// </summary>
	static Type classType = typeof(UIMultiLabel);

	public static void Register(IntPtr L)
	{
		// The three UIMultiLabel methods open to Lua, plus New, GetClassType and the "__eq"
		// metamethod.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ShowEmotionLabel", ShowEmotionLabel),
			new LuaMethod("FixEmotionPosition", FixEmotionPosition),
			new LuaMethod("CheckIfNeedShowEmotion", CheckIfNeedShowEmotion),
			new LuaMethod("New", _CreateUIMultiLabel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// RealSize has a null setter, so Lua can read it but not assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("RealSize", get_RealSize, null),
		};

		// The library is registered with UILabel as its base type.
		LuaScriptMgr.RegisterLib(L, "UIMultiLabel", typeof(UIMultiLabel), regs, fields, typeof(UILabel));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIMultiLabel(IntPtr L)
	{
		// luaL_error does not return normally, so New always raises an error.
		LuaDLL.luaL_error(L, "UIMultiLabel class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RealSize(IntPtr L)
	{
		// Slot 1 must hold a UIMultiLabel. Otherwise a Lua error is raised before RealSize is
		// read.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMultiLabel obj = (UIMultiLabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name RealSize");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index RealSize on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.RealSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowEmotionLabel(IntPtr L)
	{
		// Six slots: the instance and five arguments, in the order ShowEmotionLabel takes them.
		LuaScriptMgr.CheckArgsCount(L, 6);
		UIMultiLabel obj = (UIMultiLabel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIMultiLabel");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		// The (int) cast truncates the Lua number toward zero, so 2.7 becomes 2.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		// Slot 5 is read as a Lua string.
		string arg3 = LuaScriptMgr.GetLuaString(L, 5);
		float arg4 = (float)LuaScriptMgr.GetNumber(L, 6);
		obj.ShowEmotionLabel(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FixEmotionPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIMultiLabel obj = (UIMultiLabel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIMultiLabel");
		// The TextDirection is read from slot 2 as a .NET object and unboxed to the enum.
		UIMultiLabel.TextDirection arg0 = (UIMultiLabel.TextDirection)LuaScriptMgr.GetNetObject(L, 2, typeof(UIMultiLabel.TextDirection));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		obj.FixEmotionPosition(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckIfNeedShowEmotion(IntPtr L)
	{
		// Three slots: the instance, a string and a number truncated to int.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIMultiLabel obj = (UIMultiLabel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIMultiLabel");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool o = obj.CheckIfNeedShowEmotion(arg0, arg1);
		// The bool result is pushed, and the 1 returned tells Lua there is one result.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not UnityEngine.Object become null here, so two of them compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == applies, so a destroyed label equals nil.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
