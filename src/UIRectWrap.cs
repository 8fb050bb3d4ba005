/*
 * Exposes NGUI's UIRect, the base of widgets and panels, to Lua as the library UIRect, with
 * MonoBehaviour as its base type, so scripts also reach the members of MonoBehaviour through it.
 * Each field has a getter and, unless read-only, a setter that takes the new value from slot 3;
 * both raise a Lua error when slot 1 holds no UIRect. Each method checks its argument count, reads
 * the arguments, calls UIRect and pushes any result. New raises an error: a UIRect comes only from
 * C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIRectWrap
{
	/// <summary>
	/// This is the Type object that GetClassType pushes.
	/// </summary>
	private static Type classType = typeof(UIRect);

	public static void Register(IntPtr L)
	{
		// Besides New, GetClassType and __eq, three instance methods are exposed. Scripts call
		// them with colon syntax, so the rect arrives in slot 1.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetAnchor", SetAnchor),
			new LuaMethod("ResetAnchors", ResetAnchors),
			new LuaMethod("UpdateAnchors", UpdateAnchors),
			new LuaMethod("New", _CreateUIRect),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// cachedTransform and isAnchored get null in place of a setter, so no write path is
		// registered for them. The other five fields can be both read and set.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("leftAnchor", get_leftAnchor, set_leftAnchor),
			new LuaField("rightAnchor", get_rightAnchor, set_rightAnchor),
			new LuaField("bottomAnchor", get_bottomAnchor, set_bottomAnchor),
			new LuaField("topAnchor", get_topAnchor, set_topAnchor),
			new LuaField("cachedTransform", get_cachedTransform, null),
			new LuaField("alpha", get_alpha, set_alpha),
			new LuaField("isAnchored", get_isAnchored, null),
		};

		// The library is registered under "UIRect", the same name each method below passes to
		// GetUnityObjectSelf.
		LuaScriptMgr.RegisterLib(L, "UIRect", typeof(UIRect), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIRect(IntPtr L)
	{
		// Every call of New fails, whatever arguments it is given.
		LuaDLL.luaL_error(L, "UIRect class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_leftAnchor(IntPtr L)
	{
		// The rect comes from slot 1. A direct cast means an object of any other type throws
		// InvalidCastException instead of reaching the null check.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table in slot 1 gets the unknown-member message, and nil or any other value gets
			// the nil-index message. luaL_error does not return in either case.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name leftAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index leftAnchor on a nil value");
		}

		// leftAnchor is a UIRect.AnchorPoint, and Push picks its overload from that static type.
		LuaScriptMgr.Push(L, obj.leftAnchor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rightAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rightAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index rightAnchor on a nil value");
		}

		// This follows the same pattern as leftAnchor, for the right edge.
		LuaScriptMgr.Push(L, obj.rightAnchor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bottomAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name bottomAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index bottomAnchor on a nil value");
		}

		// This follows the same pattern as leftAnchor, for the bottom edge.
		LuaScriptMgr.Push(L, obj.bottomAnchor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_topAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name topAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index topAnchor on a nil value");
		}

		// This follows the same pattern as leftAnchor, for the top edge.
		LuaScriptMgr.Push(L, obj.topAnchor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cachedTransform(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cachedTransform");
			else
				LuaDLL.luaL_error(L, "attempt to index cachedTransform on a nil value");
		}

		// cachedTransform is a Transform. It has no setter, so scripts can only read it.
		LuaScriptMgr.Push(L, obj.cachedTransform);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_alpha(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name alpha");
			else
				LuaDLL.luaL_error(L, "attempt to index alpha on a nil value");
		}

		// alpha is a float widened to a Lua number.
		LuaScriptMgr.Push(L, obj.alpha);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isAnchored(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isAnchored");
			else
				LuaDLL.luaL_error(L, "attempt to index isAnchored on a nil value");
		}

		// isAnchored is a bool pushed as a Lua boolean. Like cachedTransform, it has no setter.
		LuaScriptMgr.Push(L, obj.isAnchored);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_leftAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name leftAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index leftAnchor on a nil value");
		}

		// GetNetObject reads slot 3 as a UIRect.AnchorPoint, and the result is assigned to
		// leftAnchor.
		obj.leftAnchor = (UIRect.AnchorPoint)LuaScriptMgr.GetNetObject(L, 3, typeof(UIRect.AnchorPoint));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_rightAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name rightAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index rightAnchor on a nil value");
		}

		// This is the same read as set_leftAnchor, for rightAnchor. The other three anchors are
		// left untouched.
		obj.rightAnchor = (UIRect.AnchorPoint)LuaScriptMgr.GetNetObject(L, 3, typeof(UIRect.AnchorPoint));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bottomAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name bottomAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index bottomAnchor on a nil value");
		}

		// This is the same read as set_leftAnchor, for bottomAnchor. Only this one anchor changes.
		obj.bottomAnchor = (UIRect.AnchorPoint)LuaScriptMgr.GetNetObject(L, 3, typeof(UIRect.AnchorPoint));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_topAnchor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name topAnchor");
			else
				LuaDLL.luaL_error(L, "attempt to index topAnchor on a nil value");
		}

		// This is the same read as set_leftAnchor, for topAnchor. Only this one anchor changes.
		obj.topAnchor = (UIRect.AnchorPoint)LuaScriptMgr.GetNetObject(L, 3, typeof(UIRect.AnchorPoint));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_alpha(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIRect obj = (UIRect)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name alpha");
			else
				LuaDLL.luaL_error(L, "attempt to index alpha on a nil value");
		}

		// The Lua double is narrowed to float. For example, 0.5 stays exact but 0.3 becomes about
		// 0.3000000119.
		obj.alpha = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAnchor(IntPtr L)
	{
		// The count includes the rect itself. rect:SetAnchor(go) puts rect in slot 1 and go in
		// slot 2, which gives 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Methods resolve the receiver with GetUnityObjectSelf instead of the
		// GetLuaObject-plus-null-check sequence the field accessors use.
		UIRect obj = (UIRect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIRect");
		// Slot 2 is read as a GameObject and passed straight to UIRect.SetAnchor.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.SetAnchor(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetAnchors(IntPtr L)
	{
		// Only one argument is expected, the rect itself, as in rect:ResetAnchors().
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIRect obj = (UIRect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIRect");
		obj.ResetAnchors();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateAnchors(IntPtr L)
	{
		// Only the rect is expected. Nothing is pushed afterwards, hence the return value 0.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIRect obj = (UIRect)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIRect");
		obj.UpdateAnchors();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// __eq receives both operands of ==, so exactly two are required.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// The as cast turns any non-Unity operand into null, and Unity's == treats destroyed
		// objects as null. So a destroyed rect compares equal to a value that is not a
		// UnityEngine.Object.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
