/*
 * Exposes TipsSkillInfo, the spell a skill tip shows, to Lua. New takes the active spell, the
 * passive spell, quality, level and max-level flag, or the same without the passive spell.
 */
using System;
using LuaInterface;
using UnityEngine;

public class TipsSkillInfoWrap
{
	/// <summary>
	/// Cached System.Type of TipsSkillInfo, created once and handed back unchanged by every
	/// GetClassType call.
	/// </summary>
	static Type classType = typeof(TipsSkillInfo);

	/// <summary>
	/// Registers the TipsSkillInfo library in Lua state L. The three regs entries become its
	/// functions, and each LuaField ties a member name to its getter and setter. System.Object is
	/// given as the base type.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetTipsPassiveSkillInfo", GetTipsPassiveSkillInfo),
			new LuaMethod("New", _CreateTipsSkillInfo),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("activeInfo", get_activeInfo, set_activeInfo),
			new LuaField("passiveInfo", get_passiveInfo, set_passiveInfo),
			new LuaField("quality", get_quality, set_quality),
			new LuaField("level", get_level, set_level),
			new LuaField("isMaxLevel", get_isMaxLevel, set_isMaxLevel),
		};

		LuaScriptMgr.RegisterLib(L, "TipsSkillInfo", typeof(TipsSkillInfo), regs, fields, typeof(System.Object));
	}

	/// <summary>
	/// Backs TipsSkillInfo.New and chooses a constructor by the number of values on the stack: five
	/// (active spell, passive spell, quality, level, max-level flag) or four (the same without the
	/// passive spell). Returns 1, the count of results pushed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateTipsSkillInfo(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 5)
		{
			SpellBase arg0 = (SpellBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(SpellBase));
			PassiveSpellBase arg1 = (PassiveSpellBase)LuaScriptMgr.GetUnityObject(L, 2, typeof(PassiveSpellBase));
			// Lua numbers are doubles, so the cast truncates toward zero: a quality of 2.7 arrives
			// as 2 and -1.5 as -1.
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
			bool arg4 = LuaScriptMgr.GetBoolean(L, 5);
			TipsSkillInfo obj = new TipsSkillInfo(arg0, arg1, arg2, arg3, arg4);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else if (count == 4)
		{
			// In the four-argument form every later value sits one slot earlier than in the
			// five-argument form, so quality is read from slot 2 here.
			SpellBase arg0 = (SpellBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(SpellBase));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
			TipsSkillInfo obj = new TipsSkillInfo(arg0, arg1, arg2, arg3);
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		else
		{
			// Any other count, such as three or six, raises a Lua error. luaL_error does not
			// return, so the return 0 below is not reached normally.
			LuaDLL.luaL_error(L, "invalid arguments to method: TipsSkillInfo.New");
		}

		return 0;
	}

	/// <summary>
	/// Pushes the cached Type as the single result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getters receive the object in slot 1 and the member name in slot 2. When slot 1 yields no
	/// object, the error reads as an unknown member if slot 1 is a plain Lua table, and as indexing
	/// nil otherwise. The push below therefore runs only with a real instance.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_activeInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name activeInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index activeInfo on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.activeInfo);
		return 1;
	}

	/// <summary>
	/// Same check as get_activeInfo, then pushes passiveInfo.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_passiveInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name passiveInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index passiveInfo on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.passiveInfo);
		return 1;
	}

	/// <summary>
	/// Pushes quality as a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_quality(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name quality");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index quality on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.quality);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_level(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name level");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index level on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.level);
		return 1;
	}

	/// <summary>
	/// Pushes isMaxLevel as a Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isMaxLevel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isMaxLevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isMaxLevel on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isMaxLevel);
		return 1;
	}

	/// <summary>
	/// Lua calls a setter as table, key, value, so the new value is in slot 3 and the name in slot
	/// 2 is not read. Returns 0 because nothing is pushed back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_activeInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name activeInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index activeInfo on a nil value");
			}
		}

		obj.activeInfo = (SpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(SpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_passiveInfo(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name passiveInfo");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index passiveInfo on a nil value");
			}
		}

		obj.passiveInfo = (PassiveSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(PassiveSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_quality(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name quality");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index quality on a nil value");
			}
		}

		// Truncates like New does: assigning 4.9 stores 4.
		obj.quality = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_level(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name level");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index level on a nil value");
			}
		}

		obj.level = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isMaxLevel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		TipsSkillInfo obj = (TipsSkillInfo)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name isMaxLevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index isMaxLevel on a nil value");
			}
		}

		// The flag is taken from slot 3, the value side of the assignment.
		obj.isMaxLevel = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Exposed as TipsSkillInfo.GetTipsPassiveSkillInfo. CheckArgsCount demands exactly four
	/// arguments: a passive spell, two numbers truncated to int and a boolean. The TipsSkillInfo
	/// the static method returns is pushed as one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTipsPassiveSkillInfo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		PassiveSpellBase arg0 = (PassiveSpellBase)LuaScriptMgr.GetUnityObject(L, 1, typeof(PassiveSpellBase));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 4);
		TipsSkillInfo o = TipsSkillInfo.GetTipsPassiveSkillInfo(arg0, arg1, arg2, arg3);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}
}
