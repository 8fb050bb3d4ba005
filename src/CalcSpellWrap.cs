/*
 * Exposes an existing CalcSpell component to Lua under the global name CalcSpell, with
 * NormalSpellBase registered as its base type. New always raises an error, so scripts only use
 * components obtained elsewhere. Each method callback reads the spell from slot 1 and any GameUnit
 * or string parameters from the following slots. It then forwards them unchanged and pushes a
 * result only for SelectTarget and IsTargetInRange. The only shared state is the cached Type used
 * by GetClassType.
 */
using LuaInterface;

public class CalcSpellWrap {
	public CalcSpellWrap() {
	}

	private static System.Type classType = typeof(CalcSpell);
	public static void Register(System.IntPtr L) {
		LuaMethod[] regs0 = new LuaMethod[]{
				new LuaMethod("Init", Init),
				new LuaMethod("OnShowWarning", OnShowWarning),
				new LuaMethod("SelectTarget", SelectTarget),
				new LuaMethod("SetOver", SetOver),
				new LuaMethod("SetProperty", SetProperty),
				new LuaMethod("IsTargetInRange", IsTargetInRange),
				new LuaMethod("PlayCast", PlayCast),
				new LuaMethod("New", _CreateCalcSpell),
				new LuaMethod("GetClassType", GetClassType),
				new LuaMethod("__eq", Lua_Eq),
			};

		// stateName is the only exposed field, and it can be both read and written.
		LuaField[] fields = new LuaField[]{
				new LuaField("stateName", get_stateName, set_stateName),
			};

		// Registration must happen on the Lua state before scripts reference CalcSpell.
		LuaScriptMgr.RegisterLib(L, "CalcSpell", typeof(CalcSpell), regs0, fields, typeof(NormalSpellBase));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateCalcSpell(System.IntPtr L) {
		// Raises a Lua error on every call, so no spell is ever constructed from Lua.
		LuaDLL.luaL_error(L, "CalcSpell class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(System.IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_stateName(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CalcSpell obj = (CalcSpell)o;

		// A null object produces an unknown-member error when slot 1 is a table, and an
		// index-on-nil error for anything else.
		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name stateName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index stateName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.stateName);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_stateName(System.IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CalcSpell obj = (CalcSpell)o;

		if (obj == null) {
			LuaTypes t = LuaDLL.lua_type(L, 1);

			if (t == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name stateName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index stateName on a nil value");
			}
		}

		// The new name comes from slot 3 through GetString, while SetProperty reads its strings
		// through GetLuaString.
		obj.stateName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Init(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		// The unit is fetched from slot 2 as a Unity object and cast to GameUnit.
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		obj.Init(arg0);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnShowWarning(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		obj.OnShowWarning();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SelectTarget(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		// The unit returned by SelectTarget is pushed back as the call's single result.
		GameUnit o = obj.SelectTarget(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetOver(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		obj.SetOver();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetProperty(System.IntPtr L) {
		// Three slots: the spell, then two strings passed to SetProperty in order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		string arg1 = LuaScriptMgr.GetLuaString(L, 3);
		obj.SetProperty(arg0, arg1);
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int IsTargetInRange(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		// The range check's boolean is pushed as one result.
		bool o = obj.IsTargetInRange(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayCast(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		CalcSpell obj = (CalcSpell)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CalcSpell");
		obj.PlayCast();
		return 0;
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(System.IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Non-Unity values and nil become null here, so two of them compare equal. A destroyed
		// Unity object also equals null under Unity's ==.
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj == arg0;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
