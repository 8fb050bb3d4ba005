/*
 * Exposes NGUI's UITexture to Lua as the library UITexture, with UIBasicSprite as its base type, so
 * scripts also reach the members of UIBasicSprite through it. Each field has a getter and, unless
 * read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot 1
 * holds no UITexture. New raises an error: a UITexture comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UITextureWrap
{
	private static Type classType = typeof(UITexture);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("New", _CreateUITexture),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("MainTexture", get_MainTexture, set_MainTexture),
			new LuaField("premultipliedAlpha", get_premultipliedAlpha, null),
		};

		LuaScriptMgr.RegisterLib(L, "UITexture", typeof(UITexture), regs, fields, typeof(UIBasicSprite));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUITexture(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UITexture class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MainTexture(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITexture obj = (UITexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name MainTexture");
			else
				LuaDLL.luaL_error(L, "attempt to index MainTexture on a nil value");
		}

		LuaScriptMgr.Push(L, obj.MainTexture);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_premultipliedAlpha(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITexture obj = (UITexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name premultipliedAlpha");
			else
				LuaDLL.luaL_error(L, "attempt to index premultipliedAlpha on a nil value");
		}

		LuaScriptMgr.Push(L, obj.premultipliedAlpha);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MainTexture(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UITexture obj = (UITexture)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name MainTexture");
			else
				LuaDLL.luaL_error(L, "attempt to index MainTexture on a nil value");
		}

		obj.MainTexture = (TextureEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TextureEx));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
