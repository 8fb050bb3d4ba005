/*
 * Lets Lua scripts drive a LitUIScrollView component through the uLua binding layer. Register
 * hands LuaScriptMgr a table of callable methods and a table of property accessors, with
 * MonoBehaviour as the Lua-side base type. Every callback gets the raw Lua state, reads its
 * arguments from fixed stack slots, calls the matching member on the component, pushes any result,
 * and returns how many values it pushed. Getters and setters check the receiver in slot 1
 * themselves, while method wrappers leave argument-count and receiver checks to LuaScriptMgr.
 */
using System;
using LuaInterface;

public class LitUIScrollViewWrap
{
	/// <summary>
	/// Cached once per process so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static Type classType = typeof(LitUIScrollView);

	/// <summary>
	/// Must run on the Lua state before any script touches LitUIScrollView; the names in both
	/// tables are the exact identifiers scripts use.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each callback here is invoked with the receiver in stack slot 1 when a script uses colon
		// syntax, which is why every count checked below includes that self argument.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetLstItems", GetLstItems),
			new LuaMethod("CleanItems", CleanItems),
			new LuaMethod("InitItemsByLua", InitItemsByLua),
			new LuaMethod("ScrollToEnd", ScrollToEnd),
			new LuaMethod("RefreshData", RefreshData),
			new LuaMethod("Stretch", Stretch),
			new LuaMethod("ScrollItem", ScrollItem),
			new LuaMethod("Refresh", Refresh),
			new LuaMethod("New", _CreateLitUIScrollView),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};

		// A null setter makes the field read-only from Lua, as for scrollAble, isScrollOut,
		// firstDataIndex and firstVisibleDataIndex.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("firstItem", get_firstItem, set_firstItem),
			new LuaField("isHorizontal", get_isHorizontal, set_isHorizontal),
			new LuaField("normalItemCount", get_normalItemCount, set_normalItemCount),
			new LuaField("size", get_size, set_size),
			new LuaField("clipSize", get_clipSize, set_clipSize),
			new LuaField("enableDrag", get_enableDrag, set_enableDrag),
			new LuaField("scrollAble", get_scrollAble, null),
			new LuaField("isScrollOut", get_isScrollOut, null),
			new LuaField("firstDataIndex", get_firstDataIndex, null),
			new LuaField("firstVisibleDataIndex", get_firstVisibleDataIndex, null),
		};

		// Passing MonoBehaviour as the parent lets scripts reach inherited component members that
		// this wrapper does not list.
		LuaScriptMgr.RegisterLib(L, "LitUIScrollView", typeof(LitUIScrollView), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLitUIScrollView(IntPtr L)
	{
		// Scripts cannot build a LitUIScrollView through New; this raises a Lua error every time,
		// so the return below only satisfies the signature.
		LuaDLL.luaL_error(L, "LitUIScrollView class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Returns one value, the cached Type, for script code that needs the runtime type of the
		// component.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_firstItem(IntPtr L)
	{
		// GetLuaObject yields null both when slot 1 is nil and when it holds something that is not
		// a tracked object, and the cast below keeps that null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			// The Lua type of slot 1 only chooses the error text: a table receiver is reported as
			// a missing member, anything else as indexing nil.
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

		// Reached with a null obj only if luaL_error returned, which the standard Lua API never
		// does, so a null receiver stops at the error above.
		LuaScriptMgr.Push(L, obj.firstItem);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isHorizontal(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isHorizontal");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isHorizontal on a nil value");
			}
		}

		// The C# bool is pushed as a Lua boolean, so scripts test it directly rather than against
		// 0 or 1.
		LuaScriptMgr.Push(L, obj.isHorizontal);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_normalItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name normalItemCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index normalItemCount on a nil value");
			}
		}

		// Same receiver check as the other getters; the int arrives in Lua as a number.
		LuaScriptMgr.Push(L, obj.normalItemCount);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_size(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name size");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index size on a nil value");
			}
		}

		// The float is widened when pushed, so Lua may show extra digits, for example 0.1f reads
		// back as about 0.100000001.
		LuaScriptMgr.Push(L, obj.size);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_clipSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name clipSize");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index clipSize on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.clipSize);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enableDrag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name enableDrag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index enableDrag on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.enableDrag);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_scrollAble(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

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

		// Read-only from Lua; no setter was registered for scrollAble.
		LuaScriptMgr.Push(L, obj.scrollAble);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isScrollOut(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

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

		// Read-only from Lua like scrollAble, so assigning it from a script is handled by the
		// binding layer and never reaches the component.
		LuaScriptMgr.Push(L, obj.isScrollOut);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_firstDataIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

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

		// firstDataIndex and firstVisibleDataIndex are both read-only from Lua and are reported as
		// the component holds them, with no offset applied.
		LuaScriptMgr.Push(L, obj.firstDataIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_firstVisibleDataIndex(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name firstVisibleDataIndex");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index firstVisibleDataIndex on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.firstVisibleDataIndex);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_firstItem(IntPtr L)
	{
		// Setters run as a field assignment, with the object in slot 1, the field name in slot 2
		// and the new value in slot 3.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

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

		// GetUnityObject reads slot 3 as a LitUIScrollViewItem; the cast then assigns whatever it
		// returns straight to firstItem.
		obj.firstItem = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObject(L, 3, typeof(LitUIScrollViewItem));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isHorizontal(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isHorizontal");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isHorizontal on a nil value");
			}
		}

		// The value in slot 3 is read with GetBoolean, so scripts should assign true or false.
		obj.isHorizontal = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_normalItemCount(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name normalItemCount");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index normalItemCount on a nil value");
			}
		}

		// Lua numbers are doubles and the cast truncates toward zero, so assigning 3.7 stores 3
		// and -1.5 stores -1.
		obj.normalItemCount = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_size(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name size");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index size on a nil value");
			}
		}

		// Narrowed from double to float, so very precise values lose digits; 1/3 is stored as
		// about 0.33333334.
		obj.size = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_clipSize(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name clipSize");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index clipSize on a nil value");
			}
		}

		obj.clipSize = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enableDrag(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		LitUIScrollView obj = (LitUIScrollView)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name enableDrag");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index enableDrag on a nil value");
			}
		}

		// Same slot layout as the other setters; only the boolean in slot 3 is used.
		obj.enableDrag = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetLstItems(IntPtr L)
	{
		// The count of 1 covers only the receiver, so a script must use colon syntax with no extra
		// arguments.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf checks that slot 1 holds a LitUIScrollView, and the name is used in
		// its error text when it does not.
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		LitUIScrollViewItem[] o = obj.GetLstItems();
		// The whole item array is pushed as one value for the script to iterate, which is why the
		// method returns 1.
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CleanItems(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		obj.CleanItems();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitItemsByLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		// Only triggers the component's own initialization; nothing is passed in or returned to
		// Lua.
		obj.InitItemsByLua();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScrollToEnd(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		// The Lua number is truncated to int before the call, so 2.9 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.ScrollToEnd(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		// Same truncation as ScrollToEnd; the resulting int is the only argument RefreshData
		// receives.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		obj.RefreshData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stretch(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		obj.Stretch();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScrollItem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		// GetVector3 reads slot 2 as a Vector3 that goes straight to ScrollItem with no further
		// checks here.
		UnityEngine.Vector3 arg0 = LuaScriptMgr.GetVector3(L, 2);
		obj.ScrollItem(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Refresh(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		LitUIScrollView obj = (LitUIScrollView)LuaScriptMgr.GetUnityObjectSelf(L, 1, "LitUIScrollView");
		// Takes no arguments besides the receiver and pushes nothing back.
		obj.Refresh();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as casts turn any value that is not a UnityEngine.Object into null, so two such
		// values compare equal.
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// UnityEngine.Object overloads == so a destroyed component compares equal to null; a
		// destroyed view therefore equals nil or another destroyed object in Lua.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

}
