/*
 * Exposes LitUIDragScrollView to Lua by building a method table and a field table of getter/setter
 * pairs, then handing both to LuaScriptMgr.RegisterLib. Every callback takes the target instance
 * from Lua stack slot 1. Getters push one value and return 1. Setters read the new value from slot
 * 3 and return 0. Scripts cannot construct the component; they only get or clone existing ones,
 * and the direction callback field accepts either a ready .NET delegate or a plain Lua function.
 */
using System;
using LuaInterface;

public class LitUIDragScrollViewWrap {
	public LitUIDragScrollViewWrap() {}
	/// <summary>
	/// Cached once per type and pushed as-is by GetClassType.
	/// </summary>
	static Type classType = typeof(LitUIDragScrollView);
	public static void Register(IntPtr L) {
		LuaMethod[] regs = new LuaMethod[] {
				new LuaMethod("OnClone", OnClone),
				new LuaMethod("New", _CreateLitUIDragScrollView),
				new LuaMethod("GetClassType", GetClassType),
				new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[] {
				new LuaField("scrollView", get_scrollView, set_scrollView),
				new LuaField("normalDisable", get_normalDisable, set_normalDisable),
				new LuaField("horizontal4DragOnly", get_horizontal4DragOnly, set_horizontal4DragOnly),
				new LuaField("vertical4DragOnly", get_vertical4DragOnly, set_vertical4DragOnly),
				new LuaField("FuncSetDragEnableByDirect", get_FuncSetDragEnableByDirect, set_FuncSetDragEnableByDirect),
		};

		// The methods and fields are registered under the Lua name "LitUIDragScrollView", with
		// MonoBehaviour passed as the base type.
		LuaScriptMgr.RegisterLib(L, "LitUIDragScrollView", typeof(LitUIDragScrollView), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLitUIDragScrollView(IntPtr L) {
		// luaL_error raises a Lua error instead of returning, so scripts calling New always fail;
		// the return below only satisfies the signature.
		LuaDLL.luaL_error(L, "LitUIDragScrollView class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scrollView(IntPtr L) {
		// Slot 1 holds the instance the field is read from; the cast yields null when the Lua
		// value maps to no object.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		// The two messages separate a Lua table that lacks this member from a nil receiver;
		// luaL_error does not return, so the dereference below runs only with a real instance.
		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name scrollView");
			else
				LuaDLL.luaL_error(L, "attempt to index scrollView on a nil value");
		}

		// Pushes the referenced scroll view, which may itself be null.
		LuaScriptMgr.Push(L, obj.scrollView);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_normalDisable(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name normalDisable");
			else
				LuaDLL.luaL_error(L, "attempt to index normalDisable on a nil value");
		}

		LuaScriptMgr.Push(L, obj.normalDisable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_horizontal4DragOnly(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name horizontal4DragOnly");
			else
				LuaDLL.luaL_error(L, "attempt to index horizontal4DragOnly on a nil value");
		}

		LuaScriptMgr.Push(L, obj.horizontal4DragOnly);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_vertical4DragOnly(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name vertical4DragOnly");
			else
				LuaDLL.luaL_error(L, "attempt to index vertical4DragOnly on a nil value");
		}

		LuaScriptMgr.Push(L, obj.vertical4DragOnly);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_FuncSetDragEnableByDirect(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name FuncSetDragEnableByDirect");
			else
				LuaDLL.luaL_error(L, "attempt to index FuncSetDragEnableByDirect on a nil value");
		}

		LuaScriptMgr.Push(L, obj.FuncSetDragEnableByDirect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_scrollView(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name scrollView");
			else
				LuaDLL.luaL_error(L, "attempt to index scrollView on a nil value");
		}

		// In a field assignment Lua passes the receiver, the key and the value, so the new value
		// sits in slot 3, not slot 2.
		obj.scrollView = (LitUIScrollView)LuaScriptMgr.GetUnityObject(L, 3, typeof(LitUIScrollView));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_normalDisable(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name normalDisable");
			else
				LuaDLL.luaL_error(L, "attempt to index normalDisable on a nil value");
		}

		// Slot 3 is read as a boolean, as in the other flag setters.
		obj.normalDisable = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_horizontal4DragOnly(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name horizontal4DragOnly");
			else
				LuaDLL.luaL_error(L, "attempt to index horizontal4DragOnly on a nil value");
		}

		obj.horizontal4DragOnly = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_vertical4DragOnly(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name vertical4DragOnly");
			else
				LuaDLL.luaL_error(L, "attempt to index vertical4DragOnly on a nil value");
		}

		obj.vertical4DragOnly = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_FuncSetDragEnableByDirect(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIDragScrollView obj = (LitUIDragScrollView)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name FuncSetDragEnableByDirect");
			else
				LuaDLL.luaL_error(L, "attempt to index FuncSetDragEnableByDirect on a nil value");
		}

        // The value's Lua type decides how it becomes a Func<Vector3, bool>.
        LuaTypes funcType5 = LuaDLL.lua_type(L, 3);

        if (funcType5 != LuaTypes.LUA_TFUNCTION)
        {
			// Any non-function value, such as a delegate already held as a .NET object, is fetched
			// and cast straight to the delegate type.
			obj.FuncSetDragEnableByDirect = (System.Func<UnityEngine.Vector3,System.Boolean>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Func<UnityEngine.Vector3,System.Boolean>));
        }
        else
        {
			// A raw Lua function is wrapped in a C# closure that calls back into Lua each time the
			// component invokes it.
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			obj.FuncSetDragEnableByDirect = (UnityEngine.Vector3 param0) =>
			{
				// BeginPCall marks the stack top. The vector is then pushed as the single
				// argument, PCall runs the function, and PopValues collects the results above the
				// mark. EndPCall restores the stack, so repeated calls do not leave values behind.
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				object[] objs = func.PopValues(top);
				func.EndPCall(top);
				// Only the first result is used and must be a Lua boolean; for example, returning
				// true for a vector enables dragging in that direction as the callback decides.
				// The closure captures L, so it stays bound to this Lua state.
				return (System.Boolean)objs[0];
			};
        }
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClone(IntPtr L) {
		// Exactly two arguments are accepted: the receiver and the component to clone from.
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIDragScrollView obj = (LitUIDragScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIDragScrollView");
		LitUIDragScrollView arg0 = (LitUIDragScrollView)LuaScriptMgr.GetUnityObject(L, 2, typeof(LitUIDragScrollView));
		// The result of the component's own OnClone is passed back to Lua unchanged.
		LitUIDragScrollView o = obj.OnClone(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as-casts turn any value that is not a Unity object into null rather than throwing.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Both operands are typed UnityEngine.Object, so Unity's overloaded equality applies: two
		// references to the same component give true, and a destroyed component equals a non-Unity
		// value because both count as null.
		bool o = obj == arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
