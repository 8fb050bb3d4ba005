/*
 * Exposes the static scene manager `Scene` to Lua as a global library named "Scene", so scripts
 * can call its methods and read or assign its static fields as if they were table entries.
 * `Register` pairs each Lua-visible name with a callback and hands both tables to
 * `LuaScriptMgr.RegisterLib`; it must run on a Lua state before any script touches `Scene`. Every
 * callback receives the raw state pointer, reads its arguments from the Lua stack, forwards them
 * to `Scene`, and returns how many results it pushed back. No state is kept here apart from the
 * cached type object; every value lives in the static members of `Scene`.
 */
using UnityEngine;
using System;
using LuaInterface;

public class SceneWrap
{
    /// <summary>
    /// Builds the method and field tables for the "Scene" library, registered against
    /// `typeof(Scene)` with no base type.
    /// </summary>
    public static void Register(IntPtr L)
    {
        // The name "New" maps to a callback that only raises an error, so Lua can never construct
        // a `Scene` instance.
        LuaMethod[] array = new LuaMethod[] 
        { 
            new LuaMethod("LoadScene", LoadScene),
            new LuaMethod("IsInCity", IsInCity),
            new LuaMethod("IsInWorldBoss", IsInWorldBoss),
            new LuaMethod("IsInBattle", IsInBattle),
            new LuaMethod("IsPetBattleMode", IsPetBattleMode),
            new LuaMethod("IsHideWingScene", IsHideWingScene),
            new LuaMethod("PushAutoPopupPanel", PushAutoPopupPanel),
            new LuaMethod("ShowAutoPopupPanel", ShowAutoPopupPanel),
            new LuaMethod("ClearAutoPopupPanels", ClearAutoPopupPanels),
            new LuaMethod("OnSDKLogOut", OnSDKLogOut),
            new LuaMethod("New", _CreateScene),
            new LuaMethod("GetClassType", GetClassType),
        };

        // Each entry pairs a getter with a setter, so Lua can both read and assign these statics;
        // a field left out of this table is invisible to scripts.
        LuaField[] fields =
        {
            new LuaField("LOGIN_ID", get_LOGIN_ID, set_LOGIN_ID),
            new LuaField("REGIST_ID", get_REGIST_ID, set_REGIST_ID),
            new LuaField("CITY_ID", get_CITY_ID, set_CITY_ID),
            new LuaField("WBOSS_ID", get_WBOSS_ID, set_WBOSS_ID),
            new LuaField("TEST_ID", get_TEST_ID, set_TEST_ID),
            new LuaField("WBATTLE_ID", get_WBATTLE_ID, set_WBATTLE_ID),
            new LuaField("WBATTLE_RES_ID", get_WBATTLE_RES_ID, set_WBATTLE_RES_ID),
            new LuaField("TDBATTLE_ID", get_TDBATTLE_ID, set_TDBATTLE_ID),
            new LuaField("WB3V3_ID", get_WB3V3_ID, set_WB3V3_ID),
            new LuaField("EXPEDITION_ID", get_EXPEDITION_ID, set_EXPEDITION_ID),
            new LuaField("entry", get_entry, set_entry),
            new LuaField("assetName", get_assetName, set_assetName),
            new LuaField("title", get_title, set_title),
            new LuaField("description", get_description, set_description),
            new LuaField("loadingpic", get_loadingpic, set_loadingpic),
            new LuaField("isLoading", get_isLoading, set_isLoading),
            new LuaField("isInCityWar", get_isInCityWar, set_isInCityWar),
        };

        LuaScriptMgr.RegisterLib(L, "Scene", typeof(Scene), array, fields, null);
    }

    /// <summary>
    /// Cached once so `GetClassType` pushes the same type object on every call instead of
    /// evaluating `typeof` each time.
    /// </summary>
    static Type classType = typeof(Scene);

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int _CreateScene(IntPtr L)
    {
        // Raises a Lua error for any `Scene.New(...)` call, because `Scene` is used only through
        // its static members.
        LuaDLL.luaL_error(L, "Scene class does not have a constructor function");
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetClassType(IntPtr L)
    {
        LuaScriptMgr.Push(L, classType);
        // The return value is the number of results left on the Lua stack; the getters below
        // likewise return 1 for their single pushed value.
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_LOGIN_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.LOGIN_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_REGIST_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.REGIST_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_CITY_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.CITY_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_WBOSS_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.WBOSS_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_TEST_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.TEST_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_WBATTLE_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.WBATTLE_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_WBATTLE_RES_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.WBATTLE_RES_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_TDBATTLE_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.TDBATTLE_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_WB3V3_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.WB3V3_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_EXPEDITION_ID(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.EXPEDITION_ID);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_entry(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.entry);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_assetName(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.assetName);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_title(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.title);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_description(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.description);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_loadingpic(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.loadingpic);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_isLoading(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.isLoading);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_isInCityWar(IntPtr L)
    {
        LuaScriptMgr.Push(L, Scene.isInCityWar);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_LOGIN_ID(IntPtr L)
    {
        // The assigned value is read from stack slot 3, since the first two slots carry the target
        // and the field name. The cast truncates toward zero, so assigning 2.7 stores 2 and -2.7
        // stores -2.
        Scene.LOGIN_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_REGIST_ID(IntPtr L)
    {
        Scene.REGIST_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_CITY_ID(IntPtr L)
    {
        Scene.CITY_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_WBOSS_ID(IntPtr L)
    {
        Scene.WBOSS_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_TEST_ID(IntPtr L)
    {
        Scene.TEST_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_WBATTLE_ID(IntPtr L)
    {
        Scene.WBATTLE_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_WBATTLE_RES_ID(IntPtr L)
    {
        Scene.WBATTLE_RES_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_TDBATTLE_ID(IntPtr L)
    {
        Scene.TDBATTLE_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_WB3V3_ID(IntPtr L)
    {
        Scene.WB3V3_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_EXPEDITION_ID(IntPtr L)
    {
        Scene.EXPEDITION_ID = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_entry(IntPtr L)
    {
        Scene.entry = (int)LuaScriptMgr.GetNumber(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_assetName(IntPtr L)
    {
        // The string setters take the value from slot 3 as well and return 0, because an
        // assignment hands nothing back to Lua.
        Scene.assetName = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_title(IntPtr L)
    {
        Scene.title = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_description(IntPtr L)
    {
        Scene.description = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_loadingpic(IntPtr L)
    {
        Scene.loadingpic = LuaScriptMgr.GetString(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_isLoading(IntPtr L)
    {
        // Booleans come from the same slot 3 position, so a Lua assignment like `Scene.isLoading =
        // true` lands here.
        Scene.isLoading = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int set_isInCityWar(IntPtr L)
    {
        Scene.isInCityWar = LuaScriptMgr.GetBoolean(L, 3);
        return 0;
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadScene(IntPtr L)
	{
		// The argument count is read first, because both accepted forms need exactly two
		// arguments: a scene id and a completion callback.
		int count = LuaDLL.lua_gettop(L);

		// This form is tried first. `CheckTypes` starts at index 1 and accepts an integer id
		// followed by something usable as an `Action`.
		if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(Action)))
		{
			// The id is truncated toward zero, so passing 3.9 loads scene 3.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			Action arg1 = null;
			LuaTypes funcType = LuaDLL.lua_type(L, 2);

			// When the callback is not a Lua function, it is taken as an already-wrapped `Action`
			// object and used directly.
			if (funcType != LuaTypes.LUA_TFUNCTION)
			{
				arg1 = (Action)LuaScriptMgr.GetLuaObject(L, 2);
			}
			else
			{
				// A Lua function is wrapped in a C# closure that calls it with no arguments, so
				// `Scene.LoadScene` receives a plain `Action`. The closure holds the `LuaFunction`
				// reference until the callback runs or is dropped.
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				arg1 = () =>
				{
					func.Call();
				};
			}

			Scene.LoadScene(arg0, arg1);
			return 0;
		}
		else if (count == 2 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(LuaFunction)))
		{
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			LuaFunction arg1 = LuaScriptMgr.ToLuaFunction(L, 2);
			Scene.LoadScene(arg0, arg1);
			return 0;
		}
		else
		{
			// Any other argument count or types, such as a missing callback, ends in a Lua error
			// naming the method.
			LuaDLL.luaL_error(L, "invalid arguments to method: Scene.LoadScene");
			return 0;
		}
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsInCity(IntPtr L)
    {
        // Each query accepts no arguments and fails if a script passes any; the result is pushed
        // as a Lua boolean.
        LuaScriptMgr.CheckArgsCount(L, 0);
        bool o = Scene.IsInCity();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsInWorldBoss(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Reports the world boss state as decided by `Scene.IsInWorldBoss`; this wrapper adds no
        // logic of its own.
        bool o = Scene.IsInWorldBoss();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsInBattle(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // The battle test is left entirely to `Scene`; this wrapper only checks the argument count
        // and pushes the result.
        bool o = Scene.IsInBattle();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsPetBattleMode(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Pet battle mode is pushed as a single boolean, so Lua receives exactly one return value.
        bool o = Scene.IsPetBattleMode();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int IsHideWingScene(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Returns `Scene`'s verdict on whether the current scene hides wings; the result is pushed
        // unchanged.
        bool o = Scene.IsHideWingScene();
        LuaScriptMgr.Push(L, o);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int PushAutoPopupPanel(IntPtr L)
    {
        // Takes exactly two arguments: a panel name string and a number that is truncated to int,
        // so 1.5 becomes 1.
        LuaScriptMgr.CheckArgsCount(L, 2);
        string arg0 = LuaScriptMgr.GetLuaString(L, 1);
        int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
        // Only queues the panel; nothing is shown until `ShowAutoPopupPanel` is called.
        Scene.PushAutoPopupPanel(arg0, arg1);
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ShowAutoPopupPanel(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Shows whatever earlier `PushAutoPopupPanel` calls queued, and returns nothing to Lua.
        Scene.ShowAutoPopupPanel();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int ClearAutoPopupPanels(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Discards the queued popups through `Scene`; it takes no arguments and returns nothing.
        Scene.ClearAutoPopupPanels();
        return 0;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int OnSDKLogOut(IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 0);
        // Forwards a sign-out notice to `Scene` with no arguments; any teardown happens inside
        // `Scene`.
        Scene.OnSDKLogOut();
        return 0;
    }
}
