/*
 * Exposes the engine's Input class to Lua as the library Input, with no base type. Each callback
 * reads its arguments from the Lua stack, calls the static member of Input and pushes its result.
 * New raises an error, as Input is used only through its static members.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Register must run on the Lua state before scripts use Input, and the names given there are the
/// only names Lua sees.
/// </summary>
public class InputWrap
{
	private static Type classType = typeof(Input);

	public static void Register(IntPtr L)
	{
		// Each entry binds a Lua name to one callback below, so a member of Input left out of this
		// table or of the fields cannot be reached from Lua.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetTouch", GetTouch),
			new LuaMethod("GetKeyUp", GetKeyUp),
			new LuaMethod("GetMouseButton", GetMouseButton),
			new LuaMethod("GetMouseButtonDown", GetMouseButtonDown),
			new LuaMethod("GetMouseButtonUp", GetMouseButtonUp),
			new LuaMethod("GetAxis", GetAxis),
			new LuaMethod("New", _CreateInput),
			new LuaMethod("GetClassType", GetClassType),
		};

		// The setter slot of both fields is null, so Lua can read mousePosition and touchCount but
		// has no setter to assign them through.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("mousePosition", get_mousePosition, null),
			new LuaField("touchCount", get_touchCount, null),
		};

		LuaScriptMgr.RegisterLib(L, "Input", typeof(Input), regs, fields, null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateInput(IntPtr L)
	{
		// Calling New from Lua raises a Lua error instead of returning an object.
		LuaDLL.luaL_error(L, "Input class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Like every callback here, it returns the number of values it pushed, in this case the
		// cached Type of Input.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mousePosition(IntPtr L)
	{
		LuaScriptMgr.Push(L, Input.mousePosition);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_touchCount(IntPtr L)
	{
		LuaScriptMgr.Push(L, Input.touchCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTouch(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The cast truncates the Lua number, so an index of 1.7 reads touch 1.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Touch o = Input.GetTouch(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetKeyUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Stack slot 1 is read as a .NET object of type KeyCode and then cast, so Lua has to pass
		// a KeyCode value.
		KeyCode arg0 = (KeyCode)LuaScriptMgr.GetNetObject(L, 1, typeof(KeyCode));
		bool o = Input.GetKeyUp(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMouseButton(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The number follows the engine's button numbering, where 0 is the left button, 1 the
		// right and 2 the middle.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = Input.GetMouseButton(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMouseButtonDown(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = Input.GetMouseButtonDown(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMouseButtonUp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool o = Input.GetMouseButtonUp(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAxis(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The name is passed on unchanged and must match an axis defined in the project's input
		// settings.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		float o = Input.GetAxis(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
