/*
 * Makes LitUISlideViewItem usable from Lua. Register builds a table of callable methods and a
 * table of fields with paired getter and setter callbacks, then hands both to
 * LuaScriptMgr.RegisterLib under the name "LitUISlideViewItem" with MonoBehaviour as the base
 * type. Every callback takes the Lua state, reads its arguments from fixed stack slots, acts on
 * the item in slot 1, and returns how many values it pushed back. The fill methods accept either a
 * raw Lua function or an existing delegate; a raw Lua function is wrapped so the item can call
 * back into Lua with an index and a GameObject.
 */
using System;
using LuaInterface;

public class LitUISlideViewItemWrap
{
	public LitUISlideViewItemWrap()
	{
	}

	/// <summary>
	/// Cached Type object, pushed unchanged to Lua by GetClassType.
	/// </summary>
	private static Type classType = typeof(LitUISlideViewItem);

	public static void Register(IntPtr L)
	{
		// Lua-visible method names mapped to the static callbacks below; "__eq" is the metamethod
		// Lua uses for the == operator on two items.
		LuaMethod[] array = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("FillUserDataForSideCheck", FillUserDataForSideCheck),
			new LuaMethod("FillUserData", FillUserData),
			new LuaMethod("TryUpdateUserData", TryUpdateUserData),
			new LuaMethod("UpdateUserData", UpdateUserData),
			new LuaMethod("New", _CreateLitUISlideViewItem),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		// Each field pairs a getter, which pushes one value, with a setter, which pushes nothing.
		LuaField[] array2 = new LuaField[]
		{
			new LuaField("notifyObject", get_notifyObject, set_notifyObject),
			new LuaField("notifyMethod", get_notifyMethod, set_notifyMethod),
			new LuaField("userPrefab", get_userPrefab, set_userPrefab),
			new LuaField("dataIndex", get_dataIndex, set_dataIndex),
			new LuaField("showIndex", get_showIndex, set_showIndex),
			new LuaField("luaFunction", get_luaFunction, set_luaFunction)
		};
		// Must run before any script touches these names; until then Lua has no
		// "LitUISlideViewItem" table.
		LuaScriptMgr.RegisterLib(L, "LitUISlideViewItem", typeof(LitUISlideViewItem), array, array2, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLitUISlideViewItem(IntPtr L)
	{
		LuaDLL.luaL_error(L, "LitUISlideViewItem class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_notifyObject(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			// A plain table in slot 1 means the name was looked up on something that is not an
			// item, so the error reports an unknown member rather than a nil index.
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
			}
		}
		// The cast to UnityEngine.Object selects the Unity overload of Push.
		LuaScriptMgr.Push(L, (UnityEngine.Object)litUISlideViewItem.notifyObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_notifyMethod(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyMethod");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyMethod on a nil value");
			}
		}
		LuaScriptMgr.Push(L, litUISlideViewItem.notifyMethod);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_userPrefab(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name userPrefab");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index userPrefab on a nil value");
			}
		}
		LuaScriptMgr.Push(L, (UnityEngine.Object)litUISlideViewItem.userPrefab);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dataIndex(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dataIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dataIndex on a nil value");
			}
		}
		// dataIndex and showIndex are ints and reach Lua as numbers.
		LuaScriptMgr.Push(L, litUISlideViewItem.dataIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_showIndex(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name showIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index showIndex on a nil value");
			}
		}
		LuaScriptMgr.Push(L, litUISlideViewItem.showIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_luaFunction(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
			}
		}
		LuaScriptMgr.Push(L, litUISlideViewItem.luaFunction);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_notifyObject(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
			}
		}
		litUISlideViewItem.notifyObject = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_notifyMethod(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name notifyMethod");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index notifyMethod on a nil value");
			}
		}
		// The value in slot 3 is read as a string.
		litUISlideViewItem.notifyMethod = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_userPrefab(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name userPrefab");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index userPrefab on a nil value");
			}
		}
		litUISlideViewItem.userPrefab = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dataIndex(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dataIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dataIndex on a nil value");
			}
		}
		// The Lua number is truncated toward zero by the int cast, so 3.9 is stored as 3 and -1.5
		// as -1.
		litUISlideViewItem.dataIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_showIndex(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name showIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index showIndex on a nil value");
			}
		}
		litUISlideViewItem.showIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_luaFunction(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)luaObject;
		if (litUISlideViewItem == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name luaFunction");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value");
			}
		}
		litUISlideViewItem.luaFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
		UnityEngine.GameObject notifyObj = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
		UnityEngine.GameObject userPrefab = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		string luaString = LuaScriptMgr.GetLuaString(L, 4);
		litUISlideViewItem.Init(notifyObj, userPrefab, luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FillUserDataForSideCheck(IntPtr L)
	{
		int num = LuaDLL.lua_gettop(L);
		if (num == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(LitUISlideViewItem), typeof(Func<int, UnityEngine.GameObject, bool>)))
		{
			LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
			Func<int, UnityEngine.GameObject, bool> func = null;
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			// A raw Lua function is wrapped in a C# delegate, so the item can call it like any
			// Func<int, GameObject, bool>.
			if (luaTypes == LuaTypes.LUA_TFUNCTION)
			{
				LuaFunction func2 = LuaScriptMgr.GetLuaFunction(L, 2);
				func = delegate(int param0, UnityEngine.GameObject param1)
				{
					// BeginPCall returns a stack position that PCall, PopValues and EndPCall all
					// use to find this call's two arguments and its results.
					int num3 = func2.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					LuaScriptMgr.Push(L, (UnityEngine.Object)param1);
					func2.PCall(num3, 2);
					object[] array = func2.PopValues(num3);
					func2.EndPCall(num3);
					// Only the first Lua return value is used, and it is cast to bool.
					return (bool)array[0];
				};
			}
			else
			{
				// Otherwise slot 2 already holds a C# object, which is cast to the delegate type.
				func = (Func<int, UnityEngine.GameObject, bool>)LuaScriptMgr.GetLuaObject(L, 2);
			}
			litUISlideViewItem.FillUserDataForSideCheck(func);
			return 0;
		}
		if (num == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(LitUISlideViewItem), typeof(LuaFunction)))
		{
			LitUISlideViewItem litUISlideViewItem2 = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
			LuaFunction fun = LuaScriptMgr.ToLuaFunction(L, 2);
			litUISlideViewItem2.FillUserDataForSideCheck(fun);
			return 0;
		}
		// Reached when there are not exactly two arguments or slot 2 matches neither accepted
		// type.
		LuaDLL.luaL_error(L, "invalid arguments to method: LitUISlideViewItem.FillUserDataForSideCheck");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FillUserData(IntPtr L)
	{
		int num = LuaDLL.lua_gettop(L);
		if (num == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(LitUISlideViewItem), typeof(Action<int, UnityEngine.GameObject>)))
		{
			LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
			Action<int, UnityEngine.GameObject> action = null;
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			if (luaTypes == LuaTypes.LUA_TFUNCTION)
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				action = delegate(int param0, UnityEngine.GameObject param1)
				{
					// Pushes the index and then the GameObject, so the Lua function receives them
					// as its first and second parameters.
					int num3 = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					LuaScriptMgr.Push(L, (UnityEngine.Object)param1);
					func.PCall(num3, 2);
					func.EndPCall(num3);
				};
			}
			else
			{
				action = (Action<int, UnityEngine.GameObject>)LuaScriptMgr.GetLuaObject(L, 2);
			}
			litUISlideViewItem.FillUserData(action);
			return 0;
		}
		if (num == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(LitUISlideViewItem), typeof(LuaFunction)))
		{
			LitUISlideViewItem litUISlideViewItem2 = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
			LuaFunction fun = LuaScriptMgr.ToLuaFunction(L, 2);
			litUISlideViewItem2.FillUserData(fun);
			return 0;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: LitUISlideViewItem.FillUserData");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int TryUpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
		// The index is truncated toward zero, so 2.7 becomes 2.
		int index = (int)LuaScriptMgr.GetNumber(L, 2);
		bool b = litUISlideViewItem.TryUpdateUserData(index);
		LuaScriptMgr.Push(L, b);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int UpdateUserData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUISlideViewItem litUISlideViewItem = (LitUISlideViewItem)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideViewItem");
		int index = (int)LuaScriptMgr.GetNumber(L, 2);
		litUISlideViewItem.UpdateUserData(index);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object object1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object object2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool b = object1 == object2;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
