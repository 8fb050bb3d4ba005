/*
 * Exposes NGUI's UIScrollView to Lua as the library UIScrollView, with MonoBehaviour as its base
 * type, so scripts also reach the members of MonoBehaviour through it. Each field has a getter and,
 * unless read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot
 * 1 holds no UIScrollView. Each method checks its argument count, reads the arguments, calls
 * UIScrollView and pushes any result. New raises an error: a UIScrollView comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIScrollViewWrap
{
	/// <summary>
	/// This is the Type object that GetClassType returns to Lua.
	/// </summary>
	private static Type classType = typeof(UIScrollView);

	public static void Register(IntPtr L)
	{
		// Five instance methods are registered alongside New, GetClassType and __eq. The instance
		// methods expect colon syntax, so the scroll view lands in slot 1.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("MoveRelative", MoveRelative),
			new LuaMethod("SetDragAmount", SetDragAmount),
			new LuaMethod("ResetPosition", ResetPosition),
			new LuaMethod("Press", Press),
			new LuaMethod("Drag", Drag),
			new LuaMethod("New", _CreateUIScrollView),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// panel, canMoveHorizontally and canMoveVertically have null setters and can only be read
		// from Lua. movement and onDragFinished can also be written.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("movement", get_movement, set_movement),
			new LuaField("onDragFinished", get_onDragFinished, set_onDragFinished),
			new LuaField("panel", get_panel, null),
			new LuaField("canMoveHorizontally", get_canMoveHorizontally, null),
			new LuaField("canMoveVertically", get_canMoveVertically, null),
		};

		// The library is registered under "UIScrollView", the same name the methods below pass to
		// GetUnityObjectSelf.
		LuaScriptMgr.RegisterLib(L, "UIScrollView", typeof(UIScrollView), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIScrollView(IntPtr L)
	{
		// Every call of New fails, whatever arguments it is given.
		LuaDLL.luaL_error(L, "UIScrollView class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_movement(IntPtr L)
	{
		// The scroll view comes from slot 1. A direct cast means an object of another type throws
		// InvalidCastException rather than reaching the null check.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 gets the unknown-member message, and anything else gets the
			// nil-index text. luaL_error does not return.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name movement");
			else
				LuaDLL.luaL_error(L, "attempt to index movement on a nil value");
		}

		// movement is a UIScrollView.Movement enum value.
		LuaScriptMgr.Push(L, obj.movement);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onDragFinished(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onDragFinished");
			else
				LuaDLL.luaL_error(L, "attempt to index onDragFinished on a nil value");
		}

		// This pushes whatever delegate is stored at the moment, which may be a wrapper that
		// set_onDragFinished built around a Lua function.
		LuaScriptMgr.Push(L, obj.onDragFinished);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_panel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name panel");
			else
				LuaDLL.luaL_error(L, "attempt to index panel on a nil value");
		}

		// panel has no setter, so scripts can only read it.
		LuaScriptMgr.Push(L, obj.panel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_canMoveHorizontally(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name canMoveHorizontally");
			else
				LuaDLL.luaL_error(L, "attempt to index canMoveHorizontally on a nil value");
		}

		// canMoveHorizontally is a bool pushed as a Lua boolean and has no setter.
		LuaScriptMgr.Push(L, obj.canMoveHorizontally);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_canMoveVertically(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name canMoveVertically");
			else
				LuaDLL.luaL_error(L, "attempt to index canMoveVertically on a nil value");
		}

		// canMoveVertically is a bool pushed as a Lua boolean and has no setter.
		LuaScriptMgr.Push(L, obj.canMoveVertically);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_movement(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name movement");
			else
				LuaDLL.luaL_error(L, "attempt to index movement on a nil value");
		}

		// GetNetObject fetches slot 3 as UIScrollView.Movement, and the cast unboxes it into the
		// enum field.
		obj.movement = (UIScrollView.Movement)LuaScriptMgr.GetNetObject(L, 3, typeof(UIScrollView.Movement));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onDragFinished(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIScrollView obj = (UIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onDragFinished");
			else
				LuaDLL.luaL_error(L, "attempt to index onDragFinished on a nil value");
		}

		// The Lua type of slot 3 decides how the handler is built. A Lua function gets wrapped,
		// and any other value is taken as a .NET object.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			// A value that is not a function must already be a UIScrollView.OnDragNotification
			// delegate on the C# side, and GetNetObject reads it as that type.
			obj.onDragFinished = (UIScrollView.OnDragNotification)LuaScriptMgr.GetNetObject(L, 3, typeof(UIScrollView.OnDragNotification));
		}
		else
		{
			// The lambda below captures this LuaFunction, so it stays reachable for as long as the
			// scroll view holds the delegate.
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			// Plain assignment replaces any earlier handler instead of adding to it. Only the most
			// recently set function or delegate is called.
			obj.onDragFinished = () =>
			{
				// BeginPCall returns a stack top that PCall and EndPCall both take, so these three
				// calls must stay in this order and share that value.
				int top = func.BeginPCall();
				// Zero arguments are passed to the Lua function, which matches the parameterless
				// lambda it is called from.
				func.PCall(top, 0);
				// This closes the call opened by BeginPCall, using the same top value.
				func.EndPCall(top);
			};
		}

		// Setters push nothing, hence the return value 0.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MoveRelative(IntPtr L)
	{
		// Two arguments are required, the scroll view and a Vector3, as in sv:MoveRelative(v).
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScrollView obj = (UIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScrollView");
		// Slot 2 is read as a Vector3 and passed on unchanged.
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.MoveRelative(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDragAmount(IntPtr L)
	{
		// Four slots are required: the scroll view, two numbers and a boolean.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UIScrollView obj = (UIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScrollView");
		// Both numbers are narrowed from Lua doubles to float before SetDragAmount receives them.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		// Slot 4 is read as a boolean and becomes the third argument to SetDragAmount.
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		obj.SetDragAmount(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetPosition(IntPtr L)
	{
		// Only the scroll view itself is expected, as in sv:ResetPosition().
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIScrollView obj = (UIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScrollView");
		obj.ResetPosition();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Press(IntPtr L)
	{
		// The scroll view and a boolean read from slot 2 are expected.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScrollView obj = (UIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScrollView");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.Press(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Drag(IntPtr L)
	{
		// Two arguments are required, the scroll view and a Vector2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIScrollView obj = (UIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIScrollView");
		// Slot 2 is read as a Vector2 and passed to UIScrollView.Drag.
		Vector2 arg0 = LuaScriptMgr.GetVector2(L, 2);
		obj.Drag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Both operands of == arrive here, so exactly two are required.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// The as cast plus Unity's == mean that non-Unity operands and destroyed objects all count
		// as null. For example, two destroyed scroll views compare equal.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
