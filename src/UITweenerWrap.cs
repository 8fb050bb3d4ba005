/*
 * Exposes NGUI's UITweener, the base of every tween, to Lua as the library UITweener, with
 * MonoBehaviour as its base type, so scripts also reach the members of MonoBehaviour through it.
 * Each field has a getter and, unless read-only, a setter that takes the new value from slot 3;
 * both raise a Lua error when slot 1 holds no UITweener. Each method checks its argument count,
 * reads the arguments, calls UITweener and pushes any result. New raises an error: a UITweener
 * comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Static-only wrapper over UITweener: fields are reached through get_/set_ pairs and its six
/// actions through the functions listed in regs.
/// </summary>
public class UITweenerWrap
{
	/// <summary>
	/// Created once and pushed by GetClassType, so every call returns the same System.Type object.
	/// </summary>
	private static Type classType = typeof(UITweener);

	public static void Register(IntPtr L)
	{
		// Six UITweener methods are callable from Lua: SetOnFinished, Sample, Play, PlayForward,
		// PlayReverse and ResetToBeginning; the last three entries are the shared helpers.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetOnFinished", SetOnFinished),
			new LuaMethod("Sample", Sample),
			new LuaMethod("Play", Play),
			new LuaMethod("PlayForward", PlayForward),
			new LuaMethod("PlayReverse", PlayReverse),
			new LuaMethod("ResetToBeginning", ResetToBeginning),
			new LuaMethod("New", _CreateUITweener),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All eight entries carry a setter, so no UITweener field is read-only from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("method", get_method, set_method),
			new LuaField("style", get_style, set_style),
			new LuaField("animationCurve", get_animationCurve, set_animationCurve),
			new LuaField("ignoreTimeScale", get_ignoreTimeScale, set_ignoreTimeScale),
			new LuaField("delay", get_delay, set_delay),
			new LuaField("duration", get_duration, set_duration),
			new LuaField("tweenGroup", get_tweenGroup, set_tweenGroup),
			new LuaField("onFinished", get_onFinished, set_onFinished),
		};

		LuaScriptMgr.RegisterLib(L, "UITweener", typeof(UITweener), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUITweener(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UITweener class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_method(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A direct cast, so a non-null receiver of another .NET type throws InvalidCastException
		// rather than reaching the Lua error branch.
		UITweener obj = (UITweener)o;

		// A table at slot 1 gets the unknown-member message because a script table was indexed
		// with this name; any other value gets the nil-index message.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name method");
			else
				LuaDLL.luaL_error(L, "attempt to index method on a nil value");
		}

		// method is an enum value and goes through the typed Push like most getters here; only
		// onFinished uses PushObject.
		LuaScriptMgr.Push(L, obj.method);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_style(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name style");
			else
				LuaDLL.luaL_error(L, "attempt to index style on a nil value");
		}

		LuaScriptMgr.Push(L, obj.style);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_animationCurve(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name animationCurve");
			else
				LuaDLL.luaL_error(L, "attempt to index animationCurve on a nil value");
		}

		LuaScriptMgr.Push(L, obj.animationCurve);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ignoreTimeScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ignoreTimeScale");
			else
				LuaDLL.luaL_error(L, "attempt to index ignoreTimeScale on a nil value");
		}

		LuaScriptMgr.Push(L, obj.ignoreTimeScale);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_delay(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name delay");
			else
				LuaDLL.luaL_error(L, "attempt to index delay on a nil value");
		}

		LuaScriptMgr.Push(L, obj.delay);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_duration(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name duration");
			else
				LuaDLL.luaL_error(L, "attempt to index duration on a nil value");
		}

		LuaScriptMgr.Push(L, obj.duration);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tweenGroup(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name tweenGroup");
			else
				LuaDLL.luaL_error(L, "attempt to index tweenGroup on a nil value");
		}

		LuaScriptMgr.Push(L, obj.tweenGroup);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onFinished(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onFinished");
			else
				LuaDLL.luaL_error(L, "attempt to index onFinished on a nil value");
		}

		// The onFinished list uses PushObject, the general object path, rather than a typed Push
		// overload.
		LuaScriptMgr.PushObject(L, obj.onFinished);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_method(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name method");
			else
				LuaDLL.luaL_error(L, "attempt to index method on a nil value");
		}

		// Slot 3 is read with GetNetObject for UITweener.Method and unboxed by the cast into the
		// enum field.
		obj.method = (UITweener.Method)LuaScriptMgr.GetNetObject(L, 3, typeof(UITweener.Method));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_style(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name style");
			else
				LuaDLL.luaL_error(L, "attempt to index style on a nil value");
		}

		// style is read from slot 3 the same way as method, with UITweener.Style as the type.
		obj.style = (UITweener.Style)LuaScriptMgr.GetNetObject(L, 3, typeof(UITweener.Style));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_animationCurve(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name animationCurve");
			else
				LuaDLL.luaL_error(L, "attempt to index animationCurve on a nil value");
		}

		// AnimationCurve does not derive from UnityEngine.Object, so it is read with GetNetObject
		// rather than GetUnityObject.
		obj.animationCurve = (AnimationCurve)LuaScriptMgr.GetNetObject(L, 3, typeof(AnimationCurve));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ignoreTimeScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ignoreTimeScale");
			else
				LuaDLL.luaL_error(L, "attempt to index ignoreTimeScale on a nil value");
		}

		// ignoreTimeScale takes its bool from slot 3 through GetBoolean.
		obj.ignoreTimeScale = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_delay(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name delay");
			else
				LuaDLL.luaL_error(L, "attempt to index delay on a nil value");
		}

		// The double from GetNumber is narrowed to float, so a delay of 0.1 is stored as the
		// nearest float value.
		obj.delay = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_duration(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name duration");
			else
				LuaDLL.luaL_error(L, "attempt to index duration on a nil value");
		}

		// duration is narrowed to float the same way as delay.
		obj.duration = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tweenGroup(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name tweenGroup");
			else
				LuaDLL.luaL_error(L, "attempt to index tweenGroup on a nil value");
		}

		// The int cast truncates toward zero, so a tweenGroup of 3.9 stores 3.
		obj.tweenGroup = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onFinished(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITweener obj = (UITweener)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onFinished");
			else
				LuaDLL.luaL_error(L, "attempt to index onFinished on a nil value");
		}

		// Replaces the whole onFinished list with the List<EventDelegate> read from slot 3;
		// SetOnFinished, by contrast, takes a single EventDelegate.
		obj.onFinished = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOnFinished(IntPtr L)
	{
		// Two counted arguments, the receiver and one EventDelegate, so scripts call
		// tween:SetOnFinished(del).
		LuaScriptMgr.CheckArgsCount(L, 2);
		UITweener obj = (UITweener)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITweener");
		// The value must already be a .NET EventDelegate; unlike the UIUtility callbacks, no Lua
		// function is wrapped here.
		EventDelegate arg0 = (EventDelegate)LuaScriptMgr.GetNetObject(L, 2, typeof(EventDelegate));
		obj.SetOnFinished(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Sample(IntPtr L)
	{
		// Three counted arguments in fixed order: receiver, a number, then a bool.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UITweener obj = (UITweener)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITweener");
		// Narrowed from the double GetNumber returns to the float Sample takes.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		obj.Sample(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play(IntPtr L)
	{
		// One bool after the receiver is required, so tween:Play() without it fails the count
		// check; PlayForward and PlayReverse take none.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UITweener obj = (UITweener)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITweener");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.Play(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayForward(IntPtr L)
	{
		// Only the receiver is counted, so tween:PlayForward() with colon syntax passes the check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UITweener obj = (UITweener)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITweener");
		obj.PlayForward();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayReverse(IntPtr L)
	{
		// Same receiver-only shape as PlayForward.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UITweener obj = (UITweener)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITweener");
		obj.PlayReverse();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetToBeginning(IntPtr L)
	{
		// Receiver-only as well; nothing is pushed, so the callback returns 0.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UITweener obj = (UITweener)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UITweener");
		obj.ResetToBeginning();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any operand that is not a UnityEngine.Object into null, so two such
		// operands compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == makes a destroyed UITweener compare equal to nil.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
