/*
 * Exposes NGUI's UIInput to Lua as the library UIInput, with MonoBehaviour as its base type, so
 * scripts also reach the members of MonoBehaviour through it. Each field has a getter and, unless
 * read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot 1
 * holds no UIInput. New raises an error: a UIInput comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class UIInputWrap
{
	/// <summary>
	/// Type object that GetClassType pushes; it is set once at class initialization and shared by
	/// every Lua state that registers UIInput.
	/// </summary>
	private static Type classType = typeof(UIInput);

	public static void Register(IntPtr L)
	{
		// No method of UIInput itself is registered here, only the constructor stub, GetClassType
		// and the __eq metamethod, so the fields below carry all the UIInput-specific access.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIInput),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All five entries pass a setter as well as a getter, so each field is writable from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("label", get_label, set_label),
			new LuaField("characterLimit", get_characterLimit, set_characterLimit),
			new LuaField("onChange", get_onChange, set_onChange),
			new LuaField("value", get_value, set_value),
			new LuaField("isSelected", get_isSelected, set_isSelected),
		};

		LuaScriptMgr.RegisterLib(L, "UIInput", typeof(UIInput), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIInput(IntPtr L)
	{
		// luaL_error does not return, so the return 0 after it is never reached.
		LuaDLL.luaL_error(L, "UIInput class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// get_label pushes the UILabel reference that the input holds. Like the other getters, it
	/// returns 1 for one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_label(IntPtr L)
	{
		// A null from GetLuaObject survives this reference cast and reaches the check below; a
		// non-null value of another type makes the cast throw InvalidCastException.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			// Inside the null branch, the Lua type of slot 1 decides the message: a table gets the
			// unknown-member text, and anything else gets the index-on-nil text.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name label");
			else
				LuaDLL.luaL_error(L, "attempt to index label on a nil value");
		}

		LuaScriptMgr.Push(L, obj.label);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_characterLimit(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name characterLimit");
			else
				LuaDLL.luaL_error(L, "attempt to index characterLimit on a nil value");
		}

		LuaScriptMgr.Push(L, obj.characterLimit);
		return 1;
	}

	/// <summary>
	/// get_onChange is the only getter in this file that uses PushObject instead of Push; the value
	/// it hands over is the List&lt;EventDelegate&gt; held in onChange.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_onChange(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onChange");
			else
				LuaDLL.luaL_error(L, "attempt to index onChange on a nil value");
		}

		LuaScriptMgr.PushObject(L, obj.onChange);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		LuaScriptMgr.Push(L, obj.value);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isSelected(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isSelected");
			else
				LuaDLL.luaL_error(L, "attempt to index isSelected on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isSelected);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_label(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name label");
			else
				LuaDLL.luaL_error(L, "attempt to index label on a nil value");
		}

		// The reference cast lets a null result through, so label can be set to null; otherwise
		// the UILabel from slot 3 replaces the previous one.
		obj.label = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_characterLimit(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name characterLimit");
			else
				LuaDLL.luaL_error(L, "attempt to index characterLimit on a nil value");
		}

		// The int cast truncates toward zero: 20.9 gives a limit of 20, and -0.5 gives 0.
		obj.characterLimit = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_onChange(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name onChange");
			else
				LuaDLL.luaL_error(L, "attempt to index onChange on a nil value");
		}

		// The whole onChange list is replaced by the list from slot 3 rather than merged with it.
		// A null result is stored as null, since this is a reference cast.
		obj.onChange = (List<EventDelegate>)LuaScriptMgr.GetNetObject(L, 3, typeof(List<EventDelegate>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_value(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name value");
			else
				LuaDLL.luaL_error(L, "attempt to index value on a nil value");
		}

		// GetString reads slot 3, and that string is assigned to the input's value property.
		obj.value = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isSelected(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIInput obj = (UIInput)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isSelected");
			else
				LuaDLL.luaL_error(L, "attempt to index isSelected on a nil value");
		}

		// GetBoolean reads slot 3, and that result is written to isSelected.
		obj.isSelected = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// The two operands of == arrive in slots 1 and 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		// The as casts give null for anything that is not a UnityEngine.Object, so two such values
		// compare equal. Unity's overloaded == also counts a destroyed input as equal to null.
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
