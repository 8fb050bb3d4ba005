/*
 * Exposes NGUI's UIWidget to Lua as the library UIWidget, with UIRect as its base type, so scripts
 * also reach the members of UIRect through it. Each field has a getter and, unless read-only, a
 * setter that takes the new value from slot 3; both raise a Lua error when slot 1 holds no
 * UIWidget. Each method checks its argument count, reads the arguments, calls UIWidget and pushes
 * any result. New raises an error: a UIWidget comes only from C#.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Register builds two tables and hands both, with the cached type, to LuaScriptMgr.RegisterLib,
/// which must run on a Lua state before its scripts use UIWidget. The first table lists the methods
/// under the names scripts call; the second pairs each field with a getter and an optional setter.
/// Every other method is a static callback with the LuaCSFunction signature: it reads its inputs
/// from the Lua stack by slot, touches the UIWidget and returns how many values it pushed. Getters,
/// GetClassType and __eq return 1; setters, New and the void methods return 0. The class keeps no
/// state beyond the cached Type.
/// </summary>
public class UIWidgetWrap
{
	/// <summary>
	/// Read by both Register and GetClassType.
	/// </summary>
	private static Type classType = typeof(UIWidget);

	public static void Register(IntPtr L)
	{
		// The string in each entry is the key scripts use; "__eq" is Lua's metamethod name for the
		// == operator.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("SetDimensions", SetDimensions),
			new LuaMethod("MakePixelPerfect", MakePixelPerfect),
			new LuaMethod("MarkAsChanged", MarkAsChanged),
			new LuaMethod("RemoveFromPanel", RemoveFromPanel),
			new LuaMethod("UpdateGeometry", UpdateGeometry),
			new LuaMethod("OnFill", OnFill),
			new LuaMethod("New", _CreateUIWidget),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Six fields (finalAlpha, isVisible, pivotOffset, localSize, localCorners and
		// worldCorners) pass null in place of a setter, so only the other ten of these sixteen
		// have a set_ callback here.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("panel", get_panel, set_panel),
			new LuaField("drawCall", get_drawCall, set_drawCall),
			new LuaField("color", get_color, set_color),
			new LuaField("finalAlpha", get_finalAlpha, null),
			new LuaField("isVisible", get_isVisible, null),
			new LuaField("pivot", get_pivot, set_pivot),
			new LuaField("pivotOffset", get_pivotOffset, null),
			new LuaField("width", get_width, set_width),
			new LuaField("height", get_height, set_height),
			new LuaField("depth", get_depth, set_depth),
			new LuaField("localSize", get_localSize, null),
			new LuaField("localCorners", get_localCorners, null),
			new LuaField("worldCorners", get_worldCorners, null),
			new LuaField("material", get_material, set_material),
			new LuaField("mainTexture", get_mainTexture, set_mainTexture),
			new LuaField("shader", get_shader, set_shader),
		};

		LuaScriptMgr.RegisterLib(L, "UIWidget", typeof(UIWidget), regs, fields, typeof(UIRect));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIWidget(IntPtr L)
	{
		// Slot contents are never read: every call to New fails with this message, so Lua code has
		// to get a UIWidget from a C# call or from a field that returns one.
		LuaDLL.luaL_error(L, "UIWidget class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the System.Type object itself, not an instance of the class.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_panel(IntPtr L)
	{
		// Slot 1 holds the value being indexed; each getter serves one member name, so no other
		// slot is read.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A non-null object that is not a UIWidget makes this explicit cast throw
		// InvalidCastException before the null check below is reached.
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			// The Lua type picks the message: a table in slot 1 means the name was looked up on a
			// table that lacks it, and any other value is reported as indexing nil.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name panel");
			else
				LuaDLL.luaL_error(L, "attempt to index panel on a nil value");
		}

		// luaL_error does not return to this method, so this line runs only with a non-null obj.
		LuaScriptMgr.Push(L, obj.panel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_drawCall(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name drawCall");
			else
				LuaDLL.luaL_error(L, "attempt to index drawCall on a nil value");
		}

		LuaScriptMgr.Push(L, obj.drawCall);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_color(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name color");
			else
				LuaDLL.luaL_error(L, "attempt to index color on a nil value");
		}

		LuaScriptMgr.Push(L, obj.color);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_finalAlpha(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name finalAlpha");
			else
				LuaDLL.luaL_error(L, "attempt to index finalAlpha on a nil value");
		}

		// finalAlpha has no setter in the fields table, so this getter is the only Lua path to it.
		LuaScriptMgr.Push(L, obj.finalAlpha);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isVisible(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isVisible");
			else
				LuaDLL.luaL_error(L, "attempt to index isVisible on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isVisible);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pivot(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name pivot");
			else
				LuaDLL.luaL_error(L, "attempt to index pivot on a nil value");
		}

		LuaScriptMgr.Push(L, obj.pivot);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pivotOffset(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name pivotOffset");
			else
				LuaDLL.luaL_error(L, "attempt to index pivotOffset on a nil value");
		}

		LuaScriptMgr.Push(L, obj.pivotOffset);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_width(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name width");
			else
				LuaDLL.luaL_error(L, "attempt to index width on a nil value");
		}

		// Pushes the width as a number; set_width below truncates any number assigned back.
		LuaScriptMgr.Push(L, obj.width);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_height(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name height");
			else
				LuaDLL.luaL_error(L, "attempt to index height on a nil value");
		}

		LuaScriptMgr.Push(L, obj.height);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_depth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depth");
			else
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
		}

		LuaScriptMgr.Push(L, obj.depth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_localSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name localSize");
			else
				LuaDLL.luaL_error(L, "attempt to index localSize on a nil value");
		}

		LuaScriptMgr.Push(L, obj.localSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_localCorners(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name localCorners");
			else
				LuaDLL.luaL_error(L, "attempt to index localCorners on a nil value");
		}

		LuaScriptMgr.Push(L, obj.localCorners);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_worldCorners(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name worldCorners");
			else
				LuaDLL.luaL_error(L, "attempt to index worldCorners on a nil value");
		}

		LuaScriptMgr.Push(L, obj.worldCorners);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_material(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name material");
			else
				LuaDLL.luaL_error(L, "attempt to index material on a nil value");
		}

		LuaScriptMgr.Push(L, obj.material);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mainTexture(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mainTexture");
			else
				LuaDLL.luaL_error(L, "attempt to index mainTexture on a nil value");
		}

		LuaScriptMgr.Push(L, obj.mainTexture);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_shader(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name shader");
			else
				LuaDLL.luaL_error(L, "attempt to index shader on a nil value");
		}

		LuaScriptMgr.Push(L, obj.shader);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_panel(IntPtr L)
	{
		// For an assignment, slot 1 holds the widget and slot 3 the new value; slot 2 is not read.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name panel");
			else
				LuaDLL.luaL_error(L, "attempt to index panel on a nil value");
		}

		// GetUnityObject converts slot 3 to the requested type; the cast narrows its result to
		// UIPanel.
		obj.panel = (UIPanel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIPanel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_drawCall(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name drawCall");
			else
				LuaDLL.luaL_error(L, "attempt to index drawCall on a nil value");
		}

		obj.drawCall = (UIDrawCall)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIDrawCall));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_color(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name color");
			else
				LuaDLL.luaL_error(L, "attempt to index color on a nil value");
		}

		// The color goes through GetColor rather than GetUnityObject, the path used by the
		// object-typed fields.
		obj.color = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_pivot(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name pivot");
			else
				LuaDLL.luaL_error(L, "attempt to index pivot on a nil value");
		}

		// UIWidget.Pivot is not a UnityEngine.Object, so it is read through GetNetObject, the same
		// path OnFill uses for its lists.
		obj.pivot = (UIWidget.Pivot)LuaScriptMgr.GetNetObject(L, 3, typeof(UIWidget.Pivot));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_width(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name width");
			else
				LuaDLL.luaL_error(L, "attempt to index width on a nil value");
		}

		// The cast drops the fraction toward zero: assigning 12.9 passes 12 to the width setter,
		// and -3.7 passes -3.
		obj.width = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_height(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name height");
			else
				LuaDLL.luaL_error(L, "attempt to index height on a nil value");
		}

		// Same truncation as width: assigning 40.5 passes 40.
		obj.height = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_depth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depth");
			else
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
		}

		// Fractions are dropped here too, so assigning 2.1 to one widget and 2.9 to another passes
		// 2 to the depth setter in both cases.
		obj.depth = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_material(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name material");
			else
				LuaDLL.luaL_error(L, "attempt to index material on a nil value");
		}

		obj.material = (Material)LuaScriptMgr.GetUnityObject(L, 3, typeof(Material));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mainTexture(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name mainTexture");
			else
				LuaDLL.luaL_error(L, "attempt to index mainTexture on a nil value");
		}

		obj.mainTexture = (Texture)LuaScriptMgr.GetUnityObject(L, 3, typeof(Texture));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_shader(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIWidget obj = (UIWidget)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name shader");
			else
				LuaDLL.luaL_error(L, "attempt to index shader on a nil value");
		}

		// As with every setter, nothing is pushed back, so the assignment yields no value to Lua.
		obj.shader = (Shader)LuaScriptMgr.GetUnityObject(L, 3, typeof(Shader));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetDimensions(IntPtr L)
	{
		// Three arguments are required: the widget in slot 1, then the width and the height.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIWidget obj = (UIWidget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWidget");
		// Both sizes are truncated like the width and height setters: SetDimensions(100.7, 50.2)
		// passes 100 and 50.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		obj.SetDimensions(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MakePixelPerfect(IntPtr L)
	{
		// The only argument is the widget, so a script calls w:MakePixelPerfect() with the colon
		// form to fill slot 1; a dot call with no argument fails this count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf reads slot 1 as the calling object and is given the library name
		// "UIWidget".
		UIWidget obj = (UIWidget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWidget");
		obj.MakePixelPerfect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MarkAsChanged(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIWidget obj = (UIWidget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWidget");
		obj.MarkAsChanged();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveFromPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIWidget obj = (UIWidget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWidget");
		// The widget is the only argument; nothing is pushed, so the Lua call yields no values.
		obj.RemoveFromPanel();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateGeometry(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIWidget obj = (UIWidget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWidget");
		obj.UpdateGeometry();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnFill(IntPtr L)
	{
		// Four slots: the widget, then three lists in the order OnFill takes them, holding
		// Vector3, Vector2 and Color32 elements.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UIWidget obj = (UIWidget)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIWidget");
		// Each list is fetched with its exact generic type, and the cast requires the slot to hold
		// a BetterList of that element type.
		BetterList<Vector3> arg0 = (BetterList<Vector3>)LuaScriptMgr.GetNetObject(L, 2, typeof(BetterList<Vector3>));
		BetterList<Vector2> arg1 = (BetterList<Vector2>)LuaScriptMgr.GetNetObject(L, 3, typeof(BetterList<Vector2>));
		BetterList<Color32> arg2 = (BetterList<Color32>)LuaScriptMgr.GetNetObject(L, 4, typeof(BetterList<Color32>));
		obj.OnFill(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Exactly two operands are accepted, one per side of the comparison.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as operator turns any value that is not a UnityEngine.Object into null instead of
		// throwing, so comparing two such values yields true.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both variables are typed UnityEngine.Object, so == uses Unity's overloaded operator,
		// which treats a destroyed object as equal to null: a widget destroyed from C# compares
		// equal to any non-Object value.
		bool o = arg0 == arg1;
		// Pushes the comparison result as a bool.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
