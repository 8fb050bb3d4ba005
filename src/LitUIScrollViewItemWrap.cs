/*
 * Binds the LitUIScrollViewItem component to Lua. Register builds a table of method callbacks and
 * a table of field getter and setter callbacks, then hands both to LuaScriptMgr.RegisterLib under
 * the name LitUIScrollViewItem. Each callback reads its arguments from the Lua stack behind L and
 * resolves the component at index 1. It then forwards to the matching C# member, pushes any
 * result, and returns how many values it left for Lua. Setters take the new value from index 3,
 * which follows the (object, key, value) order of a Lua assignment; getters ignore the key at
 * index 2. Where a Lua function is accepted, it is wrapped in a Func<int, GameObject, bool>
 * delegate that calls back into Lua each time the component invokes it.
 */
using System;
using LuaInterface;

public class LitUIScrollViewItemWrap
{
	/// <summary>
	/// Cached Type that GetClassType pushes to Lua.
	/// </summary>
	static System.Type classType = typeof(LitUIScrollViewItem);
	/// <summary>
	/// Must run on a Lua state before scripts use LitUIScrollViewItem. The strings in both tables
	/// are the names scripts see, so renaming one here changes the Lua-side API without touching
	/// the C# class.
	/// </summary>
	public static void Register(IntPtr L)
	{
                // Each entry pairs a Lua name with its C# callback. "New" maps to a callback that
                // only raises an error, and "__eq" is the metamethod Lua consults when comparing
                // two of these values with ==.
                LuaMethod[] regs = new LuaMethod[]
                {
                   new LuaMethod("FillUserItems", FillUserItems),
				new LuaMethod("GetSubItem", GetSubItem),
				new LuaMethod("LoadSubItems", LoadSubItems),
				new LuaMethod("CleanSubItems", CleanSubItems),
				new LuaMethod("UpdateShowIndex", UpdateShowIndex),
				new LuaMethod("_UpdateUserData", _UpdateUserData),
				new LuaMethod("UpdateUserData", UpdateUserData),
				new LuaMethod("ScrollValue", ScrollValue),
				new LuaMethod("New", _CreateLitUIScrollViewItem),
				new LuaMethod("GetClassType", GetClassType),
				new LuaMethod("__eq", Lua_Eq),
                };

                // Each entry pairs a getter with a setter. A null setter, as for dataIndex,
                // showIndex and uiScrollView, leaves that member readable but not assignable from
                // Lua.
                LuaField[] fields = new LuaField[]
                {
                    new LuaField("notifyObject", get_notifyObject, set_notifyObject),
				new LuaField("notifyMessage", get_notifyMessage, set_notifyMessage),
				new LuaField("luaFunction", get_luaFunction, set_luaFunction),
				new LuaField("luaCall", get_luaCall, set_luaCall),
				new LuaField("updateMethod", get_updateMethod, set_updateMethod),
				new LuaField("itemPrefab", get_itemPrefab, set_itemPrefab),
				new LuaField("startPosition", get_startPosition, set_startPosition),
				new LuaField("subItemSize", get_subItemSize, set_subItemSize),
				new LuaField("subItemCount", get_subItemCount, set_subItemCount),
				new LuaField("enableTouch", get_enableTouch, set_enableTouch),
				new LuaField("fInterval", get_fInterval, set_fInterval),
				new LuaField("playTween", get_playTween, set_playTween),
				new LuaField("dataIndex", get_dataIndex, null),
				new LuaField("showIndex", get_showIndex, null),
				new LuaField("uiScrollView", get_uiScrollView, null),
				new LuaField("isDataValid", get_isDataValid, set_isDataValid),
                };

		// The same tables are registered under the global name LitUIScrollViewItem, with
		// MonoBehaviour passed as the base type.
		LuaScriptMgr.RegisterLib(L, "LitUIScrollViewItem", typeof(LitUIScrollViewItem), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLitUIScrollViewItem(IntPtr L)
	{
		// Scripts cannot construct this component, so calling LitUIScrollViewItem.New always
		// raises a Lua error with this message.
		LuaDLL.luaL_error(L, "LitUIScrollViewItem class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// One result is pushed: the cached Type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_notifyObject(IntPtr L)
        {
		// Index 1 holds the value being indexed, and GetLuaObject maps it back to a C# object. The
		// cast gives null when that object is null, which the check below turns into a Lua error.
		// A non-null object of another C# type would make the cast throw instead.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		// The error text depends on what was indexed. A Lua table at index 1 is reported as an
		// unknown member; any other value is reported as indexing nil.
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

        // This dereference relies on luaL_error not returning when obj is null. Otherwise the
        // current field value is pushed as the single result.
        LuaScriptMgr.Push(L, obj.notifyObject);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_notifyMessage(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // The getters from here down follow the same shape as get_notifyObject, differing only in
        // the member read and the name in the error text.
        LuaScriptMgr.Push(L, obj.notifyMessage);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_luaFunction(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_luaCall(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				 LuaDLL.luaL_error(L, "unknown member name luaCall");
			}
			else
			{
			    LuaDLL.luaL_error(L, "attempt to index luaCall on a nil value");
			}
		}

        LuaScriptMgr.Push(L, obj.luaCall);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_updateMethod(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        LuaScriptMgr.Push(L, obj.updateMethod);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_itemPrefab(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_startPosition(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // Pushes the vector that set_startPosition fills through GetVector3.
        LuaScriptMgr.Push(L, obj.startPosition);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_subItemSize(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_subItemCount(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // Pushes the integer count, which set_subItemCount truncates from a Lua number when it is
        // assigned.
        LuaScriptMgr.Push(L, obj.subItemCount);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_enableTouch(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_fInterval(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				 LuaDLL.luaL_error(L, "unknown member name fInterval");
			}
			else
			{
			    LuaDLL.luaL_error(L, "attempt to index fInterval on a nil value");
			}
		}

        LuaScriptMgr.Push(L, obj.fInterval);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_playTween(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				 LuaDLL.luaL_error(L, "unknown member name playTween");
			}
			else
			{
			    LuaDLL.luaL_error(L, "attempt to index playTween on a nil value");
			}
		}

        LuaScriptMgr.Push(L, obj.playTween);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_dataIndex(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // dataIndex has no setter registered, so this getter is the only Lua access to it.
        LuaScriptMgr.Push(L, obj.dataIndex);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_showIndex(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // showIndex is read-only from Lua because no setter is registered for it.
        LuaScriptMgr.Push(L, obj.showIndex);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_uiScrollView(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // uiScrollView is also read-only from Lua; its value is pushed as the component holds it.
        LuaScriptMgr.Push(L, obj.uiScrollView);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int get_isDataValid(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

        // Unlike dataIndex, isDataValid is registered with a setter, so scripts can both read and
        // change it.
        LuaScriptMgr.Push(L, obj.isDataValid);
        return 1;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_notifyObject(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Index 3 holds the assigned value, which is converted through GetUnityObject with
		// GameObject as the expected type.
		obj.notifyObject = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_notifyMessage(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// The message name is stored as the string read from index 3.
		obj.notifyMessage = LuaScriptMgr.GetString(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_luaFunction(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Stores the string from index 3 as is, without further checks.
		obj.luaFunction = LuaScriptMgr.GetString(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_luaCall(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				 LuaDLL.luaL_error(L, "unknown member name luaCall");
			}
			else
			{
			    LuaDLL.luaL_error(L, "attempt to index luaCall on a nil value");
			}
		}

		obj.luaCall = LuaScriptMgr.GetString(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_updateMethod(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// The stored delegate is built from the value at index 3 in one of two ways, chosen by its
		// Lua type.
		LuaTypes funcType = LuaDLL.lua_type(L, 3);

		if (funcType != LuaTypes.LUA_TFUNCTION)
		{
			 // A value that is not a Lua function is expected to already be a C# Func<int,
			 // GameObject, bool>, and is fetched as a net object of that type.
			 obj.updateMethod = (System.Func<int, UnityEngine.GameObject, bool>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Func<int, UnityEngine.GameObject, bool>));
		}
		else
		{
			 LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);			
			 // The delegate keeps func and the L of this setter call. Each call pushes the index
			 // and the GameObject as two arguments, runs the function under PCall, collects its
			 // results above top, then restores the stack with EndPCall.
			 obj.updateMethod = (int param0, UnityEngine.GameObject param1) =>
			 {
				 int top = func.BeginPCall();
				 LuaScriptMgr.Push(L, param0);
				 // The cast to UnityEngine.Object selects that overload of Push at compile time.
				 LuaScriptMgr.Push(L, (UnityEngine.Object)param1);
				 func.PCall(top, 2);
				 object[] objs = func.PopValues(top);
				 func.EndPCall(top);
				 // Only the first returned value is used. It must be a Lua boolean, because the
				 // direct cast from object to bool throws for any other type.
				 return (bool)objs[0];
			 };
		}

        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_itemPrefab(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Converted the same way as notifyObject, with GameObject as the expected type.
		obj.itemPrefab = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_startPosition(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// The Vector3 is read from index 3 through GetVector3.
		obj.startPosition = LuaScriptMgr.GetVector3(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_subItemSize(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Read from index 3 through GetVector3 in the same way as startPosition.
		obj.subItemSize = LuaScriptMgr.GetVector3(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_subItemCount(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Lua numbers arrive as double, and the cast truncates toward zero. For example, assigning
		// 3.9 stores 3 and -1.5 stores -1.
		obj.subItemCount = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_enableTouch(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Stores the boolean read from index 3 through GetBoolean.
		obj.enableTouch = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_fInterval(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				 LuaDLL.luaL_error(L, "unknown member name fInterval");
			}
			else
			{
			    LuaDLL.luaL_error(L, "attempt to index fInterval on a nil value");
			}
		}

		// The double from Lua is narrowed to float, so values are rounded to float precision.
		obj.fInterval = (float)LuaScriptMgr.GetNumber(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_playTween(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				 LuaDLL.luaL_error(L, "unknown member name playTween");
			}
			else
			{
			    LuaDLL.luaL_error(L, "attempt to index playTween on a nil value");
			}
		}

		// Stores the boolean read from index 3 through GetBoolean.
		obj.playTween = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
	}

        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        static int set_isDataValid(IntPtr L)
        {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
        LitUIScrollViewItem obj = (LitUIScrollViewItem)o;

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

		// Stores the boolean read from index 3 through GetBoolean.
		obj.isDataValid = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FillUserItems(IntPtr L)
	{
		// The stack height includes the component itself. For a script call item:FillUserItems(f),
		// count is 2.
		int count = LuaDLL.lua_gettop(L);

		// The overloads are tried in order. A value that passes the LuaFunction check is handed
		// over unchanged, and the delegate overload is considered only when that check fails.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(LitUIScrollViewItem), typeof(LuaInterface.LuaFunction)))
		{
			// GetUnityObjectSelf fetches the component from index 1, using the class name for its
			// error text.
			LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
			// The Lua function is passed to the component as a LuaFunction object, with no
			// wrapping into a delegate.
			LuaFunction arg0 = LuaScriptMgr.ToLuaFunction(L, 2);
			obj.FillUserItems(arg0);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(LitUIScrollViewItem), typeof(System.Func<int, UnityEngine.GameObject, bool>)))
		{
			LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem"); 

			// Filled below either from a C# delegate or from a wrapper around a Lua function.
			System.Func<int, UnityEngine.GameObject, bool> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				// A non-function value is cast directly to the delegate type.
				arg0 = (System.Func<int, UnityEngine.GameObject, bool>)LuaScriptMgr.GetLuaObject(L, 2);
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				
				// Built the same way as the updateMethod wrapper. The Lua function must return a
				// boolean first, or the cast on objs[0] throws when the component invokes it.
				arg0 = (int param0, UnityEngine.GameObject param1) =>
				{
					 int top = func.BeginPCall();
					 LuaScriptMgr.Push(L, param0);
					 LuaScriptMgr.Push(L, (UnityEngine.Object)param1);
					 func.PCall(top, 2);
					 object[] objs = func.PopValues(top);
					 func.EndPCall(top);
					 return (bool)objs[0];
				};
			}

			// Uses the delegate overload of FillUserItems on the component.
			obj.FillUserItems(arg0);
			return 0;
		}

		// Reached when the count is not 2 or neither type check passes, for example when the
		// method is called with no callback.
		LuaDLL.luaL_error(L, "invalid arguments to method: LitUIScrollViewItem.FillUserItems");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSubItem(IntPtr L)
	{
		// Exactly one argument is accepted: the component itself.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		System.Collections.Generic.IEnumerable<UnityEngine.GameObject> o = obj.GetSubItem();
		// The enumerable is pushed through PushObject as a C# object, so scripts iterate it
		// through C# rather than as a Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadSubItems(IntPtr L)
	{
		// Two arguments are required: the component and the count.
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		// Truncated toward zero like other integer arguments, so passing 2.5 loads with 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.LoadSubItems(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanSubItems(IntPtr L)
	{
		// Only the component is accepted, with no further arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		obj.CleanSubItems();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateShowIndex(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		// The index is truncated from the Lua number before UpdateShowIndex receives it.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.UpdateShowIndex(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		// The Lua number is truncated to an int before the call.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool o = obj._UpdateUserData(arg0);
		// The bool returned by _UpdateUserData becomes the single Lua result.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// Same argument handling as _UpdateUserData, but this calls UpdateUserData and pushes its
		// bool result.
		bool o = obj.UpdateUserData(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScrollValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollViewItem obj = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollViewItem");
		// The vector is read from index 2, directly after the component.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.ScrollValue(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Lua passes both operands of == to this metamethod, so the count is always 2 here.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast yields null for anything that is not a UnityEngine.Object, so two such
		// values both become null and compare equal.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both operands are typed UnityEngine.Object, so Unity's overloaded == is used, and it
		// also treats a destroyed object as equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
