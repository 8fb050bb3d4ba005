/// <summary>
/// Exposes the press-and-hold component to Lua by registering C callbacks. Each callback takes the
/// script's state pointer, reads its arguments from numbered stack slots and returns how many
/// results it pushed. Register must run before any script uses the type. It binds two action
/// methods, a constructor that always refuses, a type query and the equality metamethod, plus seven
/// fields, each backed by a getter and a setter. Every field accessor first resolves slot 1 to the
/// component and raises a Lua error naming the field if that fails. The only state the callbacks
/// share is the cached type returned by GetClassType.
/// </summary>
public class UIPressContinueEventWrap
{
	public UIPressContinueEventWrap()
	{
	}

	/// <summary>
	/// Returned unchanged by GetClassType; it is the same type that Register passes to RegisterLib
	/// below.
	/// </summary>
	private static System.Type classType = typeof(UIPressContinueEvent);

	public static void Register(System.IntPtr L)
	{
		// Callable members, keyed by the names scripts use. __eq is the Lua metamethod run when ==
		// compares two wrapped values, not a name scripts call directly.
		LuaMethod[] array = new LuaMethod[]
		{
			new LuaMethod("OnContinuePress", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.OnContinuePress)),
			new LuaMethod("OnContinueRelease", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.OnContinueRelease)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap._CreateUIPressContinueEvent)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.Lua_Eq))
		};
		// Each field pairs the getter run when a script reads the name with the setter run when a
		// script assigns it. The names must match the component's members, because the accessors
		// below repeat them in their error texts.
		LuaField[] array2 = new LuaField[]
		{
			new LuaField("OnContinue", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_OnContinue), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_OnContinue)),
			new LuaField("OnPressRelease", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_OnPressRelease), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_OnPressRelease)),
			new LuaField("OnLuaContinue", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_OnLuaContinue), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_OnLuaContinue)),
			new LuaField("OnLuaPressRelease", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_OnLuaPressRelease), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_OnLuaPressRelease)),
			new LuaField("luaFunctionRelease", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_luaFunctionRelease), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_luaFunctionRelease)),
			new LuaField("startPressTime", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_startPressTime), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_startPressTime)),
			new LuaField("triggerTime", new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.get_triggerTime), new LuaInterface.LuaCSFunction(UIPressContinueEventWrap.set_triggerTime))
		};
		// Publishes both arrays under the global name UIPressContinueEvent, with MonoBehaviour
		// given as the base type.
		LuaScriptMgr.RegisterLib(L, "UIPressContinueEvent", typeof(UIPressContinueEvent), array, array2, typeof(UnityEngine.MonoBehaviour));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateUIPressContinueEvent(System.IntPtr L)
	{
		// luaL_error raises a Lua error and does not return, so scripts always get this error and
		// must work with an existing component instead.
		LuaInterface.LuaDLL.luaL_error(L, "UIPressContinueEvent class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		// Returns 1 because exactly one value, the cached Type, is left on the stack.
		LuaScriptMgr.Push(L, UIPressContinueEventWrap.classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnContinue(System.IntPtr L)
	{
		// Slot 1 holds the value the script indexed, e.g. btn in btn.OnContinue, and GetLuaObject
		// maps it back to the .NET object it wraps.
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		// A null result means slot 1 is not a wrapped component. A plain table gets the
		// unknown-member message, while nil or any other type gets the nil-index message.
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnContinue");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnContinue on a nil value");
			}
		}
		// Returns 1: the current delegate is the single pushed result.
		LuaScriptMgr.Push(L, uipressContinueEvent.OnContinue);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnPressRelease(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnPressRelease");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnPressRelease on a nil value");
			}
		}
		LuaScriptMgr.Push(L, uipressContinueEvent.OnPressRelease);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnLuaContinue(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnLuaContinue");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnLuaContinue on a nil value");
			}
		}
		// Pushes the stored Lua function reference back directly, whereas OnContinue holds a .NET
		// delegate.
		LuaScriptMgr.Push(L, uipressContinueEvent.OnLuaContinue);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_OnLuaPressRelease(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnLuaPressRelease");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnLuaPressRelease on a nil value");
			}
		}
		LuaScriptMgr.Push(L, uipressContinueEvent.OnLuaPressRelease);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_luaFunctionRelease(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name luaFunctionRelease");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index luaFunctionRelease on a nil value");
			}
		}
		// luaFunctionRelease holds a string, which its setter reads with GetString.
		LuaScriptMgr.Push(L, uipressContinueEvent.luaFunctionRelease);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_startPressTime(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name startPressTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index startPressTime on a nil value");
			}
		}
		// startPressTime is a float, and the script receives it as a Lua number, e.g. 1.5f arrives
		// as 1.5.
		LuaScriptMgr.Push(L, uipressContinueEvent.startPressTime);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_triggerTime(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name triggerTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index triggerTime on a nil value");
			}
		}
		LuaScriptMgr.Push(L, uipressContinueEvent.triggerTime);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnContinue(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		// Same slot-1 check as the getters, and the error text names the field being assigned.
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnContinue");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnContinue on a nil value");
			}
		}
		// Slot 3 holds the assigned value. A Lua function is wrapped below. Anything else is
		// fetched by GetNetObject as an OnContinueEvent delegate.
		LuaInterface.LuaTypes luaTypes2 = LuaInterface.LuaDLL.lua_type(L, 3);
		if (luaTypes2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
		{
			uipressContinueEvent.OnContinue = (UIPressContinueEvent.OnContinueEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(UIPressContinueEvent.OnContinueEvent));
		}
		else
		{
			// The closure captures func, so each time the component invokes OnContinue the Lua
			// function runs with no arguments and its return values are discarded. Plain
			// assignment means a new value replaces the old delegate rather than adding to it.
			LuaInterface.LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			uipressContinueEvent.OnContinue = delegate()
			{
				func.Call(new object[0]);
			};
		}
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnPressRelease(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnPressRelease");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnPressRelease on a nil value");
			}
		}
		LuaInterface.LuaTypes luaTypes2 = LuaInterface.LuaDLL.lua_type(L, 3);
		if (luaTypes2 != LuaInterface.LuaTypes.LUA_TFUNCTION)
		{
			// OnPressRelease uses the same OnContinueEvent delegate type as OnContinue, so the
			// same parameterless wrapper applies.
			uipressContinueEvent.OnPressRelease = (UIPressContinueEvent.OnContinueEvent)LuaScriptMgr.GetNetObject(L, 3, typeof(UIPressContinueEvent.OnContinueEvent));
		}
		else
		{
			LuaInterface.LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			uipressContinueEvent.OnPressRelease = delegate()
			{
				func.Call(new object[0]);
			};
		}
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnLuaContinue(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnLuaContinue");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnLuaContinue on a nil value");
			}
		}
		// No delegate is built here: the Lua function reference from slot 3 is stored as it is.
		uipressContinueEvent.OnLuaContinue = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_OnLuaPressRelease(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name OnLuaPressRelease");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index OnLuaPressRelease on a nil value");
			}
		}
		// Same direct storage as OnLuaContinue, with slot 3 read as a Lua function reference.
		uipressContinueEvent.OnLuaPressRelease = LuaScriptMgr.GetLuaFunction(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_luaFunctionRelease(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name luaFunctionRelease");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index luaFunctionRelease on a nil value");
			}
		}
		// Stores a string, not a function; GetString reads slot 3.
		uipressContinueEvent.luaFunctionRelease = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_startPressTime(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name startPressTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index startPressTime on a nil value");
			}
		}
		// Lua numbers are doubles, so the cast narrows. Assigning 0.1 stores the nearest float,
		// about 0.100000001, so reading it back does not give exactly 0.1.
		uipressContinueEvent.startPressTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_triggerTime(System.IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)luaObject;
		if (uipressContinueEvent == null)
		{
			LuaInterface.LuaTypes luaTypes = LuaInterface.LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name triggerTime");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index triggerTime on a nil value");
			}
		}
		// Narrows like startPressTime. For example, 0.5 is exact as a float and comes back
		// unchanged.
		uipressContinueEvent.triggerTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnContinuePress(System.IntPtr L)
	{
		// Requires exactly one argument, the component itself, as supplied by method-call syntax
		// such as btn:OnContinuePress().
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf resolves slot 1 to the component and is given the type name along
		// with it.
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPressContinueEvent");
		// Returns 0 because this call pushes no results back to the script.
		uipressContinueEvent.OnContinuePress();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnContinueRelease(System.IntPtr L)
	{
		// Same single-argument rule as OnContinuePress: only the component in slot 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIPressContinueEvent uipressContinueEvent = (UIPressContinueEvent)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIPressContinueEvent");
		uipressContinueEvent.OnContinueRelease();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		// Lua passes the two operands of == in slots 1 and 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast gives null for anything that is not a UnityEngine.Object, so two such
		// operands compare equal.
		UnityEngine.Object x = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object y = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads ==, so a destroyed component compares equal to null. Two
		// wrappers of the same live component compare equal, and two different components do not.
		bool o = x == y;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
