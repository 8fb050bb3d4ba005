/*
 * Binds the LitUISlideView component into Lua through uLua, so scripts get a LitUISlideView
 * library whose methods and fields forward to a live component. Register builds two tables once.
 * One holds the methods, each wrapped as a Lua C function. The other holds the fields, each
 * pairing the getter Lua calls when a script reads a member with the setter it calls when a script
 * assigns one. Every callback takes the Lua state, finds the component at stack slot 1, reads any
 * arguments from later slots, pushes its results and returns how many it pushed. No state is kept
 * here except the cached class type; all data lives on the component.
 */
using System;
using UnityEngine;
using LuaInterface;

/// <summary>
/// Holds only static callbacks and is never instantiated; Lua reaches them solely through the
/// tables that Register passes to LuaScriptMgr.
/// </summary>
public class LitUISlideViewWrap
{
	/// <summary>
	/// Scripts cannot reach any callback below until this has run for their Lua state, because the
	/// callbacks exist for Lua only as entries in these tables.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each string is the name scripts call. "__eq" is the Lua metamethod used for == between
		// two values of this class, and "New" maps to a callback that always raises an error.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("RepositionWithDataIndex", RepositionWithDataIndex),
			new LuaMethod("SlidePrev", SlidePrev),
			new LuaMethod("SlideNext", SlideNext),
			new LuaMethod("GetDataIndexWithShowIndex", GetDataIndexWithShowIndex),
			new LuaMethod("IsMoving", IsMoving),
			new LuaMethod("New", _CreateLitUISlideView),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// These keys are what scripts read and assign, with spellings such as
		// notifyRefreshMethofLua and viewIndeicator kept as they stand. Renaming one also means
		// editing the error strings in its getter and setter, which repeat the name by hand.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("slideItems", get_slideItems, set_slideItems),
			new LuaField("showingItemIndex", get_showingItemIndex, set_showingItemIndex),
			new LuaField("maxItemSize", get_maxItemSize, set_maxItemSize),
			new LuaField("userPrefab", get_userPrefab, set_userPrefab),
			new LuaField("notifyObject", get_notifyObject, set_notifyObject),
			new LuaField("notifyMethod", get_notifyMethod, set_notifyMethod),
			new LuaField("notifyRefreshMethod", get_notifyRefreshMethod, set_notifyRefreshMethod),
			new LuaField("notifyRefreshMethofLua", get_notifyRefreshMethofLua, set_notifyRefreshMethofLua),
			new LuaField("prevBtnObject", get_prevBtnObject, set_prevBtnObject),
			new LuaField("nextBtnObject", get_nextBtnObject, set_nextBtnObject),
			new LuaField("viewIndeicator", get_viewIndeicator, set_viewIndeicator),
			new LuaField("isRefreshOnStart", get_isRefreshOnStart, set_isRefreshOnStart),
		};

		// The same library name string, "LitUISlideView", is passed again to GetUnityObjectSelf in
		// the method callbacks below.
		LuaScriptMgr.RegisterLib(L, "LitUISlideView", typeof(LitUISlideView), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// The attribute marks the static method as a LuaCSFunction callback that native Lua code calls
	/// back into, which ahead-of-time compiled Mono builds need for such reverse calls.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateLitUISlideView(IntPtr L)
	{
		// Every "New" call ends in a Lua error, so no component ever originates from this
		// library's constructor entry.
		LuaDLL.luaL_error(L, "LitUISlideView class does not have a constructor function");
		// In the Lua C API luaL_error raises and does not return, so this return only satisfies
		// the C# signature.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached System.Type object itself as the single result.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}
	/// <summary>
	/// A static field initializer runs before any static method of the class first executes, so
	/// GetClassType never sees this unset.
	/// </summary>
	static Type classType = typeof(LitUISlideView);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_slideItems(IntPtr L)
	{
		// On a field read Lua passes the indexed value at slot 1 and the key at slot 2. Only slot
		// 1 is read, because which getter was registered already fixes the key.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A non-null object of another type would make this explicit cast throw
		// InvalidCastException before the null check is reached.
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A table at slot 1, such as the class table indexed as though it were an instance,
			// gets the unknown-member message; any other value, nil included, gets the nil-index
			// message.
			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name slideItems");
			else
				LuaDLL.luaL_error(L, "attempt to index slideItems on a nil value");
		}

		// Reached only when obj is non-null, because luaL_error does not return. PushArray hands
		// the slideItems array to Lua as one result, hence the return of 1.
		LuaScriptMgr.PushArray(L, obj.slideItems);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showingItemIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name showingItemIndex");
			else
				LuaDLL.luaL_error(L, "attempt to index showingItemIndex on a nil value");
		}

		// The C# int goes to Lua as a Lua number.
		LuaScriptMgr.Push(L, obj.showingItemIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_maxItemSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name maxItemSize");
			else
				LuaDLL.luaL_error(L, "attempt to index maxItemSize on a nil value");
		}

		LuaScriptMgr.Push(L, obj.maxItemSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_userPrefab(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name userPrefab");
			else
				LuaDLL.luaL_error(L, "attempt to index userPrefab on a nil value");
		}

		// Reads perform no type check beyond the cast at the top; the field's value is pushed
		// whatever it holds.
		LuaScriptMgr.Push(L, obj.userPrefab);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_notifyObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
		}

		LuaScriptMgr.Push(L, obj.notifyObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_notifyMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyMethod on a nil value");
		}

		// The method name goes back as a plain Lua string.
		LuaScriptMgr.Push(L, obj.notifyMethod);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_notifyRefreshMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyRefreshMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyRefreshMethod on a nil value");
		}

		LuaScriptMgr.Push(L, obj.notifyRefreshMethod);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_notifyRefreshMethofLua(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyRefreshMethofLua");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyRefreshMethofLua on a nil value");
		}

		LuaScriptMgr.Push(L, obj.notifyRefreshMethofLua);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_prevBtnObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name prevBtnObject");
			else
				LuaDLL.luaL_error(L, "attempt to index prevBtnObject on a nil value");
		}

		LuaScriptMgr.Push(L, obj.prevBtnObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nextBtnObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name nextBtnObject");
			else
				LuaDLL.luaL_error(L, "attempt to index nextBtnObject on a nil value");
		}

		LuaScriptMgr.Push(L, obj.nextBtnObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_viewIndeicator(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name viewIndeicator");
			else
				LuaDLL.luaL_error(L, "attempt to index viewIndeicator on a nil value");
		}

		// The indicator component is pushed through the same Push call as the GameObject fields.
		LuaScriptMgr.Push(L, obj.viewIndeicator);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isRefreshOnStart(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isRefreshOnStart");
			else
				LuaDLL.luaL_error(L, "attempt to index isRefreshOnStart on a nil value");
		}

		// Pushed as a Lua boolean, the getter's single result.
		LuaScriptMgr.Push(L, obj.isRefreshOnStart);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_slideItems(IntPtr L)
	{
		// An assignment goes through Lua's __newindex convention: the object is at slot 1, the key
		// at slot 2 and the new value at slot 3, which is why every setter reads slot 3.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name slideItems");
			else
				LuaDLL.luaL_error(L, "attempt to index slideItems on a nil value");
		}

		// Converts the Lua value at slot 3 into a LitUISlideViewItem array and replaces the whole
		// slideItems array; individual elements are not merged in.
		obj.slideItems = LuaScriptMgr.GetArrayObject<LitUISlideViewItem>(L, 3);
		// Setters push nothing, so they report zero results.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showingItemIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name showingItemIndex");
			else
				LuaDLL.luaL_error(L, "attempt to index showingItemIndex on a nil value");
		}

		// The C# double-to-int cast truncates toward zero, so a script assigning 2.7 stores 2 and
		// one assigning -1.5 stores -1.
		obj.showingItemIndex = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_maxItemSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name maxItemSize");
			else
				LuaDLL.luaL_error(L, "attempt to index maxItemSize on a nil value");
		}

		// Undergoes the same truncation, so a script assigning 4.9 stores 4 in maxItemSize.
		obj.maxItemSize = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_userPrefab(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name userPrefab");
			else
				LuaDLL.luaL_error(L, "attempt to index userPrefab on a nil value");
		}

		// If the value comes back as anything other than a GameObject or null, this explicit cast
		// throws InvalidCastException.
		obj.userPrefab = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_notifyObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyObject");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyObject on a nil value");
		}

		obj.notifyObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_notifyMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyMethod on a nil value");
		}

		// Only the string from slot 3 is stored; nothing here checks that a method by that name
		// exists.
		obj.notifyMethod = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_notifyRefreshMethod(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyRefreshMethod");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyRefreshMethod on a nil value");
		}

		obj.notifyRefreshMethod = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_notifyRefreshMethofLua(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name notifyRefreshMethofLua");
			else
				LuaDLL.luaL_error(L, "attempt to index notifyRefreshMethofLua on a nil value");
		}

		// Like notifyRefreshMethod, stored as a string from slot 3 with no validation here.
		obj.notifyRefreshMethofLua = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_prevBtnObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name prevBtnObject");
			else
				LuaDLL.luaL_error(L, "attempt to index prevBtnObject on a nil value");
		}

		obj.prevBtnObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nextBtnObject(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name nextBtnObject");
			else
				LuaDLL.luaL_error(L, "attempt to index nextBtnObject on a nil value");
		}

		obj.nextBtnObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_viewIndeicator(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name viewIndeicator");
			else
				LuaDLL.luaL_error(L, "attempt to index viewIndeicator on a nil value");
		}

		// Converts the value the same way as the GameObject setters, but requests and casts to
		// LitSlideViewIndicator instead.
		obj.viewIndeicator = (LitSlideViewIndicator)LuaScriptMgr.GetUnityObject(L, 3, typeof(LitSlideViewIndicator));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isRefreshOnStart(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUISlideView obj = (LitUISlideView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isRefreshOnStart");
			else
				LuaDLL.luaL_error(L, "attempt to index isRefreshOnStart on a nil value");
		}

		// GetBoolean reads slot 3 as the new flag value.
		obj.isRefreshOnStart = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RepositionWithDataIndex(IntPtr L)
	{
		// Colon syntax puts self at slot 1, so view:RepositionWithDataIndex(3) arrives as two
		// arguments: the view and 3.
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUISlideView obj = (LitUISlideView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideView");
		// Truncated like the setters, so an index of 3.9 becomes 3 before it reaches the
		// component.
		int num = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.RepositionWithDataIndex(num);
		// Pushes no values, so it returns zero results to Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SlidePrev(IntPtr L)
	{
		// view:SlidePrev() supplies exactly one argument, self, which is the count checked here.
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUISlideView obj = (LitUISlideView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideView");
		obj.SlidePrev();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SlideNext(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUISlideView obj = (LitUISlideView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideView");
		// Any result of the slide stays on the component; scripts can call IsMoving afterward to
		// observe its state.
		obj.SlideNext();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDataIndexWithShowIndex(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUISlideView obj = (LitUISlideView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideView");
		int num = (int)LuaScriptMgr.GetNumber(L, 2);
		// The component's int result is pushed as one Lua number, the callback's only return
		// value.
		int num2 = obj.GetDataIndexWithShowIndex(num);
		LuaScriptMgr.Push(L, num2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsMoving(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUISlideView obj = (LitUISlideView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUISlideView");
		bool flag = obj.IsMoving();
		// The boolean is pushed as the single result.
		LuaScriptMgr.Push(L, flag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// `as` yields null for any value that is not a UnityEngine.Object, so two such values both
		// become null and compare equal.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object's == operator compares the Unity objects rather than their Lua
		// wrappers, so two different Lua references to one component compare equal.
		bool b = obj == obj2;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
