/*
 * Binds the scroll list item component to Lua through ulua. Register builds a table of method
 * callbacks and a table of field getter and setter pairs, then hands both to
 * LuaScriptMgr.RegisterLib under the name BowScrollViewItem. Each callback reads its arguments
 * from the Lua stack, with the component in slot 1, calls the matching component member, pushes
 * any result and returns how many values it pushed. All field getters and setters share one guard
 * that reports a missing receiver as a Lua error. Script functions given as callbacks are wrapped
 * in C# delegates that call back into the same Lua state.
 */
using UnityEngine;
using LuaInterface;
using System;
using Object = UnityEngine.Object;
using System.Collections.Generic;

public class BowScrollViewItemWrap
{
	/// <summary>
	/// Cached Type that GetClassType hands back to scripts.
	/// </summary>
	private static Type classType = typeof(BowScrollViewItem);

	/// <summary>
	/// Builds both callback tables for the Lua state L and registers them together in one call.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Script-visible method names mapped to their callbacks. New maps to a callback that
		// always raises an error, and __eq makes Lua's == operator on these objects go through
		// Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("FillUserItems", FillUserItems),
			new LuaMethod("GetSubItem", GetSubItem),
			new LuaMethod("LoadSubItems", LoadSubItems),
			new LuaMethod("UpdateShowIndex", UpdateShowIndex),
			new LuaMethod("_UpdateUserData", _UpdateUserData),
			new LuaMethod("UpdateUserData", UpdateUserData),
			new LuaMethod("ScrollValue", ScrollValue),
			new LuaMethod("IsCenterItem", IsCenterItem),
			new LuaMethod("AddDepthEx", AddDepthEx),
			new LuaMethod("New", _CreateBowScrollViewItem),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a field name with a getter and a setter. dataIndex, showIndex and
		// uiScrollView pass null as the setter, so this binding gives scripts no way to assign
		// them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("notifyObject", get_notifyObject, set_notifyObject),
			new LuaField("notifyMessage", get_notifyMessage, set_notifyMessage),
			new LuaField("luaFunction", get_luaFunction, set_luaFunction),
			new LuaField("updateMethod", get_updateMethod, set_updateMethod),
			new LuaField("itemPrefab", get_itemPrefab, set_itemPrefab),
			new LuaField("startPosition", get_startPosition, set_startPosition),
			new LuaField("subItemSize", get_subItemSize, set_subItemSize),
			new LuaField("subItemCount", get_subItemCount, set_subItemCount),
			new LuaField("itemHeight", get_itemHeight, set_itemHeight),
			new LuaField("enableTouch", get_enableTouch, set_enableTouch),
			new LuaField("dataIndex", get_dataIndex, null),
			new LuaField("showIndex", get_showIndex, null),
			new LuaField("uiScrollView", get_uiScrollView, null),
			new LuaField("isDataValid", get_isDataValid, set_isDataValid),
		};

		// MonoBehaviour is passed as the base type of the registered class.
		LuaScriptMgr.RegisterLib(L, "BowScrollViewItem", typeof(BowScrollViewItem), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateBowScrollViewItem(IntPtr L)
	{
		// Components are not created with new from script, so this callback only reports an error
		// and pushes nothing.
		LuaDLL.luaL_error(L, "BowScrollViewItem class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returns one value, the System.Type of the component.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_notifyObject(IntPtr L)
	{
		// Slot 1 holds the receiver of the field read. A null lookup result stays null through the
		// cast and is handled by the guard below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		// When slot 1 holds a plain Lua table, the script indexed something that is not a
		// component, so the error names an unknown member. Any other type, such as nil, gives the
		// nil-index message instead.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
		}

		// The value is pushed as the single return value of the field read. The getters below
		// follow the same guard-then-push pattern.
		LuaScriptMgr.Push(L, obj.notifyObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_notifyMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyMessage on a nil value");
		}

		LuaScriptMgr.Push(L, obj.notifyMessage);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_luaFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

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
	static int get_updateMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name updateMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index updateMethod on a nil value");
		}

		LuaScriptMgr.Push(L, obj.updateMethod);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemPrefab(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name itemPrefab");
			else
				LuaDLL.luaL_error(L, "attempt to index itemPrefab on a nil value");
		}

		LuaScriptMgr.Push(L, obj.itemPrefab);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_startPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name startPosition");
			else
				LuaDLL.luaL_error(L, "attempt to index startPosition on a nil value");
		}

		LuaScriptMgr.Push(L, obj.startPosition);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_subItemSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name subItemSize");
			else
				LuaDLL.luaL_error(L, "attempt to index subItemSize on a nil value");
		}

		LuaScriptMgr.Push(L, obj.subItemSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_subItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name subItemCount");
			else
				LuaDLL.luaL_error(L, "attempt to index subItemCount on a nil value");
		}

		LuaScriptMgr.Push(L, obj.subItemCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name itemHeight");
			else
				LuaDLL.luaL_error(L, "attempt to index itemHeight on a nil value");
		}

		LuaScriptMgr.Push(L, obj.itemHeight);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enableTouch(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name enableTouch");
			else
				LuaDLL.luaL_error(L, "attempt to index enableTouch on a nil value");
		}

		LuaScriptMgr.Push(L, obj.enableTouch);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dataIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name dataIndex");
			else
				LuaDLL.luaL_error(L, "attempt to index dataIndex on a nil value");
		}

		// dataIndex and showIndex have getters but no setters, so scripts can read them and never
		// assign them through this binding.
		LuaScriptMgr.Push(L, obj.dataIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name showIndex");
			else
				LuaDLL.luaL_error(L, "attempt to index showIndex on a nil value");
		}

		LuaScriptMgr.Push(L, obj.showIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiScrollView(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name uiScrollView");
			else
				LuaDLL.luaL_error(L, "attempt to index uiScrollView on a nil value");
		}

		// uiScrollView is also read-only from script. The reference is pushed as it is.
		LuaScriptMgr.Push(L, obj.uiScrollView);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isDataValid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isDataValid");
			else
				LuaDLL.luaL_error(L, "attempt to index isDataValid on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isDataValid);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_notifyObject(IntPtr L)
	{
		// Setters receive the object in slot 1, the field name in slot 2 and the new value in slot
		// 3. They use the same receiver guard as the getters.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
		}

		// GetUnityObject reads slot 3 as a GameObject before the cast. itemPrefab below is
		// assigned the same way.
		obj.notifyObject = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_notifyMessage(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyMessage");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyMessage on a nil value");
		}

		// notifyMessage and luaFunction are both stored as plain strings read from slot 3.
		obj.notifyMessage = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_luaFunction(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			else
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
		}

		obj.luaFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_updateMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name updateMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index updateMethod on a nil value");
		}

		// The Lua type of slot 3 chooses how the delegate is obtained. A value that is not a Lua
		// function is taken as an existing C# delegate of the same Func type, and a Lua function
		// is wrapped instead.
		LuaTypes funcType2 = LuaDLL.lua_type(L, 3);

		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 obj.updateMethod = (System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			// The wrapper captures func and L. Each call pushes the int and the GameObject, calls
			// the function with two arguments, collects its results and returns the first one cast
			// to bool. For example, a script returning true yields true.
			obj.updateMethod = (param0,param1)=>
			{
				// BeginPCall records the stack top, so that PopValues and EndPCall can find and
				// then clear exactly this call's results.
				int top = func.BeginPCall ();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				object[] objs2 = func.PopValues (top);
				func.EndPCall (top);
				return (System.Boolean)objs2[0];
			};
		}
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemPrefab(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name itemPrefab");
			else
				LuaDLL.luaL_error(L, "attempt to index itemPrefab on a nil value");
		}

		obj.itemPrefab = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_startPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name startPosition");
			else
				LuaDLL.luaL_error(L, "attempt to index startPosition on a nil value");
		}

		// The Vector3 is read from slot 3. subItemSize below is set the same way.
		obj.startPosition = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_subItemSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name subItemSize");
			else
				LuaDLL.luaL_error(L, "attempt to index subItemSize on a nil value");
		}

		obj.subItemSize = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_subItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name subItemCount");
			else
				LuaDLL.luaL_error(L, "attempt to index subItemCount on a nil value");
		}

		// The Lua number is cast to int, which truncates toward zero. For example, 4.9 stores 4
		// and -4.9 stores -4.
		obj.subItemCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemHeight(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name itemHeight");
			else
				LuaDLL.luaL_error(L, "attempt to index itemHeight on a nil value");
		}

		// Same truncation as subItemCount: a height of 60.5 is stored as 60.
		obj.itemHeight = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enableTouch(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name enableTouch");
			else
				LuaDLL.luaL_error(L, "attempt to index enableTouch on a nil value");
		}

		// Slot 3 is read as a boolean. isDataValid below is set the same way.
		obj.enableTouch = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isDataValid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isDataValid");
			else
				LuaDLL.luaL_error(L, "attempt to index isDataValid on a nil value");
		}

		obj.isDataValid = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FillUserItems(IntPtr L)
	{
		// The argument count includes the component itself, so either overload needs exactly 2.
		int count = LuaDLL.lua_gettop(L);

		// Overloads are tried in this order. Arguments that pass the LuaFunction check are handed
		// over as a LuaFunction and never reach the delegate branch.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(BowScrollViewItem), typeof(LuaInterface.LuaFunction)))
		{
			// The receiver is read from slot 1 and cast to the component type.
			BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
			LuaFunction arg0 = LuaScriptMgr.ToLuaFunction(L, 2);
			obj.FillUserItems(arg0);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(BowScrollViewItem), typeof(System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>)))
		{
			BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
			System.Func<System.Int32,UnityEngine.GameObject,System.Boolean> arg0 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			// A value in slot 2 that is not a Lua function is cast directly to the delegate type.
			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				arg0 = (System.Func<System.Int32,UnityEngine.GameObject,System.Boolean>)LuaScriptMgr.GetLuaObject(L, 2);
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				// Same wrapper as in the updateMethod setter: it makes two pushed arguments and
				// casts the first result to bool.
				arg0 = (param0,param1)=>
				{
					int top = func.BeginPCall ();
					LuaScriptMgr.Push(L, param0);
					LuaScriptMgr.Push(L, param1);
					func.PCall(top, 2);
					object[] objs2 = func.PopValues (top);
					func.EndPCall (top);
					return (System.Boolean)objs2[0];
				};
			}

			obj.FillUserItems(arg0);
			return 0;
		}
		// Reached when the count is not 2, or when neither overload accepts the argument types.
		LuaDLL.luaL_error(L, "invalid arguments to method: BowScrollViewItem.FillUserItems");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSubItem(IntPtr L)
	{
		// Only the component itself is expected on the stack.
		LuaScriptMgr.CheckArgsCount(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		IEnumerable<UnityEngine.GameObject> o = obj.GetSubItem();
		// The sequence is pushed as a general object and is not turned into a Lua table.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadSubItems(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		obj.LoadSubItems();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateShowIndex(IntPtr L)
	{
		// Expects the component and one number.
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		// The index is truncated to int before UpdateShowIndex sees it, so 3.0 and 3.7 both give
		// 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.UpdateShowIndex(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// _UpdateUserData and UpdateUserData are exposed with the same shape: the component, a
		// truncated int index, and one boolean pushed back.
		bool o = obj._UpdateUserData(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		// The component's boolean result is pushed as the single return value.
		bool o = obj.UpdateUserData(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScrollValue(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		// The Vector3 argument comes from slot 2.
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.ScrollValue(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCenterItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		// Returns the component's answer as a single boolean.
		bool o = obj.IsCenterItem();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddDepthEx(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollViewItem obj = (BowScrollViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollViewItem");
		// The depth amount is truncated to int before being passed on; 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.AddDepthEx(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Any value that is not a UnityEngine.Object becomes null through the as cast.
		Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as Object;
		Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as Object;
		// Uses UnityEngine.Object's equality operator. Two non-Object values both become null and
		// compare equal, and a destroyed Unity object compares equal to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
