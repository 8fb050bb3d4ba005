/*
 * Exposes the UILabelNumberAnimation component to Lua scripts. Static callbacks read arguments off
 * the Lua stack, cast them to the component's types and forward them to the component. Register
 * must run once against a Lua state before scripts can use the library, and every other method is
 * reached only through the tables it installs. Each callback returns the number of values it
 * pushed back onto the Lua stack.
 */
using System;
using LuaInterface;

public class UILabelNumberAnimationWrap
{
    public UILabelNumberAnimationWrap() { }
	/// <summary>
	/// Cached so GetClassType can hand Lua the same Type object on every call.
	/// </summary>
	private static System.Type classType = typeof(UILabelNumberAnimation);
	
	/// <summary>
	/// Method entries become callable library functions, and field entries route reads and writes
	/// through the get_ and set_ callbacks. Passing MonoBehaviour as the base type lets scripts
	/// reach inherited members too.
	/// </summary>
	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetToNumber", SetToNumber),
			new LuaMethod("SetNowNumber", SetNowNumber),
			new LuaMethod("SetFormat", SetFormat),
			new LuaMethod("SetNumber", SetNumber),
			new LuaMethod("SetNumber2", SetNumber2),
			new LuaMethod("GetLastFinalNumber", GetLastFinalNumber),
			new LuaMethod("New", _CreateUILabelNumberAnimation),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};
		
		LuaField[] fields = new LuaField[]
		{
			new LuaField("numberLabel", get_numberLabel, set_numberLabel),
			new LuaField("duration", get_duration, set_duration),
		};

		LuaScriptMgr.RegisterLib(L, "UILabelNumberAnimation", typeof(UILabelNumberAnimation), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUILabelNumberAnimation(IntPtr L)
	{
		// A MonoBehaviour is not created with new in Unity, so construction from Lua raises a
		// script error instead of returning an instance.
		LuaDLL.luaL_error(L, "UILabelNumberAnimation class does not have a constructor function");
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_numberLabel(IntPtr L)
	{
		// Argument 1 is the indexed object, and a nil or a value that is not a wrapped component
		// comes back as null. The type check below only chooses which error message to raise.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name numberLabel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index numberLabel on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, obj.numberLabel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_duration(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)o;
		
		if(obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name duration");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index duration on a nil value");
			}
		}
		
		LuaScriptMgr.Push(L, obj.duration);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_numberLabel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name numberLabel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index numberLabel on a nil value");
			}
		}
		
		// For a field assignment the stack holds the object, the key and the value, so the new
		// label sits at index 3, not 2.
		obj.numberLabel = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_duration(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)o;
		
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);
			
			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name duration");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index duration on a nil value");
			}
		}
		
		// Lua numbers are doubles, so the value is narrowed to float here.
		obj.duration = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetToNumber(IntPtr L)
	{
		// Exactly two arguments are required: the component as self at index 1 and the number at
		// index 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabelNumberAnimation");
		// The cast truncates toward zero, so a script passing 2.7 sets 2 and one passing -2.7 sets
		// -2.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetToNumber(a1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetNowNumber(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabelNumberAnimation");
		int a1 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetNowNumber(a1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetFormat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabelNumberAnimation");
		// The format code is truncated to int in the same way as the numbers.
		int a1 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetFormat(a1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetNumber(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabelNumberAnimation");
		int a1 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetNumber(a1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetNumber2(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabelNumberAnimation");
		int a1 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.SetNumber2(a1);
		return 0;
	}
	
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLastFinalNumber(IntPtr L)
	{
		// Only self is taken, and the int result goes back to Lua as a number.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UILabelNumberAnimation obj = (UILabelNumberAnimation)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabelNumberAnimation");
		int o = obj.GetLastFinalNumber();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts yield null for anything that is not a UnityEngine.Object. Unity's
		// overloaded equality then treats a destroyed object as null, so two destroyed components
		// compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
