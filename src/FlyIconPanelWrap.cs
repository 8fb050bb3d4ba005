/*
 * Exposes FlyIconPanel to Lua under the global name FlyIconPanel, with PanelLogic as its
 * registered base type. The three static Add entry points forward their arguments to FlyIconPanel
 * after converting each Lua stack slot. AddIconFlyToTarget chooses between a Transform and a
 * Vector3 start by inspecting argument types. AddIconFlyFromWorldToTarget accepts one fixed form,
 * and AddIconFlyToTargetLua takes a Vector3 with an optional seventh value. Instance is a static
 * panel reference shared with C#, while IconTemplate belongs to the panel found in slot 1.
 */
using LuaInterface;

public class FlyIconPanelWrap
{
	public FlyIconPanelWrap() { }
	static System.Type classType = typeof(FlyIconPanel);

	public static void Register(System.IntPtr L)
	{
		// New raises an error, so scripts reach the panel through Instance rather than
		// constructing one.
		LuaMethod[] method = new LuaMethod[]
		{
			new LuaMethod("AddIconFlyToTarget", AddIconFlyToTarget),
			new LuaMethod("AddIconFlyFromWorldToTarget", AddIconFlyFromWorldToTarget),
			new LuaMethod("AddIconFlyToTargetLua", AddIconFlyToTargetLua),
			new LuaMethod("New", _CreateFlyIconPanel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
	    
		// IconTemplate is per instance and Instance is static; both can be written from Lua.
		LuaField[] field = new LuaField[]
		{
			new LuaField("IconTemplate", get_IconTemplate, set_IconTemplate),
			new LuaField("Instance", get_Instance, set_Instance),
		};

		LuaScriptMgr.RegisterLib(L, "FlyIconPanel", typeof(FlyIconPanel), method, field, typeof(PanelLogic));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateFlyIconPanel(System.IntPtr L)
	{
		LuaDLL.luaL_error(L, "FlyIconPanel class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IconTemplate(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlyIconPanel o = (FlyIconPanel)obj;

		// A null result means slot 1 was a non-panel table or nil; luaL_error does not return, so
		// the Push runs only with a real panel.
		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IconTemplate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IconTemplate on a nil value");
			}
		}

		LuaScriptMgr.Push(L, o.IconTemplate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(System.IntPtr L)
	{
		// Static, so no receiver is read from the stack.
		LuaScriptMgr.Push(L, FlyIconPanel.Instance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_IconTemplate(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		FlyIconPanel o = (FlyIconPanel)obj;

		if (o == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name IconTemplate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index IconTemplate on a nil value");
			}
		}

		// Slot 3 is the assigned value, after the table in slot 1 and the key in slot 2.
		o.IconTemplate = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(System.IntPtr L)
	{
		// Replaces the shared static reference for every later reader of Instance, in Lua or C#.
		FlyIconPanel.Instance = (FlyIconPanel)LuaScriptMgr.GetUnityObject(L, 3, typeof(FlyIconPanel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddIconFlyToTarget(System.IntPtr L)
	{
		// lua_gettop gives the argument count. Both accepted forms take seven arguments and differ
		// only in slot 1: a Transform start, or a Lua table read as a Vector3. Any other count or
		// type mix falls through to the error at the end.
		int count = LuaDLL.lua_gettop(L);

		if (count == 7 && LuaScriptMgr.CheckTypes(L, 1, typeof(UnityEngine.Transform), typeof(UnityEngine.Transform), typeof(TextureEx), typeof(FlyObject.FlyIconHandle), typeof(bool), typeof(bool), typeof(float)))
		{
			// CheckTypes has already matched every slot, so plain GetLuaObject casts are used
			// here.
			UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetLuaObject(L, 1);
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetLuaObject(L, 2);
			TextureEx arg2 = (TextureEx)LuaScriptMgr.GetLuaObject(L, 3);
			FlyObject.FlyIconHandle arg3 = null;
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

			// A Lua function is wrapped in a no-argument FlyIconHandle delegate that calls it
			// whenever the handle is invoked. Otherwise slot 4 is taken as an existing
			// FlyIconHandle.
			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				arg3 = (FlyObject.FlyIconHandle)LuaScriptMgr.GetLuaObject(L, 4);
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
				arg3 = 
				delegate()
				{
					func.Call();
				};
			}

			// lua_toboolean follows Lua truth rules: only nil and false give false, so 0 gives
			// true.
			bool arg4 = LuaDLL.lua_toboolean(L, 5);
			bool arg5 = LuaDLL.lua_toboolean(L, 6);
			// Lua numbers are doubles, and the cast narrows them to float; for example 0.35
			// becomes 0.35f.
			float arg6 = (float)LuaDLL.lua_tonumber(L, 7);
			FlyIconPanel.AddIconFlyToTarget(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			return 0;
		}
		else if (count == 7 && LuaScriptMgr.CheckTypes(L, 1, typeof(LuaInterface.LuaTable), typeof(UnityEngine.Transform), typeof(TextureEx), typeof(FlyObject.FlyIconHandle), typeof(bool), typeof(bool), typeof(float)))
		{
			// GetVector3 reads the table in slot 1 as the start position, which selects the
			// Vector3 overload of AddIconFlyToTarget.
			UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetLuaObject(L, 2);
			TextureEx arg2 = (TextureEx)LuaScriptMgr.GetLuaObject(L, 3);
			FlyObject.FlyIconHandle arg3 = null;
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				arg3 = (FlyObject.FlyIconHandle)LuaScriptMgr.GetLuaObject(L, 4);
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
				arg3 = 
				delegate()
				{
					func.Call();
				};
			}

			bool arg4 = LuaDLL.lua_toboolean(L, 5);
			bool arg5 = LuaDLL.lua_toboolean(L, 6);
			float arg6 = (float)LuaDLL.lua_tonumber(L, 7);
			FlyIconPanel.AddIconFlyToTarget(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			return 0;
		}

		// luaL_error raises a Lua error carrying this message, so the return after it is not
		// reached.
		LuaDLL.luaL_error(L, "invalid arguments to method: FlyIconPanel.AddIconFlyToTarget");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddIconFlyFromWorldToTarget(System.IntPtr L)
	{
		// This method has one form only, so the count is checked up front and each slot is read
		// with a typed getter instead of CheckTypes.
		LuaScriptMgr.CheckArgsCount(L, 7);
		UnityEngine.Transform arg0 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
		TextureEx arg2 = (TextureEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TextureEx));
		FlyObject.FlyIconHandle arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			 arg3 = (FlyObject.FlyIconHandle)LuaScriptMgr.GetNetObject(L, 4, typeof(FlyObject.FlyIconHandle));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			arg3 = 
			delegate()
			{
				func.Call();
			};
		}

		bool arg4 = LuaScriptMgr.GetBoolean(L, 5);
		bool arg5 = LuaScriptMgr.GetBoolean(L, 6);
		float arg6 = (float)LuaScriptMgr.GetNumber(L, 7);
		FlyIconPanel.AddIconFlyFromWorldToTarget(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddIconFlyToTargetLua(System.IntPtr L)
	{
		// Six arguments, or seven when a trailing value is passed on as an object. Unlike the
		// other two entry points, there is no callback argument.
		int count = LuaDLL.lua_gettop(L);

		if (count == 6)
		{
			UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
			TextureEx arg2 = (TextureEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TextureEx));
			bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
			bool arg4 = LuaScriptMgr.GetBoolean(L, 5);
			float arg5 = (float)LuaScriptMgr.GetNumber(L, 6);
			FlyIconPanel.AddIconFlyToTargetLua(arg0, arg1, arg2, arg3, arg4, arg5);
			return 0;
		}
		else if (count == 7)
		{
			UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
			UnityEngine.Transform arg1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Transform));
			TextureEx arg2 = (TextureEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TextureEx));
			bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
			bool arg4 = LuaScriptMgr.GetBoolean(L, 5);
			float arg5 = (float)LuaScriptMgr.GetNumber(L, 6);
			// GetVarObject takes slot 7 as whatever Lua value it holds, so any type is accepted
			// for this last argument.
			object arg6 = LuaScriptMgr.GetVarObject(L, 7);
			FlyIconPanel.AddIconFlyToTargetLua(arg0, arg1, arg2, arg3, arg4, arg5, arg6);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: FlyIconPanel.AddIconFlyToTargetLua");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn non-Unity values into null, and Unity's == treats a destroyed panel as
		// null. Either case compares equal to nil.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
