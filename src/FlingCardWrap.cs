/*
 * Exposes FlingCard to Lua under the global name FlingCard: Register builds the method and
 * property callback tables and hands them to LuaScriptMgr.RegisterLib. Scripts start a fling
 * through the static BeginFly, which returns the FlingCard instance. They then read or assign its
 * callbacks and flags through the property callbacks. These find the instance at stack slot 1 and,
 * for setters, the new value at slot 3. currentFlingObj is static, so one value is shared by every
 * fling and needs no instance. Each callback returns how many values it left on the Lua stack.
 */
using LuaInterface;

public class FlingCardWrap
{
	public FlingCardWrap() { }
	/// <summary>
	/// Pushed by GetClassType so scripts can obtain the .NET type of FlingCard.
	/// </summary>
	static System.Type classType = typeof(FlingCard);

	public static void Register(System.IntPtr L)
	{
		// Names on the left are what Lua scripts call; __eq is the metamethod Lua uses for the ==
		// operator between two FlingCard values.
		LuaMethod[] method = new LuaMethod[]
		{
			new LuaMethod("BeginFly", BeginFly),
			new LuaMethod("New", _CreateFlingCard),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
	    
		// A null setter makes the property read-only from Lua, so orignalGameObject,
		// hasPlaceTarget and isPlaceSuccess can only be read.
		LuaField[] field = new LuaField[]
		{
			new LuaField("currentFlingObj", get_currentFlingObj, set_currentFlingObj),
			new LuaField("onBeginFly", get_onBeginFly, set_onBeginFly),
			new LuaField("onFinishFly", get_onFinishFly, set_onFinishFly),
			new LuaField("autoHideOrignalObj", get_autoHideOrignalObj, set_autoHideOrignalObj),
			new LuaField("orignalGameObject", get_orignalGameObject, null),
			new LuaField("hasPlaceTarget", get_hasPlaceTarget, null),
			new LuaField("isPlaceSuccess", get_isPlaceSuccess, null),
		};

		// Passing MonoBehaviour as the base type lets scripts reach inherited Unity members
		// through the same FlingCard table.
		LuaScriptMgr.RegisterLib(L, "FlingCard", typeof(FlingCard), method, field, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFlingCard(System.IntPtr L)
	{
		// Raising a Lua error here stops scripts from calling FlingCard.New, so an instance can
		// only come from BeginFly.
		LuaDLL.luaL_error(L, "FlingCard class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentFlingObj(System.IntPtr L)
	{
		// Static member, so the stack is not read and no receiver is needed.
		LuaScriptMgr.Push(L, FlingCard.currentFlingObj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onBeginFly(System.IntPtr L)
	{
		// Slot 1 is the value being indexed. A null result means either a table that is not a
		// FlingCard or a nil receiver, and the two messages tell those apart. luaL_error does not
		// return, so the Push below runs only with a real instance. Every instance getter and
		// setter here follows this pattern.
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onBeginFly");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onBeginFly on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.onBeginFly);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onFinishFly(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onFinishFly");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onFinishFly on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.onFinishFly);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_autoHideOrignalObj(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name autoHideOrignalObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index autoHideOrignalObj on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.autoHideOrignalObj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_orignalGameObject(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name orignalGameObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index orignalGameObject on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.orignalGameObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hasPlaceTarget(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name hasPlaceTarget");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index hasPlaceTarget on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.hasPlaceTarget);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isPlaceSuccess(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isPlaceSuccess");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isPlaceSuccess on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.isPlaceSuccess);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentFlingObj(System.IntPtr L)
	{
		// Slot 3 holds the assigned value; slots 1 and 2 are the table and the key name. Every
		// setter here uses this layout.
		FlingCard.currentFlingObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onBeginFly(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onBeginFly");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onBeginFly on a nil value");
			}
		}

		// A Lua function is wrapped in a C# Action that calls it with no arguments whenever the
		// delegate is invoked. Any other value is converted as an existing .NET System.Action
		// object.
		LuaTypes funcType2 = LuaDLL.lua_type(L, 3);

		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 o.onBeginFly = (System.Action)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			o.onBeginFly = 
			delegate()
			{
				// The closure holds the LuaFunction reference for as long as the FlingCard keeps
				// this delegate.
				func.Call();
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onFinishFly(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onFinishFly");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onFinishFly on a nil value");
			}
		}

		// Same conversion as onBeginFly: a Lua function becomes a no-argument Action, and anything
		// else is read as a System.Action.
		LuaTypes funcType2 = LuaDLL.lua_type(L, 3);

		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 o.onFinishFly = (System.Action)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			o.onFinishFly = 
			delegate()
			{
				func.Call();
			};
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_autoHideOrignalObj(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlingCard o = (FlingCard)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name autoHideOrignalObj");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index autoHideOrignalObj on a nil value");
			}
		}

		// GetBoolean reads the assigned value in slot 3 as the new flag.
		o.autoHideOrignalObj = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BeginFly(System.IntPtr L)
	{
		// Requires exactly three arguments: two GameObjects, then a Transform in slot 3. The call
		// is static, so no receiver sits on the stack.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject arg1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UnityEngine.Transform arg2 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		// The returned FlingCard is pushed so the script can assign onBeginFly, onFinishFly and
		// the other writable fields on it.
		FlingCard obj = FlingCard.BeginFly(arg0, arg1, arg2);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any non-Unity value into null. UnityEngine.Object's == also treats a
		// destroyed object as null, so a destroyed FlingCard compares equal to nil or to another
		// destroyed one.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
