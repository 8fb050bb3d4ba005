/*
 * Lets Lua scripts read and write fields on HudTarget instances and call CreateHudPanel and
 * GetHudWorldPosition on them. Register lists the callable methods, an equality metamethod and the
 * property accessors, and registers them with MonoBehaviour as the base type. Each field accessor
 * resolves the instance from stack slot 1 and raises a Lua error when it is missing. Getters then
 * push the field, and setters take the new value from slot 3. CreateHudPanel chooses one of three
 * C# overloads by argument count and wraps a Lua function as an Action when one is passed as the
 * callback.
 */
using System;
using LuaInterface;
using UnityEngine;

public class HudTargetWrap
{
	public HudTargetWrap()
	{
	}

	/// <summary>
	/// Pushed by GetClassType, so scripts can get the System.Type of HudTarget.
	/// </summary>
	private static System.Type classType = typeof(HudTarget);

	public static void Register(IntPtr L)
	{
		// Besides the two instance methods, __eq is registered so that == between two HudTarget
		// values in Lua runs Lua_Eq instead of a raw identity comparison.
		LuaMethod[] regs = new LuaMethod[]
		{
			
			new LuaMethod("CreateHudPanel", CreateHudPanel),
			
			new LuaMethod("GetHudWorldPosition", GetHudWorldPosition),
			
			new LuaMethod("New", _CreateHudTarget),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// hudObj has a null setter, so it is read-only from Lua. The other six fields can be read
		// and assigned.
		LuaField[] fields = new LuaField[]
		{
			
			new LuaField("defaultHudPanelName", get_defaultHudPanelName, set_defaultHudPanelName),
			
			new LuaField("hudPanelParam", get_hudPanelParam, set_hudPanelParam),
			
			new LuaField("offset", get_offset, set_offset),
			
			new LuaField("autoCreateHudPanel", get_autoCreateHudPanel, set_autoCreateHudPanel),
			
			new LuaField("avatarTransform", get_avatarTransform, set_avatarTransform),
			
			new LuaField("gameunit", get_gameunit, set_gameunit),
			
			new LuaField("hudObj", get_hudObj, null),
		};

		// HudTarget is registered with MonoBehaviour as its base type, where GameSetting passes
		// null.
		LuaScriptMgr.RegisterLib(L, "HudTarget", typeof(HudTarget), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateHudTarget(IntPtr L)
	{
		// Lua cannot create a HudTarget through New: the call always raises an error, and the
		// return 0 is never reached.
		LuaDLL.luaL_error(L, "HudTarget class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Field getters share one pattern. They fetch slot 1 as the instance, and if it is absent they
	/// choose the error text by that slot's Lua type: a table means the member name is unknown on
	/// it, and anything else means indexing a nil value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_defaultHudPanelName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		// luaL_error does not return, so when obj is null the dereference below is never reached.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// For example, reading defaultHudPanelName from a plain Lua table reports an unknown
			// member, while reading it from nil reports indexing a nil value.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name defaultHudPanelName");
			else
				LuaDLL.luaL_error(L, "attempt to index defaultHudPanelName on a nil value");
		}

		// Exactly one value is pushed, matching the return of 1.
		LuaScriptMgr.Push(L, obj.defaultHudPanelName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudPanelParam(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hudPanelParam");
			else
				LuaDLL.luaL_error(L, "attempt to index hudPanelParam on a nil value");
		}

		LuaScriptMgr.Push(L, obj.hudPanelParam);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_offset(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name offset");
			else
				LuaDLL.luaL_error(L, "attempt to index offset on a nil value");
		}

		LuaScriptMgr.Push(L, obj.offset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_autoCreateHudPanel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name autoCreateHudPanel");
			else
				LuaDLL.luaL_error(L, "attempt to index autoCreateHudPanel on a nil value");
		}

		LuaScriptMgr.Push(L, obj.autoCreateHudPanel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_avatarTransform(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name avatarTransform");
			else
				LuaDLL.luaL_error(L, "attempt to index avatarTransform on a nil value");
		}

		LuaScriptMgr.Push(L, obj.avatarTransform);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gameunit(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name gameunit");
			else
				LuaDLL.luaL_error(L, "attempt to index gameunit on a nil value");
		}

		LuaScriptMgr.Push(L, obj.gameunit);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudObj(IntPtr L)
	{
		// Only a getter exists for hudObj, so no callback here can assign it from Lua.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hudObj");
			else
				LuaDLL.luaL_error(L, "attempt to index hudObj on a nil value");
		}

		LuaScriptMgr.Push(L, obj.hudObj);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_defaultHudPanelName(IntPtr L)
	{
		// Setters repeat the instance check on slot 1, then read the assigned value from slot 3,
		// because an assignment arrives as (object, key, value). They push nothing and return 0.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name defaultHudPanelName");
			else
				LuaDLL.luaL_error(L, "attempt to index defaultHudPanelName on a nil value");
		}

		obj.defaultHudPanelName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hudPanelParam(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hudPanelParam");
			else
				LuaDLL.luaL_error(L, "attempt to index hudPanelParam on a nil value");
		}

		// The value is fetched as a Unity object of type Component through GetUnityObject.
		obj.hudPanelParam = (UnityEngine.Component)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Component));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_offset(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name offset");
			else
				LuaDLL.luaL_error(L, "attempt to index offset on a nil value");
		}

		// The whole offset is replaced by the Vector3 read from slot 3; no single component is
		// updated on its own.
		obj.offset = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_autoCreateHudPanel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name autoCreateHudPanel");
			else
				LuaDLL.luaL_error(L, "attempt to index autoCreateHudPanel on a nil value");
		}

		obj.autoCreateHudPanel = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_avatarTransform(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name avatarTransform");
			else
				LuaDLL.luaL_error(L, "attempt to index avatarTransform on a nil value");
		}

		obj.avatarTransform = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gameunit(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		HudTarget obj = (HudTarget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name gameunit");
			else
				LuaDLL.luaL_error(L, "attempt to index gameunit on a nil value");
		}

		obj.gameunit = (GameUnit)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameUnit));
		return 0;
	}

	/// <summary>
	/// HudTarget.CreateHudPanel has several C# overloads. This callback chooses among three of them
	/// by how many values are on the stack, self included.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateHudPanel(IntPtr L)
	{
		// lua_gettop gives the argument count including self in slot 1, so for
		// obj:CreateHudPanel("name", cb) it is 3.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			// The instance comes from slot 1 through GetUnityObjectSelf, with HudTarget passed as
			// the expected type name.
			HudTarget obj = (HudTarget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "HudTarget");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Action<HudPanelLogic> arg1 = null;
			LuaTypes funcType4 = LuaDLL.lua_type(L, 3);

			// Slot 3 may hold either a Lua function or a .NET Action<HudPanelLogic>. Anything that
			// is not a Lua function is fetched as a .NET delegate through GetNetObject.
			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				 arg1 = (System.Action<HudPanelLogic>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<HudPanelLogic>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
				// The Lua function is wrapped in an Action so that C# can invoke it later. The
				// closure keeps both func and L, so every invocation calls back into the Lua state
				// captured here.
				arg1 = (param0) =>
				{
					// BeginPCall records the stack top, and the HudPanelLogic is pushed as the
					// single argument. PCall then runs the function with 1 argument, and EndPCall
					// closes the call using the recorded top.
					int top = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func.PCall(top, 1);
					func.EndPCall(top);
				};
			}

			obj.CreateHudPanel(arg0, arg1);
			return 0;
		}
		else if (count == 4)
		{
			// Four values, as in obj:CreateHudPanel(3, cam1, cam2): an integer from slot 2, with
			// any fraction dropped, plus Camera objects from slots 3 and 4.
			HudTarget obj = (HudTarget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "HudTarget");
			System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
			UnityEngine.Camera arg1 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
			UnityEngine.Camera arg2 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Camera));
			obj.CreateHudPanel(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 5)
		{
			// Five values, as in obj:CreateHudPanel("name", 3, cam1, cam2): the four-value form
			// with a leading name string in slot 2.
			HudTarget obj = (HudTarget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "HudTarget");
			System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
			System.Int32 arg1 = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
			UnityEngine.Camera arg2 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Camera));
			UnityEngine.Camera arg3 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 5, typeof(UnityEngine.Camera));
			obj.CreateHudPanel(arg0, arg1, arg2, arg3);
			return 0;
		}
		else
		{
			// Any other count, such as a call with only self, raises a Lua error, and the return 0
			// is never reached.
			LuaDLL.luaL_error(L, "invalid arguments to method: HudTarget.CreateHudPanel");
			return 0;
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetHudWorldPosition(IntPtr L)
	{
		// Only self is allowed, so the method must be called with a colon, as
		// obj:GetHudWorldPosition(). The resulting Vector3 is pushed as one result.
		LuaScriptMgr.CheckArgsCount(L, 1);
		HudTarget obj = (HudTarget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "HudTarget");
		UnityEngine.Vector3 o = obj.GetHudWorldPosition();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Lua passes both operands of == to this metamethod.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts yield null for values that are not Unity objects, so two such values
		// compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's overloaded ==, under which a destroyed object equals
		// null. As a result, two different destroyed HudTargets compare equal.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
