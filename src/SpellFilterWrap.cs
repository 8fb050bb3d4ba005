/*
 * Exposes the SpellFilter component to Lua, with MonoBehaviour as its base type: the entry, spell
 * and saved spell of each slot, the skill level table, and the calls that work out spell levels and
 * clear the spells a card cannot use yet.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class SpellFilterWrap
{
	/// <summary>
	/// Type object that GetClassType pushes, cached once for the wrapper.
	/// </summary>
	static Type classType = typeof(SpellFilter);

	/// <summary>
	/// Must run before scripts touch SpellFilter. It binds four instance methods, New, GetClassType
	/// and __eq, plus nineteen field accessors, under the name SpellFilter with MonoBehaviour as
	/// the base type.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// __eq maps Lua's == onto Lua_Eq, so two SpellFilter references compare as Unity objects.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetSpellsLevel", GetSpellsLevel),
			new LuaMethod("GetNormalSpellNum", GetNormalSpellNum),
			new LuaMethod("ClearUnusableLua", ClearUnusableLua),
			new LuaMethod("ClearUnusable", ClearUnusable),
			new LuaMethod("New", _CreateSpellFilter),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Slots 0 to 2 and the prologue, ultimate and escape spells each expose the same trio: an
		// int entry, a NormalSpellBase and a saved NormalSpellBase. dict_skillNeedLevel is a
		// Dictionary<int, int>.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("entrySlot0", get_entrySlot0, set_entrySlot0),
			new LuaField("slot0", get_slot0, set_slot0),
			new LuaField("savedSlot0", get_savedSlot0, set_savedSlot0),
			new LuaField("entrySlot1", get_entrySlot1, set_entrySlot1),
			new LuaField("slot1", get_slot1, set_slot1),
			new LuaField("savedSlot1", get_savedSlot1, set_savedSlot1),
			new LuaField("entrySlot2", get_entrySlot2, set_entrySlot2),
			new LuaField("slot2", get_slot2, set_slot2),
			new LuaField("savedSlot2", get_savedSlot2, set_savedSlot2),
			new LuaField("entryPrologueSpell", get_entryPrologueSpell, set_entryPrologueSpell),
			new LuaField("prologueSpell", get_prologueSpell, set_prologueSpell),
			new LuaField("savedPrologueSpell", get_savedPrologueSpell, set_savedPrologueSpell),
			new LuaField("entryUltimateSpell", get_entryUltimateSpell, set_entryUltimateSpell),
			new LuaField("ultimateSpell", get_ultimateSpell, set_ultimateSpell),
			new LuaField("savedUltimateSpell", get_savedUltimateSpell, set_savedUltimateSpell),
			new LuaField("entryEscapeSpell", get_entryEscapeSpell, set_entryEscapeSpell),
			new LuaField("escapeSpell", get_escapeSpell, set_escapeSpell),
			new LuaField("savedEscapeSpell", get_savedEscapeSpell, set_savedEscapeSpell),
			new LuaField("dict_skillNeedLevel", get_dict_skillNeedLevel, set_dict_skillNeedLevel),
		};

		LuaScriptMgr.RegisterLib(L, "SpellFilter", typeof(SpellFilter), regs, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSpellFilter(IntPtr L)
	{
		// There is no Lua constructor for SpellFilter; New always raises an error.
		LuaDLL.luaL_error(L, "SpellFilter class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Hands Lua the cached SpellFilter Type.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entrySlot0(IntPtr L)
	{
		// Every accessor reads its receiver from stack index 1. A value of another type makes this
		// cast throw InvalidCastException before the null check.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			// Runs only when the receiver is null. A Lua table there means the member name is
			// unknown; any other value, nil included, means indexing a nil value.
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entrySlot0");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entrySlot0 on a nil value");
			}
		}

		// Slot 0's entry goes to Lua as a number. Every int fits a double exactly, so nothing is
		// lost on the way.
		LuaScriptMgr.Push(L, obj.entrySlot0);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_slot0(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name slot0");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index slot0 on a nil value");
			}
		}

		// Reads slot0 from the component on each access, so Lua sees changes made on the C# side.
		LuaScriptMgr.Push(L, obj.slot0);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_savedSlot0(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedSlot0");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedSlot0 on a nil value");
			}
		}

		// Read from its own field, independent of slot0.
		LuaScriptMgr.Push(L, obj.savedSlot0);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entrySlot1(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entrySlot1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entrySlot1 on a nil value");
			}
		}

		// Slot 1's entry, pushed as a number like slot 0's.
		LuaScriptMgr.Push(L, obj.entrySlot1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_slot1(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name slot1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index slot1 on a nil value");
			}
		}

		// Pushes slot1 as the component holds it at this moment.
		LuaScriptMgr.Push(L, obj.slot1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_savedSlot1(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				// Error texts carry the member name, so a failing script line can be matched to
				// savedSlot1.
				LuaDLL.luaL_error(L, "unknown member name savedSlot1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedSlot1 on a nil value");
			}
		}

		// Pushes savedSlot1, independent of slot1.
		LuaScriptMgr.Push(L, obj.savedSlot1);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entrySlot2(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entrySlot2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entrySlot2 on a nil value");
			}
		}

		// Slot 2's entry, pushed as a number like the other entries.
		LuaScriptMgr.Push(L, obj.entrySlot2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_slot2(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				// The table-versus-nil split helps scripts that index a plain table by mistake:
				// they get the unknown-member message for slot2 instead of the nil message.
				LuaDLL.luaL_error(L, "unknown member name slot2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index slot2 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.slot2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_savedSlot2(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedSlot2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedSlot2 on a nil value");
			}
		}

		// Pushes savedSlot2, independent of slot2.
		LuaScriptMgr.Push(L, obj.savedSlot2);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entryPrologueSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entryPrologueSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entryPrologueSpell on a nil value");
			}
		}

		// The prologue entry is pushed as a number; the matching setter truncates whatever Lua
		// writes back.
		LuaScriptMgr.Push(L, obj.entryPrologueSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_prologueSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name prologueSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index prologueSpell on a nil value");
			}
		}

		// Pushes the prologue spell component held by this filter.
		LuaScriptMgr.Push(L, obj.prologueSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_savedPrologueSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedPrologueSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedPrologueSpell on a nil value");
			}
		}

		// Pushes the saved prologue spell, kept apart from prologueSpell.
		LuaScriptMgr.Push(L, obj.savedPrologueSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entryUltimateSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entryUltimateSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entryUltimateSpell on a nil value");
			}
		}

		// Ultimate entry, pushed as a number.
		LuaScriptMgr.Push(L, obj.entryUltimateSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ultimateSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ultimateSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ultimateSpell on a nil value");
			}
		}

		// Pushes the ultimate spell component held by this filter.
		LuaScriptMgr.Push(L, obj.ultimateSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_savedUltimateSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedUltimateSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedUltimateSpell on a nil value");
			}
		}

		// Pushes the saved ultimate spell, kept apart from ultimateSpell.
		LuaScriptMgr.Push(L, obj.savedUltimateSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entryEscapeSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entryEscapeSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entryEscapeSpell on a nil value");
			}
		}

		// Escape entry, pushed as a number.
		LuaScriptMgr.Push(L, obj.entryEscapeSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_escapeSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name escapeSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index escapeSpell on a nil value");
			}
		}

		// Pushes the escape spell component held by this filter.
		LuaScriptMgr.Push(L, obj.escapeSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_savedEscapeSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedEscapeSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedEscapeSpell on a nil value");
			}
		}

		// Pushes the saved escape spell, kept apart from escapeSpell.
		LuaScriptMgr.Push(L, obj.savedEscapeSpell);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dict_skillNeedLevel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dict_skillNeedLevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dict_skillNeedLevel on a nil value");
			}
		}

		// Unlike the number and component fields, the dictionary is pushed with PushObject, the
		// same call GetSpellsLevel uses for its result. Writing it back needs a Dictionary<int,
		// int>.
		LuaScriptMgr.PushObject(L, obj.dict_skillNeedLevel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entrySlot0(IntPtr L)
	{
		// Setters share the getters' receiver checks. The new value is always read from stack
		// index 3, after the receiver and the member name.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entrySlot0");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entrySlot0 on a nil value");
			}
		}

		// The Lua number is cast to int, which truncates toward zero: 7.9 becomes 7 and -7.9
		// becomes -7. Values outside the int range give an unspecified result.
		obj.entrySlot0 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_slot0(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name slot0");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index slot0 on a nil value");
			}
		}

		// GetUnityObject converts stack index 3 to a NormalSpellBase for slot0, so any subclass
		// such as SectorDamageSpell fits.
		obj.slot0 = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_savedSlot0(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedSlot0");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedSlot0 on a nil value");
			}
		}

		// Writes savedSlot0 alone; slot0 keeps its spell.
		obj.savedSlot0 = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entrySlot1(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entrySlot1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entrySlot1 on a nil value");
			}
		}

		// Entry for slot 1, truncated to int the same way as entrySlot0.
		obj.entrySlot1 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_slot1(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name slot1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index slot1 on a nil value");
			}
		}

		// Replaces slot1 with the spell converted from stack index 3.
		obj.slot1 = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_savedSlot1(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedSlot1");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedSlot1 on a nil value");
			}
		}

		// Replaces savedSlot1; slot1 is not touched.
		obj.savedSlot1 = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entrySlot2(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entrySlot2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entrySlot2 on a nil value");
			}
		}

		// Entry for slot 2; a fractional value such as 3.5 is stored as 3.
		obj.entrySlot2 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_slot2(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name slot2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index slot2 on a nil value");
			}
		}

		// Replaces slot2 with the spell converted from stack index 3.
		obj.slot2 = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_savedSlot2(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedSlot2");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedSlot2 on a nil value");
			}
		}

		// Replaces savedSlot2 without touching slot2.
		obj.savedSlot2 = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entryPrologueSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entryPrologueSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entryPrologueSpell on a nil value");
			}
		}

		// Prologue entry, truncated to int, so 12.99 is stored as 12.
		obj.entryPrologueSpell = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_prologueSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name prologueSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index prologueSpell on a nil value");
			}
		}

		// Replaces prologueSpell with the converted NormalSpellBase.
		obj.prologueSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_savedPrologueSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedPrologueSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedPrologueSpell on a nil value");
			}
		}

		// Replaces savedPrologueSpell only; prologueSpell keeps its value.
		obj.savedPrologueSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entryUltimateSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entryUltimateSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entryUltimateSpell on a nil value");
			}
		}

		// Ultimate entry, truncated to int like the other entries.
		obj.entryUltimateSpell = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ultimateSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name ultimateSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index ultimateSpell on a nil value");
			}
		}

		// Replaces ultimateSpell with the converted NormalSpellBase.
		obj.ultimateSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_savedUltimateSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedUltimateSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedUltimateSpell on a nil value");
			}
		}

		// Replaces savedUltimateSpell only; ultimateSpell keeps its value.
		obj.savedUltimateSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entryEscapeSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name entryEscapeSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index entryEscapeSpell on a nil value");
			}
		}

		// Escape entry, truncated to int like the other entries.
		obj.entryEscapeSpell = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_escapeSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name escapeSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index escapeSpell on a nil value");
			}
		}

		// Replaces escapeSpell with the converted NormalSpellBase.
		obj.escapeSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_savedEscapeSpell(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name savedEscapeSpell");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index savedEscapeSpell on a nil value");
			}
		}

		// Replaces savedEscapeSpell; escapeSpell keeps its value.
		obj.savedEscapeSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dict_skillNeedLevel(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		SpellFilter obj = (SpellFilter)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
			{
				LuaDLL.luaL_error(L, "unknown member name dict_skillNeedLevel");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index dict_skillNeedLevel on a nil value");
			}
		}

		// GetNetObject is asked for a Dictionary<int, int> at stack index 3, the same type
		// ClearUnusable takes.
		obj.dict_skillNeedLevel = (Dictionary<int, int>)LuaScriptMgr.GetNetObject(L, 3, typeof(Dictionary<int, int>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetSpellsLevel(IntPtr L)
	{
		// Needs exactly five stack values: the SpellFilter itself, two ints, an int array and a
		// flag.
		LuaScriptMgr.CheckArgsCount(L, 5);
		SpellFilter obj = (SpellFilter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellFilter");
		// Both numeric arguments are truncated to int before the call.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 3);
		// The third argument is read as an int array through GetArrayNumber.
		int[] arg2 = LuaScriptMgr.GetArrayNumber<int>(L, 4);
		bool arg3 = LuaScriptMgr.GetBoolean(L, 5);
		Dictionary<int, int> o = obj.GetSpellsLevel(arg0, arg1, arg2, arg3);
		// The resulting Dictionary<int, int> returns to Lua through PushObject, like
		// dict_skillNeedLevel.
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNormalSpellNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetUnityObjectSelf reads the receiver at stack index 1, with the SpellFilter name passed
		// for its checks.
		SpellFilter obj = (SpellFilter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellFilter");
		int o = obj.GetNormalSpellNum();
		// Pushes the count as a Lua number; the wrapper adds no logic of its own.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearUnusableLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SpellFilter obj = (SpellFilter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellFilter");
		// ClearUnusableLua takes whatever Lua passed, read with GetVarObject, while ClearUnusable
		// below needs a Dictionary<int, int>. Neither returns anything to Lua.
		object arg0 = LuaScriptMgr.GetVarObject(L, 2);
		obj.ClearUnusableLua(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearUnusable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SpellFilter obj = (SpellFilter)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellFilter");
		// The argument is fetched as a .NET Dictionary<int, int>, the same type GetSpellsLevel
		// returns.
		Dictionary<int, int> arg0 = (Dictionary<int, int>)LuaScriptMgr.GetNetObject(L, 2, typeof(Dictionary<int, int>));
		obj.ClearUnusable(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		// Lua's == on two SpellFilter values. Each side is cast with as to UnityEngine.Object, so
		// anything else becomes null, and Unity's == then counts a destroyed component as equal to
		// null.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
