/*
 * Exposes the MiddleScrollViewItem component to Lua through uLua. Register builds tables of method
 * and field callbacks and hands them to LuaScriptMgr.RegisterLib under the name
 * MiddleScrollViewItem, with MonoBehaviour as the base type. Each callback receives the Lua state,
 * reads self from stack slot 1, pushes any results and returns how many values it pushed. Field
 * getters and setters share one guard that turns a missing self into a Lua error. Lua functions
 * handed in as callbacks are wrapped in closures that call back into the same state. Construction
 * from Lua is refused, so scripts must get instances from existing objects.
 */
using System;
using LuaInterface;

/// <summary>
/// Every member is a static callback working on the Lua stack, so one registration serves every
/// component instance in that state.
/// </summary>
public class MiddleScrollViewItemWrap
{
	/// <summary>
	/// Cached Type handed back by GetClassType; it is the same Type passed to RegisterLib below.
	/// </summary>
	private static Type classType = typeof(MiddleScrollViewItem);

	/// <summary>
	/// Has to run for a Lua state before scripts in that state can use MiddleScrollViewItem; L is
	/// the state whose library receives the entries.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each string is the key scripts call; "New" maps to a callback that only errors, and
		// "__eq" installs Lua_Eq as the equality metamethod, so == in Lua compares the wrapped
		// Unity objects.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("FillUserItems", FillUserItems),
			new LuaMethod("GetSubItem", GetSubItem),
			new LuaMethod("LoadSubItems", LoadSubItems),
			new LuaMethod("UpdateShowIndex", UpdateShowIndex),
			new LuaMethod("_UpdateUserData", _UpdateUserData),
			new LuaMethod("UpdateUserData", UpdateUserData),
			new LuaMethod("UpdateOnCenterMove", UpdateOnCenterMove),
			new LuaMethod("ScrollValue", ScrollValue),
			new LuaMethod("IsCenterItem", IsCenterItem),
			new LuaMethod("AddDepthEx", AddDepthEx),
			new LuaMethod("New", _CreateMiddleScrollViewItem),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter; dataIndex, showIndex and uiScrollView pass null
		// as setter, so scripts can read them but have no setter to assign through.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("notifyObject", get_notifyObject, set_notifyObject),
			new LuaField("notifyMessage", get_notifyMessage, set_notifyMessage),
			new LuaField("luaFunction", get_luaFunction, set_luaFunction),
			new LuaField("onCenterMessage", get_onCenterMessage, set_onCenterMessage),
			new LuaField("updateMethod", get_updateMethod, set_updateMethod),
			new LuaField("itemPrefab", get_itemPrefab, set_itemPrefab),
			new LuaField("startPosition", get_startPosition, set_startPosition),
			new LuaField("subItemSize", get_subItemSize, set_subItemSize),
			new LuaField("subItemCount", get_subItemCount, set_subItemCount),
			new LuaField("isCenter", get_isCenter, set_isCenter),
			new LuaField("itemHeight", get_itemHeight, set_itemHeight),
			new LuaField("enableTouch", get_enableTouch, set_enableTouch),
			new LuaField("dataIndex", get_dataIndex, null),
			new LuaField("showIndex", get_showIndex, null),
			new LuaField("uiScrollView", get_uiScrollView, null),
			new LuaField("isDataValid", get_isDataValid, set_isDataValid),
		};

		// Names MiddleScrollViewItem as the Lua library key and links it to MonoBehaviour as its
		// base type.
		LuaScriptMgr.RegisterLib(L, "MiddleScrollViewItem", typeof(MiddleScrollViewItem), methods, fields, typeof(UnityEngine.MonoBehaviour));
	}
	
	/// <summary>
	/// Bound to "New": it always raises a Lua error, so scripts cannot build this component; the
	/// return 0 after luaL_error exists only because the delegate signature needs an int.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateMiddleScrollViewItem(IntPtr L)
	{
		LuaDLL.luaL_error(L, "MiddleScrollViewItem class does not have a constructor function");
		return 0;
	}
	
	/// <summary>
	/// Takes no arguments and pushes the cached Type, reporting one return value.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Field getter: slot 1 holds the value the script indexed, and GetLuaObject maps it back to
	/// its .NET object before the cast.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_notifyObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		// When the cast yields null, the Lua type of slot 1 picks the message: a table means the
		// script named a member this class does not have, and anything else means it indexed a nil
		// value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				// luaL_error raises a Lua error and does not return normally, which is why obj is
				// dereferenced below without a second check.
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.notifyObject);
		// Returns 1 because exactly one value, the field, is left on the stack for Lua.
		return 1;
	}

	/// <summary>
	/// Same guard as get_notifyObject; every getter and setter below repeats it, with only the
	/// member name in the messages changing.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_notifyMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyMessage on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.notifyMessage);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_luaFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.luaFunction);
		return 1;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_onCenterMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onCenterMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onCenterMessage on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.onCenterMessage);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_updateMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updateMethod");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updateMethod on a nil value");
			}
		}

		// The cast to Delegate makes overload resolution pick the Delegate form of Push for this
		// Func field.
		LuaScriptMgr.Push(L, (Delegate)obj.updateMethod);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_itemPrefab(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itemPrefab");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itemPrefab on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.itemPrefab);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_startPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startPosition");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startPosition on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.startPosition);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_subItemSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name subItemSize");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index subItemSize on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.subItemSize);
		return 1;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_subItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name subItemCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index subItemCount on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.subItemCount);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isCenter(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isCenter");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isCenter on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isCenter);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_itemHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itemHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itemHeight on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.itemHeight);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_enableTouch(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name enableTouch");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index enableTouch on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.enableTouch);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_dataIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dataIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dataIndex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.dataIndex);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_showIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name showIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index showIndex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.showIndex);
		return 1;
	}

	/// <summary>
	/// Returns the component's scroll view reference; scripts cannot replace it because its field
	/// entry has no setter.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_uiScrollView(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiScrollView");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiScrollView on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.uiScrollView);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_isDataValid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isDataValid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isDataValid on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isDataValid);
		return 1;
	}

	/// <summary>
	/// Setters are called with the target in slot 1, the member name in slot 2 and the assigned
	/// value in slot 3, which is why every setter here reads index 3.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_notifyObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
			}
		}

		// Slot 3 is fetched as a GameObject, and the explicit cast converts the returned reference
		// to that type.
		obj.notifyObject = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_notifyMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyMessage on a nil value");
			}
		}

		// The string is stored as given; nothing here checks what it names.
		obj.notifyMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_luaFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
			}
		}

		obj.luaFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_onCenterMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name onCenterMessage");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onCenterMessage on a nil value");
			}
		}

		obj.onCenterMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_updateMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name updateMethod");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index updateMethod on a nil value");
			}
		}

		// The Lua type of slot 3 decides how the callback is stored: a Lua function is wrapped in
		// a closure, and anything else is fetched as a .NET delegate.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 // GetNetObject is given the exact Func type, so a delegate stored this way must
			 // already take an int and a GameObject and return bool.
			 obj.updateMethod = (System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>));
		}
		else
		{
			// The closure captures func and the state L from this call, so every later invocation
			// from C# runs on that same state.
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			obj.updateMethod = (param0,param1) =>
			{
				// BeginPCall records the stack top. The index and GameObject are pushed as the two
				// arguments, PopValues collects what the function left above top, and EndPCall
				// restores the stack, so each call leaves it balanced.
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				object[] objs = func.PopValues(top);
				func.EndPCall(top);
				// Only the first returned value is used, and it must be a Lua boolean for the cast
				// to bool to succeed; for example, a Lua function returning true, 5 yields true
				// and the 5 is dropped.
				return (System.Boolean)objs[0];
			};
		}

		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_itemPrefab(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itemPrefab");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itemPrefab on a nil value");
			}
		}

		obj.itemPrefab = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_startPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name startPosition");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index startPosition on a nil value");
			}
		}

		// GetVector3 reads slot 3 as a Vector3; startPosition and subItemSize both use this
		// conversion.
		obj.startPosition = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_subItemSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name subItemSize");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index subItemSize on a nil value");
			}
		}

		obj.subItemSize = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_subItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name subItemCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index subItemCount on a nil value");
			}
		}

		// The int cast truncates the Lua number toward zero, so 3.9 becomes 3 and -1.5 becomes -1.
		obj.subItemCount = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isCenter(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isCenter");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isCenter on a nil value");
			}
		}

		// GetBoolean reads slot 3 as a boolean; isCenter, enableTouch and isDataValid all set
		// their values this way.
		obj.isCenter = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_itemHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itemHeight");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itemHeight on a nil value");
			}
		}

		// Uses the same truncating conversion as subItemCount, so a height of 40.6 is stored as
		// 40.
		obj.itemHeight = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_enableTouch(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name enableTouch");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index enableTouch on a nil value");
			}
		}

		obj.enableTouch = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int set_isDataValid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isDataValid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isDataValid on a nil value");
			}
		}

		obj.isDataValid = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	
	/// <summary>
	/// Chooses between two C# overloads by argument count and types; the branches are tried in
	/// order, so an argument accepted as a LuaFunction never reaches the Func branch.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int FillUserItems(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// The count includes self, so 2 means self plus one callback argument.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(MiddleScrollViewItem), typeof(LuaFunction)))
		{
			MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
			// The function goes through as a LuaFunction object, without the closure wrapping that
			// the second branch applies.
			LuaFunction arg0 = LuaScriptMgr.ToLuaFunction(L, 2);
			obj.FillUserItems(arg0);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(MiddleScrollViewItem), typeof(System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>)))
		{
			MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
			System.Func<System.Int32,UnityEngine.GameObject,System.Boolean> arg0 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 2);

			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				 // A non-function argument is taken as an existing .NET delegate, and the cast to
				 // the Func type requires that slot 2 holds one.
				 arg0 = (System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>)LuaScriptMgr.GetLuaObject(L, 2);
			}
			else
			{
				// The function is read with GetLuaFunction here, where the setter uses
				// ToLuaFunction. The closure built from it follows the same call protocol as in
				// set_updateMethod and captures L in the same way.
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				arg0 = (param0,param1) =>
				{
					int top = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					LuaScriptMgr.Push(L, param1);
					func.PCall(top, 2);
					object[] objs = func.PopValues(top);
					func.EndPCall(top);
					return (System.Boolean)objs[0];
				};
			}

			obj.FillUserItems(arg0);
			return 0;
		}

		// Reached when neither overload matched, including any argument count other than 2.
		LuaDLL.luaL_error(L, "invalid arguments to method: MiddleScrollViewItem.FillUserItems");
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int GetSubItem(IntPtr L)
	{
		// CheckArgsCount counts self, so 1 means the call takes no arguments beyond the component.
		LuaScriptMgr.CheckArgsCount(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Collections.Generic.IEnumerable<UnityEngine.GameObject> o = obj.GetSubItem();
		// The sequence returned by GetSubItem is pushed as one object value through PushObject,
		// and the method reports one result.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int LoadSubItems(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		// Takes only self and returns nothing to Lua.
		obj.LoadSubItems();
		return 0;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateShowIndex(IntPtr L)
	{
		// Self plus one number; the int cast truncates it, so 2.7 becomes 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.UpdateShowIndex(arg0);
		return 0;
	}

	/// <summary>
	/// _UpdateUserData and UpdateUserData are both exposed with the same shape, an int in and a
	/// bool out; this wrapper forwards to the underscored one.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		System.Boolean o = obj._UpdateUserData(arg0);
		// The bool result is pushed as the single return value.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		System.Boolean o = obj.UpdateUserData(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Forwards an int, truncated from the Lua number, and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int UpdateOnCenterMove(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.UpdateOnCenterMove(arg0);
		return 0;
	}

	/// <summary>
	/// Self plus one value; slot 2 is read as a Vector3 and handed to the component.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int ScrollValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.ScrollValue(arg0);
		return 0;
	}

	/// <summary>
	/// Returns what the component's IsCenterItem method computes. That is a separate path from
	/// reading the isCenter field registered above.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IsCenterItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Boolean o = obj.IsCenterItem();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Passes an int to AddDepthEx; a fractional Lua number is truncated first, so 1.5 becomes 1.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int AddDepthEx(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollViewItem obj = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollViewItem");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.AddDepthEx(arg0);
		return 0;
	}
	
	/// <summary>
	/// Installed as __eq. Both operands go through an as cast, so any value that is not a
	/// UnityEngine.Object becomes null.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's == operator, under which a destroyed object compares equal to
		// null. Two operands that both became null in the as casts also compare equal and push
		// true.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
