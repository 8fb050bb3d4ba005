/*
 * Exposes PlayerUtility to Lua: the static calls that create the main player from a Lua table, set
 * the guide player and log the main player out. New builds a PlayerUtility with no arguments.
 */
using System;
using LuaInterface;
using UnityEngine;

public class PlayerUtilityWrap
{
	static Type classType = typeof(PlayerUtility);

	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("LogoutMainPlayer", LogoutMainPlayer),
			new LuaMethod("SetGuidePlayer", SetGuidePlayer),
			new LuaMethod("CreatePlayer", CreatePlayer),
			new LuaMethod("New", _CreatePlayerUtility),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
		};

		// Registered with System.Object as its base type, unlike wrappers that register none.
		LuaScriptMgr.RegisterLib(L, "PlayerUtility", typeof(PlayerUtility), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreatePlayerUtility(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Only a call with no arguments builds an instance; any argument reaches the Lua error
		// below.
		if (count == 0)
		{
			PlayerUtility obj = new PlayerUtility();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: PlayerUtility.New");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogoutMainPlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		PlayerUtility.LogoutMainPlayer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGuidePlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Reads the argument as a Player object from the Lua stack before handing it to
		// PlayerUtility.
		Player arg0 = (Player)LuaScriptMgr.GetNetObject(L, 1, typeof(Player));
		PlayerUtility.SetGuidePlayer(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreatePlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes the player data as a Lua table and passes it straight to
		// PlayerUtility.CreatePlayer, which builds the player from it.
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		PlayerUtility.CreatePlayer(arg0);
		return 0;
	}
}
