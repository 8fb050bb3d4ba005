/*
 * Exposes TextureEx, a texture named by its asset path and loaded on demand, to Lua. New takes no
 * argument, a path, or a path and a loaded texture; SetUITexture shows one on a widget.
 */
using System;
using LuaInterface;
using UnityEngine;

public class TextureExWrap
{
	/// <summary>
	/// Cached once and pushed by GetClassType.
	/// </summary>
	static Type classType = typeof(TextureEx);

	public static void Register(IntPtr L)
	{
		// These are the names Lua sees; "New" maps to the constructor wrapper.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("IsSameWith", IsSameWith),
			new LuaMethod("SetUITexture", SetUITexture),
			new LuaMethod("New", _CreateTextureEx),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each setter is null, so these fields are read-only from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("TexPath", get_TexPath, null),
			new LuaField("Tex", get_Tex, null),
			new LuaField("IconFailed", get_IconFailed, null),
		};

		// Registers the methods and fields under the global name TextureEx, with System.Object as
		// its base type.
		LuaScriptMgr.RegisterLib(L, "TextureEx", typeof(TextureEx), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTextureEx(IntPtr L)
	{
		// The argument count picks the constructor: none builds an empty TextureEx, one is a path,
		// and two are a path and a loaded Texture. For example, TextureEx.New("a") takes the
		// one-string branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			TextureEx obj = new TextureEx();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			TextureEx obj = new TextureEx(arg0);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			Texture arg1 = (Texture)LuaScriptMgr.GetUnityObject(L, 2, typeof(Texture));
			TextureEx obj = new TextureEx(arg0, arg1);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// luaL_error raises a Lua error and does not return, so more than two arguments never
			// reach the return below.
			LuaDLL.luaL_error(L, "invalid arguments to method: TextureEx.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TexPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TextureEx obj = (TextureEx)o;

		// A table in slot 1 means a name TextureEx lacks. Any other missing object is reported as
		// indexing nil.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name TexPath");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index TexPath on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.TexPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Tex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TextureEx obj = (TextureEx)o;

		// Same receiver check as TexPath, with the member name changed.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name Tex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index Tex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.Tex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IconFailed(IntPtr L)
	{
		// IconFailed is static, so no receiver is read from the stack.
		LuaScriptMgr.Push(L, TextureEx.IconFailed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsSameWith(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Slot 1 is the receiver from a colon call, and slot 2 is the texture to compare against.
		TextureEx obj = (TextureEx)LuaScriptMgr.GetNetObjectSelf(L, 1, "TextureEx");
		TextureEx arg0 = (TextureEx)LuaScriptMgr.GetNetObject(L, 2, typeof(TextureEx));
		bool o = obj.IsSameWith(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUITexture(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Calls the static TextureEx.SetUITexture with the widget first and the texture second. It
		// pushes nothing, so it returns 0 results.
		UIWidget arg0 = (UIWidget)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIWidget));
		TextureEx arg1 = (TextureEx)LuaScriptMgr.GetNetObject(L, 2, typeof(TextureEx));
		TextureEx.SetUITexture(arg0, arg1);
		return 0;
	}
}
