/*
 * Registers a Lua library named "UISliderAnimation" whose functions and fields forward to a
 * UISliderAnimation component. Register builds a table of method callbacks and a table of field
 * getter and setter pairs, then passes both to LuaScriptMgr.RegisterLib with MonoBehaviour as the
 * base type. Each callback reads its inputs from the Lua stack of state L, where slot 1 holds the
 * component, and returns the number of values it pushed. Field accessors all follow one pattern: a
 * null check that reports a Lua error, then a read or write. Methods first check the argument
 * count, then convert each slot and call the component.
 */
using LuaInterface;

public class UISliderAnimationWrap
{
	/// <summary>
	/// Cached once so GetClassType can push the same Type object on every call.
	/// </summary>
	static System.Type classType = typeof(UISliderAnimation);
	
	public static void Register(System.IntPtr L) 
	{
		// Each name is the key scripts use on the library. "New" is mapped to a function that only
		// raises an error. "__eq" is the metamethod that Lua's == operator uses when comparing two
		// of these objects.
		LuaMethod[] regs = new LuaMethod[]
        {
            new LuaMethod("InitializeByLua", InitializeByLua),
            new LuaMethod("InitializeByLuaNoLabel", InitializeByLuaNoLabel),
            new LuaMethod("Initialize", Initialize),
            new LuaMethod("SetValue", SetValue),
            new LuaMethod("SetTargetValue", SetTargetValue),
            new LuaMethod("New", _CreateUISliderAnimation),
            new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
        };
		
		// Each entry pairs a getter with a setter. finalValue has a null setter, so scripts can
		// read it but not assign it.
		LuaField[] fields = new LuaField[]
        {
            new LuaField("operatorSlider", get_operatorSlider, set_operatorSlider),
            new LuaField("numberRate", get_numberRate, set_numberRate),
            new LuaField("fold", get_fold, set_fold),
            new LuaField("fullMax", get_fullMax, set_fullMax),
            new LuaField("currentValue", get_currentValue, set_currentValue),
            new LuaField("maxValue", get_maxValue, set_maxValue),
            new LuaField("finalValue", get_finalValue, null),
        };

		LuaScriptMgr.RegisterLib(L, "UISliderAnimation", typeof(UISliderAnimation), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	/// <summary>
	/// The attribute marks the static method as a callback that native Lua code can invoke, which
	/// ahead-of-time compiled platforms require.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUISliderAnimation(System.IntPtr L)
	{
		// Scripts that call New get this error instead of an instance. Zero results are returned.
		LuaDLL.luaL_error(L, "UISliderAnimation class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		// One result is on the stack: the Type pushed above.
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_operatorSlider(System.IntPtr L)
	{
		// Slot 1 is the object being indexed. Every accessor below reads it the same way.
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			// The error text depends on the Lua type in slot 1. A table gets "unknown member
			// name". Any other value, such as nil, gets the nil-index message. Every accessor
			// below repeats this split.
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name operatorSlider");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index operatorSlider on a nil value");
			}
		}
		// One value is pushed, so the function returns 1 result.
		LuaScriptMgr.Push(L, obj.operatorSlider);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_numberRate(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name numberRate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index numberRate on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.numberRate);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fold(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fold");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fold on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.fold);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fullMax(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fullMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fullMax on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.fullMax);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentValue on a nil value");
			}
		}
		LuaScriptMgr.Push(L, obj.currentValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_maxValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maxValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maxValue on a nil value");
			}
		}
		// maxValue is an int array, so it is pushed through PushArray instead of Push.
		LuaScriptMgr.PushArray(L, obj.maxValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_finalValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name finalValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index finalValue on a nil value");
			}
		}
		// This getter is the only way scripts reach finalValue, because the field table registers
		// no setter for it.
		LuaScriptMgr.Push(L, obj.finalValue);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_operatorSlider(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name operatorSlider");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index operatorSlider on a nil value");
			}
		}
		// Setters read the new value from slot 3, because a Lua assignment passes the object, the
		// key and the value in that order. Slot 2 holds the field name.
		obj.operatorSlider = (UISlider)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISlider));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_numberRate(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name numberRate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index numberRate on a nil value");
			}
		}
		// The value must be a UILabel, because GetUnityObject is asked for that type.
		obj.numberRate = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fold(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fold");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fold on a nil value");
			}
		}
		// GetBoolean converts the Lua value in slot 3 to a C# bool.
		obj.fold = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fullMax(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name fullMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index fullMax on a nil value");
			}
		}
		obj.fullMax = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_currentValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name currentValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index currentValue on a nil value");
			}
		}
		// GetNumber yields a double, and the cast truncates toward zero. For example, 7.9 is
		// stored as 7 and -2.5 as -2.
		obj.currentValue = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_maxValue(System.IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);

		UISliderAnimation obj = (UISliderAnimation)o;
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maxValue");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maxValue on a nil value");
			}
		}
		// Reads the Lua value in slot 3 as an int array and replaces the whole maxValue array with
		// it.
		obj.maxValue = LuaScriptMgr.GetArrayNumber<int>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitializeByLua(System.IntPtr L)
	{
		// Six slots are expected: the component itself (as in a colon call
		// obj:InitializeByLua(...)) plus five arguments. Slots 2 to 6 map in order onto the five
		// parameters.
		LuaScriptMgr.CheckArgsCount(L, 6);
		UISliderAnimation obj = (UISliderAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISliderAnimation");
		UISlider arg0 = (UISlider)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISlider));
		UILabel arg1 = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		// Slot 5 is taken as any Lua value through GetVarObject. Initialize, by contrast, requires
		// an int array in the same position.
		object arg3 = LuaScriptMgr.GetVarObject(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		obj.InitializeByLua(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitializeByLuaNoLabel(System.IntPtr L)
	{
		// Five slots: the same layout as InitializeByLua but without the label, so every later
		// argument moves up one slot.
		LuaScriptMgr.CheckArgsCount(L, 5);
		UISliderAnimation obj = (UISliderAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISliderAnimation");
		UISlider arg0 = (UISlider)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISlider));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		object arg2 = LuaScriptMgr.GetVarObject(L, 4);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
		obj.InitializeByLuaNoLabel(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Initialize(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 6);
		UISliderAnimation obj = (UISliderAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISliderAnimation");
		UISlider arg0 = (UISlider)LuaScriptMgr.GetUnityObject(L, 2, typeof(UISlider));
		UILabel arg1 = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		// Here the fifth slot must convert to an int array, unlike the untyped object accepted by
		// InitializeByLua.
		int[] arg3 = LuaScriptMgr.GetArrayNumber<int>(L, 5);
		bool arg4 = LuaScriptMgr.GetBoolean(L, 6);
		obj.Initialize(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetValue(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISliderAnimation obj = (UISliderAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISliderAnimation");
		// The number is truncated to an int before the call, so 3.7 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetValue(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTargetValue(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISliderAnimation obj = (UISliderAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISliderAnimation");
		// Same stack layout and truncation as SetValue, but the value goes to SetTargetValue.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetTargetValue(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The `as` casts give null for values that are not Unity objects. The comparison below
		// then uses UnityEngine.Object's == operator. As a result, two non-Unity values compare
		// equal, since both sides are null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		// The bool result is pushed as the single return value of the Lua == comparison.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
