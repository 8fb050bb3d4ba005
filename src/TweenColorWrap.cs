/// <summary>
/// Binds the TweenColor component to Lua. Register builds a table of static callbacks and a table
/// of from/to/value accessors, then hands both to LuaScriptMgr under the name TweenColor, with
/// UITweener given as the base type. Each callback reads its arguments from the Lua stack L, calls
/// into TweenColor, pushes any result and returns how many values it pushed. The accessors take the
/// component from stack slot 1 and raise a Lua error whose text depends on whether that slot held a
/// table or something else. Register must run on a state before scripts can reach any of these
/// callbacks.
/// </summary>
public class TweenColorWrap
{
	public TweenColorWrap()
	{
	}

	/// <summary>
	/// Cached once per class load and pushed by GetClassType, so scripts get the same Type object
	/// on every call.
	/// </summary>
	private static System.Type classType = typeof(TweenColor);

	public static void Register(System.IntPtr L)
	{
		// The "New" entry maps to _CreateTweenColor, which only raises an error, so scripts obtain
		// components through Begin instead.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Begin", Begin),
			new LuaMethod("SetStartToCurrentValue", SetStartToCurrentValue),
			new LuaMethod("SetEndToCurrentValue", SetEndToCurrentValue),
			new LuaMethod("New", _CreateTweenColor),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("from", get_from, set_from),
			new LuaField("to", get_to, set_to),
			new LuaField("value", get_value, set_value),
		};

		// Field names here become the keys scripts index, and each getter and setter pair below is
		// looked up through them.
		LuaScriptMgr.RegisterLib(L, "TweenColor", typeof(TweenColor), regs, fields, typeof(UITweener));
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateTweenColor(System.IntPtr L)
	{
		// Raising a Lua error stops the script call here, so scripts cannot construct a TweenColor
		// directly.
		LuaInterface.LuaDLL.luaL_error(L, "TweenColor class does not have a constructor function");
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_from(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		TweenColor v = (TweenColor)obj;

		// A null here means slot 1 did not hold a TweenColor. A table gets the unknown-member
		// message and anything else, such as nil, gets the nil-index message.
		if (v == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name from");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index from on a nil value");
			}
		}

		// Pushes a single color and returns 1, the count of values handed back to Lua.
		LuaScriptMgr.Push(L, v.from);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_to(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		TweenColor v = (TweenColor)obj;

		if (v == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name to");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index to on a nil value");
			}
		}

		LuaScriptMgr.Push(L, v.to);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_value(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		TweenColor v = (TweenColor)obj;

		if (v == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name value");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index value on a nil value");
			}
		}

		LuaScriptMgr.Push(L, v.value);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_from(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		TweenColor v = (TweenColor)obj;

		if (v == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name from");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index from on a nil value");
			}
		}

		// The new color is read from slot 3, since an assignment passes the object, then the field
		// name, then the value.
		v.from = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_to(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		TweenColor v = (TweenColor)obj;

		if (v == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name to");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index to on a nil value");
			}
		}

		v.to = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_value(System.IntPtr L)
	{
		object obj = LuaScriptMgr.GetLuaObject(L, 1);
		TweenColor v = (TweenColor)obj;

		if (v == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);

			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name value");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index value on a nil value");
			}
		}

		v.value = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Begin(System.IntPtr L)
	{
		// Requires exactly three arguments in order: the target GameObject, the duration as a
		// number, and the end color.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		UnityEngine.Color arg2 = LuaScriptMgr.GetColor(L, 3);
		// The component returned by TweenColor.Begin is pushed back, so a script can keep
		// adjusting the same tween.
		TweenColor o = TweenColor.Begin(arg0,arg1,arg2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetStartToCurrentValue(System.IntPtr L)
	{
		// Takes only the component itself, so the method-call form obj:SetStartToCurrentValue()
		// fits.
		LuaScriptMgr.CheckArgsCount(L, 1);
		TweenColor obj = (TweenColor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TweenColor");
		obj.SetStartToCurrentValue();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetEndToCurrentValue(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		TweenColor obj = (TweenColor)LuaScriptMgr.GetUnityObjectSelf(L, 1, "TweenColor");
		obj.SetEndToCurrentValue();
		return 0;
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The `as` cast turns anything that is not a UnityEngine.Object into null. For example,
		// two nil arguments both become null and compare equal, giving true.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses UnityEngine.Object's own equality operator, not plain reference comparison.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
