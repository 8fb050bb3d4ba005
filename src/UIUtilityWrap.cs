/*
 * Exposes the game's UI manager to Lua scripts as a library table named UIUtility. Register builds
 * two name tables, one of callable functions and one of field getters and setters, and hands both
 * to LuaScriptMgr. Every callback follows the same path: read arguments from the Lua stack by
 * 1-based index, convert them to C# types, call the matching UIUtility member, push any results,
 * and return how many values were pushed. When one Lua name covers several C# overloads, the
 * callback picks one by argument count and sometimes by argument type. Lua function arguments are
 * wrapped in C# delegates so UIUtility can call back into the script later.
 */
using LuaInterface;
using System;
using UnityEngine;

/// <summary>
/// Has no state besides the cached type object; every entry point is static and receives the Lua
/// state as its only parameter.
/// </summary>
public class UIUtilityWrap
{
	/// <summary>
	/// Nothing creates or uses instances here; Register and the callbacks are all static.
	/// </summary>
	public UIUtilityWrap()
	{
	}

	/// <summary>
	/// Built once when the class is first used and handed out by GetClassType, so scripts get the
	/// same System.Type object on every call.
	/// </summary>
	static Type classType = typeof(UIUtility);

	/// <summary>
	/// Must run against a Lua state before any script in that state touches UIUtility; the names
	/// registered here are the only ones scripts can call or read through this table.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the exact Lua-visible name with its callback, so spellings such as
		// CalcUIPositoin and LoadUISceneBoxAvataAsync must stay as they are or scripts calling
		// them break. "__eq" installs the equality metamethod, so a Lua == between two wrapped
		// objects runs Lua_Eq. "New" is mapped to a callback that only raises an error.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetCamera", GetCamera),
			new LuaMethod("GetUICamera", GetUICamera),
			new LuaMethod("GetUIEffectNode", GetUIEffectNode),
			new LuaMethod("GetUIRootNode", GetUIRootNode),
			new LuaMethod("GetScreen", GetScreen),
			new LuaMethod("SetEnable", SetEnable),
			new LuaMethod("Init", Init),
			new LuaMethod("IsInitFinished", IsInitFinished),
			new LuaMethod("Reset", Reset),
			new LuaMethod("ClearEffect", ClearEffect),
			new LuaMethod("CreateScreen", CreateScreen),
			new LuaMethod("RemoveScreen", RemoveScreen),
			new LuaMethod("SetScreenVisible", SetScreenVisible),
			new LuaMethod("SetScreenEnable", SetScreenEnable),
			new LuaMethod("SetScreenSizeVisible", SetScreenSizeVisible),
			new LuaMethod("ShowPanel", ShowPanel),
			new LuaMethod("ShowPanelOnTheTop", ShowPanelOnTheTop),
			new LuaMethod("SubstitutePanel", SubstitutePanel),
			new LuaMethod("HidePanel", HidePanel),
			new LuaMethod("ShowPanelWhenRemind", ShowPanelWhenRemind),
			new LuaMethod("HidePanelWhenRemind", HidePanelWhenRemind),
			new LuaMethod("TogglePanel", TogglePanel),
			new LuaMethod("IsPanelShowing", IsPanelShowing),
			new LuaMethod("GetPanelGameObject", GetPanelGameObject),
			new LuaMethod("IsPanelRealShowing", IsPanelRealShowing),
			new LuaMethod("IsPanelInView", IsPanelInView),
			new LuaMethod("GetPanelLogic", GetPanelLogic),
			new LuaMethod("GetHUDRoot", GetHUDRoot),
			new LuaMethod("GetHUDRootTrans", GetHUDRootTrans),
			new LuaMethod("ShowHUDRoot", ShowHUDRoot),
			new LuaMethod("CreateHudPanel", CreateHudPanel),
			new LuaMethod("CalcPanelPosition", CalcPanelPosition),
			new LuaMethod("FindGameCamera", FindGameCamera),
			new LuaMethod("GetViewportSidePoint", GetViewportSidePoint),
			new LuaMethod("IsOverUI", IsOverUI),
			new LuaMethod("FindPanelChildTransformWithPath", FindPanelChildTransformWithPath),
			new LuaMethod("FindChildTransformWithPath", FindChildTransformWithPath),
			new LuaMethod("FindPanelChildTransform", FindPanelChildTransform),
			new LuaMethod("GetCommonSize4Mobile", GetCommonSize4Mobile),
			new LuaMethod("LoadUISceneBoxModelAsync", LoadUISceneBoxModelAsync),
			new LuaMethod("LoadUISceneBoxAvataAsync", LoadUISceneBoxAvataAsync),
			new LuaMethod("SetUIPosition", SetUIPosition),
			new LuaMethod("CalcUIPositoin", CalcUIPositoin),
			new LuaMethod("CalcWorldObjUIPosition", CalcWorldObjUIPosition),
			new LuaMethod("ScreenToWorldPoint", ScreenToWorldPoint),
			new LuaMethod("WorldToScreenPoint", WorldToScreenPoint),
			new LuaMethod("SetParentPanels", SetParentPanels),
			new LuaMethod("ClearChildPanels", ClearChildPanels),
			new LuaMethod("ClearScreenWhenOpenPveMap", ClearScreenWhenOpenPveMap),
			new LuaMethod("GetScreenTopDepth", GetScreenTopDepth),
			new LuaMethod("HideTheHigherPanels", HideTheHigherPanels),
			new LuaMethod("ShowTheHigherPanels", ShowTheHigherPanels),
			new LuaMethod("RemoveHigherPanels", RemoveHigherPanels),
			new LuaMethod("RemoveAllHigherPanels", RemoveAllHigherPanels),
			new LuaMethod("SetPanelFilter", SetPanelFilter),
			new LuaMethod("SetTopPanelBeforeOpen", SetTopPanelBeforeOpen),
			new LuaMethod("DestroyAllHigherPanels", DestroyAllHigherPanels),
			new LuaMethod("SetSpecialPanel", SetSpecialPanel),
			new LuaMethod("New", _CreateUIUtility),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each field pairs a getter with a setter. A null setter means scripts can only read that
		// field. Instance, DEV_SCREEN_WIDTH and the three screen constants are static and ignore
		// the receiver, while screenTemplate, rootPivotInstance, uiCameraInstance, cameraInstance
		// and uiEffectNodeInstance need a UIUtility object as the receiver.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("RESIDENT_SCREEN", get_RESIDENT_SCREEN, null),
			new LuaField("RESERVED_SCREEN", get_RESERVED_SCREEN, null),
			new LuaField("DEFAULT_SCREEN", get_DEFAULT_SCREEN, null),
			new LuaField("Instance", get_Instance, set_Instance),
			new LuaField("screenTemplate", get_screenTemplate, set_screenTemplate),
			new LuaField("rootPivotInstance", get_rootPivotInstance, set_rootPivotInstance),
			new LuaField("uiCameraInstance", get_uiCameraInstance, set_uiCameraInstance),
			new LuaField("cameraInstance", get_cameraInstance, set_cameraInstance),
			new LuaField("uiEffectNodeInstance", get_uiEffectNodeInstance, set_uiEffectNodeInstance),
			new LuaField("DEV_SCREEN_WIDTH", get_DEV_SCREEN_WIDTH, set_DEV_SCREEN_WIDTH),
			new LuaField("screenScale", get_screenScale, null),
			new LuaField("TransparentTexture", get_TransparentTexture, null),
			new LuaField("WhiteTexture", get_WhiteTexture, null),
		};

		// Passes MonoBehaviour as the base type, so UIUtility is registered as a subtype of it
		// rather than as a standalone type.
		LuaScriptMgr.RegisterLib(L, "UIUtility", typeof(UIUtility), regs, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Always raises a Lua error, so scripts cannot build a UIUtility with New; they reach the
	/// existing object through the Instance field instead.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateUIUtility(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIUtility class does not have a constructor function");
		return 0;
	}

	/// <summary>
	/// Pushes the cached type and reports one result; any arguments are ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Static read-only field: the value is pushed without looking at the receiver, and the return
	/// of 1 tells Lua one value was produced.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RESIDENT_SCREEN(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.RESIDENT_SCREEN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_RESERVED_SCREEN(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.RESERVED_SCREEN);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DEFAULT_SCREEN(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.DEFAULT_SCREEN);
		return 1;
	}

	/// <summary>
	/// Pushes the current static Instance, whichever object was last stored there, including one
	/// assigned from Lua through set_Instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Instance(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.Instance);
		return 1;
	}

	/// <summary>
	/// Instance field read: Lua passes the receiver at index 1, and the field value is taken from
	/// that object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_screenTemplate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		// A direct cast, so a non-null receiver of another .NET type throws InvalidCastException
		// here rather than reaching the Lua error branch below.
		UIUtility obj = (UIUtility)o;

		// A null receiver gets a Lua error whose wording depends on the Lua type at index 1: a Lua
		// table means a lookup of this name on a script table landed here, and anything else is
		// reported as indexing a nil value.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name screenTemplate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index screenTemplate on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.screenTemplate);
		return 1;
	}

	/// <summary>
	/// Reads rootPivotInstance from the receiver at index 1, with the same receiver check and error
	/// wording as get_screenTemplate.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_rootPivotInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name rootPivotInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index rootPivotInstance on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.rootPivotInstance);
		return 1;
	}

	/// <summary>
	/// Reads uiCameraInstance from the receiver at index 1, with the same receiver check as
	/// get_screenTemplate.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiCameraInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiCameraInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiCameraInstance on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.uiCameraInstance);
		return 1;
	}

	/// <summary>
	/// Reads cameraInstance, the game camera reference held on the receiver, after the same
	/// receiver check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cameraInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cameraInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cameraInstance on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.cameraInstance);
		return 1;
	}

	/// <summary>
	/// Reads uiEffectNodeInstance from the receiver at index 1 after the same receiver check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_uiEffectNodeInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiEffectNodeInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiEffectNodeInstance on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.uiEffectNodeInstance);
		return 1;
	}

	/// <summary>
	/// Static field read; the receiver is ignored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DEV_SCREEN_WIDTH(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.DEV_SCREEN_WIDTH);
		return 1;
	}

	/// <summary>
	/// screenScale has no setter in the field table, so scripts can read it but never assign it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_screenScale(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.screenScale);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_TransparentTexture(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.TransparentTexture);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_WhiteTexture(IntPtr L)
	{
		LuaScriptMgr.Push(L, UIUtility.WhiteTexture);
		return 1;
	}

	/// <summary>
	/// Field assignment from Lua arrives as (receiver, key, value), so the new value is always at
	/// index 3. Because Instance is static, index 1 is never checked.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Instance(IntPtr L)
	{
		UIUtility.Instance = (UIUtility)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIUtility));
		return 0;
	}

	/// <summary>
	/// Instance field write: the receiver at index 1 gets the same null check and errors as the
	/// getter, then the value at index 3 is converted to UIScreen and stored.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_screenTemplate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name screenTemplate");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index screenTemplate on a nil value");
			}
		}

		obj.screenTemplate = (UIScreen)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIScreen));
		return 0;
	}

	/// <summary>
	/// Stores the index-3 value as a UIRoot on the receiver after the same receiver check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_rootPivotInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name rootPivotInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index rootPivotInstance on a nil value");
			}
		}

		obj.rootPivotInstance = (UIRoot)LuaScriptMgr.GetUnityObject(L, 3, typeof(UIRoot));
		return 0;
	}

	/// <summary>
	/// Stores the index-3 value as a UICamera on the receiver; this is NGUI's UICamera component,
	/// not a UnityEngine.Camera.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uiCameraInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiCameraInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiCameraInstance on a nil value");
			}
		}

		obj.uiCameraInstance = (UICamera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UICamera));
		return 0;
	}

	/// <summary>
	/// Stores the index-3 value as a UnityEngine.Camera on the receiver after the same receiver
	/// check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cameraInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name cameraInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index cameraInstance on a nil value");
			}
		}

		obj.cameraInstance = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Camera));
		return 0;
	}

	/// <summary>
	/// Stores the index-3 value as a Transform on the receiver after the same receiver check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_uiEffectNodeInstance(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		UIUtility obj = (UIUtility)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name uiEffectNodeInstance");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index uiEffectNodeInstance on a nil value");
			}
		}

		obj.uiEffectNodeInstance = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DEV_SCREEN_WIDTH(IntPtr L)
	{
		// The Lua number is truncated toward zero by the int cast, so assigning 1280.9 stores 1280
		// and -3.5 stores -3.
		UIUtility.DEV_SCREEN_WIDTH = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	/// <summary>
	/// CheckArgsCount(L, 0) rejects any argument, so scripts must use dot syntax
	/// (UIUtility.GetCamera()); colon syntax passes the table as an argument and fails the check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCamera(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Camera o = UIUtility.GetCamera();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Returns NGUI's UICamera component, not the game's UnityEngine.Camera; GetCamera and
	/// FindGameCamera supply that.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUICamera(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UICamera o = UIUtility.GetUICamera();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes the Transform returned by UIUtility.GetUIEffectNode.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIEffectNode(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Transform o = UIUtility.GetUIEffectNode();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes no arguments and pushes the Transform returned by UIUtility.GetUIRootNode.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetUIRootNode(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Transform o = UIUtility.GetUIRootNode();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The screen number is truncated to an int before lookup, so 2.9 asks for screen 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetScreen(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIScreen o = UIUtility.GetScreen(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Exactly one argument, read with GetBoolean and passed on.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEnable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool a1 = LuaScriptMgr.GetBoolean(L, 1);
		UIUtility.SetEnable(a1);
		return 0;
	}

	/// <summary>
	/// Takes no arguments; IsInitFinished lets scripts poll for the state this call starts.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIUtility.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsInitFinished(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		bool o = UIUtility.IsInitFinished();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Exactly zero arguments, so colon syntax fails here too.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Reset(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIUtility.Reset();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIUtility.ClearEffect();
		return 0;
	}

	/// <summary>
	/// The int pushed back is the value UIUtility.CreateScreen returns; scripts pass that same
	/// number to RemoveScreen, GetScreen and the other screen-number calls.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateScreen(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		int o = UIUtility.CreateScreen(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The number is truncated to an int, so it should be the int CreateScreen returned.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveScreen(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIUtility.RemoveScreen(a1);
		return 0;
	}

	/// <summary>
	/// Dispatch by argument count only: one argument is read as a bool for the overload without a
	/// screen number, and two are read as (screen number, bool). For example,
	/// SetScreenVisible(false) and SetScreenVisible(2, false) reach different overloads, and any
	/// other count raises a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScreenVisible(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			bool a1 = LuaScriptMgr.GetBoolean(L, 1);
			UIUtility.SetScreenVisible(a1);
			return 0;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			bool a2 = LuaScriptMgr.GetBoolean(L, 2);
			UIUtility.SetScreenVisible(a1, a2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.SetScreenVisible");
		return 0;
	}

	/// <summary>
	/// Same count-based split as SetScreenVisible: one bool, or a screen number then a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScreenEnable(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			bool a1 = LuaScriptMgr.GetBoolean(L, 1);
			UIUtility.SetScreenEnable(a1);
			return 0;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			bool a2 = LuaScriptMgr.GetBoolean(L, 2);
			UIUtility.SetScreenEnable(a1, a2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.SetScreenEnable");
		return 0;
	}

	/// <summary>
	/// Has only one form, so both the screen number and the flag are required.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScreenSizeVisible(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool a2 = LuaScriptMgr.GetBoolean(L, 2);
		UIUtility.SetScreenSizeVisible(a1, a2);
		return 0;
	}

	/// <summary>
	/// One argument is a panel name for the overload without a screen number. Two arguments put the
	/// screen number first and the name second, so ShowPanel(3, "Bag") targets screen 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowPanel(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			UIUtility.ShowPanel(a1);
			return 0;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UIUtility.ShowPanel(a1, a2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.ShowPanel");
		return 0;
	}

	/// <summary>
	/// Same count split and argument order as ShowPanel; only the UIUtility method called differs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowPanelOnTheTop(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			UIUtility.ShowPanelOnTheTop(a1);
			return 0;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UIUtility.ShowPanelOnTheTop(a1, a2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.ShowPanelOnTheTop");
		return 0;
	}

	/// <summary>
	/// Two arguments are two names; three put the screen number in front of the same two names.
	/// Other counts raise a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SubstitutePanel(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UIUtility.SubstitutePanel(a1, a2);
			return 0;
		}
		else if (count == 3)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			string a3 = LuaScriptMgr.GetLuaString(L, 3);
			UIUtility.SubstitutePanel(a1, a2, a3);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.SubstitutePanel");
		return 0;
	}

	/// <summary>
	/// With one argument, the type decides the overload: a string is tried first, then a PanelLogic
	/// object. A single argument of any other type falls through to the error. Two arguments are a
	/// screen number followed by a panel name.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HidePanel(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(string)))
		{
			string a1 = LuaScriptMgr.GetString(L, 1);
			UIUtility.HidePanel(a1);
			return 0;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(PanelLogic)))
		{
			// CheckTypes has already matched PanelLogic at index 1, so this cast matches the type
			// that check tested.
			PanelLogic a1 = (PanelLogic)LuaScriptMgr.GetLuaObject(L, 1);
			UIUtility.HidePanel(a1);
			return 0;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UIUtility.HidePanel(a1, a2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.HidePanel");
		return 0;
	}

	/// <summary>
	/// Takes exactly one name and has no screen-number form, unlike ShowPanel.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowPanelWhenRemind(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		UIUtility.ShowPanelWhenRemind(a1);
		return 0;
	}

	/// <summary>
	/// Takes exactly one name; there is no screen-number form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HidePanelWhenRemind(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		UIUtility.HidePanelWhenRemind(a1);
		return 0;
	}

	/// <summary>
	/// Same one-or-two argument forms as ShowPanel, with the screen number first in the
	/// two-argument form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int TogglePanel(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			UIUtility.TogglePanel(a1);
			return 0;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UIUtility.TogglePanel(a1, a2);
			return 0;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.TogglePanel");
		return 0;
	}

	/// <summary>
	/// Both forms push one bool; the two-argument form puts the screen number first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPanelShowing(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			bool o = UIUtility.IsPanelShowing(a1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			bool o = UIUtility.IsPanelShowing(a1, a2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.IsPanelShowing");
		return 0;
	}

	/// <summary>
	/// The name-only form and the (screen number, name) form both push the GameObject returned by
	/// UIUtility.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPanelGameObject(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			UnityEngine.GameObject o = UIUtility.GetPanelGameObject(a1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 2)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UnityEngine.GameObject o = UIUtility.GetPanelGameObject(a1, a2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.GetPanelGameObject");
		return 0;
	}

	/// <summary>
	/// Takes the name only, with no screen-number form.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPanelRealShowing(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		bool o = UIUtility.IsPanelRealShowing(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Requires a screen number and two strings, in that order. The result is a string, pushed
	/// unchanged, not a bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsPanelInView(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		string a3 = LuaScriptMgr.GetLuaString(L, 3);
		string o = UIUtility.IsPanelInView(a1, a2, a3);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a GameObject rather than a panel name and pushes the PanelLogic that
	/// UIUtility.GetPanelLogic returns for it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPanelLogic(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		PanelLogic o = UIUtility.GetPanelLogic(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// No arguments calls the overload without a screen number, and one argument is read as a
	/// screen number and truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetHUDRoot(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			HudPanelRoot o = UIUtility.GetHUDRoot();
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 1)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			HudPanelRoot o = UIUtility.GetHUDRoot(a1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.GetHUDRoot");
		return 0;
	}

	/// <summary>
	/// Same zero-or-one argument split as GetHUDRoot, but pushes the Transform returned by
	/// GetHUDRootTrans.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetHUDRootTrans(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			UnityEngine.Transform o = UIUtility.GetHUDRootTrans();
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 1)
		{
			int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
			UnityEngine.Transform o = UIUtility.GetHUDRootTrans(a1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.GetHUDRootTrans");
		return 0;
	}

	/// <summary>
	/// Exactly one bool argument.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowHUDRoot(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool a1 = LuaScriptMgr.GetBoolean(L, 1);
		UIUtility.ShowHUDRoot(a1);
		return 0;
	}

	/// <summary>
	/// Five arguments are (name, HudTarget, callback, camera, camera). Six insert an int at
	/// position 2, shifting everything after it by one, so the callback moves from index 3 to index
	/// 4.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateHudPanel(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 5)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			HudTarget a2 = (HudTarget)LuaScriptMgr.GetUnityObject(L, 2, typeof(HudTarget));
			// The callback is either a Lua function, which gets wrapped below, or a .NET delegate
			// object already on the stack, which is read with GetNetObject.
			System.Action<HudPanelLogic> a3 = null;
			LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

			if (funcType3 != LuaTypes.LUA_TFUNCTION)
			{
				a3 = (System.Action<HudPanelLogic>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<HudPanelLogic>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
				// The wrapper keeps the LuaFunction and calls it whenever CreateHudPanel invokes
				// the delegate. BeginPCall records the stack top, the HudPanelLogic is pushed as
				// the only argument, PCall runs the function with that one argument, and EndPCall
				// restores the stack to the recorded top.
				a3 = (param0) =>
				{
					int top = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func.PCall(top, 1);
					func.EndPCall(top);
				};
			}

			UnityEngine.Camera a4 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Camera));
			UnityEngine.Camera a5 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 5, typeof(UnityEngine.Camera));
			// The AsyncLoadResult from UIUtility is pushed with PushObject and returned as the
			// single result.
			AsyncLoadResult o = UIUtility.CreateHudPanel(a1, a2, a3, a4, a5);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}
		else if (count == 6)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
			HudTarget a3 = (HudTarget)LuaScriptMgr.GetUnityObject(L, 3, typeof(HudTarget));
			System.Action<HudPanelLogic> a4 = null;
			LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

			if (funcType4 != LuaTypes.LUA_TFUNCTION)
			{
				a4 = (System.Action<HudPanelLogic>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<HudPanelLogic>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
				a4 = (param0) =>
				{
					int top = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func.PCall(top, 1);
					func.EndPCall(top);
				};
			}

			UnityEngine.Camera a5 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 5, typeof(UnityEngine.Camera));
			UnityEngine.Camera a6 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 6, typeof(UnityEngine.Camera));
			AsyncLoadResult o = UIUtility.CreateHudPanel(a1, a2, a3, a4, a5, a6);
			LuaScriptMgr.PushObject(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.CreateHudPanel");
		return 0;
	}

	/// <summary>
	/// Three arguments are (GameObject, Vector2, Transform). Four put a Camera in front, shifting
	/// the rest by one. The pushed result is a Vector3 in both forms.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CalcPanelPosition(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			UnityEngine.GameObject a1 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			UnityEngine.Vector2 a2 = LuaScriptMgr.GetVector2(L, 2);
			UnityEngine.Transform a3 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Transform));
			UnityEngine.Vector3 o = UIUtility.CalcPanelPosition(a1, a2, a3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			UnityEngine.Camera a1 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Camera));
			UnityEngine.GameObject a2 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.GameObject));
			UnityEngine.Vector2 a3 = LuaScriptMgr.GetVector2(L, 3);
			UnityEngine.Transform a4 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 4, typeof(UnityEngine.Transform));
			UnityEngine.Vector3 o = UIUtility.CalcPanelPosition(a1, a2, a3, a4);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.CalcPanelPosition");
		return 0;
	}

	/// <summary>
	/// Takes no arguments and pushes whichever camera UIUtility.FindGameCamera returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindGameCamera(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Camera o = UIUtility.FindGameCamera();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Returns two values to Lua: the bool first, then the out Vector2. CheckArgsCount demands two
	/// arguments, but index 2 is never read, so callers pass a placeholder, for example local ok, p
	/// = UIUtility.GetViewportSidePoint(v, nil).
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetViewportSidePoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Vector2 a1 = LuaScriptMgr.GetVector2(L, 1);
		UnityEngine.Vector2 a2;
		bool o = UIUtility.GetViewportSidePoint(a1, out a2);
		LuaScriptMgr.Push(L, o);
		LuaScriptMgr.Push(L, a2);
		return 2;
	}

	/// <summary>
	/// Takes one Vector3 position and pushes one bool.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsOverUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Vector3 a1 = LuaScriptMgr.GetVector3(L, 1);
		bool o = UIUtility.IsOverUI(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Both arguments are strings and the result is a Transform, which is pushed as is.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindPanelChildTransformWithPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Transform o = UIUtility.FindPanelChildTransformWithPath(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes a Transform as the starting node instead of a panel name, plus the path string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChildTransformWithPath(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Transform a1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		string a2 = LuaScriptMgr.GetLuaString(L, 2);
		UnityEngine.Transform o = UIUtility.FindChildTransformWithPath(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Two arguments are two strings. With three arguments, the int-first form is tested before the
	/// all-string form, so this order decides which overload runs when both could match; anything
	/// else raises a Lua error.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindPanelChildTransform(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			string a1 = LuaScriptMgr.GetLuaString(L, 1);
			string a2 = LuaScriptMgr.GetLuaString(L, 2);
			UnityEngine.Transform o = UIUtility.FindPanelChildTransform(a1, a2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.Int32), typeof(System.String), typeof(System.String)))
		{
			// Index 1 has already passed the Int32 type check, so it is read with lua_tonumber and
			// truncated to int.
			int a1 = (int)LuaDLL.lua_tonumber(L, 1);
			string a2 = LuaScriptMgr.GetString(L, 2);
			string a3 = LuaScriptMgr.GetString(L, 3);
			UnityEngine.Transform o = UIUtility.FindPanelChildTransform(a1, a2, a3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3 && LuaScriptMgr.CheckTypes(L, 1, typeof(System.String), typeof(System.String), typeof(System.String)))
		{
			string a1 = LuaScriptMgr.GetString(L, 1);
			string a2 = LuaScriptMgr.GetString(L, 2);
			string a3 = LuaScriptMgr.GetString(L, 3);
			UnityEngine.Transform o = UIUtility.FindPanelChildTransform(a1, a2, a3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}

		LuaDLL.luaL_error(L, "invalid arguments to method: UIUtility.FindPanelChildTransform");
		return 0;
	}

	/// <summary>
	/// Takes no arguments and pushes the Vector2 that UIUtility returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCommonSize4Mobile(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UnityEngine.Vector2 o = UIUtility.GetCommonSize4Mobile();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Requires a model name, position, rotation and callback. Nothing is returned to Lua, so the
	/// loaded GameObject reaches the script only through the callback. A Lua function is wrapped
	/// just like in CreateHudPanel.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadUISceneBoxModelAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Vector3 a2 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Quaternion a3 = LuaScriptMgr.GetQuaternion(L, 3);
		System.Action<UnityEngine.GameObject> a4 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			a4 = (System.Action<UnityEngine.GameObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<UnityEngine.GameObject>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			a4 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		UIUtility.LoadUISceneBoxModelAsync(a1, a2, a3, a4);
		return 0;
	}

	/// <summary>
	/// Same shape as LoadUISceneBoxModelAsync, except the first argument is an AvatarTemplate read
	/// with GetNetObject, meaning a plain .NET object rather than a Unity object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadUISceneBoxAvataAsync(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		AvatarTemplate a1 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
		UnityEngine.Vector3 a2 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Quaternion a3 = LuaScriptMgr.GetQuaternion(L, 3);
		System.Action<UnityEngine.GameObject> a4 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 4);

		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			a4 = (System.Action<UnityEngine.GameObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<UnityEngine.GameObject>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			a4 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		UIUtility.LoadUISceneBoxAvataAsync(a1, a2, a3, a4);
		return 0;
	}

	/// <summary>
	/// Moves the given Transform to the given Vector3 through UIUtility and pushes the bool it
	/// returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetUIPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Transform a1 = (UnityEngine.Transform)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.Transform));
		UnityEngine.Vector3 a2 = LuaScriptMgr.GetVector3(L, 2);
		bool o = UIUtility.SetUIPosition(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The Lua name keeps this exact spelling, so scripts must call CalcUIPositoin.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CalcUIPositoin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Vector3 a1 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 o = UIUtility.CalcUIPositoin(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Unlike CalcUIPositoin, the caller supplies the camera as the second argument.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CalcWorldObjUIPosition(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Vector3 a1 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Camera a2 = (UnityEngine.Camera)LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Camera));
		UnityEngine.Vector3 o = UIUtility.CalcWorldObjUIPosition(a1, a2);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the point. ScreenToWorldPoint and WorldToScreenPoint accept no camera argument
	/// here, unlike CalcWorldObjUIPosition.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScreenToWorldPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Vector3 a1 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 o = UIUtility.ScreenToWorldPoint(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes one Vector3 and pushes the converted Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WorldToScreenPoint(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		UnityEngine.Vector3 a1 = LuaScriptMgr.GetVector3(L, 1);
		UnityEngine.Vector3 o = UIUtility.WorldToScreenPoint(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// The second argument can be any Lua value; GetVarObject converts it and it is passed through
	/// as a plain object, and UIUtility decides how to interpret it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParentPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		object a2 = LuaScriptMgr.GetVarObject(L, 2);
		UIUtility.SetParentPanels(a1, a2);
		return 0;
	}

	/// <summary>
	/// One screen number, truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearChildPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIUtility.ClearChildPanels(a1);
		return 0;
	}

	/// <summary>
	/// Takes no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearScreenWhenOpenPveMap(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		UIUtility.ClearScreenWhenOpenPveMap();
		return 0;
	}

	/// <summary>
	/// The int result comes back to Lua as a number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetScreenTopDepth(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		int o = UIUtility.GetScreenTopDepth(a1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Argument order is name first, number second, the reverse of the ShowPanel family where the
	/// number comes first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HideTheHigherPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIUtility.HideTheHigherPanels(a1, a2);
		return 0;
	}

	/// <summary>
	/// Same (name, number) order as HideTheHigherPanels.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowTheHigherPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIUtility.ShowTheHigherPanels(a1, a2);
		return 0;
	}

	/// <summary>
	/// Same (name, number) order as HideTheHigherPanels.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveHigherPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIUtility.RemoveHigherPanels(a1, a2);
		return 0;
	}

	/// <summary>
	/// Takes one number, truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveAllHigherPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIUtility.RemoveAllHigherPanels(a1);
		return 0;
	}

	/// <summary>
	/// The order here is an arbitrary Lua value first, converted with GetVarObject, then an int,
	/// the reverse of SetParentPanels and SetSpecialPanel.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPanelFilter(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		object a1 = LuaScriptMgr.GetVarObject(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		UIUtility.SetPanelFilter(a1, a2);
		return 0;
	}

	/// <summary>
	/// One string followed by two numbers, each truncated to int separately; for example, ("Bag",
	/// 2.5, 7.9) passes 2 and 7.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTopPanelBeforeOpen(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		string a1 = LuaScriptMgr.GetLuaString(L, 1);
		int a2 = (int)LuaScriptMgr.GetNumber(L, 2);
		int a3 = (int)LuaScriptMgr.GetNumber(L, 3);
		UIUtility.SetTopPanelBeforeOpen(a1, a2, a3);
		return 0;
	}

	/// <summary>
	/// Takes one number, truncated to int.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DestroyAllHigherPanels(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		UIUtility.DestroyAllHigherPanels(a1);
		return 0;
	}

	/// <summary>
	/// Same (int, any value) order as SetParentPanels.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSpecialPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int a1 = (int)LuaScriptMgr.GetNumber(L, 1);
		object a2 = LuaScriptMgr.GetVarObject(L, 2);
		UIUtility.SetSpecialPanel(a1, a2);
		return 0;
	}

	/// <summary>
	/// Both operands are converted to UnityEngine.Object and compared with Unity's == operator, so
	/// a destroyed object compares equal to nil. An operand that is not a UnityEngine.Object
	/// becomes null through the as cast, so two such operands compare equal.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
