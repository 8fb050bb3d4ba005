/*
 * Exposes the engine's Camera component to Lua as the library Camera, with Behaviour as its base
 * type, so scripts also reach the members of Behaviour through it. Each field has a getter and,
 * unless read-only, a setter that takes the new value from slot 3; both raise a Lua error when slot
 * 1 holds no Camera. Each method checks its argument count, reads the arguments, calls Camera and
 * pushes any result. New raises an error: a Camera comes only from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class CameraWrap
{
	/// <summary>
	/// Cached once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(Camera);

	/// <summary>
	/// Must run on a Lua state before any script there uses Camera. Each method name is bound to
	/// its callback, and "__eq" makes the Lua == operator on two cameras go through Lua_Eq instead
	/// of comparing references.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ResetWorldToCameraMatrix", ResetWorldToCameraMatrix),
			new LuaMethod("WorldToViewportPoint", WorldToViewportPoint),
			new LuaMethod("ViewportToWorldPoint", ViewportToWorldPoint),
			new LuaMethod("WorldToScreenPoint", WorldToScreenPoint),
			new LuaMethod("ScreenToWorldPoint", ScreenToWorldPoint),
			new LuaMethod("ScreenPointToRay", ScreenPointToRay),
			new LuaMethod("CopyFrom", CopyFrom),
			new LuaMethod("Render", Render),
			new LuaMethod("RenderWithShader", RenderWithShader),
			new LuaMethod("New", _CreateCamera),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter with a setter. A null setter (main, current, pixelRect) makes
		// that field read-only from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("main", get_main, null),
			new LuaField("current", get_current, null),
			new LuaField("fieldOfView", get_fieldOfView, set_fieldOfView),
			new LuaField("orthographic", get_orthographic, set_orthographic),
			new LuaField("isOrthoGraphic", get_isOrthoGraphic, set_isOrthoGraphic),
			new LuaField("orthographicSize", get_orthographicSize, set_orthographicSize),
			new LuaField("nearClipPlane", get_nearClipPlane, set_nearClipPlane),
			new LuaField("depth", get_depth, set_depth),
			new LuaField("cullingMask", get_cullingMask, set_cullingMask),
			new LuaField("clearFlags", get_clearFlags, set_clearFlags),
			new LuaField("backgroundColor", get_backgroundColor, set_backgroundColor),
			new LuaField("renderingPath", get_renderingPath, set_renderingPath),
			new LuaField("depthTextureMode", get_depthTextureMode, set_depthTextureMode),
			new LuaField("targetTexture", get_targetTexture, set_targetTexture),
			new LuaField("hdr", get_hdr, set_hdr),
			new LuaField("useOcclusionCulling", get_useOcclusionCulling, set_useOcclusionCulling),
			new LuaField("pixelRect", get_pixelRect, null),
			new LuaField("aspect", get_aspect, set_aspect),
			new LuaField("worldToCameraMatrix", get_worldToCameraMatrix, set_worldToCameraMatrix),
		};

		// Passing Behaviour as the base type lets lookups that fail on Camera fall through to the
		// members registered for Behaviour.
		LuaScriptMgr.RegisterLib(L, "Camera", typeof(Camera), regs, fields, typeof(Behaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCamera(IntPtr L)
	{
		// The error is raised before the return, so Lua never gets a value back from Camera.New.
		LuaDLL.luaL_error(L, "Camera class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// The return count is the number of values pushed for Lua, here the single Type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_main(IntPtr L)
	{
		// A static field, so slot 1 is never read and no Camera instance is needed. The current
		// main camera is read on every access.
		LuaScriptMgr.Push(L, Camera.main);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_current(IntPtr L)
	{
		// Also static and read on every access. Its value depends on which camera is rendering at
		// the moment of the call.
		LuaScriptMgr.Push(L, Camera.current);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fieldOfView(IntPtr L)
	{
		// Slot 1 is the object indexed from Lua. The direct cast means an object of some other
		// type throws InvalidCastException instead of reaching the Lua error below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A plain Lua table in slot 1 means the script indexed a table that has no such
			// member. Anything else, nil included, gets the nil-value message.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fieldOfView");
			else
				LuaDLL.luaL_error(L, "attempt to index fieldOfView on a nil value");
		}

		// The luaL_error calls above do not return normally, so this line runs only when slot 1
		// held a Camera.
		LuaScriptMgr.Push(L, obj.fieldOfView);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_orthographic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name orthographic");
			else
				LuaDLL.luaL_error(L, "attempt to index orthographic on a nil value");
		}

		// Pushes a Lua boolean. The setter below reads it back with GetBoolean.
		LuaScriptMgr.Push(L, obj.orthographic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isOrthoGraphic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isOrthoGraphic");
			else
				LuaDLL.luaL_error(L, "attempt to index isOrthoGraphic on a nil value");
		}

		// isOrthoGraphic is a separate Camera property with its own getter and setter pair,
		// registered apart from orthographic.
		LuaScriptMgr.Push(L, obj.isOrthoGraphic);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_orthographicSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name orthographicSize");
			else
				LuaDLL.luaL_error(L, "attempt to index orthographicSize on a nil value");
		}

		// Pushes the number as it is. The matching setter narrows the incoming Lua number back to
		// float.
		LuaScriptMgr.Push(L, obj.orthographicSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nearClipPlane(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name nearClipPlane");
			else
				LuaDLL.luaL_error(L, "attempt to index nearClipPlane on a nil value");
		}

		// Only the near plane is exposed. No field for the far clip plane is registered, so Lua
		// cannot read it through this library.
		LuaScriptMgr.Push(L, obj.nearClipPlane);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_depth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depth");
			else
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
		}

		// Pushes the depth as a number. Among cameras, a lower depth renders earlier and a higher
		// one later.
		LuaScriptMgr.Push(L, obj.depth);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cullingMask(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cullingMask");
			else
				LuaDLL.luaL_error(L, "attempt to index cullingMask on a nil value");
		}

		// Pushes the layer bitmask as a number, with one bit per layer.
		LuaScriptMgr.Push(L, obj.cullingMask);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clearFlags(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clearFlags");
			else
				LuaDLL.luaL_error(L, "attempt to index clearFlags on a nil value");
		}

		// Pushes the enum value itself, so the script can hand it straight back to set_clearFlags.
		LuaScriptMgr.Push(L, obj.clearFlags);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_backgroundColor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name backgroundColor");
			else
				LuaDLL.luaL_error(L, "attempt to index backgroundColor on a nil value");
		}

		// Pushes a Color, which set_backgroundColor reads back with GetColor.
		LuaScriptMgr.Push(L, obj.backgroundColor);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_renderingPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name renderingPath");
			else
				LuaDLL.luaL_error(L, "attempt to index renderingPath on a nil value");
		}

		// Pushes the RenderingPath enum value, which set_renderingPath takes back through
		// GetNetObject.
		LuaScriptMgr.Push(L, obj.renderingPath);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_depthTextureMode(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depthTextureMode");
			else
				LuaDLL.luaL_error(L, "attempt to index depthTextureMode on a nil value");
		}

		// Pushes the DepthTextureMode enum value unchanged.
		LuaScriptMgr.Push(L, obj.depthTextureMode);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_targetTexture(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name targetTexture");
			else
				LuaDLL.luaL_error(L, "attempt to index targetTexture on a nil value");
		}

		// Pushes the RenderTexture the camera draws into. When none is set, the camera draws to
		// the screen.
		LuaScriptMgr.Push(L, obj.targetTexture);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hdr(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hdr");
			else
				LuaDLL.luaL_error(L, "attempt to index hdr on a nil value");
		}

		// Pushes a boolean that set_hdr reads back with GetBoolean.
		LuaScriptMgr.Push(L, obj.hdr);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_useOcclusionCulling(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name useOcclusionCulling");
			else
				LuaDLL.luaL_error(L, "attempt to index useOcclusionCulling on a nil value");
		}

		// Pushes a boolean that set_useOcclusionCulling reads back with GetBoolean.
		LuaScriptMgr.Push(L, obj.useOcclusionCulling);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_pixelRect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name pixelRect");
			else
				LuaDLL.luaL_error(L, "attempt to index pixelRect on a nil value");
		}

		// Read-only here, because the pixelRect entry in Register has no setter. Pushes the Rect
		// value.
		LuaScriptMgr.Push(L, obj.pixelRect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_aspect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name aspect");
			else
				LuaDLL.luaL_error(L, "attempt to index aspect on a nil value");
		}

		// Pushes the aspect ratio, width over height, as a number.
		LuaScriptMgr.Push(L, obj.aspect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_worldToCameraMatrix(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name worldToCameraMatrix");
			else
				LuaDLL.luaL_error(L, "attempt to index worldToCameraMatrix on a nil value");
		}

		// Pushes a Matrix4x4. The setter below takes only a Matrix4x4 object back, through
		// GetNetObject.
		LuaScriptMgr.Push(L, obj.worldToCameraMatrix);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fieldOfView(IntPtr L)
	{
		// In an assignment, slot 2 carries the field name and slot 3 carries the new value, which
		// is why each setter reads slot 3.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fieldOfView");
			else
				LuaDLL.luaL_error(L, "attempt to index fieldOfView on a nil value");
		}

		// The Lua number arrives as a double and is narrowed to float.
		obj.fieldOfView = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_orthographic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name orthographic");
			else
				LuaDLL.luaL_error(L, "attempt to index orthographic on a nil value");
		}

		// The value is read with GetBoolean and assigned straight to the camera.
		obj.orthographic = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isOrthoGraphic(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isOrthoGraphic");
			else
				LuaDLL.luaL_error(L, "attempt to index isOrthoGraphic on a nil value");
		}

		// Writes isOrthoGraphic through its own setter, separate from set_orthographic.
		obj.isOrthoGraphic = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_orthographicSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name orthographicSize");
			else
				LuaDLL.luaL_error(L, "attempt to index orthographicSize on a nil value");
		}

		// The Lua number is narrowed to float before the camera takes it.
		obj.orthographicSize = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nearClipPlane(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name nearClipPlane");
			else
				LuaDLL.luaL_error(L, "attempt to index nearClipPlane on a nil value");
		}

		// The Lua number is narrowed to float, the same way as the other float setters.
		obj.nearClipPlane = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_depth(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depth");
			else
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
		}

		// The Lua number is narrowed to float and becomes the camera's render order.
		obj.depth = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cullingMask(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cullingMask");
			else
				LuaDLL.luaL_error(L, "attempt to index cullingMask on a nil value");
		}

		// The cast to int drops any fraction toward zero, so 5.9 becomes layer mask 5. Whole
		// numbers pass through unchanged.
		obj.cullingMask = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clearFlags(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name clearFlags");
			else
				LuaDLL.luaL_error(L, "attempt to index clearFlags on a nil value");
		}

		// Slot 3 must hold a CameraClearFlags object. A plain number is read through GetNetObject
		// and then unboxed by the cast.
		obj.clearFlags = (CameraClearFlags)LuaScriptMgr.GetNetObject(L, 3, typeof(CameraClearFlags));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_backgroundColor(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name backgroundColor");
			else
				LuaDLL.luaL_error(L, "attempt to index backgroundColor on a nil value");
		}

		// Slot 3 is read as a Color with GetColor.
		obj.backgroundColor = LuaScriptMgr.GetColor(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_renderingPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name renderingPath");
			else
				LuaDLL.luaL_error(L, "attempt to index renderingPath on a nil value");
		}

		// Read as a .NET object of type RenderingPath, the same way as clearFlags.
		obj.renderingPath = (RenderingPath)LuaScriptMgr.GetNetObject(L, 3, typeof(RenderingPath));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_depthTextureMode(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name depthTextureMode");
			else
				LuaDLL.luaL_error(L, "attempt to index depthTextureMode on a nil value");
		}

		// Read as a .NET object of type DepthTextureMode and unboxed by the cast.
		obj.depthTextureMode = (DepthTextureMode)LuaScriptMgr.GetNetObject(L, 3, typeof(DepthTextureMode));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_targetTexture(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name targetTexture");
			else
				LuaDLL.luaL_error(L, "attempt to index targetTexture on a nil value");
		}

		// Slot 3 is read as a Unity object of type RenderTexture. Assigning no texture sends the
		// camera's output back to the screen.
		obj.targetTexture = (RenderTexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(RenderTexture));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hdr(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hdr");
			else
				LuaDLL.luaL_error(L, "attempt to index hdr on a nil value");
		}

		// The value is read with GetBoolean.
		obj.hdr = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_useOcclusionCulling(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name useOcclusionCulling");
			else
				LuaDLL.luaL_error(L, "attempt to index useOcclusionCulling on a nil value");
		}

		// The value is read with GetBoolean.
		obj.useOcclusionCulling = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_aspect(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name aspect");
			else
				LuaDLL.luaL_error(L, "attempt to index aspect on a nil value");
		}

		// Setting aspect overrides the ratio the camera would derive from its viewport. No
		// ResetAspect method is registered to undo it from Lua.
		obj.aspect = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_worldToCameraMatrix(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		Camera obj = (Camera)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name worldToCameraMatrix");
			else
				LuaDLL.luaL_error(L, "attempt to index worldToCameraMatrix on a nil value");
		}

		// The value must be a boxed Matrix4x4 from C#, such as one returned by the getter, because
		// the cast unboxes it.
		obj.worldToCameraMatrix = (Matrix4x4)LuaScriptMgr.GetNetObject(L, 3, typeof(Matrix4x4));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetWorldToCameraMatrix(IntPtr L)
	{
		// The argument count includes the camera itself, so a colon call such as
		// cam:ResetWorldToCameraMatrix() passes exactly 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the field callbacks, methods fetch self with GetUnityObjectSelf and pass it the
		// name "Camera".
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		obj.ResetWorldToCameraMatrix();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WorldToViewportPoint(IntPtr L)
	{
		// Two arguments: the camera in slot 1 and a world point in slot 2. A call with more or
		// fewer arguments fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 2);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// The returned point is in viewport units, which run from 0 to 1 across the view, with z
		// as the distance from the camera.
		Vector3 o = obj.WorldToViewportPoint(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ViewportToWorldPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// The inverse of WorldToViewportPoint. The z of the argument gives the distance from the
		// camera at which the world point is placed.
		Vector3 o = obj.ViewportToWorldPoint(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WorldToScreenPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// The result x and y are in pixels, and z is the distance from the camera in world units.
		Vector3 o = obj.WorldToScreenPoint(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScreenToWorldPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// The z of the screen point supplies the depth, so a z of 0 yields a point on the camera's
		// own position plane.
		Vector3 o = obj.ScreenToWorldPoint(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScreenPointToRay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		// Pushes a Ray object rather than a Vector3. Only x and y of the argument determine the
		// ray.
		Ray o = obj.ScreenPointToRay(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CopyFrom(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		// Slot 2 is read as a Unity Camera whose settings are copied onto the camera in slot 1.
		Camera arg0 = (Camera)LuaScriptMgr.GetUnityObject(L, 2, typeof(Camera));
		obj.CopyFrom(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Render(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		// Renders one frame on demand, into targetTexture when one is set, independently of the
		// normal render loop.
		obj.Render();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RenderWithShader(IntPtr L)
	{
		// Takes three arguments: the camera, the replacement shader, and the tag string in slot 3.
		LuaScriptMgr.CheckArgsCount(L, 3);
		Camera obj = (Camera)LuaScriptMgr.GetUnityObjectSelf(L, 1, "Camera");
		Shader arg0 = (Shader)LuaScriptMgr.GetUnityObject(L, 2, typeof(Shader));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.RenderWithShader(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as operator turns anything that is not a UnityEngine.Object into null instead of
		// throwing.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads ==, so a destroyed camera counts as null. Two destroyed
		// cameras, or two values that are not Unity objects, therefore compare equal.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
