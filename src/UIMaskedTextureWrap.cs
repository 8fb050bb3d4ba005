/*
 * Exposes the UIMaskedTexture widget to Lua, with UITexture as its base type: its mask texture,
 * the enabled flag and the grey fill amount. The members it overrides come through UITexture.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIMaskedTextureWrap
{
	/// <summary>
	/// The Type object that GetClassType returns to Lua.
	/// </summary>
	static Type classType = typeof(UIMaskedTexture);

	public static void Register(IntPtr L)
	{
		// UIMaskedTexture adds no methods of its own, only New, GetClassType and the "__eq"
		// metamethod that routes == to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUIMaskedTexture),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All three fields are readable and writable from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("maskTexture", get_maskTexture, set_maskTexture),
			new LuaField("isEnabled", get_isEnabled, set_isEnabled),
			new LuaField("greyFillAmount", get_greyFillAmount, set_greyFillAmount),
		};

		// UITexture is passed as the base type, so this library is linked to UITexture's.
		LuaScriptMgr.RegisterLib(L, "UIMaskedTexture", typeof(UIMaskedTexture), regs, fields, typeof(UITexture));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIMaskedTexture(IntPtr L)
	{
		// luaL_error does not return normally, so a Lua call to New always ends in an error.
		LuaDLL.luaL_error(L, "UIMaskedTexture class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_maskTexture(IntPtr L)
	{
		// Slot 1 is the value being indexed. A null result means it held no UIMaskedTexture, and
		// an error is raised before obj is used.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMaskedTexture obj = (UIMaskedTexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maskTexture");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maskTexture on a nil value");
			}
		}

		// The mask texture is pushed as the single return value.
		LuaScriptMgr.Push(L, obj.maskTexture);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnabled(IntPtr L)
	{
		// Same slot 1 check as get_maskTexture, this time for the isEnabled flag.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMaskedTexture obj = (UIMaskedTexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
			}
		}

		// isEnabled is returned to Lua as a boolean.
		LuaScriptMgr.Push(L, obj.isEnabled);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_greyFillAmount(IntPtr L)
	{
		// Same slot 1 check as get_maskTexture, this time for greyFillAmount.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMaskedTexture obj = (UIMaskedTexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name greyFillAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index greyFillAmount on a nil value");
			}
		}

		// greyFillAmount is returned to Lua as a number.
		LuaScriptMgr.Push(L, obj.greyFillAmount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_maskTexture(IntPtr L)
	{
		// In a setter, slot 1 is the object, slot 2 the field name and slot 3 the new value.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMaskedTexture obj = (UIMaskedTexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name maskTexture");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index maskTexture on a nil value");
			}
		}

		// Slot 3 is read as a Texture and stored as the mask.
		obj.maskTexture = (Texture)LuaScriptMgr.GetUnityObject(L, 3, typeof(Texture));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnabled(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMaskedTexture obj = (UIMaskedTexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
			}
		}

		// Slot 3 is read as a Lua boolean.
		obj.isEnabled = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_greyFillAmount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIMaskedTexture obj = (UIMaskedTexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name greyFillAmount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index greyFillAmount on a nil value");
			}
		}

		// A Lua number arrives as a double and is narrowed to float, so precision beyond float
		// range is lost.
		obj.greyFillAmount = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A value that is not a UnityEngine.Object becomes null through "as".
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses Unity's overloaded ==, so a destroyed texture equals nil, and two non-Unity
		// values equal each other.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
