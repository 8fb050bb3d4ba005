/*
 * Exposes the RoleCreate carousel to Lua, with MonoBehaviour as its base type: its tween, and the
 * static angle per slot and name of the Lua function called when a turn ends.
 */
using System;
using LuaInterface;
using UnityEngine;

public class RoleCreateWrap
{
	/// <summary>
	/// Cached Type of RoleCreate, pushed unchanged by GetClassType.
	/// </summary>
	static Type classType = typeof(RoleCreate);

	/// <summary>
	/// Must run against the Lua state before scripts use the RoleCreate name. It pairs the method
	/// table and the field accessor table with RoleCreate and registers MonoBehaviour as the base
	/// type.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateRoleCreate),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// tweener is an instance field, while perAngle and luaFunction are static on RoleCreate,
		// so their accessors below never look at the object on the stack.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("tweener", get_tweener, set_tweener),
			new LuaField("perAngle", get_perAngle, set_perAngle),
			new LuaField("luaFunction", get_luaFunction, set_luaFunction),
		};

		LuaScriptMgr.RegisterLib(L, "RoleCreate", typeof(RoleCreate), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateRoleCreate(IntPtr L)
	{
		// Lua cannot construct a RoleCreate; calling New always raises a Lua error.
		LuaDLL.luaL_error(L, "RoleCreate class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tweener(IntPtr L)
	{
		// Stack index 1 holds the receiver. A value of another type fails this cast with an
		// InvalidCastException and never reaches the null check.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleCreate obj = (RoleCreate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A null receiver that is a Lua table means the name was looked up on a table without
			// such a member. Any other value, nil included, gets the nil-index message.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name tweener");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index tweener on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.tweener);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_perAngle(IntPtr L)
	{
		// A static read, so it gives the same value whichever receiver the script indexed through.
		LuaScriptMgr.Push(L, RoleCreate.perAngle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFunction(IntPtr L)
	{
		LuaScriptMgr.Push(L, RoleCreate.luaFunction);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tweener(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		RoleCreate obj = (RoleCreate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name tweener");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index tweener on a nil value");
			}
		}

		// The new value is read from stack index 3 and converted to TweenRotation. It replaces the
		// reference held by this instance only.
		obj.tweener = (TweenRotation)LuaScriptMgr.GetUnityObject(L, 3, typeof(TweenRotation));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_perAngle(IntPtr L)
	{
		// Lua numbers are narrowed to float here. The field is static, so every RoleCreate sees
		// the new angle.
		RoleCreate.perAngle = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFunction(IntPtr L)
	{
		RoleCreate.luaFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Both operands must be present. Each is cast with as, so a value that is not a
		// UnityEngine.Object becomes null, and Unity's equality operator also treats a destroyed
		// object as equal to null.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
