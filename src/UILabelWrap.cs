/*
 * Exposes NGUI's UILabel to Lua as the library UILabel, with UIWidget as its base type, so scripts
 * also reach the members of UIWidget through it. Each field has a getter and, unless read-only, a
 * setter that takes the new value from slot 3; both raise a Lua error when slot 1 holds no UILabel.
 * Each method checks its argument count, reads the arguments, calls UILabel and pushes any result.
 * New raises an error: a UILabel comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UILabelWrap
{
	/// <summary>
	/// Type object that GetClassType pushes; being static, it is set once and shared by every Lua
	/// state that registers UILabel.
	/// </summary>
	private static Type classType = typeof(UILabel);

	/// <summary>
	/// The strings in regs and fields are the names scripts see. Editing one renames the Lua member
	/// without touching C#, and renaming a C# callback leaves Lua unchanged.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// UpdateNGUIText is the only UILabel method registered; the other three entries are the
		// constructor stub, the type query and the __eq metamethod.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("UpdateNGUIText", UpdateNGUIText),
			new LuaMethod("New", _CreateUILabel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// printedSize passes null as its setter, making it the one read-only field; the other
		// sixteen entries all carry setters.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("text", get_text, set_text),
			new LuaField("bitmapFont", get_bitmapFont, set_bitmapFont),
			new LuaField("trueTypeFont", get_trueTypeFont, set_trueTypeFont),
			new LuaField("ambigiousFont", get_ambigiousFont, set_ambigiousFont),
			new LuaField("fontSize", get_fontSize, set_fontSize),
			new LuaField("fontStyle", get_fontStyle, set_fontStyle),
			new LuaField("alignment", get_alignment, set_alignment),
			new LuaField("effectStyle", get_effectStyle, set_effectStyle),
			new LuaField("effectColor", get_effectColor, set_effectColor),
			new LuaField("effectDistance", get_effectDistance, set_effectDistance),
			new LuaField("overflowMethod", get_overflowMethod, set_overflowMethod),
			new LuaField("spacingX", get_spacingX, set_spacingX),
			new LuaField("spacingY", get_spacingY, set_spacingY),
			new LuaField("applyGradient", get_applyGradient, set_applyGradient),
			new LuaField("gradientTop", get_gradientTop, set_gradientTop),
			new LuaField("gradientBottom", get_gradientBottom, set_gradientBottom),
			new LuaField("printedSize", get_printedSize, null),
		};

		LuaScriptMgr.RegisterLib(L, "UILabel", typeof(UILabel), regs, fields, typeof(UIWidget));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUILabel(IntPtr L)
	{
		// luaL_error does not return to its caller, so the return 0 that follows only satisfies
		// the C# signature.
		LuaDLL.luaL_error(L, "UILabel class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Reads nothing from the stack, pushes the cached Type and returns 1 to report that single
	/// result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Like every getter here, get_text reads slot 1, raises a Lua error when no UILabel was found,
	/// then pushes the property and returns 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_text(IntPtr L)
	{
		// GetLuaObject's result is reference-cast, so a null passes through to the check below,
		// while an object of another type makes the cast throw.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			// The type of slot 1 selects only the wording. A table gets "unknown member name
			// text"; any other type, nil included, gets "attempt to index text on a nil value".
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name text");
			else
				LuaDLL.luaL_error(L, "attempt to index text on a nil value");
		}

		// Reached only when obj is non-null, since luaL_error does not return. The text is read at
		// the moment of the call.
		LuaScriptMgr.Push(L, obj.text);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bitmapFont(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// The field name appears in both messages and in its LuaField entry, so all three must
			// change together when a field is renamed.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name bitmapFont");
			else
				LuaDLL.luaL_error(L, "attempt to index bitmapFont on a nil value");
		}

		LuaScriptMgr.Push(L, obj.bitmapFont);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_trueTypeFont(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name trueTypeFont");
			else
				LuaDLL.luaL_error(L, "attempt to index trueTypeFont on a nil value");
		}

		LuaScriptMgr.Push(L, obj.trueTypeFont);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ambigiousFont(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ambigiousFont");
			else
				LuaDLL.luaL_error(L, "attempt to index ambigiousFont on a nil value");
		}

		// ambigiousFont is pushed as the UnityEngine.Object the property returns, whatever
		// concrete type that object has.
		LuaScriptMgr.Push(L, obj.ambigiousFont);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fontSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fontSize");
			else
				LuaDLL.luaL_error(L, "attempt to index fontSize on a nil value");
		}

		LuaScriptMgr.Push(L, obj.fontSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fontStyle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fontStyle");
			else
				LuaDLL.luaL_error(L, "attempt to index fontStyle on a nil value");
		}

		// fontStyle is a FontStyle enum value; the matching setter expects the same enum back
		// through GetNetObject.
		LuaScriptMgr.Push(L, obj.fontStyle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_alignment(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name alignment");
			else
				LuaDLL.luaL_error(L, "attempt to index alignment on a nil value");
		}

		LuaScriptMgr.Push(L, obj.alignment);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectStyle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectStyle");
			else
				LuaDLL.luaL_error(L, "attempt to index effectStyle on a nil value");
		}

		LuaScriptMgr.Push(L, obj.effectStyle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectColor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectColor");
			else
				LuaDLL.luaL_error(L, "attempt to index effectColor on a nil value");
		}

		// Push receives a copy of the Color struct. Nothing a script does to the returned value
		// writes into the label; assigning effectColor is what changes it.
		LuaScriptMgr.Push(L, obj.effectColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectDistance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectDistance");
			else
				LuaDLL.luaL_error(L, "attempt to index effectDistance on a nil value");
		}

		// effectDistance is a Vector2 struct, so Push gets a copy, as with effectColor.
		LuaScriptMgr.Push(L, obj.effectDistance);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_overflowMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name overflowMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index overflowMethod on a nil value");
		}

		LuaScriptMgr.Push(L, obj.overflowMethod);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spacingX(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name spacingX");
			else
				LuaDLL.luaL_error(L, "attempt to index spacingX on a nil value");
		}

		LuaScriptMgr.Push(L, obj.spacingX);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spacingY(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name spacingY");
			else
				LuaDLL.luaL_error(L, "attempt to index spacingY on a nil value");
		}

		LuaScriptMgr.Push(L, obj.spacingY);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_applyGradient(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name applyGradient");
			else
				LuaDLL.luaL_error(L, "attempt to index applyGradient on a nil value");
		}

		LuaScriptMgr.Push(L, obj.applyGradient);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gradientTop(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name gradientTop");
			else
				LuaDLL.luaL_error(L, "attempt to index gradientTop on a nil value");
		}

		LuaScriptMgr.Push(L, obj.gradientTop);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gradientBottom(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name gradientBottom");
			else
				LuaDLL.luaL_error(L, "attempt to index gradientBottom on a nil value");
		}

		LuaScriptMgr.Push(L, obj.gradientBottom);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_printedSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name printedSize");
			else
				LuaDLL.luaL_error(L, "attempt to index printedSize on a nil value");
		}

		// printedSize has no setter in the field table, so this getter is the only access Lua has
		// to it.
		LuaScriptMgr.Push(L, obj.printedSize);
		return 1;
	}

	/// <summary>
	/// Setters repeat the getter's slot 1 check with identical messages, then take the value from
	/// slot 3 and return 0, pushing nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_text(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name text");
			else
				LuaDLL.luaL_error(L, "attempt to index text on a nil value");
		}

		// GetString reads slot 3, and the string is assigned through the label's text property.
		obj.text = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bitmapFont(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name bitmapFont");
			else
				LuaDLL.luaL_error(L, "attempt to index bitmapFont on a nil value");
		}

		// The reference cast keeps a null result as null, so a script can clear bitmapFont; the
		// type requested from GetUnityObject is UIFont.
		obj.bitmapFont = (UIFont)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIFont));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_trueTypeFont(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name trueTypeFont");
			else
				LuaDLL.luaL_error(L, "attempt to index trueTypeFont on a nil value");
		}

		// trueTypeFont requests UnityEngine's Font type, unlike bitmapFont, which requests UIFont.
		obj.trueTypeFont = (Font)LuaScriptMgr.GetUnityObject(L, 3, typeof(Font));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ambigiousFont(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name ambigiousFont");
			else
				LuaDLL.luaL_error(L, "attempt to index ambigiousFont on a nil value");
		}

		// ambigiousFont requests the base type UnityEngine.Object, so any Unity object obtained
		// from slot 3 passes this cast.
		obj.ambigiousFont = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Object));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fontSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fontSize");
			else
				LuaDLL.luaL_error(L, "attempt to index fontSize on a nil value");
		}

		// The int cast truncates toward zero: a Lua value of 18.7 sets fontSize to 18.
		obj.fontSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fontStyle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fontStyle");
			else
				LuaDLL.luaL_error(L, "attempt to index fontStyle on a nil value");
		}

		// The object from GetNetObject is unboxed to FontStyle; a null result makes the unboxing
		// throw NullReferenceException.
		obj.fontStyle = (FontStyle)LuaScriptMgr.GetNetObject(L, 3, typeof(FontStyle));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_alignment(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name alignment");
			else
				LuaDLL.luaL_error(L, "attempt to index alignment on a nil value");
		}

		// NGUIText.Alignment is unboxed in the same way, so it has the same null behaviour as
		// fontStyle.
		obj.alignment = (NGUIText.Alignment)LuaScriptMgr.GetNetObject(L, 3, typeof(NGUIText.Alignment));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectStyle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectStyle");
			else
				LuaDLL.luaL_error(L, "attempt to index effectStyle on a nil value");
		}

		// UILabel.Effect is unboxed like the other enum setters.
		obj.effectStyle = (UILabel.Effect)LuaScriptMgr.GetNetObject(L, 3, typeof(UILabel.Effect));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectColor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectColor");
			else
				LuaDLL.luaL_error(L, "attempt to index effectColor on a nil value");
		}

		// GetColor reads slot 3 as a Color struct; the assignment stores a copy in the label.
		obj.effectColor = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectDistance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectDistance");
			else
				LuaDLL.luaL_error(L, "attempt to index effectDistance on a nil value");
		}

		// GetVector2 reads slot 3 as a Vector2 struct, which is copied into effectDistance.
		obj.effectDistance = LuaScriptMgr.GetVector2(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_overflowMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name overflowMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index overflowMethod on a nil value");
		}

		// UILabel.Overflow is unboxed from the GetNetObject result; a null there throws on
		// unboxing.
		obj.overflowMethod = (UILabel.Overflow)LuaScriptMgr.GetNetObject(L, 3, typeof(UILabel.Overflow));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_spacingX(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name spacingX");
			else
				LuaDLL.luaL_error(L, "attempt to index spacingX on a nil value");
		}

		// Truncated toward zero by the int cast: 1.9 gives 1, and -1.9 gives -1.
		obj.spacingX = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_spacingY(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name spacingY");
			else
				LuaDLL.luaL_error(L, "attempt to index spacingY on a nil value");
		}

		// spacingY uses the same int truncation as spacingX.
		obj.spacingY = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_applyGradient(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name applyGradient");
			else
				LuaDLL.luaL_error(L, "attempt to index applyGradient on a nil value");
		}

		// GetBoolean reads slot 3, and that result is assigned to applyGradient.
		obj.applyGradient = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gradientTop(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name gradientTop");
			else
				LuaDLL.luaL_error(L, "attempt to index gradientTop on a nil value");
		}

		// gradientTop receives a copy of the Color read from slot 3.
		obj.gradientTop = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gradientBottom(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UILabel obj = (UILabel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name gradientBottom");
			else
				LuaDLL.luaL_error(L, "attempt to index gradientBottom on a nil value");
		}

		// gradientBottom receives a copy of the Color read from slot 3, as gradientTop does.
		obj.gradientBottom = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateNGUIText(IntPtr L)
	{
		// The one expected argument is the label itself, which the colon call
		// label:UpdateNGUIText() places in slot 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UILabel obj = (UILabel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UILabel");
		// Returns 0 afterwards, so the Lua call yields no values.
		obj.UpdateNGUIText();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// The two operands of == arrive in slots 1 and 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast gives null for anything that is not a UnityEngine.Object, so two such values
		// compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// This is UnityEngine.Object's overloaded ==, under which a destroyed label also equals
		// null.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
