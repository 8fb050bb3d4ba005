/*
 * Binds the NormalSpellBase spell type to Lua so scripts can read and write its fields and call
 * its methods. Register builds two tables, one of callable methods and one of named fields, maps
 * each entry to a static callback, and hands both to LuaScriptMgr under the name NormalSpellBase
 * with SpellBase as the parent type. Every callback follows the Lua C-function convention: it
 * reads its inputs from the stack at L with the spell itself at index 1, calls the matching
 * NormalSpellBase member, pushes any results and returns how many it pushed. Field getters and
 * setters run a shared null check on index 1 and raise a Lua error when no spell is found there.
 * Setters take the new value from index 3. The callbacks keep no state of their own, so the only
 * ordering rule is that Register must run on a Lua state before scripts touch NormalSpellBase.
 */
using System;
using LuaInterface;

/// <summary>
/// Every member that Lua uses is a static callback, so registering or calling them never needs an
/// instance of this class.
/// </summary>
public class NormalSpellBaseWrap {
	/// <summary>
	/// Creates an instance with nothing in it; none of the callbacks read instance state.
	/// </summary>
	public NormalSpellBaseWrap() {
	}

	/// <summary>
	/// Pushed to Lua by GetClassType, so scripts get a Type object without any spell at hand.
	/// </summary>
	private static Type classType = typeof(NormalSpellBase);

	/// <summary>
	/// Must run once on a Lua state before any script reads NormalSpellBase. It only builds the two
	/// tables and passes them on; no callback runs at this point.
	/// </summary>
	public static void Register(IntPtr L) {
		// Each entry pairs the name a script calls with its callback. New points to a callback
		// that always raises an error, and __eq is the Lua metamethod name, so the == operator
		// between wrapped spells goes to Lua_Eq.
		LuaMethod[] regs = new LuaMethod[] {
			new LuaMethod("GetCurTarget", GetCurTarget),
			new LuaMethod("Init", Init),
			new LuaMethod("IsCooling", IsCooling),
			new LuaMethod("SetCooldown", SetCooldown),
			new LuaMethod("ClearCooldown", ClearCooldown),
			new LuaMethod("ReduceCD", ReduceCD),
			new LuaMethod("GetNextLevelCooldown", GetNextLevelCooldown),
			new LuaMethod("CastSyn", CastSyn),
			new LuaMethod("Cast", Cast),
			new LuaMethod("CastWithCD", CastWithCD),
			new LuaMethod("IsOverOnAnimationChange", IsOverOnAnimationChange),
			new LuaMethod("OnSynBreak", OnSynBreak),
			new LuaMethod("OnShowWarning", OnShowWarning),
			new LuaMethod("SelectTarget", SelectTarget),
			new LuaMethod("IsTargetInRange", IsTargetInRange),
			new LuaMethod("IsTargetInSpecificRange", IsTargetInSpecificRange),
			new LuaMethod("ClearTarget", ClearTarget),
			new LuaMethod("Interrupt", Interrupt),
			new LuaMethod("GetStandardDmgAmount", GetStandardDmgAmount),
			new LuaMethod("Cleanup", Cleanup),
			new LuaMethod("GetDefaultWarningColor", GetDefaultWarningColor),
			new LuaMethod("ShowRectWarning", ShowRectWarning),
			new LuaMethod("RemoveWarning", RemoveWarning),
			new LuaMethod("ResetCurTarget", ResetCurTarget),
			new LuaMethod("HitTarget", HitTarget),
			new LuaMethod("HitTargetAreaFly", HitTargetAreaFly),
			new LuaMethod("HitTargetFly", HitTargetFly),
			new LuaMethod("HitTargetPinPongFly", HitTargetPinPongFly),
			new LuaMethod("HitBack", HitBack),
			new LuaMethod("HitForward", HitForward),
			new LuaMethod("StartNormalSkillColdTime", StartNormalSkillColdTime),
			new LuaMethod("HitBackToDest", HitBackToDest),
			new LuaMethod("HitBackToDestWithTime", HitBackToDestWithTime),
			new LuaMethod("HitBackToDestWithStiff", HitBackToDestWithStiff),
			new LuaMethod("AreaHitBackWithStiff", AreaHitBackWithStiff),
			new LuaMethod("FinishSpell", FinishSpell),
			new LuaMethod("HitBackTargetLight", HitBackTargetLight),
			new LuaMethod("HitBackTarget", HitBackTarget),
			new LuaMethod("HitBackTargetHeavy", HitBackTargetHeavy),
			new LuaMethod("HitBackTargetExtreme", HitBackTargetExtreme),
			new LuaMethod("HitTargetFromServer", HitTargetFromServer),
			new LuaMethod("CollectTarget", CollectTarget),
			new LuaMethod("OnStompRadius", OnStompRadius),
			new LuaMethod("OnStompForwardRadius", OnStompForwardRadius),
			new LuaMethod("OnStompForwardRadiusWithBehitTime", OnStompForwardRadiusWithBehitTime),
			new LuaMethod("OnStompRect", OnStompRect),
			new LuaMethod("OnStompSector", OnStompSector),
			new LuaMethod("StartSkillMove", StartSkillMove),
			new LuaMethod("EndSkillMove", EndSkillMove),
			new LuaMethod("StartSkillFace", StartSkillFace),
			new LuaMethod("EndSkillFace", EndSkillFace),
			new LuaMethod("New", _CreateNormalSpellBase),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry gives a getter and a setter. A null setter makes the field read-only from
		// Lua, as for MAX_SEARCH_TARGET_RANGE, cdRemain, CD, isProcessing, IsHitOver and
		// spellRantrge. MAX_SEARCH_TARGET_RANGE and faceToAngle are static on NormalSpellBase, so
		// their callbacks never look at which spell they were reached through.
		LuaField[] fields = new LuaField[] {
			new LuaField("MAX_SEARCH_TARGET_RANGE", get_MAX_SEARCH_TARGET_RANGE, null),
			new LuaField("skillentry", get_skillentry, set_skillentry),
			new LuaField("skillneedlevel", get_skillneedlevel, set_skillneedlevel),
			new LuaField("cooldown", get_cooldown, set_cooldown),
			new LuaField("normalSpellType", get_normalSpellType, set_normalSpellType),
			new LuaField("isBasicSpell", get_isBasicSpell, set_isBasicSpell),
			new LuaField("dmgBase", get_dmgBase, set_dmgBase),
			new LuaField("dmgRatio", get_dmgRatio, set_dmgRatio),
			new LuaField("finalDmgRatio", get_finalDmgRatio, set_finalDmgRatio),
			new LuaField("DmgWeakArmor", get_DmgWeakArmor, set_DmgWeakArmor),
			new LuaField("prepareStateName", get_prepareStateName, set_prepareStateName),
			new LuaField("prepareLoopStateName", get_prepareLoopStateName, set_prepareLoopStateName),
			new LuaField("prepareTime", get_prepareTime, set_prepareTime),
			new LuaField("enddelaytime", get_enddelaytime, set_enddelaytime),
			new LuaField("isEnableInterrupt", get_isEnableInterrupt, set_isEnableInterrupt),
			new LuaField("frozenTargetTime", get_frozenTargetTime, set_frozenTargetTime),
			new LuaField("showWarning", get_showWarning, set_showWarning),
			new LuaField("isUltimateSpell", get_isUltimateSpell, set_isUltimateSpell),
			new LuaField("isIgnoreObstacle", get_isIgnoreObstacle, set_isIgnoreObstacle),
			new LuaField("customPara1", get_customPara1, set_customPara1),
			new LuaField("customPara2", get_customPara2, set_customPara2),
			new LuaField("customPara3", get_customPara3, set_customPara3),
			new LuaField("judgeHighType", get_judgeHighType, set_judgeHighType),
			new LuaField("mulSpellEffects", get_mulSpellEffects, set_mulSpellEffects),
			new LuaField("MulSpellEffectTypes", get_MulSpellEffectTypes, set_MulSpellEffectTypes),
			new LuaField("mulSpellOnFriendRange", get_mulSpellOnFriendRange, set_mulSpellOnFriendRange),
			new LuaField("canCastWithoutTarget", get_canCastWithoutTarget, set_canCastWithoutTarget),
			new LuaField("enterSpellBlendTime", get_enterSpellBlendTime, set_enterSpellBlendTime),
			new LuaField("nextSpells", get_nextSpells, set_nextSpells),
			new LuaField("nextPrologueSpell", get_nextPrologueSpell, set_nextPrologueSpell),
			new LuaField("minRange", get_minRange, set_minRange),
			new LuaField("faceToAngle", get_faceToAngle, set_faceToAngle),
			new LuaField("cdRemain", get_cdRemain, null),
			new LuaField("CD", get_CD, null),
			new LuaField("level", get_level, set_level),
			new LuaField("combinSubSpell", get_combinSubSpell, set_combinSubSpell),
			new LuaField("isProcessing", get_isProcessing, null),
			new LuaField("IsHitOver", get_IsHitOver, null),
			new LuaField("isEsSpell", get_isEsSpell, set_isEsSpell),
			new LuaField("spellRantrge", get_spellRantrge, null),
		};

		// Scripts must use the name string given here to reach the class. SpellBase is passed as
		// the parent type, which links this registration to the one kept for that type.
		LuaScriptMgr.RegisterLib(L, "NormalSpellBase", typeof(NormalSpellBase), regs, fields, typeof(SpellBase));
	}

	/// <summary>
	/// Bound to New. It raises a Lua error instead of building a spell, so scripts can only work
	/// with spells that C# code created and pushed to Lua. The attribute marks the static method as
	/// a callback that native Lua code may call under Mono's ahead-of-time builds.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateNormalSpellBase(IntPtr L) {
		LuaDLL.luaL_error(L, "NormalSpellBase class does not have a constructor function");
		// luaL_error raises a Lua error and does not return normally, so Lua never sees this zero.
		return 0;
	}

	/// <summary>
	/// Reads no arguments, so it gives the same one result whether a script calls it on the class
	/// table or through a spell.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L) {
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Reads a static member of NormalSpellBase. It therefore skips the index 1 lookup and null
	/// check that the per-spell getters run, and the value is the same for every spell.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MAX_SEARCH_TARGET_RANGE(IntPtr L) {
		LuaScriptMgr.Push(L, NormalSpellBase.MAX_SEARCH_TARGET_RANGE);
		return 1;
	}

	/// <summary>
	/// Shows the pattern that every per-spell getter below repeats. Index 1 holds the value being
	/// indexed. If GetLuaObject returns a C# object of another type, the cast throws
	/// InvalidCastException. If it returns null, the error branch runs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillentry(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		// Both messages are raised with luaL_error, so the getter stops here for a missing spell.
		// lua_type is only read on this path, to choose the wording.
		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			// A plain Lua table at index 1 means the script indexed a table that has no such
			// member. Any other Lua type is reported as indexing a nil value.
			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name skillentry");
			} else {
				LuaDLL.luaL_error(L, "attempt to index skillentry on a nil value");
			}
		}

		// Reached only when obj is not null. The int stored by set_skillentry goes back to Lua as
		// a number.
		LuaScriptMgr.Push(L, obj.skillentry);
		return 1;
	}

	/// <summary>
	/// Uses the same null check as get_skillentry. The value is the int that set_skillneedlevel
	/// stored after dropping any fraction from a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_skillneedlevel(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name skillneedlevel");
			} else {
				LuaDLL.luaL_error(L, "attempt to index skillneedlevel on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.skillneedlevel);
		return 1;
	}

	/// <summary>
	/// Gives the stored cooldown setting that set_cooldown writes. It is a separate member from the
	/// read-only cdRemain and CD fields further down.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cooldown(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name cooldown");
			} else {
				LuaDLL.luaL_error(L, "attempt to index cooldown on a nil value");
			}
		}

		LuaScriptMgr.Push(L, (float)obj.cooldown);
		return 1;
	}

	/// <summary>
	/// Pushes the NormalSpellType value. set_normalSpellType expects the same enum type back at
	/// index 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_normalSpellType(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name normalSpellType");
			} else {
				LuaDLL.luaL_error(L, "attempt to index normalSpellType on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.normalSpellType);
		return 1;
	}

	/// <summary>
	/// Returned as a Lua boolean, so scripts can test it directly in an if.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isBasicSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isBasicSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isBasicSpell on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isBasicSpell);
		return 1;
	}

	/// <summary>
	/// Uses PushObject rather than Push, so the FormulaFloat reaches Lua as a C# object and not as
	/// a plain number. Scripts must use that object's own members to get a figure from it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dmgBase(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name dmgBase");
			} else {
				LuaDLL.luaL_error(L, "attempt to index dmgBase on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dmgBase);
		return 1;
	}

	/// <summary>
	/// Pushed with PushObject like dmgBase. A FormulaFloat written through set_dmgRatio is what
	/// comes back here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_dmgRatio(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name dmgRatio");
			} else {
				LuaDLL.luaL_error(L, "attempt to index dmgRatio on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.dmgRatio);
		return 1;
	}

	/// <summary>
	/// Another FormulaFloat pushed as an object. It pairs with set_finalDmgRatio, which takes the
	/// same type at index 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_finalDmgRatio(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name finalDmgRatio");
			} else {
				LuaDLL.luaL_error(L, "attempt to index finalDmgRatio on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.finalDmgRatio);
		return 1;
	}

	/// <summary>
	/// The member name starts with a capital letter, and Lua is case sensitive, so scripts must
	/// write DmgWeakArmor exactly as listed in the field table.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DmgWeakArmor(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name DmgWeakArmor");
			} else {
				LuaDLL.luaL_error(L, "attempt to index DmgWeakArmor on a nil value");
			}
		}

		LuaScriptMgr.PushObject(L, obj.DmgWeakArmor);
		return 1;
	}

	/// <summary>
	/// Returns the string last assigned through set_prepareStateName, pushed as a Lua string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_prepareStateName(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name prepareStateName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index prepareStateName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.prepareStateName);
		return 1;
	}

	/// <summary>
	/// Works like get_prepareStateName but for the loop state name. The two fields are independent,
	/// so setting one leaves the other as it was.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_prepareLoopStateName(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name prepareLoopStateName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index prepareLoopStateName on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.prepareLoopStateName);
		return 1;
	}

	/// <summary>
	/// Pushes the float field as a Lua number. Values written through set_prepareTime come back
	/// here after the float narrowing in that setter.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_prepareTime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name prepareTime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index prepareTime on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.prepareTime);
		return 1;
	}

	/// <summary>
	/// The Lua key is all lower case, enddelaytime, and must be spelled that way in scripts.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enddelaytime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name enddelaytime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index enddelaytime on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.enddelaytime);
		return 1;
	}

	/// <summary>
	/// Pushes the bool flag that set_isEnableInterrupt writes.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEnableInterrupt(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isEnableInterrupt");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isEnableInterrupt on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isEnableInterrupt);
		return 1;
	}

	/// <summary>
	/// Pushes a float. A value stored through set_frozenTargetTime returns at float precision, so
	/// 0.1 reads back as the nearest float, slightly above 0.1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_frozenTargetTime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name frozenTargetTime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index frozenTargetTime on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.frozenTargetTime);
		return 1;
	}

	/// <summary>
	/// Reads the flag only. Showing or removing a warning marker is done through OnShowWarning,
	/// ShowRectWarning and RemoveWarning.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_showWarning(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name showWarning");
			} else {
				LuaDLL.luaL_error(L, "attempt to index showWarning on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.showWarning);
		return 1;
	}

	/// <summary>
	/// Returned as a Lua boolean. It pairs with set_isUltimateSpell.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isUltimateSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isUltimateSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isUltimateSpell on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isUltimateSpell);
		return 1;
	}

	/// <summary>
	/// Returned as a Lua boolean. It pairs with set_isIgnoreObstacle.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isIgnoreObstacle(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isIgnoreObstacle");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isIgnoreObstacle on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isIgnoreObstacle);
		return 1;
	}

	/// <summary>
	/// customPara1 through customPara3 are plain ints with no meaning fixed by this binding. Their
	/// getters all push the stored int unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_customPara1(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name customPara1");
			} else {
				LuaDLL.luaL_error(L, "attempt to index customPara1 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.customPara1);
		return 1;
	}

	/// <summary>
	/// Same as get_customPara1, for the second slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_customPara2(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name customPara2");
			} else {
				LuaDLL.luaL_error(L, "attempt to index customPara2 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.customPara2);
		return 1;
	}

	/// <summary>
	/// Same as get_customPara1, for the third slot.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_customPara3(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name customPara3");
			} else {
				LuaDLL.luaL_error(L, "attempt to index customPara3 on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.customPara3);
		return 1;
	}

	/// <summary>
	/// Pushes the JudgeHighType enum value. set_judgeHighType expects that enum type back.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_judgeHighType(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name judgeHighType");
			} else {
				LuaDLL.luaL_error(L, "attempt to index judgeHighType on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.judgeHighType);
		return 1;
	}

	/// <summary>
	/// Uses PushArray, so the whole SpellEffectBase array goes to Lua as one value rather than
	/// element by element.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mulSpellEffects(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name mulSpellEffects");
			} else {
				LuaDLL.luaL_error(L, "attempt to index mulSpellEffects on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.mulSpellEffects);
		return 1;
	}

	/// <summary>
	/// The Lua key starts with a capital M, unlike mulSpellEffects. Both arrays are pushed with
	/// PushArray, and the binding keeps no link between their lengths.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MulSpellEffectTypes(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name MulSpellEffectTypes");
			} else {
				LuaDLL.luaL_error(L, "attempt to index MulSpellEffectTypes on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.MulSpellEffectTypes);
		return 1;
	}

	/// <summary>
	/// Pushes the float stored by set_mulSpellOnFriendRange.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mulSpellOnFriendRange(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name mulSpellOnFriendRange");
			} else {
				LuaDLL.luaL_error(L, "attempt to index mulSpellOnFriendRange on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.mulSpellOnFriendRange);
		return 1;
	}

	/// <summary>
	/// Pushes the flag as a Lua boolean. It is read and written like the other bool fields.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_canCastWithoutTarget(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name canCastWithoutTarget");
			} else {
				LuaDLL.luaL_error(L, "attempt to index canCastWithoutTarget on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.canCastWithoutTarget);
		return 1;
	}

	/// <summary>
	/// Pushes the float stored by set_enterSpellBlendTime.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enterSpellBlendTime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name enterSpellBlendTime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index enterSpellBlendTime on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.enterSpellBlendTime);
		return 1;
	}

	/// <summary>
	/// Pushes the array of NormalSpellBase entries with PushArray. set_nextSpells takes a whole
	/// array back at index 3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nextSpells(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name nextSpells");
			} else {
				LuaDLL.luaL_error(L, "attempt to index nextSpells on a nil value");
			}
		}

		LuaScriptMgr.PushArray(L, obj.nextSpells);
		return 1;
	}

	/// <summary>
	/// Pushes a single NormalSpellBase, unlike the nextSpells array.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_nextPrologueSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name nextPrologueSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index nextPrologueSpell on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.nextPrologueSpell);
		return 1;
	}

	/// <summary>
	/// Pushes the float minRange. Range tests are done by IsTargetInRange and
	/// IsTargetInSpecificRange, not here.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_minRange(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name minRange");
			} else {
				LuaDLL.luaL_error(L, "attempt to index minRange on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.minRange);
		return 1;
	}

	/// <summary>
	/// faceToAngle is static, so index 1 is not read and no null check runs. spell.faceToAngle and
	/// NormalSpellBase.faceToAngle give the same number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_faceToAngle(IntPtr L) {
		LuaScriptMgr.Push(L, NormalSpellBase.faceToAngle);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua, because the field table gives no setter. To change the remaining time,
	/// scripts call SetCooldown, ClearCooldown or ReduceCD.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cdRemain(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name cdRemain");
			} else {
				LuaDLL.luaL_error(L, "attempt to index cdRemain on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.cdRemain);
		return 1;
	}

	/// <summary>
	/// Read-only from Lua like cdRemain. It is a different member from the writable cooldown field.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CD(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name CD");
			} else {
				LuaDLL.luaL_error(L, "attempt to index CD on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.CD);
		return 1;
	}

	/// <summary>
	/// Pushes the int level. set_level drops any fraction before storing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_level(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name level");
			} else {
				LuaDLL.luaL_error(L, "attempt to index level on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.level);
		return 1;
	}

	/// <summary>
	/// Pushes the bool combinSubSpell. The key spelling must match the field table exactly.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_combinSubSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name combinSubSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index combinSubSpell on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.combinSubSpell);
		return 1;
	}

	/// <summary>
	/// Read-only: scripts can test whether the spell is processing, but this binding gives them no
	/// way to set the flag.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isProcessing(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isProcessing");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isProcessing on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isProcessing);
		return 1;
	}

	/// <summary>
	/// Read-only, like isProcessing. The value is whatever the IsHitOver member returns at the
	/// moment of the read.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsHitOver(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name IsHitOver");
			} else {
				LuaDLL.luaL_error(L, "attempt to index IsHitOver on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.IsHitOver);
		return 1;
	}

	/// <summary>
	/// Pushes the bool isEsSpell written by set_isEsSpell.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isEsSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isEsSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isEsSpell on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.isEsSpell);
		return 1;
	}

	/// <summary>
	/// Read-only. The key is spelled spellRantrge in the field table, so scripts must use that
	/// exact spelling.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spellRantrge(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name spellRantrge");
			} else {
				LuaDLL.luaL_error(L, "attempt to index spellRantrge on a nil value");
			}
		}

		LuaScriptMgr.Push(L, obj.spellRantrge);
		return 1;
	}

	/// <summary>
	/// A Lua assignment reaches a setter as object, key, value. The spell is at index 1, the field
	/// name at index 2 (not read), and the new value at index 3. The null check matches the
	/// getters.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillentry(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name skillentry");
			} else {
				LuaDLL.luaL_error(L, "attempt to index skillentry on a nil value");
			}
		}

		// GetNumber returns a double, and the cast to int drops the fraction toward zero. For
		// example, 7.9 stores 7 and -2.5 stores -2.
		obj.skillentry = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_skillneedlevel(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name skillneedlevel");
			} else {
				LuaDLL.luaL_error(L, "attempt to index skillneedlevel on a nil value");
			}
		}

		// Same truncation as skillentry: assigning 3.99 stores 3.
		obj.skillneedlevel = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cooldown(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name cooldown");
			} else {
				LuaDLL.luaL_error(L, "attempt to index cooldown on a nil value");
			}
		}

		// The double from Lua is narrowed to float. 1.25 fits exactly; a value with more
		// significant digits is rounded to the nearest float.
		obj.cooldown = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_normalSpellType(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name normalSpellType");
			} else {
				LuaDLL.luaL_error(L, "attempt to index normalSpellType on a nil value");
			}
		}

		// The object read from index 3 is unboxed as int and then converted to NormalSpellType. It
		// must therefore be a boxed value that the runtime accepts as int, or the unboxing throws.
		obj.normalSpellType = (NormalSpellType)(int)LuaScriptMgr.GetNetObject(L, 3, typeof(NormalSpellType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isBasicSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isBasicSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isBasicSpell on a nil value");
			}
		}

		// GetBoolean reads index 3 as a Lua boolean and stores it as the bool flag.
		obj.isBasicSpell = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dmgBase(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name dmgBase");
			} else {
				LuaDLL.luaL_error(L, "attempt to index dmgBase on a nil value");
			}
		}

		// The cast throws InvalidCastException if index 3 holds a C# object of a type other than
		// FormulaFloat.
		obj.dmgBase = (FormulaFloat)LuaScriptMgr.GetNetObject(L, 3, typeof(FormulaFloat));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_dmgRatio(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name dmgRatio");
			} else {
				LuaDLL.luaL_error(L, "attempt to index dmgRatio on a nil value");
			}
		}

		// Same conversion as set_dmgBase: the value at index 3 must be a FormulaFloat.
		obj.dmgRatio = (FormulaFloat)LuaScriptMgr.GetNetObject(L, 3, typeof(FormulaFloat));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_finalDmgRatio(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name finalDmgRatio");
			} else {
				LuaDLL.luaL_error(L, "attempt to index finalDmgRatio on a nil value");
			}
		}

		// Same conversion as set_dmgBase. Only finalDmgRatio changes; dmgBase and dmgRatio are
		// left as they were.
		obj.finalDmgRatio = (FormulaFloat)LuaScriptMgr.GetNetObject(L, 3, typeof(FormulaFloat));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DmgWeakArmor(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name DmgWeakArmor");
			} else {
				LuaDLL.luaL_error(L, "attempt to index DmgWeakArmor on a nil value");
			}
		}

		// Writes DmgWeakArmor from a FormulaFloat at index 3. The key keeps its capital letters.
		obj.DmgWeakArmor = (FormulaFloat)LuaScriptMgr.GetNetObject(L, 3, typeof(FormulaFloat));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_prepareStateName(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name prepareStateName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index prepareStateName on a nil value");
			}
		}

		// GetString reads index 3 and stores the result as prepareStateName.
		obj.prepareStateName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_prepareLoopStateName(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name prepareLoopStateName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index prepareLoopStateName on a nil value");
			}
		}

		// Stores only the loop state name. prepareStateName keeps its current value.
		obj.prepareLoopStateName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_prepareTime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name prepareTime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index prepareTime on a nil value");
			}
		}

		// Narrowed from double to float before storing, so get_prepareTime returns the float
		// value.
		obj.prepareTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enddelaytime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name enddelaytime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index enddelaytime on a nil value");
			}
		}

		// Narrowed to float in the same way as prepareTime.
		obj.enddelaytime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEnableInterrupt(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isEnableInterrupt");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isEnableInterrupt on a nil value");
			}
		}

		// Stores the bool from index 3 into isEnableInterrupt.
		obj.isEnableInterrupt = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_frozenTargetTime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name frozenTargetTime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index frozenTargetTime on a nil value");
			}
		}

		// Narrowed to float. For example, 0.5 is stored exactly, while 0.1 becomes the nearest
		// float.
		obj.frozenTargetTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_showWarning(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name showWarning");
			} else {
				LuaDLL.luaL_error(L, "attempt to index showWarning on a nil value");
			}
		}

		// Changes the flag only. A warning that is already showing is not removed here;
		// RemoveWarning does that.
		obj.showWarning = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isUltimateSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isUltimateSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isUltimateSpell on a nil value");
			}
		}

		// Stores the bool from index 3 into isUltimateSpell.
		obj.isUltimateSpell = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isIgnoreObstacle(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isIgnoreObstacle");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isIgnoreObstacle on a nil value");
			}
		}

		// Stores the bool from index 3 into isIgnoreObstacle.
		obj.isIgnoreObstacle = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_customPara1(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name customPara1");
			} else {
				LuaDLL.luaL_error(L, "attempt to index customPara1 on a nil value");
			}
		}

		// Truncated to int like skillentry: 12.6 stores 12.
		obj.customPara1 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_customPara2(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name customPara2");
			} else {
				LuaDLL.luaL_error(L, "attempt to index customPara2 on a nil value");
			}
		}

		// Truncated to int the same way as customPara1.
		obj.customPara2 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_customPara3(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name customPara3");
			} else {
				LuaDLL.luaL_error(L, "attempt to index customPara3 on a nil value");
			}
		}

		// Truncated to int the same way as customPara1.
		obj.customPara3 = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_judgeHighType(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name judgeHighType");
			} else {
				LuaDLL.luaL_error(L, "attempt to index judgeHighType on a nil value");
			}
		}

		// Same unboxing rule as set_normalSpellType: the object at index 3 is unboxed as int and
		// then converted to JudgeHighType.
		obj.judgeHighType = (JudgeHighType)(int)LuaScriptMgr.GetNetObject(L, 3, typeof(JudgeHighType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mulSpellEffects(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name mulSpellEffects");
			} else {
				LuaDLL.luaL_error(L, "attempt to index mulSpellEffects on a nil value");
			}
		}

		// GetArrayObject builds a SpellEffectBase array from the value at index 3. The whole field
		// is replaced; the old array is not merged with the new one.
		obj.mulSpellEffects = LuaScriptMgr.GetArrayObject<SpellEffectBase>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MulSpellEffectTypes(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name MulSpellEffectTypes");
			} else {
				LuaDLL.luaL_error(L, "attempt to index MulSpellEffectTypes on a nil value");
			}
		}

		// Replaces the Effct_Type array. It is set separately from mulSpellEffects, so a script
		// that keeps the two arrays in step must assign both.
		obj.MulSpellEffectTypes = LuaScriptMgr.GetArrayObject<Effct_Type>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mulSpellOnFriendRange(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name mulSpellOnFriendRange");
			} else {
				LuaDLL.luaL_error(L, "attempt to index mulSpellOnFriendRange on a nil value");
			}
		}

		// Narrowed to float before storing.
		obj.mulSpellOnFriendRange = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_canCastWithoutTarget(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name canCastWithoutTarget");
			} else {
				LuaDLL.luaL_error(L, "attempt to index canCastWithoutTarget on a nil value");
			}
		}

		// Stores the bool from index 3 into canCastWithoutTarget.
		obj.canCastWithoutTarget = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enterSpellBlendTime(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name enterSpellBlendTime");
			} else {
				LuaDLL.luaL_error(L, "attempt to index enterSpellBlendTime on a nil value");
			}
		}

		// Narrowed to float before storing.
		obj.enterSpellBlendTime = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nextSpells(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name nextSpells");
			} else {
				LuaDLL.luaL_error(L, "attempt to index nextSpells on a nil value");
			}
		}

		// Builds a NormalSpellBase array from index 3 and replaces the whole nextSpells field.
		obj.nextSpells = LuaScriptMgr.GetArrayObject<NormalSpellBase>(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_nextPrologueSpell(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name nextPrologueSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index nextPrologueSpell on a nil value");
			}
		}

		// Read with GetUnityObject and cast to NormalSpellBase, so index 3 must hold a wrapped
		// spell object.
		obj.nextPrologueSpell = (NormalSpellBase)LuaScriptMgr.GetUnityObject(L, 3, typeof(NormalSpellBase));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_minRange(IntPtr L) {
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name minRange");
			} else {
				LuaDLL.luaL_error(L, "attempt to index minRange on a nil value");
			}
		}

		obj.minRange = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_faceToAngle(IntPtr L) {
		// Writes the static field without reading index 1. Assigning faceToAngle through any spell
		// therefore changes it for every NormalSpellBase at once.
		NormalSpellBase.faceToAngle = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_level(IntPtr L) {
		// No check limits the level range; the number from index 3 is truncated to int and stored
		// as is, so 4.7 gives level 4.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name level");
			} else {
				LuaDLL.luaL_error(L, "attempt to index level on a nil value");
			}
		}

		obj.level = (int)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_combinSubSpell(IntPtr L) {
		// Stores the bool from index 3 into combinSubSpell.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name combinSubSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index combinSubSpell on a nil value");
			}
		}

		obj.combinSubSpell = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isEsSpell(IntPtr L) {
		// Stores the bool from index 3 into isEsSpell.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		NormalSpellBase obj = (NormalSpellBase)o;

		if (obj == null) {
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name isEsSpell");
			} else {
				LuaDLL.luaL_error(L, "attempt to index isEsSpell on a nil value");
			}
		}

		obj.isEsSpell = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Method callbacks start here. CheckArgsCount counts the spell too, so 1 means
	/// spell:GetCurTarget() called with no extra arguments. GetUnityObjectSelf reads index 1 as the
	/// spell and is passed the class name as the expected type.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit o = obj.GetCurTarget();
		// The GameUnit result is pushed as one return value.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Needs exactly two values: the spell and a GameUnit at index 2. It pushes nothing, so the Lua
	/// call returns no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		obj.Init(arg0);
		return 0;
	}

	/// <summary>
	/// Returns the bool from IsCooling as one Lua boolean.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsCooling(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		bool o = obj.IsCooling();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes the spell and one number. The number is narrowed to float before SetCooldown gets it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCooldown(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetCooldown(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only the spell and forwards the call with no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearCooldown(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.ClearCooldown();
		return 0;
	}

	/// <summary>
	/// The amount at index 2 is narrowed to float. The binding does not check its sign or size
	/// before passing it on.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReduceCD(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.ReduceCD(arg0);
		return 0;
	}

	/// <summary>
	/// Returns one float computed by the spell. Neither level nor cooldown is changed by the call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNextLevelCooldown(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float o = obj.GetNextLevelCooldown();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes the spell and a GameUnit at index 2, and returns nothing to Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CastSyn(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		obj.CastSyn(arg0);
		return 0;
	}

	/// <summary>
	/// Cast is overloaded, so the callback picks an overload from the number of stack values
	/// instead of calling CheckArgsCount.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Cast(IntPtr L) {
		// lua_gettop gives the number of values on the stack: the spell plus any arguments.
		int count = LuaDLL.lua_gettop(L);

		// spell:Cast() gives a count of 1 and calls Cast with no target. spell:Cast(unit) gives 2
		// and passes the GameUnit.
		if (count == 1) {
			NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
			obj.Cast();
			return 0;
		} else if (count == 2) {
			NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
			GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
			obj.Cast(arg0);
			return 0;
		}
		// Any other count, for example spell:Cast(a, b) with 3 values, lands here and raises a Lua
		// error.
		LuaDLL.luaL_error(L, "invalid arguments to method: NormalSpellBase.Cast");
		return 0;
	}

	/// <summary>
	/// Unlike Cast, always needs a GameUnit at index 2; a bare spell:CastWithCD() fails the count
	/// check.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CastWithCD(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		obj.CastWithCD(arg0);
		return 0;
	}

	/// <summary>
	/// Returns one bool from IsOverOnAnimationChange.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsOverOnAnimationChange(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		bool o = obj.IsOverOnAnimationChange();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the spell and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnSynBreak(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.OnSynBreak();
		return 0;
	}

	/// <summary>
	/// Calls OnShowWarning with no arguments.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnShowWarning(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.OnShowWarning();
		return 0;
	}

	/// <summary>
	/// Takes a GameUnit at index 2 and pushes the GameUnit that SelectTarget returns.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SelectTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		GameUnit o = obj.SelectTarget(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Returns one bool for the GameUnit at index 2.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsTargetInRange(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		bool o = obj.IsTargetInRange(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Same shape as IsTargetInRange: spell plus GameUnit in, one bool out. Only the called member
	/// differs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsTargetInSpecificRange(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		bool o = obj.IsTargetInSpecificRange(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the spell and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.ClearTarget();
		return 0;
	}

	/// <summary>
	/// Forwards directly to Interrupt. The callback does not read isEnableInterrupt first.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Interrupt(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.Interrupt();
		return 0;
	}

	/// <summary>
	/// Returns one float from GetStandardDmgAmount.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetStandardDmgAmount(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float o = obj.GetStandardDmgAmount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	/// <summary>
	/// Takes only the spell and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Cleanup(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.Cleanup();
		return 0;
	}

	/// <summary>
	/// A static method, so index 1 holds the SpellWarningType rather than a spell. The count check
	/// requires four values, but only index 1 is read; the three colors come back as return values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetDefaultWarningColor(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		// Same unboxing rule as the enum setters: the object is unboxed as int and then converted
		// to SpellWarningType.
		SpellWarningType arg0 = (SpellWarningType)(int)LuaScriptMgr.GetNetObject(L, 1, typeof(SpellWarningType));
		UnityEngine.Color arg1, arg2, arg3;
		NormalSpellBase.GetDefaultWarningColor(arg0, out arg1, out arg2, out arg3);
		// The colors are pushed in the order of the out parameters. In Lua, local a, b, c = ...
		// receives the first, second and third color.
		LuaScriptMgr.Push(L, arg1);
		LuaScriptMgr.Push(L, arg2);
		LuaScriptMgr.Push(L, arg3);
		return 3;
	}

	/// <summary>
	/// Four values: the spell, two numbers narrowed to float, and a SpellWarningType. Index 2
	/// becomes the first float argument and index 3 the second.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowRectWarning(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 4);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 3);
		SpellWarningType arg2 = (SpellWarningType)(int)LuaScriptMgr.GetNetObject(L, 4, typeof(SpellWarningType));
		obj.ShowRectWarning(arg0, arg1, arg2);
		return 0;
	}

	/// <summary>
	/// Takes only the spell and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RemoveWarning(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.RemoveWarning();
		return 0;
	}

	/// <summary>
	/// Takes a GameUnit at index 2 and passes it to ResetCurTarget. ClearTarget is the separate
	/// no-argument call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResetCurTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		obj.ResetCurTarget(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only the spell and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.HitTarget();
		return 0;
	}

	/// <summary>
	/// Passes the string from index 2 as it is; the binding does not parse it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitTargetAreaFly(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.HitTargetAreaFly(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as HitTargetAreaFly: spell plus one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitTargetFly(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.HitTargetFly(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as HitTargetAreaFly: spell plus one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitTargetPinPongFly(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.HitTargetPinPongFly(arg0);
		return 0;
	}

	/// <summary>
	/// Takes the spell and one number, narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBack(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.HitBack(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as HitBack: one number narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitForward(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.HitForward(arg0);
		return 0;
	}

	/// <summary>
	/// Takes one number, narrowed to float.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartNormalSkillColdTime(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.StartNormalSkillColdTime(arg0);
		return 0;
	}

	/// <summary>
	/// Takes a float at index 2, while the WithTime and WithStiff variants below take a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackToDest(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.HitBackToDest(arg0);
		return 0;
	}

	/// <summary>
	/// Takes a string at index 2, unlike HitBackToDest.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackToDestWithTime(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.HitBackToDestWithTime(arg0);
		return 0;
	}

	/// <summary>
	/// Takes a string at index 2 and passes it through unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackToDestWithStiff(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.HitBackToDestWithStiff(arg0);
		return 0;
	}

	/// <summary>
	/// Takes a string at index 2 and passes it through unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AreaHitBackWithStiff(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.AreaHitBackWithStiff(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only the spell and returns nothing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FinishSpell(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.FinishSpell();
		return 0;
	}

	/// <summary>
	/// HitBackTargetLight, HitBackTarget, HitBackTargetHeavy and HitBackTargetExtreme all take only
	/// the spell. They differ only in which member they call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackTargetLight(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.HitBackTargetLight();
		return 0;
	}

	/// <summary>
	/// See HitBackTargetLight; this one forwards to HitBackTarget.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.HitBackTarget();
		return 0;
	}

	/// <summary>
	/// See HitBackTargetLight; this one forwards to HitBackTargetHeavy.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackTargetHeavy(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.HitBackTargetHeavy();
		return 0;
	}

	/// <summary>
	/// See HitBackTargetLight; this one forwards to HitBackTargetExtreme.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitBackTargetExtreme(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.HitBackTargetExtreme();
		return 0;
	}

	/// <summary>
	/// Needs exactly seven values: the spell, an array of msg.SkillDamage, then five numbers.
	/// Argument order is kept: index 3 becomes the short, and indexes 4 to 7 become the four ints.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int HitTargetFromServer(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 7);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		msg.SkillDamage[] arg0 = LuaScriptMgr.GetArrayObject<msg.SkillDamage>(L, 2);
		// The number is cast to short with its fraction dropped, so 300.9 becomes 300. The four
		// ints below are truncated the same way.
		short arg1 = (short)LuaScriptMgr.GetNumber(L, 3);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 4);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 5);
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 6);
		int arg5 = (int)LuaScriptMgr.GetNumber(L, 7);
		obj.HitTargetFromServer(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	/// <summary>
	/// Pushes the GameUnit array from CollectTarget with PushArray as a single return value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CollectTarget(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		GameUnit[] o = obj.CollectTarget();
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	/// <summary>
	/// OnStompRadius and the stomp variants below each take the spell and one string, which is
	/// passed through unchanged.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnStompRadius(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnStompRadius(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as OnStompRadius: spell plus one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnStompForwardRadius(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnStompForwardRadius(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as OnStompRadius: spell plus one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnStompForwardRadiusWithBehitTime(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnStompForwardRadiusWithBehitTime(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as OnStompRadius: spell plus one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnStompRect(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnStompRect(arg0);
		return 0;
	}

	/// <summary>
	/// Same shape as OnStompRadius: spell plus one string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnStompSector(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.OnStompSector(arg0);
		return 0;
	}

	/// <summary>
	/// Takes a string at index 2. The binding does not pair this call with EndSkillMove; each is a
	/// separate call from the script.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartSkillMove(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.StartSkillMove(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only the spell. It is the no-argument counterpart of StartSkillMove.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EndSkillMove(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.EndSkillMove();
		return 0;
	}

	/// <summary>
	/// Takes a string at index 2. Like StartSkillMove, it is not paired automatically with its End
	/// call.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartSkillFace(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		string arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.StartSkillFace(arg0);
		return 0;
	}

	/// <summary>
	/// Takes only the spell. It is the no-argument counterpart of StartSkillFace.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EndSkillFace(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 1);
		NormalSpellBase obj = (NormalSpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "NormalSpellBase");
		obj.EndSkillFace();
		return 0;
	}

	/// <summary>
	/// Handles Lua == between two wrapped values. Both sides are converted with as, so anything
	/// that is not a UnityEngine.Object becomes null.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L) {
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object arg0 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object arg1 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Uses UnityEngine.Object's == operator, under which a destroyed object equals null. The
		// same spell on both sides gives true, and two values that both became null also give
		// true.
		bool o = arg0 == arg1;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
