/*
 * Exposes NGUI's UISprite to Lua as the library UISprite, with UIBasicSprite as its base type, so
 * scripts also reach the members of UIBasicSprite through it. Each field has a getter and, unless
 * read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot 1
 * holds no UISprite. Each method checks its argument count, reads the arguments, calls UISprite and
 * pushes any result. New raises an error: a UISprite comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Holds only static members; Register installs the UISprite table once per Lua state, and each
/// callback works on the stack of the state that calls it.
/// </summary>
public class UISpriteWrap
{
	/// <summary>
	/// Built once with the class and returned by GetClassType, so scripts get the same System.Type
	/// object on every call.
	/// </summary>
	private static Type classType = typeof(UISprite);

	public static void Register(IntPtr L)
	{
		// Each name is the exact Lua-visible spelling; "__eq" becomes the equality metamethod, so
		// == between two wrapped UISprites runs Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetAtlasSprite", GetAtlasSprite),
			new LuaMethod("New", _CreateUISprite),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// All three entries pass a setter, so scripts can both read and assign atlas, spriteName
		// and isEnabled.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("atlas", get_atlas, set_atlas),
			new LuaField("spriteName", get_spriteName, set_spriteName),
			new LuaField("isEnabled", get_isEnabled, set_isEnabled),
		};

		// UIBasicSprite is passed as the base type, so UISprite is registered as its subtype
		// rather than as a standalone type.
		LuaScriptMgr.RegisterLib(L, "UISprite", typeof(UISprite), regs, fields, typeof(UIBasicSprite));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUISprite(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UISprite class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_atlas(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A direct cast, so a non-null receiver of another .NET type throws InvalidCastException
		// here instead of reaching the Lua error below.
		UISprite obj = (UISprite)o;

		// The wording depends on the Lua type at slot 1: a table means a lookup of this name on a
		// script table landed here, and anything else is reported as indexing nil.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name atlas");
			else
				LuaDLL.luaL_error(L, "attempt to index atlas on a nil value");
		}

		LuaScriptMgr.Push(L, obj.atlas);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spriteName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UISprite obj = (UISprite)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name spriteName");
			else
				LuaDLL.luaL_error(L, "attempt to index spriteName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.spriteName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnabled(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UISprite obj = (UISprite)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			else
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isEnabled);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_atlas(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UISprite obj = (UISprite)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name atlas");
			else
				LuaDLL.luaL_error(L, "attempt to index atlas on a nil value");
		}

		// Field assignment arrives as (receiver, key, value), so slot 2 holds the key and is not
		// read; slot 3 is converted to a UIAtlas through GetUnityObject.
		obj.atlas = (UIAtlas)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIAtlas));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_spriteName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UISprite obj = (UISprite)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name spriteName");
			else
				LuaDLL.luaL_error(L, "attempt to index spriteName on a nil value");
		}

		obj.spriteName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnabled(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UISprite obj = (UISprite)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			else
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
		}

		obj.isEnabled = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAtlasSprite(IntPtr L)
	{
		// The count includes the receiver, so scripts call sprite:GetAtlasSprite() with colon
		// syntax and no other argument.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UISprite obj = (UISprite)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISprite");
		UISpriteData o = obj.GetAtlasSprite();
		// The UISpriteData returned by the sprite is pushed as the single result.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any operand that is not a UnityEngine.Object into null, so two such
		// operands compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Unity's overloaded == is used, so a destroyed UISprite compares equal to nil.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
