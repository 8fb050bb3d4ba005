/*
 * Exposes MessageBoxPanel to Lua, with PanelLogic as its base type: the static calls that queue a
 * message box or a short message and close the boxes, the button handler, and the panel's widgets.
 * A box's handler may be a Lua function; it is called with the chosen result.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Each static method below follows the Lua C function convention: it reads its arguments from the
/// stack of state L and returns how many results it pushed. Setters and calls with no result return
/// zero, and getters and queries return one.
/// </summary>
public class MessageBoxPanelWrap
{
	/// <summary>
	/// Cached once, so GetClassType hands back the same Type object on every call.
	/// </summary>
	static Type classType = typeof(MessageBoxPanel);

	public static void Register(IntPtr L)
	{
		// The string in each pair is the name Lua code uses. "__eq" is the metamethod Lua invokes
		// for == between two values of this type.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Show", Show),
			new LuaMethod("IsShowing", IsShowing),
			new LuaMethod("Hide", Hide),
			new LuaMethod("ShowMessage", ShowMessage),
			new LuaMethod("OnClickButton", OnClickButton),
			new LuaMethod("New", _CreateMessageBoxPanel),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Every entry here has both a getter and a setter, so all six members can be read and
		// assigned from Lua.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("goBox", get_goBox, set_goBox),
			new LuaField("lblTitle", get_lblTitle, set_lblTitle),
			new LuaField("lblText", get_lblText, set_lblText),
			new LuaField("goMessage", get_goMessage, set_goMessage),
			new LuaField("lblMessage", get_lblMessage, set_lblMessage),
			new LuaField("messageDuration", get_messageDuration, set_messageDuration),
		};

		// Methods and fields are bound in this one call; a callback left out of either array is
		// not reachable from Lua through this registration.
		LuaScriptMgr.RegisterLib(L, "MessageBoxPanel", typeof(MessageBoxPanel), regs, fields, typeof(PanelLogic));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateMessageBoxPanel(IntPtr L)
	{
		// Calling MessageBoxPanel.New from Lua always raises this error, so scripts can only use
		// panel instances obtained some other way.
		LuaDLL.luaL_error(L, "MessageBoxPanel class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_goBox(IntPtr L)
	{
		// Slot 1 holds the object being indexed. If it maps to a C# object of another type, the
		// cast throws InvalidCastException before the null check is reached.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			// With no C# object behind slot 1, the Lua type picks the message. A plain table is
			// reported as lacking the member, and any other value as an index on nil.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name goBox");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index goBox on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.goBox);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lblTitle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lblTitle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lblTitle on a nil value");
			}
		}

		// Pushes whatever UILabel reference the panel holds, which may be null.
		LuaScriptMgr.Push(L, obj.lblTitle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lblText(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lblText");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lblText on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.lblText);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_goMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name goMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index goMessage on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.goMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_lblMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lblMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lblMessage on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.lblMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_messageDuration(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name messageDuration");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index messageDuration on a nil value");
			}
		}

		// The duration goes back to Lua as a number.
		LuaScriptMgr.Push(L, obj.messageDuration);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_goBox(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name goBox");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index goBox on a nil value");
			}
		}

		// Setters take the new value from slot 3 and never read slot 2. GetUnityObject is asked
		// for a GameObject, matching the field's type.
		obj.goBox = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lblTitle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lblTitle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lblTitle on a nil value");
			}
		}

		// The label fields lblTitle, lblText and lblMessage all expect a UILabel in slot 3.
		obj.lblTitle = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lblText(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lblText");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lblText on a nil value");
			}
		}

		obj.lblText = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_goMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name goMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index goMessage on a nil value");
			}
		}

		obj.goMessage = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_lblMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name lblMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index lblMessage on a nil value");
			}
		}

		obj.lblMessage = (UILabel)LuaScriptMgr.GetUnityObject(L, 3, typeof(UILabel));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_messageDuration(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MessageBoxPanel obj = (MessageBoxPanel)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name messageDuration");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index messageDuration on a nil value");
			}
		}

		// The Lua number is narrowed to float before assignment, so a value such as 0.1 is stored
		// at float precision.
		obj.messageDuration = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Show(IntPtr L)
	{
		// Show is static, so exactly four values are expected with no self. A colon call would add
		// the panel table as a fifth argument and fail this check.
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// The button layout arrives as a boxed MessageBoxButtonTypes value and is unboxed by the
		// cast.
		MessageBoxButtonTypes arg2 = (MessageBoxButtonTypes)LuaScriptMgr.GetNetObject(L, 3, typeof(MessageBoxButtonTypes));
		MessageBoxPanel.MessageBoxHandle arg3 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

		// A delegate object already passed from C# is taken as is; only a raw Lua function needs
		// the adapter built in the else branch.
		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			arg3 = (MessageBoxPanel.MessageBoxHandle)LuaScriptMgr.GetNetObject(L, 4, typeof(MessageBoxPanel.MessageBoxHandle));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			// The adapter captures the state L from this call and the LuaFunction. The function
			// therefore stays referenced as long as the panel keeps the delegate, and the later
			// callback runs on that same state.
			arg3 = (param0) =>
			{
				// BeginPCall records the stack top, and the chosen result is pushed as the only
				// argument. PCall receives that top and a count of 1, and EndPCall then restores
				// the stack, so the callback leaves nothing behind.
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		MessageBoxPanel.Show(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsShowing(IntPtr L)
	{
		// No arguments are allowed, so this must be called as MessageBoxPanel.IsShowing() with a
		// dot, not a colon.
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = MessageBoxPanel.IsShowing();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Hide(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		MessageBoxPanel.Hide();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowMessage(IntPtr L)
	{
		// The overload is chosen first by argument count and then by the type of the second
		// argument, tested in the order float, bool, Vector3. For example, ShowMessage("Saved",
		// true) fails the float test and takes the bool branch, while ShowMessage("Saved") takes
		// the one-argument branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			MessageBoxPanel.ShowMessage(arg0);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(float)))
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
			MessageBoxPanel.ShowMessage(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(bool)))
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			MessageBoxPanel.ShowMessage(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(string), typeof(Vector3)))
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
			MessageBoxPanel.ShowMessage(arg0, arg1);
			return 0;
		}
		else
		{
			// Argument counts other than one or two, and a second argument matching none of the
			// three types, end here with a Lua error.
			LuaDLL.luaL_error(L, "invalid arguments to method: MessageBoxPanel.ShowMessage");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClickButton(IntPtr L)
	{
		// Two slots are expected: the panel as self in slot 1 and the result in slot 2, as in
		// panel:OnClickButton(result).
		LuaScriptMgr.CheckArgsCount(L, 2);
		MessageBoxPanel obj = (MessageBoxPanel)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MessageBoxPanel");
		// The result must be a boxed MessageBoxResultTypes value. The cast unboxes it before it is
		// forwarded to the panel.
		MessageBoxResultTypes arg0 = (MessageBoxResultTypes)LuaScriptMgr.GetNetObject(L, 2, typeof(MessageBoxResultTypes));
		obj.OnClickButton(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any value that is not a Unity object into null, so two plain Lua
		// tables both become null and compare equal. Unity's overloaded == also treats a destroyed
		// object as equal to null.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
