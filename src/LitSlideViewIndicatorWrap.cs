/*
 * Makes LitSlideViewIndicator usable from Lua. Register gathers the callable methods and the field
 * getter and setter pairs and hands both, with MonoBehaviour as the base type, to
 * LuaScriptMgr.RegisterLib under the name "LitSlideViewIndicator". Each callback reads its
 * arguments from numbered Lua stack slots, acts on the component, pushes any result and returns
 * how many values it pushed. The only shared state is the cached class type.
 */
using System;
public class LitSlideViewIndicatorWrap
{
	public LitSlideViewIndicatorWrap()
	{
	}
	/// <summary>
	/// Pushed unchanged by GetClassType on every call.
	/// </summary>
	private static Type classType = typeof(LitSlideViewIndicator);
	public static void Register(IntPtr L)
	{
		// "__eq" is the Lua equality metamethod, so comparing two wrapped indicators with == in
		// Lua runs Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Indicate", new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.Indicate)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap._CreateLitSlideViewIndicator)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.Lua_Eq))
		};
		LuaField[] fields = new LuaField[]{
			new LuaField("lblIndicator", new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.get_lblIndicator), new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.set_lblIndicator)),
			new LuaField("transIndicator", new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.get_transIndicator), new LuaInterface.LuaCSFunction(LitSlideViewIndicatorWrap.set_transIndicator))
		};
		LuaScriptMgr.RegisterLib(L, "LitSlideViewIndicator", typeof(LitSlideViewIndicator), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateLitSlideViewIndicator(IntPtr L)
	{
		// Scripts cannot create this component through New; luaL_error raises a Lua error and does
		// not return, so the return below is not reached.
		LuaInterface.LuaDLL.luaL_error(L, "LitSlideViewIndicator class does not have a constructor function");
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_lblIndicator(IntPtr L)
	{
		// Slot 1 holds the object being indexed. If it does not resolve, a Lua table gets the
		// unknown-member message and any other value gets the nil-value message.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitSlideViewIndicator obj = (LitSlideViewIndicator)o;
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name lblIndicator");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index lblIndicator on a nil value");
			}
		}
		// The cast to UnityEngine.Object picks the Push overload for Unity objects.
		LuaScriptMgr.Push(L, (UnityEngine.Object)obj.lblIndicator);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_transIndicator(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitSlideViewIndicator obj = (LitSlideViewIndicator)o;
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name transIndicator");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index transIndicator on a nil value");
			}
		}
		// The Transform array goes back to Lua as a single value.
		LuaScriptMgr.PushArray(L, obj.transIndicator);
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_lblIndicator(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitSlideViewIndicator obj = (LitSlideViewIndicator)o;
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name lblIndicator");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index lblIndicator on a nil value");
			}
		}
		// Setters get the object in slot 1, the key in slot 2 and the new value in slot 3, so the
		// value is read from index 3.
		obj.lblIndicator = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_transIndicator(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitSlideViewIndicator obj = (LitSlideViewIndicator)o;
		if (obj == null)
		{
			LuaInterface.LuaTypes types = LuaInterface.LuaDLL.lua_type(L, 1);
			if (types == LuaInterface.LuaTypes.LUA_TTABLE)
			{
				LuaInterface.LuaDLL.luaL_error(L, "unknown member name transIndicator");
			}
			else
			{
				LuaInterface.LuaDLL.luaL_error(L, "attempt to index transIndicator on a nil value");
			}
		}
		obj.transIndicator = LuaScriptMgr.GetArrayObject<UnityEngine.Transform>(L, 3);
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Indicate(IntPtr L)
	{
		// Needs exactly self plus two numbers. For example, obj:Indicate(2, 5) puts obj in slot 1,
		// 2 in slot 2 and 5 in slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		LitSlideViewIndicator obj = (LitSlideViewIndicator)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitSlideViewIndicator");
		// The int casts drop any fraction, so 2.7 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.Indicate(arg0, arg1);
		return 0;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not Unity objects become null through as. Unity's overloaded == then
		// decides the result, so a destroyed object compares equal to null.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
