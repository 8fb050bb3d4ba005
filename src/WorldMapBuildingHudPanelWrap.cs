/*
 * Bridges WorldMapBuildingHudPanel into Lua so scripts can read and replace its UI parts and call
 * a few of its methods. Register builds two tables, one of callable methods and one of
 * getter/setter pairs, and hands both to LuaScriptMgr.RegisterLib under the global name
 * WorldMapBuildingHudPanel. Every callback receives only the Lua state pointer, finds the panel at
 * stack slot 1, and returns how many values it pushed back onto the Lua stack. Accessors raise a
 * Lua error when slot 1 holds no panel, and Lua cannot construct a panel, so any panel a script
 * holds has to be pushed from C#.
 */
using System;
using LuaInterface;

public class WorldMapBuildingHudPanelWrap
{
	/// <summary>
	/// Held once and pushed by GetClassType, letting scripts obtain the panel's Type.
	/// </summary>
	static Type classType = typeof(WorldMapBuildingHudPanel);

	/// <summary>
	/// Must run against a Lua state before any script touches WorldMapBuildingHudPanel. The string
	/// keys in both arrays are the exact names scripts use, so renaming a key breaks scripts even
	/// when the C# member keeps its name.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Update", Update),
			new LuaMethod("AddTestCollider", AddTestCollider),
			new LuaMethod("New", _CreateWorldMapBuildingHudPanel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter and a setter, so every member listed here, luaFunction
		// included, is both readable and writable from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("nameLabel", get_nameLabel, set_nameLabel),
			new LuaField("texIcon", get_texIcon, set_texIcon),
			new LuaField("goArrow", get_goArrow, set_goArrow),
			new LuaField("sub", get_sub, set_sub),
			new LuaField("objlock", get_objlock, set_objlock),
			new LuaField("slider", get_slider, set_slider),
			new LuaField("lblprogress", get_lblprogress, set_lblprogress),
			new LuaField("luaFunction", get_luaFunction, set_luaFunction),
		};

		// HudPanelLogic is passed to RegisterLib as the base type, alongside the panel type and
		// the two tables.
		LuaScriptMgr.RegisterLib(L, "WorldMapBuildingHudPanel", typeof(WorldMapBuildingHudPanel), regs, fields, typeof(HudPanelLogic));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateWorldMapBuildingHudPanel(IntPtr L)
	{
		// A Lua call to New always raises this error, so scripts can never build a panel
		// themselves.
		LuaDLL.luaL_error(L, "WorldMapBuildingHudPanel class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returning 1 tells Lua that exactly one value, the Type, was pushed.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nameLabel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A nil slot yields a null panel and reaches the error branch, while a value of some other
		// C# type makes this cast throw InvalidCastException before that branch is reached.
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// The message depends on what slot 1 held: a Lua table gets "unknown member name
			// nameLabel", whereas nil or any other non-panel value gets the nil-index message.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name nameLabel");
			else
				LuaDLL.luaL_error(L, "attempt to index nameLabel on a nil value");
		}

		// In standard Lua, luaL_error does not return, so this access runs only when a panel was
		// found. The component is pushed as it is, which is null if the field was never assigned.
		LuaScriptMgr.Push(L, obj.nameLabel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_texIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name texIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index texIcon on a nil value");
		}

		LuaScriptMgr.Push(L, obj.texIcon);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_goArrow(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name goArrow");
			else
				LuaDLL.luaL_error(L, "attempt to index goArrow on a nil value");
		}

		LuaScriptMgr.Push(L, obj.goArrow);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_sub(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name sub");
			else
				LuaDLL.luaL_error(L, "attempt to index sub on a nil value");
		}

		LuaScriptMgr.Push(L, obj.sub);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_objlock(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name objlock");
			else
				LuaDLL.luaL_error(L, "attempt to index objlock on a nil value");
		}

		LuaScriptMgr.Push(L, obj.objlock);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_slider(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name slider");
			else
				LuaDLL.luaL_error(L, "attempt to index slider on a nil value");
		}

		LuaScriptMgr.Push(L, obj.slider);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lblprogress(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name lblprogress");
			else
				LuaDLL.luaL_error(L, "attempt to index lblprogress on a nil value");
		}

		LuaScriptMgr.Push(L, obj.lblprogress);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
		}

		LuaScriptMgr.Push(L, obj.luaFunction);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nameLabel(IntPtr L)
	{
		// Setters repeat the getter's slot-1 check and error text, so a bad receiver reports the
		// same message whether the script reads or writes.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name nameLabel");
			else
				LuaDLL.luaL_error(L, "attempt to index nameLabel on a nil value");
		}

		// The new value comes from slot 3, and slot 2 is not read. Returning 0 means nothing is
		// pushed back to Lua.
		obj.nameLabel = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_texIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name texIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index texIcon on a nil value");
		}

		obj.texIcon = (UITexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(UITexture));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_goArrow(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name goArrow");
			else
				LuaDLL.luaL_error(L, "attempt to index goArrow on a nil value");
		}

		// goArrow, sub and objlock are all typed as plain GameObject, so any GameObject is
		// accepted here rather than a particular component.
		obj.goArrow = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_sub(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name sub");
			else
				LuaDLL.luaL_error(L, "attempt to index sub on a nil value");
		}

		obj.sub = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_objlock(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name objlock");
			else
				LuaDLL.luaL_error(L, "attempt to index objlock on a nil value");
		}

		obj.objlock = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_slider(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name slider");
			else
				LuaDLL.luaL_error(L, "attempt to index slider on a nil value");
		}

		obj.slider = (UISlider)LuaScriptMgr.GetUnityObject(L, 3, typeof(UISlider));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lblprogress(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name lblprogress");
			else
				LuaDLL.luaL_error(L, "attempt to index lblprogress on a nil value");
		}

		obj.lblprogress = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
		}

		// Unlike the other fields, luaFunction holds a string, so it is read with GetString rather
		// than as a Unity object.
		obj.luaFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Update(IntPtr L)
	{
		// Exactly one argument, the panel itself, is required, so scripts must use the colon form
		// panel:Update(). The call panel.Update() passes no self and fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WorldMapBuildingHudPanel");
		obj.Update();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTestCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		WorldMapBuildingHudPanel obj = (WorldMapBuildingHudPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WorldMapBuildingHudPanel");
		// The BoxCollider returned by the panel is pushed back to the caller, so a script can keep
		// it and change it.
		UnityEngine.BoxCollider o = obj.AddTestCollider();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-cast turns any value that is not a UnityEngine.Object into null instead of
		// throwing.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This uses Unity's overloaded equality, under which a destroyed object compares equal to
		// null. For example, two values that are not Unity objects both become null, so null ==
		// null pushes true. A live panel compared against such a value pushes false.
		bool b = obj1 == obj2;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
