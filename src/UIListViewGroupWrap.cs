/*
 * Exposes the UIListViewGroup component to Lua, with MonoBehaviour as its base type: its scroll
 * view, grid and item template, and the calls that add, flush and clear the list items.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIListViewGroupWrap
{
	/// <summary>
	/// The Type object that GetClassType hands to Lua, built once when the class is first used.
	/// </summary>
	static Type classType = typeof(UIListViewGroup);

	public static void Register(IntPtr L)
	{
		// The names Lua scripts call on a UIListViewGroup, each bound to a static wrapper below.
		// "__eq" is the Lua equality metamethod, so == between two values of this library runs
		// Lua_Eq instead of comparing Lua references.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("ClearAllByItemAfter", ClearAllByItemAfter),
			new LuaMethod("ClearViewItems", ClearViewItems),
			new LuaMethod("AddItem", AddItem),
			new LuaMethod("AddOver", AddOver),
			new LuaMethod("OnDragScrollView", OnDragScrollView),
			new LuaMethod("ResetScrollView", ResetScrollView),
			new LuaMethod("FlushListView", FlushListView),
			new LuaMethod("AddOnceItem", AddOnceItem),
			new LuaMethod("New", _CreateUIListViewGroup),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter with a setter. All four have setters here, so scripts can both
		// read and assign scrollView, viewGrid, uiItemObject and clipOutItem.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("scrollView", get_scrollView, set_scrollView),
			new LuaField("viewGrid", get_viewGrid, set_viewGrid),
			new LuaField("uiItemObject", get_uiItemObject, set_uiItemObject),
			new LuaField("clipOutItem", get_clipOutItem, set_clipOutItem),
		};

		// The library is registered under the name "UIListViewGroup" and tied to the C# type and
		// to MonoBehaviour as its base.
		LuaScriptMgr.RegisterLib(L, "UIListViewGroup", typeof(UIListViewGroup), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIListViewGroup(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so the return after it only
		// satisfies the C# compiler.
		LuaDLL.luaL_error(L, "UIListViewGroup class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scrollView(IntPtr L)
	{
		// A getter is called with the indexed value in slot 1 and reads the object behind it.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		// A null here means slot 1 held no UIListViewGroup. A Lua table gets an "unknown member"
		// message, and any other value is reported as indexing nil. Because luaL_error does not
		// return, obj is never dereferenced while null.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scrollView");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scrollView on a nil value");
			}
		}

		// The field value is pushed back as the one result of the index.
		LuaScriptMgr.Push(L, obj.scrollView);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_viewGrid(IntPtr L)
	{
		// Same slot 1 check as get_scrollView, this time for the viewGrid field.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name viewGrid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index viewGrid on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.viewGrid);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiItemObject(IntPtr L)
	{
		// Same slot 1 check as get_scrollView, this time for the uiItemObject field.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiItemObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiItemObject on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.uiItemObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clipOutItem(IntPtr L)
	{
		// Same slot 1 check as get_scrollView, this time for the clipOutItem flag.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name clipOutItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index clipOutItem on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.clipOutItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_scrollView(IntPtr L)
	{
		// A setter gets the object in slot 1, the field name in slot 2 and the assigned value in
		// slot 3, which is why the new value is read from slot 3.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scrollView");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scrollView on a nil value");
			}
		}

		// Slot 3 is converted to a UIScrollView through GetUnityObject with the expected type and
		// stored on the component.
		obj.scrollView = (UIScrollView)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIScrollView));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_viewGrid(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name viewGrid");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index viewGrid on a nil value");
			}
		}

		// Slot 3 is read as a UIGrid in the same way as the scroll view.
		obj.viewGrid = (UIGrid)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIGrid));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uiItemObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiItemObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiItemObject on a nil value");
			}
		}

		// The item template is read from slot 3 as a GameObject.
		obj.uiItemObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clipOutItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIListViewGroup obj = (UIListViewGroup)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name clipOutItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index clipOutItem on a nil value");
			}
		}

		// clipOutItem takes slot 3 as a Lua boolean.
		obj.clipOutItem = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllByItemAfter(IntPtr L)
	{
		// The count includes the instance, so a script calls group:ClearAllByItemAfter(item) with
		// exactly one argument, two slots in all.
		LuaScriptMgr.CheckArgsCount(L, 2);
		// GetUnityObjectSelf reads slot 1 as the instance the method runs on; the type name given
		// is used to identify it.
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		// ListViewItem is read as a plain .NET object with GetNetObject, not as a Unity object.
		ListViewItem arg0 = (ListViewItem)LuaScriptMgr.GetNetObject(L, 2, typeof(ListViewItem));
		obj.ClearAllByItemAfter(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearViewItems(IntPtr L)
	{
		// Only the instance is expected, so group:ClearViewItems() takes no arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		obj.ClearViewItems();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddItem(IntPtr L)
	{
		// AddItem takes the instance plus one ListViewItem, read the same way as in
		// ClearAllByItemAfter.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		ListViewItem arg0 = (ListViewItem)LuaScriptMgr.GetNetObject(L, 2, typeof(ListViewItem));
		obj.AddItem(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddOver(IntPtr L)
	{
		// AddOver takes no arguments beyond the instance.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		obj.AddOver();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnDragScrollView(IntPtr L)
	{
		// Three slots: the instance, a GameObject and a Vector2.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		// Slot 3 is converted to a Vector2 and passed on with the GameObject to OnDragScrollView.
		Vector2 arg1 = LuaScriptMgr.GetVector2(L, 3);
		obj.OnDragScrollView(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetScrollView(IntPtr L)
	{
		// ResetScrollView takes only the instance and returns nothing to Lua.
		LuaScriptMgr.CheckArgsCount(L, 1);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		obj.ResetScrollView();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FlushListView(IntPtr L)
	{
		// FlushListView takes the instance and one collection of items.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		// Slot 2 is converted into a ListViewItem array by GetArrayObject before the component
		// receives it.
		ListViewItem[] arg0 = LuaScriptMgr.GetArrayObject<ListViewItem>(L, 2);
		obj.FlushListView(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddOnceItem(IntPtr L)
	{
		// AddOnceItem has the same shape as AddItem: the instance plus one ListViewItem.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UIListViewGroup obj = (UIListViewGroup)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UIListViewGroup");
		ListViewItem arg0 = (ListViewItem)LuaScriptMgr.GetNetObject(L, 2, typeof(ListViewItem));
		obj.AddOnceItem(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The "as" cast yields null for any value that is not a UnityEngine.Object, so two such
		// values compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object's overloaded == is used here, so a destroyed object also compares
		// equal to null. For example, a destroyed group == nil gives true.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
