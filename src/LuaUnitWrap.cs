/*
 * Exposes the LuaUnit component, a unit driven from Lua, with LuaBehaviour as its base type: its
 * animator and HUD fields, the idle and run states, and the calls that play spells and appearances,
 * add floating text and set up its character controller.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Binds the LuaUnit component to Lua. Register gives the script manager a table of method
/// callbacks and a table of field accessors, with LuaBehaviour named as the base type. Each
/// callback receives the Lua state, reads self from stack slot 1 and its arguments from the
/// following slots, and forwards the call to the unit. It then pushes any result and returns how
/// many values it pushed, which follows the Lua C function convention. Field accessors raise a Lua
/// error when slot 1 yields no LuaUnit, and method wrappers first check the argument count, which
/// includes self.
/// </summary>
public class LuaUnitWrap
{
	/// <summary>
	/// Cached once and pushed unchanged by GetClassType on every call.
	/// </summary>
	static Type classType = typeof(LuaUnit);

	public static void Register(IntPtr L)
	{
		// Each name here is the key Lua scripts call; "New" and "__eq" map to the constructor stub
		// and the equality metamethod.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("CheckUnitMessage", CheckUnitMessage),
			new LuaMethod("OnAnimatorMove", OnAnimatorMove),
			new LuaMethod("AddFloatingText", AddFloatingText),
			new LuaMethod("InitCharacterController", InitCharacterController),
			new LuaMethod("AcquireHightLight", AcquireHightLight),
			new LuaMethod("ClearPPEffect", ClearPPEffect),
			new LuaMethod("CallSpell", CallSpell),
			new LuaMethod("CallAppear", CallAppear),
			new LuaMethod("IsCurrrentAnimationName", IsCurrrentAnimationName),
			new LuaMethod("SetHudTargetHeight", SetHudTargetHeight),
			new LuaMethod("New", _CreateLuaUnit),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// A null setter makes that field read-only from Lua, so isIdle, isRun and hudPanelObj can
		// be read but not assigned.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("animator", get_animator, set_animator),
			new LuaField("entangling", get_entangling, set_entangling),
			new LuaField("applyRootMotion", get_applyRootMotion, set_applyRootMotion),
			new LuaField("hudTarget", get_hudTarget, set_hudTarget),
			new LuaField("isIdle", get_isIdle, null),
			new LuaField("isRun", get_isRun, null),
			new LuaField("hudPanelObj", get_hudPanelObj, null),
		};

		LuaScriptMgr.RegisterLib(L, "LuaUnit", typeof(LuaUnit), regs, fields, typeof(LuaBehaviour));
	}

	/// <summary>
	/// The attribute lets AOT-compiled builds hand these static methods to native Lua as callbacks;
	/// every callback below carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaUnit(IntPtr L)
	{
		// Lua cannot construct a LuaUnit, so New only raises this error and pushes nothing.
		LuaDLL.luaL_error(L, "LuaUnit class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_animator(IntPtr L)
	{
		// Slot 1 holds the object being indexed; the cast fails with an exception if it resolves
		// to some other type.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			// The error text depends on what slot 1 is. A table that maps to no LuaUnit gets
			// "unknown member name", and anything else, such as nil, gets the nil-index message.
			// The same check opens every accessor below.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name animator");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index animator on a nil value");
			}
		}

		// One value pushed, hence the return of 1; the getters below differ only in the member
		// they push.
		LuaScriptMgr.Push(L, obj.animator);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entangling(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entangling");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entangling on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.entangling);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_applyRootMotion(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name applyRootMotion");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index applyRootMotion on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.applyRootMotion);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudTarget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hudTarget");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hudTarget on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.hudTarget);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isIdle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isIdle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isIdle on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isIdle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isRun(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isRun");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isRun on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isRun);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudPanelObj(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hudPanelObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hudPanelObj on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.hudPanelObj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_animator(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name animator");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index animator on a nil value");
			}
		}

		// The new value is read from slot 3, and slot 2, between the object and the value, is left
		// unread. The same layout holds for each setter.
		obj.animator = (Animator)LuaScriptMgr.GetUnityObject(L, 3, typeof(Animator));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entangling(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entangling");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entangling on a nil value");
			}
		}

		// Read as a Lua boolean.
		obj.entangling = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_applyRootMotion(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name applyRootMotion");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index applyRootMotion on a nil value");
			}
		}

		obj.applyRootMotion = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hudTarget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaUnit obj = (LuaUnit)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hudTarget");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hudTarget on a nil value");
			}
		}

		// Converted through GetUnityObject with the HudTarget type, as animator is with Animator.
		obj.hudTarget = (HudTarget)LuaScriptMgr.GetUnityObject(L, 3, typeof(HudTarget));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckUnitMessage(IntPtr L)
	{
		// Three arguments in all: self, the message string and a value of any Lua type.
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// GetVarObject accepts any Lua value here, so the unit's CheckUnitMessage gets an untyped
		// object.
		object arg1 = LuaScriptMgr.GetVarObject(L, 3);
		bool o = obj.CheckUnitMessage(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnAnimatorMove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		obj.OnAnimatorMove();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddFloatingText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// The Lua number is cast to int, which truncates toward zero: 2.9 becomes 2 and -2.9
		// becomes -2.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.AddFloatingText(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitCharacterController(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		// Lua numbers arrive as double and are narrowed to float before the call.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		Vector3 arg1 = LuaScriptMgr.GetVector3(L, 3);
		obj.InitCharacterController(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AcquireHightLight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		obj.AcquireHightLight();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearPPEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		obj.ClearPPEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallSpell(IntPtr L)
	{
		// Self plus one string, the name passed on to CallSpell; CallAppear below takes the same
		// shape.
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CallSpell(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallAppear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.CallAppear(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCurrrentAnimationName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		// Truncated to int like the AddFloatingText argument, then passed with the name to the
		// unit's check, whose bool result is pushed.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool o = obj.IsCurrrentAnimationName(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetHudTargetHeight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LuaUnit obj = (LuaUnit)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LuaUnit");
		// Narrowed to float before it reaches SetHudTargetHeight.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetHudTargetHeight(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A value that is not a UnityEngine.Object becomes null through the as cast.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's overloaded ==, which also treats a destroyed object as equal
		// to null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
