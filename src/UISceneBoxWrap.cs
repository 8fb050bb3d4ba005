/*
 * Exposes the UISceneBox component to Lua as the library UISceneBox, with MonoBehaviour given as
 * its base type. Register builds tables of method and field callbacks and passes them to
 * LuaScriptMgr.RegisterLib. Each callback reads its arguments from the Lua stack L, calls the
 * matching UISceneBox member, pushes any result and returns how many values it pushed. Field
 * getters and setters share one guard that turns a missing instance into a Lua error. Methods take
 * the instance from stack index 1 through GetUnityObjectSelf, so scripts call them with colon
 * syntax. Scripts cannot construct instances and must get existing components from C#.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UISceneBoxWrap
{
	public UISceneBoxWrap()
	{
	}

	/// <summary>
	/// Cached once when the class loads and pushed by GetClassType, so repeated calls reuse the
	/// same Type object.
	/// </summary>
	private static Type classType = typeof(UISceneBox);

	/// <summary>
	/// Must run against a live Lua state before any script touches UISceneBox. The names in both
	/// tables are the identifiers scripts see, so renaming an entry changes the script-facing API.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// "New" is routed to a stub that always raises an error. "__eq" becomes the metamethod Lua
		// uses for == between two wrapped values.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetCamera", GetCamera),
			new LuaMethod("ClearAvatar", ClearAvatar),
			new LuaMethod("SetAvatarPrefab", SetAvatarPrefab),
			new LuaMethod("SetAvatar", SetAvatar),
			new LuaMethod("AddAvatar", AddAvatar),
			new LuaMethod("PlayAni", PlayAni),
			new LuaMethod("DestroyDrag", DestroyDrag),
			new LuaMethod("SetPosition", SetPosition),
			new LuaMethod("OnSceneBoxDestroy", OnSceneBoxDestroy),
			new LuaMethod("SetAction", SetAction),
			new LuaMethod("SetSpellShow", SetSpellShow),
			new LuaMethod("OnTooltip", OnTooltip),
			new LuaMethod("New", _CreateUISceneBox),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq)
		};
		// Each field pairs a getter with a setter. goSceneBox passes null as its setter, so
		// scripts can read it but not assign it.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("Target", get_Target, set_Target),
			new LuaField("ScenePrefab", get_ScenePrefab, set_ScenePrefab),
			new LuaField("IsPlayAniOnClick", get_IsPlayAniOnClick, set_IsPlayAniOnClick),
			new LuaField("luaFunction", get_luaFunction, set_luaFunction),
			new LuaField("clipDis", get_clipDis, set_clipDis),
			new LuaField("luaTable", get_luaTable, set_luaTable),
			new LuaField("goSceneBox", get_goSceneBox, null)
		};
		LuaScriptMgr.RegisterLib(L, "UISceneBox", typeof(UISceneBox), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUISceneBox(IntPtr L)
	{
		// Every New call from Lua raises this error, so a UISceneBox reaches scripts only when C#
		// code hands one over.
		LuaDLL.luaL_error(L, "UISceneBox class does not have a constructor function", new object[0]);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes one value, the Type of UISceneBox, and reports that count.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_Target(IntPtr L)
	{
		// For a field read, Lua passes the indexed object at index 1 and the field name at index
		// 2. GetLuaObject maps that userdata back to its C# object.
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		// A null instance means the receiver was nil or a plain Lua table, and the two messages
		// tell those cases apart. luaL_error raises a Lua error and does not return normally, so
		// the dereference below runs only with a live instance.
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index Target on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name Target", new object[0]);
			}
		}
		// The cast to UnityEngine.Object selects the Push overload for Unity objects.
		LuaScriptMgr.Push(L, (UnityEngine.Object)uiSceneBox.Target);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_ScenePrefab(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index ScenePrefab on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name ScenePrefab", new object[0]);
			}
		}
		LuaScriptMgr.Push(L, (UnityEngine.Object)uiSceneBox.ScenePrefab);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_IsPlayAniOnClick(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index IsPlayAniOnClick on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name IsPlayAniOnClick", new object[0]);
			}
		}
		LuaScriptMgr.Push(L, uiSceneBox.IsPlayAniOnClick);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_luaFunction(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name luaFunction", new object[0]);
			}
		}
		LuaScriptMgr.Push(L, uiSceneBox.luaFunction);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_clipDis(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index clipDis on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name clipDis", new object[0]);
			}
		}
		// clipDis is an int on the component and reaches Lua as a number.
		LuaScriptMgr.Push(L, uiSceneBox.clipDis);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_luaTable(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index luaTable on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name luaTable", new object[0]);
			}
		}
		LuaScriptMgr.Push(L, uiSceneBox.luaTable);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_goSceneBox(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index goSceneBox on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name goSceneBox", new object[0]);
			}
		}
		LuaScriptMgr.Push(L, (UnityEngine.Object)uiSceneBox.goSceneBox);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_Target(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index Target on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name Target", new object[0]);
			}
		}
		// In a field assignment Lua passes the object, the field name and the new value, so the
		// value sits at index 3. It is requested as a UITexture before the cast.
		uiSceneBox.Target = (UITexture)LuaScriptMgr.GetUnityObject(L, 3, typeof(UITexture));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_ScenePrefab(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index ScenePrefab on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name ScenePrefab", new object[0]);
			}
		}
		uiSceneBox.ScenePrefab = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_IsPlayAniOnClick(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index IsPlayAniOnClick on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name IsPlayAniOnClick", new object[0]);
			}
		}
		uiSceneBox.IsPlayAniOnClick = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_luaFunction(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index luaFunction on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name luaFunction", new object[0]);
			}
		}
		// luaFunction holds a string, not a Lua function reference, and GetString reads index 3 as
		// text.
		uiSceneBox.luaFunction = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_clipDis(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index clipDis on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name clipDis", new object[0]);
			}
		}
		// The int cast truncates toward zero, so 2.9 is stored as 2 and -2.9 as -2.
		uiSceneBox.clipDis = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_luaTable(IntPtr L)
	{
		object luaobject = LuaScriptMgr.GetLuaObject(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)luaobject;
		if (uiSceneBox == null)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			if (luaTypes != LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "attempt to index luaTable on a nil value", new object[0]);
			}
			else
			{
				LuaDLL.luaL_error(L, "unknown member name luaTable", new object[0]);
			}
		}
		// GetLuaTable wraps the table at index 3 as a LuaTable reference that the component then
		// holds.
		uiSceneBox.luaTable = LuaScriptMgr.GetLuaTable(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetCamera(IntPtr L)
	{
		// CheckArgsCount requires exactly one argument, the instance. A dot call without self, or
		// a call with extra values, raises an error before the component is touched.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The receiver is read at index 1 as a UISceneBox, and the string names that type in error
		// messages.
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		Camera camera = uiSceneBox.GetCamera();
		LuaScriptMgr.Push(L, (UnityEngine.Object)camera);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearAvatar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		uiSceneBox.ClearAvatar();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAvatarPrefab(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		// Expected stack: self at index 1 and a GameObject at index 2.
		GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		uiSceneBox.SetAvatarPrefab(go);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAvatar(IntPtr L)
	{
		// Expected stack: self, a GameObject, a string and a number, in that order. The number is
		// narrowed from a Lua double to float.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		string luaString = LuaScriptMgr.GetLuaString(L, 3);
		float dis = (float)LuaScriptMgr.GetNumber(L, 4);
		uiSceneBox.SetAvatar(go, luaString, dis);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddAvatar(IntPtr L)
	{
		// Takes the same four arguments as SetAvatar and forwards them unchanged; any difference
		// in effect lies inside UISceneBox.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		string luaString = LuaScriptMgr.GetLuaString(L, 3);
		float dis = (float)LuaScriptMgr.GetNumber(L, 4);
		uiSceneBox.AddAvatar(go, luaString, dis);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayAni(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		// The animation name is read from index 2 as a Lua string and passed through unchanged.
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		uiSceneBox.PlayAni(luaString);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int DestroyDrag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		uiSceneBox.DestroyDrag();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		// GetVector3 reads a Vector3 value from index 2.
		Vector3 localPos = LuaScriptMgr.GetVector3(L, 2);
		uiSceneBox.SetPosition(localPos);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnSceneBoxDestroy(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		uiSceneBox.OnSceneBoxDestroy();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAction(IntPtr L)
	{
		// Four arguments: self, a string, a loop flag and a Vector3, passed on in that order.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		string luaString = LuaScriptMgr.GetLuaString(L, 2);
		bool loop = LuaScriptMgr.GetBoolean(L, 3);
		Vector3 vector = LuaScriptMgr.GetVector3(L, 4);
		uiSceneBox.SetAction(luaString, loop, vector);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetSpellShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		GameObject go = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		// The index is truncated to int, so 1.8 arrives as 1.
		int idx = (int)LuaScriptMgr.GetNumber(L, 3);
		uiSceneBox.SetSpellShow(go, idx);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnTooltip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UISceneBox uiSceneBox = (UISceneBox)LuaScriptMgr.GetUnityObjectSelf(L, 1, "UISceneBox");
		// A single boolean is passed straight to OnTooltip.
		bool b = LuaScriptMgr.GetBoolean(L, 2);
		uiSceneBox.OnTooltip(b);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The as cast turns any value that is not a UnityEngine.Object into null. The == below is
		// Unity's overloaded operator, which also counts a destroyed object as equal to null. Two
		// values that are both non-Unity therefore compare equal.
		UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool b = left == right;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
