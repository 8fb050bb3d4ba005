/*
 * Exposes the ObjectVector component to Lua under the global name ObjectVector, with MonoBehaviour
 * given as its parent type. Register publishes New, GetClassType, equality and the vecObjs field.
 * Each callback reads its arguments from the Lua stack and returns how many results it pushed. The
 * vecObjs getter and setter share one check, which raises a Lua error for a missing self object
 * before the field is touched.
 */
using System;
using UnityEngine;
using LuaInterface;
using Object = UnityEngine.Object;

public class ObjectVectorWrap
{
	private static Type classType = typeof(ObjectVector);

	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("New", _CreateObjectVector),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("vecObjs", get_vecObjs, set_vecObjs),
		};

		LuaScriptMgr.RegisterLib(L, "ObjectVector", typeof(ObjectVector), methods, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateObjectVector(IntPtr L)
	{
		// Raises a Lua error, so New never yields an instance.
		LuaDLL.luaL_error(L, "ObjectVector class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vecObjs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ObjectVector obj = (ObjectVector)o;

		// luaL_error does not return, so a nil or non-component self never reaches the field
		// access below; a table self reports an unknown member, anything else an index-on-nil
		// error.
		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name vecObjs");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index vecObjs on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.vecObjs);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_vecObjs(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		ObjectVector obj = (ObjectVector)o;

		if (obj == null)
		{
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name vecObjs");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index vecObjs on a nil value");
			}
		}

		// Lua's field assignment passes (object, key, value), so the new array sits at stack slot
		// 3.
		obj.vecObjs = LuaScriptMgr.GetArrayObject<GameObject>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as Object;
		Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as Object;
		// UnityEngine.Object's overloaded == treats a destroyed object as equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
