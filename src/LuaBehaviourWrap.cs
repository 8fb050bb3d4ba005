/*
 * Exposes the LuaBehaviour component to Lua, with MonoBehaviour as its base type. Scripts read and
 * set the instance id that ties the component to its Lua table and the flags that decide which
 * Unity messages are handed on to BehaviourManager.
 */
using System;
using LuaInterface;
using UnityEngine;

public class LuaBehaviourWrap
{
	/// <summary>
	/// Pushed by GetClassType so scripts can get the System.Type of LuaBehaviour.
	/// </summary>
	static Type classType = typeof(LuaBehaviour);

	/// <summary>
	/// Builds the LuaBehaviour library with three methods and four fields; every field has both a
	/// getter and a setter, so all four can be read and assigned from Lua.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateLuaBehaviour),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("instanceId", get_instanceId, set_instanceId),
			new LuaField("callLuaTrigger", get_callLuaTrigger, set_callLuaTrigger),
			new LuaField("callLuaStart", get_callLuaStart, set_callLuaStart),
			new LuaField("callLuaDestroy", get_callLuaDestroy, set_callLuaDestroy),
		};

		LuaScriptMgr.RegisterLib(L, "LuaBehaviour", typeof(LuaBehaviour), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaBehaviour(IntPtr L)
	{
		// There is no constructor to call, so New always raises a Lua error.
		LuaDLL.luaL_error(L, "LuaBehaviour class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_instanceId(IntPtr L)
	{
		// Slot 1 is the object being indexed; a C# object of some other type makes this cast throw
		// instead of giving null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A Lua table in slot 1 means the member was looked up on a plain table; any other
			// value, such as nil, gets the nil-index message.
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name instanceId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index instanceId on a nil value");
			}
		}

		// Reached only with a real object, since luaL_error does not return to its caller.
		LuaScriptMgr.Push(L, obj.instanceId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_callLuaTrigger(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name callLuaTrigger");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index callLuaTrigger on a nil value");
			}
		}

		// Same lookup and error rules as the instanceId getter; the flag goes to Lua as a boolean.
		LuaScriptMgr.Push(L, obj.callLuaTrigger);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_callLuaStart(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name callLuaStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index callLuaStart on a nil value");
			}
		}

		// Same pattern again; one boolean result.
		LuaScriptMgr.Push(L, obj.callLuaStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_callLuaDestroy(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name callLuaDestroy");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index callLuaDestroy on a nil value");
			}
		}

		// The last of the four getters; like the others it pushes exactly one value.
		LuaScriptMgr.Push(L, obj.callLuaDestroy);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_instanceId(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name instanceId");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index instanceId on a nil value");
			}
		}

		// Slot 3 holds the assigned value, after the object and the field name; the cast
		// truncates, so 3.7 stores 3 and -1.5 stores -1.
		obj.instanceId = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_callLuaTrigger(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name callLuaTrigger");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index callLuaTrigger on a nil value");
			}
		}

		// GetBoolean reads slot 3 as the new flag; nothing is pushed back, hence 0 results.
		obj.callLuaTrigger = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_callLuaStart(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name callLuaStart");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index callLuaStart on a nil value");
			}
		}

		// Same slot-3 rule as the other setters.
		obj.callLuaStart = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_callLuaDestroy(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LuaBehaviour obj = (LuaBehaviour)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name callLuaDestroy");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index callLuaDestroy on a nil value");
			}
		}

		// Same slot-3 rule; the flag takes effect on the component itself.
		obj.callLuaDestroy = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Lua calls __eq with both operands, so exactly two arguments are required.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any non-Unity value into null rather than throwing.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used, so a destroyed object compares equal to null, and two
		// non-Unity values, both null here, compare equal.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
