/*
 * Exposes an existing BowScrollView component to Lua by registering a method table and a
 * field-accessor table under the global name BowScrollView. Each callback receives only the Lua
 * state pointer and reads its arguments from numbered stack slots, with slot 1 always the
 * component. It then forwards the call to the component and returns the number of results it
 * pushed. Register must run on a Lua state before scripts use the name. After that the callbacks
 * share no state except the cached Type. Scripts cannot create instances, so they only work with
 * components obtained some other way.
 */
using LuaInterface;

public class BowScrollViewWrap {
	public BowScrollViewWrap() {
	}

	/// <summary>
	/// The only shared state, and the single value GetClassType hands back to scripts.
	/// </summary>
	private static System.Type classType = typeof(BowScrollView);
	/// <summary>
	/// Binds everything at once: the method table, the field table and UnityEngine.MonoBehaviour as
	/// the declared base type all go to LuaScriptMgr.RegisterLib.
	/// </summary>
	public static void Register(System.IntPtr L) {
		// Each entry maps a Lua-visible name to a static callback. New points to a callback that
		// always raises an error. __eq is Lua's equality metamethod, so == between two views goes
		// through Lua_Eq.
		LuaMethod[] regs0 = new LuaMethod[]{
				new LuaMethod("GetLstItems", GetLstItems),
				new LuaMethod("RefreshData", RefreshData),
				new LuaMethod("StretchToTarget", StretchToTarget),
				new LuaMethod("Stretch", Stretch),
				new LuaMethod("ScrollItem", ScrollItem),
				new LuaMethod("IsCenterItem", IsCenterItem),
				new LuaMethod("New", _CreateBowScrollView),
				new LuaMethod("GetClassType", GetClassType),
				new LuaMethod("__eq", Lua_Eq),
			};

		// Each entry pairs a getter with a setter. A null setter, as for scrollAble, isScrollOut
		// and firstDataIndex, leaves that field read-only from Lua.
		LuaField[] fields = new LuaField[]{
				new LuaField("firstItem", get_firstItem, set_firstItem),
				new LuaField("anchorItem", get_anchorItem, set_anchorItem),
				new LuaField("itemCount", get_itemCount, set_itemCount),
				new LuaField("rotateSpeed", get_rotateSpeed, set_rotateSpeed),
				new LuaField("scaleMin", get_scaleMin, set_scaleMin),
				new LuaField("scaleMax", get_scaleMax, set_scaleMax),
				new LuaField("isMoveFuncEnable", get_isMoveFuncEnable, set_isMoveFuncEnable),
				new LuaField("scrollAble", get_scrollAble, null),
				new LuaField("isScrollOut", get_isScrollOut, null),
				new LuaField("firstDataIndex", get_firstDataIndex, null),
			};

		LuaScriptMgr.RegisterLib(L, "BowScrollView", typeof(BowScrollView), regs0, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateBowScrollView(System.IntPtr L) {
		// Raises a Lua error on every call, so BowScrollView.New can never produce a component.
		LuaDLL.luaL_error(L, "BowScrollView class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		// Pushes the cached Type and reports one result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_firstItem(System.IntPtr L) {
		// Slot 1 holds the indexed value. It is cast directly, so a non-null object of another
		// type throws InvalidCastException instead of reaching the Lua error branch below.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		// A null object produces one of two Lua errors. A table in slot 1 is reported as lacking
		// the member, and any other value as indexing nil. Every getter and setter in this class
		// opens with the same check.
		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name firstItem");
			} else {
				LuaDLL.luaL_error(L, "attempt to index firstItem on a nil value");
			}
		}

		// One result: the current item reference.
		LuaScriptMgr.Push(L, obj.firstItem);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_anchorItem(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name anchorItem");
			} else {
				LuaDLL.luaL_error(L, "attempt to index anchorItem on a nil value");
			}
		}

		// The anchor is a plain GameObject, not a BowScrollViewItem like firstItem.
		LuaScriptMgr.Push(L, obj.anchorItem);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_itemCount(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name itemCount");
			} else {
				LuaDLL.luaL_error(L, "attempt to index itemCount on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.itemCount);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_rotateSpeed(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name rotateSpeed");
			} else {
				LuaDLL.luaL_error(L, "attempt to index rotateSpeed on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.rotateSpeed);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_scaleMin(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name scaleMin");
			} else {
				LuaDLL.luaL_error(L, "attempt to index scaleMin on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.scaleMin);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_scaleMax(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name scaleMax");
			} else {
				LuaDLL.luaL_error(L, "attempt to index scaleMax on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.scaleMax);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isMoveFuncEnable(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isMoveFuncEnable");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isMoveFuncEnable on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isMoveFuncEnable);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_scrollAble(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name scrollAble");
			} else {
				LuaDLL.luaL_error(L, "attempt to index scrollAble on a nil value");
			}
		}

		// Read-only from Lua, because the field table gives this getter no setter.
		LuaScriptMgr.Push(L, obj.scrollAble);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_isScrollOut(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isScrollOut");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isScrollOut on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isScrollOut);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_firstDataIndex(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name firstDataIndex");
			} else {
				LuaDLL.luaL_error(L, "attempt to index firstDataIndex on a nil value");
			}
		}

		// Read-only as well, so scripts can observe the index but only the component changes it.
		LuaScriptMgr.Push(L, obj.firstDataIndex);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_firstItem(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name firstItem");
			} else {
				LuaDLL.luaL_error(L, "attempt to index firstItem on a nil value");
			}
		}

		// Setters find the object in slot 1 and the new value in slot 3. Here the value is fetched
		// as a Unity object of type BowScrollViewItem and cast.
		obj.firstItem = (BowScrollViewItem)LuaScriptMgr.GetUnityObject(L, 3, typeof(BowScrollViewItem));
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_anchorItem(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name anchorItem");
			} else {
				LuaDLL.luaL_error(L, "attempt to index anchorItem on a nil value");
			}
		}

		// Unlike firstItem, the value is fetched and cast as a GameObject.
		obj.anchorItem = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.GameObject));
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_itemCount(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name itemCount");
			} else {
				LuaDLL.luaL_error(L, "attempt to index itemCount on a nil value");
			}
		}

		// Lua numbers arrive as double, and the cast truncates toward zero: 4.9 stores 4, and -1.5
		// stores -1.
		obj.itemCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_rotateSpeed(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name rotateSpeed");
			} else {
				LuaDLL.luaL_error(L, "attempt to index rotateSpeed on a nil value");
			}
		}

		// Also truncated to an integer, so assigning 2.75 from Lua stores 2 and fractional speeds
		// cannot be set through this field.
		obj.rotateSpeed = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_scaleMin(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name scaleMin");
			} else {
				LuaDLL.luaL_error(L, "attempt to index scaleMin on a nil value");
			}
		}

		// Narrowed from double to float, which keeps about seven significant digits. scaleMax
		// below behaves the same way.
		obj.scaleMin = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_scaleMax(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name scaleMax");
			} else {
				LuaDLL.luaL_error(L, "attempt to index scaleMax on a nil value");
			}
		}

		obj.scaleMax = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_isMoveFuncEnable(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		BowScrollView obj = (BowScrollView)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isMoveFuncEnable");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isMoveFuncEnable on a nil value");
			}
		}

		obj.isMoveFuncEnable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetLstItems(System.IntPtr L) {
		// Argument counts include the receiver, so a count of 1 means a call with no parameters,
		// such as view:GetLstItems().
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is the receiver. Later slots carry the parameters in declaration order.
		BowScrollView obj = (BowScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollView");
		BowScrollViewItem[] o = obj.GetLstItems();
		// The whole array is pushed as one Lua value, so the call returns a single result.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RefreshData(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollView obj = (BowScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollView");
		// Truncated to int before RefreshData sees it, so 3.8 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.RefreshData(arg0);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StretchToTarget(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollView obj = (BowScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollView");
		// The target item comes from slot 2 as a Unity object and is cast to BowScrollViewItem.
		BowScrollViewItem arg0 = (BowScrollViewItem)LuaScriptMgr.GetUnityObject(L, 2, typeof(BowScrollViewItem));
		obj.StretchToTarget(arg0);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Stretch(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		BowScrollView obj = (BowScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollView");
		obj.Stretch();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ScrollItem(System.IntPtr L) {
		// Four slots: the view, a Vector3, then two booleans passed to ScrollItem in that order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		BowScrollView obj = (BowScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollView");
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 3);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 4);
		obj.ScrollItem(arg0, arg1, arg2);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsCenterItem(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		BowScrollView obj = (BowScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "BowScrollView");
		BowScrollViewItem arg0 = (BowScrollViewItem)LuaScriptMgr.GetUnityObject(L, 2, typeof(BowScrollViewItem));
		// The boolean answer is pushed as the single Lua result.
		bool o = obj.IsCenterItem(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns nil or any non-Unity value into null, so two such arguments compare
		// equal. Unity's overloaded == also treats a destroyed object as equal to null.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj == arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
