/*
 * Exposes the PanelLogic UI component to Lua by registering a library of static callbacks with
 * LuaScriptMgr. Register must run against a Lua state before any script touches the PanelLogic
 * table; it binds method names to the callbacks below and property names to getter and setter
 * pairs. Each callback reads its arguments from the Lua stack by position, forwards them to a
 * PanelLogic instance or to its static members, pushes any result, and returns how many values it
 * pushed. The instance, when one is needed, is always taken from stack index 1, and a missing
 * instance is reported with luaL_error.
 */
using System;
using LuaInterface;

/// <summary>
/// Stateless holder for the binding callbacks; every member that does work is static, so an
/// instance carries nothing.
/// </summary>
public class PanelLogicWrap {
	public PanelLogicWrap() {
	     
	}

	/// <summary>
	/// Cached once so GetClassType can push the same Type object on every call without looking it
	/// up again.
	/// </summary>
	private static Type classType = typeof(global::PanelLogic);
	/// <summary>
	/// Must be called with a live Lua state before scripts use PanelLogic; RegisterLib records
	/// MonoBehaviour as the base type, so members not listed here are looked up through the
	/// MonoBehaviour binding.
	/// </summary>
	public static void Register(IntPtr L) {
		// Each Lua-visible name maps to the callback that services it; "__eq" is a metamethod, so
		// Lua's == operator on two PanelLogic values routes to Lua_Eq instead of comparing
		// userdata identity.
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Init", Init),
			new LuaMethod("SetPanelDepth", SetPanelDepth),
			new LuaMethod("Open", Open),
			new LuaMethod("Close", Close),
			new LuaMethod("GetPanelTitle", GetPanelTitle),
			new LuaMethod("CanHotkeyClose", CanHotkeyClose),
			new LuaMethod("OnHotkeyClose", OnHotkeyClose),
			new LuaMethod("OnClickClose", OnClickClose),
			new LuaMethod("SendEventToPanel", SendEventToPanel),
			new LuaMethod("New", _CreatePanelLogic),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// A null setter makes the property read-only from Lua, which is the case for panelName,
		// panelLayer, depth, MaxDepthInChildren, easeIn, currentScreen and funcOpenWnd.
		LuaField[] fields = new LuaField[]{
			new LuaField("tweenAni", get_tweenAni, set_tweenAni),
			new LuaField("unloadTimes", get_unloadTimes, set_unloadTimes),
			new LuaField("blurScene", get_blurScene, set_blurScene),
			new LuaField("passiveCall", get_passiveCall, set_passiveCall),
			new LuaField("wndFilter", get_wndFilter, set_wndFilter),
			new LuaField("panelName", get_panelName, null),
			new LuaField("isShowing", get_isShowing, set_isShowing),
			new LuaField("panelLayer", get_panelLayer, null),
			new LuaField("depth", get_depth, null),
			new LuaField("MaxDepthInChildren", get_MaxDepthInChildren, null),
			new LuaField("easeIn", get_easeIn, null),
			new LuaField("currentScreen", get_currentScreen, null),
			new LuaField("gcFlag", get_gcFlag, set_gcFlag),
			new LuaField("funcOpenWnd", get_funcOpenWnd, null),
			new LuaField("isEnabled", get_isEnabled, set_isEnabled),
		};

		LuaScriptMgr.RegisterLib(L, "PanelLogic", typeof(global::PanelLogic), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePanelLogic(IntPtr L) {
		// Scripts cannot create a PanelLogic; they have to obtain an existing one from C#, so
		// PanelLogic.New() always raises this error.
		LuaDLL.luaL_error(L, "PanelLogic class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		// Returns one value, the cached System.Type, so scripts can pass it wherever a type
		// argument is expected.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tweenAni(IntPtr L) {
		// For property reads Lua passes the object at index 1 and the key at index 2; only the
		// object is needed here because the key is already fixed by which callback was chosen.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		// A null result is reported in two ways: a plain Lua table at index 1 means the script
		// used a name this binding does not provide, while anything else means the script indexed
		// a nil or non-PanelLogic value.
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name tweenAni");
			} else {
				LuaDLL.luaL_error(L, "attempt to index tweenAni on a nil value");
			}
		}
      	// PushArray hands the tweener array to Lua as an array value rather than as an opaque
      	// object, which is the counterpart of GetArrayObject in set_tweenAni.
      	LuaScriptMgr.PushArray(L, obj.tweenAni);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_unloadTimes(IntPtr L) {
		// unloadTimes is static, so the stack is not inspected and no self check is needed; the
		// same value is returned whichever panel the script reads it through.
		LuaScriptMgr.Push(L, global::PanelLogic.unloadTimes);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_blurScene(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name blurScene");
			} else {
				LuaDLL.luaL_error(L, "attempt to index blurScene on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.blurScene);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_passiveCall(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name passiveCall");
			} else {
				LuaDLL.luaL_error(L, "attempt to index passiveCall on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.passiveCall);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_wndFilter(IntPtr L) {
		// wndFilter is a static list pushed by reference as a .NET object, so edits a script makes
		// through its methods are seen by every panel.
		LuaScriptMgr.PushObject(L, global::PanelLogic.wndFilter);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_panelName(IntPtr L) {
		// Same self lookup and error split as get_tweenAni; panelName has no setter, so a script
		// can read it but not assign it.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name panelName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index panelName on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.panelName);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isShowing(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isShowing");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isShowing on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.isShowing);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_panelLayer(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name panelLayer");
			} else {
				LuaDLL.luaL_error(L, "attempt to index panelLayer on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.panelLayer);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_depth(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name depth");
			} else {
				LuaDLL.luaL_error(L, "attempt to index depth on a nil value");
			}
		}
        // depth is read-only from Lua; scripts that need a new depth go through the SetPanelDepth
        // method instead of assigning this property.
        LuaScriptMgr.Push(L, obj.depth);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MaxDepthInChildren(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name MaxDepthInChildren");
			} else {
				LuaDLL.luaL_error(L, "attempt to index MaxDepthInChildren on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.MaxDepthInChildren);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_easeIn(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name easeIn");
			} else {
				LuaDLL.luaL_error(L, "attempt to index easeIn on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.easeIn);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_currentScreen(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name currentScreen");
			} else {
				LuaDLL.luaL_error(L, "attempt to index currentScreen on a nil value");
			}
		}
        // currentScreen is read-only here; the screen can only be supplied from Lua through the
        // first argument of Init.
        LuaScriptMgr.Push(L, obj.currentScreen);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_gcFlag(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name gcFlag");
			} else {
				LuaDLL.luaL_error(L, "attempt to index gcFlag on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.gcFlag);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_funcOpenWnd(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name funcOpenWnd");
			} else {
				LuaDLL.luaL_error(L, "attempt to index funcOpenWnd on a nil value");
			}
		}
        // funcOpenWnd is read-only from Lua, so a script can fetch its current value but cannot
        // replace it.
        LuaScriptMgr.Push(L, obj.funcOpenWnd);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnabled(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
			}
		}
        LuaScriptMgr.Push(L, obj.isEnabled);
        return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tweenAni(IntPtr L) {
		// For property writes Lua passes (object, key, value), so self stays at index 1 and the
		// new value is read from index 3, skipping the key at index 2.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name tweenAni");
			} else {
				LuaDLL.luaL_error(L, "attempt to index tweenAni on a nil value");
			}
		}
		// Converts the Lua array at index 3 into a UITweener array and replaces the whole field
		// rather than editing it in place.
		obj.tweenAni = LuaScriptMgr.GetArrayObject<UITweener>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_unloadTimes(IntPtr L) {
		// The Lua number is truncated toward zero by the int cast, so 3.9 stores 3 and -2.7 stores
		// -2; being static, the value is shared by all panels.
		global::PanelLogic.unloadTimes = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_blurScene(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name blurScene");
			} else {
				LuaDLL.luaL_error(L, "attempt to index blurScene on a nil value");
			}
		}
		// GetBoolean reads index 3 as a Lua boolean, the value side of the (object, key, value)
		// triple passed to a property write.
		obj.blurScene = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_passiveCall(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name passiveCall");
			} else {
				LuaDLL.luaL_error(L, "attempt to index passiveCall on a nil value");
			}
		}
		obj.passiveCall = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_wndFilter(IntPtr L) {
		// GetNetObject checks the value at index 3 against List<string> before the cast, so a
		// script must assign a .NET string list and cannot assign a plain Lua table.
		global::PanelLogic.wndFilter = (System.Collections.Generic.List<System.String>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.List<System.String>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isShowing(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isShowing");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isShowing on a nil value");
			}
		}
		// Assigning isShowing only changes the stored flag; it does not call Open or Close.
		obj.isShowing = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_gcFlag(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name gcFlag");
			} else {
				LuaDLL.luaL_error(L, "attempt to index gcFlag on a nil value");
			}
		}
		// Truncated like unloadTimes, so gcFlag = 1.5 stores 1.
		obj.gcFlag = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnabled(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		global::PanelLogic obj = (global::PanelLogic)o;
		if(obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isEnabled");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isEnabled on a nil value");
			}
		}
		obj.isEnabled = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L) {
		// The count includes self, so Init needs the panel plus three arguments; called with colon
		// syntax, panel:Init(screen, name, layer) puts 4 values on the stack.
		LuaScriptMgr.CheckArgsCount(L, 4);
		// GetUnityObjectSelf takes self from index 1 and uses the "PanelLogic" name when it
		// reports a wrong or missing self.
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		global::UIScreen arg0 = (global::UIScreen)LuaScriptMgr.GetUnityObject(L, 2, typeof(global::UIScreen));
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		// The layer at index 4 must already be a UIPanelLayers value on the Lua side; it is
		// fetched as a .NET object and cast, not converted from a number.
		global::UIPanelLayers arg2 = (global::UIPanelLayers)LuaScriptMgr.GetNetObject(L, 4, typeof(global::UIPanelLayers));
		obj.Init(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetPanelDepth(IntPtr L) {
		// Only self is expected, so panel:SetPanelDepth() passes exactly one value.
		LuaScriptMgr.CheckArgsCount(L, 1);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		obj.SetPanelDepth();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Open(IntPtr L) {
		// Two values, self and one boolean, so panel:Open(true) passes the check while
		// panel:Open() with no flag does not.
		LuaScriptMgr.CheckArgsCount(L, 2);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		// The flag is passed on unchanged, so its meaning is whatever PanelLogic.Open gives it;
		// nothing is returned to Lua.
		obj.Open(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Close(IntPtr L) {
		// Mirrors Open: self plus one boolean that is passed on to PanelLogic.Close.
		LuaScriptMgr.CheckArgsCount(L, 2);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		bool arg0 = LuaScriptMgr.GetBoolean(L, 2);
		obj.Close(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetPanelTitle(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		string o = obj.GetPanelTitle();
		// The title string is the single value returned to the script.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CanHotkeyClose(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		// Lets a script ask whether the hotkey path may close this panel before it calls
		// OnHotkeyClose.
		bool o = obj.CanHotkeyClose();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnHotkeyClose(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		// OnHotkeyClose returns a boolean result, which is pushed back to the script as its only
		// return value.
		bool o = obj.OnHotkeyClose();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClickClose(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		global::PanelLogic obj = (global::PanelLogic)LuaScriptMgr.GetUnityObjectSelf(L, 1, "PanelLogic");
		// Takes no arguments besides self and returns nothing to Lua.
		obj.OnClickClose();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendEventToPanel(IntPtr L) {
		// SendEventToPanel is static and has two C# overloads, so the overload is chosen by how
		// many values are on the stack and no self is read; scripts must call it with dot syntax,
		// because colon syntax would add an extra first value and change the count.
		int count = LuaDLL.lua_gettop(L);

		// Two values select the short overload, for example PanelLogic.SendEventToPanel("bag",
		// "refresh") gives a count of 2.
		if (count == 2)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			bool o = global::PanelLogic.SendEventToPanel(arg0, arg1);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 4)
		{
			// Four values select the long overload: two strings, then an untyped payload at index
			// 3 and a number at index 4.
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			// GetVarObject converts whatever Lua value is at index 3 into an object, so the
			// payload can be a number, string, table or .NET object.
			object arg2 = LuaScriptMgr.GetVarObject(L, 3);
			// The number at index 4 is truncated by the int cast, so 2.8 passes 2.
			int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
			bool o = global::PanelLogic.SendEventToPanel(arg0, arg1, arg2, arg3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		// Any other count, such as 3, ends here with an error naming the method; the return after
		// it only satisfies the compiler.
		LuaDLL.luaL_error(L, "invalid arguments to method: PanelLogic.SendEventToPanel");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L) {
		// The __eq metamethod always receives exactly the two operands of ==.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's overloaded ==, so the result follows Unity's equality rules
		// rather than plain reference identity.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}

}
