/*
 * Exposes the MiddleScrollView component to Lua, with MonoBehaviour as its base type: its layout
 * fields, the read-only scroll state and the calls that refresh, stretch and scroll its items.
 * VisitItems is generic and has no callback.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Uses the same stack convention as MessageBoxPanelWrap. Getters and setters take the view from
/// slot 1, and every other method bound here except New and GetClassType also takes its instance
/// from slot 1.
/// </summary>
public class MiddleScrollViewWrap
{
	/// <summary>
	/// Cached once and returned by GetClassType each time it is asked for.
	/// </summary>
	static Type classType = typeof(MiddleScrollView);

	public static void Register(IntPtr L)
	{
		// GetLstItems through Refresh are instance methods, so Lua calls them with a colon,
		// passing the view as the first argument.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetLstItems", GetLstItems),
			new LuaMethod("RefreshData", RefreshData),
			new LuaMethod("StretchToTarget", StretchToTarget),
			new LuaMethod("Stretch", Stretch),
			new LuaMethod("ScrollItem", ScrollItem),
			new LuaMethod("IsCenterItem", IsCenterItem),
			new LuaMethod("Refresh", Refresh),
			new LuaMethod("New", _CreateMiddleScrollView),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Thirteen fields are bound. The first ten have both getter and setter, while scrollAble,
		// isScrollOut and firstDataIndex pass null as setter, so only a getter is bound for them.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("firstItem", get_firstItem, set_firstItem),
			new LuaField("anchorItem", get_anchorItem, set_anchorItem),
			new LuaField("itemCount", get_itemCount, set_itemCount),
			new LuaField("perAngle", get_perAngle, set_perAngle),
			new LuaField("centerlen", get_centerlen, set_centerlen),
			new LuaField("perlen", get_perlen, set_perlen),
			new LuaField("rotateSpeed", get_rotateSpeed, set_rotateSpeed),
			new LuaField("scaleMin", get_scaleMin, set_scaleMin),
			new LuaField("scaleMax", get_scaleMax, set_scaleMax),
			new LuaField("isMoveFuncEnable", get_isMoveFuncEnable, set_isMoveFuncEnable),
			new LuaField("scrollAble", get_scrollAble, null),
			new LuaField("isScrollOut", get_isScrollOut, null),
			new LuaField("firstDataIndex", get_firstDataIndex, null),
		};

		// The component is registered under the name MiddleScrollView, with MonoBehaviour given as
		// its base type.
		LuaScriptMgr.RegisterLib(L, "MiddleScrollView", typeof(MiddleScrollView), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateMiddleScrollView(IntPtr L)
	{
		// MiddleScrollView.New always raises this error, so scripts can only use views obtained
		// some other way.
		LuaDLL.luaL_error(L, "MiddleScrollView class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_firstItem(IntPtr L)
	{
		// Slot 1 holds the view. An object of another C# type makes this cast throw
		// InvalidCastException before the null test runs.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			// When slot 1 has no C# object behind it, a plain Lua table gets the unknown member
			// message, and any other value gets the nil index message.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name firstItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index firstItem on a nil value");
			}
		}

		// firstItem is pushed as a MiddleScrollViewItem reference, or null when unset.
		LuaScriptMgr.Push(L, obj.firstItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_anchorItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name anchorItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index anchorItem on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.anchorItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_itemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itemCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itemCount on a nil value");
			}
		}

		// The count goes back to Lua as a number.
		LuaScriptMgr.Push(L, obj.itemCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_perAngle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name perAngle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index perAngle on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.perAngle);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_centerlen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name centerlen");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index centerlen on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.centerlen);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_perlen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name perlen");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index perlen on a nil value");
			}
		}

		// Like perAngle and centerlen, perlen is returned to Lua as a number.
		LuaScriptMgr.Push(L, obj.perlen);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rotateSpeed(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name rotateSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index rotateSpeed on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.rotateSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scaleMin(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scaleMin");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scaleMin on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.scaleMin);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scaleMax(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scaleMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scaleMax on a nil value");
			}
		}

		// scaleMax is returned unchanged; nothing in this getter relates it to scaleMin.
		LuaScriptMgr.Push(L, obj.scaleMax);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isMoveFuncEnable(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isMoveFuncEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isMoveFuncEnable on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isMoveFuncEnable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scrollAble(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scrollAble");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scrollAble on a nil value");
			}
		}

		// scrollAble has no setter bound, so Lua can only read this value through the getter.
		LuaScriptMgr.Push(L, obj.scrollAble);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isScrollOut(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isScrollOut");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isScrollOut on a nil value");
			}
		}

		// Read-only from Lua like scrollAble; it is pushed as a boolean.
		LuaScriptMgr.Push(L, obj.isScrollOut);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_firstDataIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name firstDataIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index firstDataIndex on a nil value");
			}
		}

		// firstDataIndex is exposed only through this getter.
		LuaScriptMgr.Push(L, obj.firstDataIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_firstItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name firstItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index firstItem on a nil value");
			}
		}

		// Setters read the new value from slot 3 and leave slot 2 unread. firstItem must resolve
		// to a MiddleScrollViewItem.
		obj.firstItem = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObject(L, 3, typeof(MiddleScrollViewItem));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_anchorItem(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name anchorItem");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index anchorItem on a nil value");
			}
		}

		// anchorItem is typed as a plain GameObject, unlike firstItem, so any GameObject passes
		// here.
		obj.anchorItem = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_itemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name itemCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index itemCount on a nil value");
			}
		}

		// The cast to int truncates toward zero, so 3.9 becomes 3 and -1.5 becomes -1.
		obj.itemCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_perAngle(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name perAngle");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index perAngle on a nil value");
			}
		}

		// The number is narrowed to float, which can round values with more digits than a float
		// holds.
		obj.perAngle = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_centerlen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name centerlen");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index centerlen on a nil value");
			}
		}

		// centerlen is stored as a float, so the same float narrowing applies.
		obj.centerlen = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_perlen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name perlen");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index perlen on a nil value");
			}
		}

		// perlen is likewise stored as a float.
		obj.perlen = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_rotateSpeed(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name rotateSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index rotateSpeed on a nil value");
			}
		}

		// rotateSpeed goes through an int cast, so 2.7 from Lua is stored as 2 and any fraction is
		// dropped.
		obj.rotateSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_scaleMin(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scaleMin");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scaleMin on a nil value");
			}
		}

		// scaleMin and scaleMax are each set on their own call, and each is narrowed to float.
		obj.scaleMin = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_scaleMax(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name scaleMax");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index scaleMax on a nil value");
			}
		}

		obj.scaleMax = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isMoveFuncEnable(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		MiddleScrollView obj = (MiddleScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isMoveFuncEnable");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isMoveFuncEnable on a nil value");
			}
		}

		// The flag is converted with GetBoolean from slot 3.
		obj.isMoveFuncEnable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLstItems(IntPtr L)
	{
		// A count of one means the view is the only argument, as in view:GetLstItems().
		LuaScriptMgr.CheckArgsCount(L, 1);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		MiddleScrollViewItem[] o = obj.GetLstItems();
		// The whole array is pushed as one Lua value, hence the single result.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		// The number in slot 2 is truncated to int before RefreshData runs, so 4.8 arrives as 4.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.RefreshData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StretchToTarget(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		// Slot 2 must resolve to a MiddleScrollViewItem before StretchToTarget is called with it.
		MiddleScrollViewItem arg0 = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObject(L, 2, typeof(MiddleScrollViewItem));
		obj.StretchToTarget(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stretch(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		// Stretch takes no argument beyond the view itself.
		obj.Stretch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScrollItem(IntPtr L)
	{
		// Four slots are required, in this order: the view, a Vector3, then two booleans, as in
		// view:ScrollItem(v, a, b).
		LuaScriptMgr.CheckArgsCount(L, 4);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		obj.ScrollItem(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCenterItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		MiddleScrollViewItem arg0 = (MiddleScrollViewItem)LuaScriptMgr.GetUnityObject(L, 2, typeof(MiddleScrollViewItem));
		// The item in slot 2 is checked against this view, and the boolean answer is pushed as the
		// one result.
		bool o = obj.IsCenterItem(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Refresh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		MiddleScrollView obj = (MiddleScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "MiddleScrollView");
		// Only the view is passed; the call's effect depends on state already set on the
		// component.
		obj.Refresh();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Values that are not Unity objects become null here, so two such values compare equal.
		// Unity's == also makes a destroyed view equal to null.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
