/*
 * Exposes SpellBase components to Lua the same way: three methods, six get/set fields and the New,
 * GetClassType and __eq hooks are registered under SpellBase with MonoBehaviour as the base type.
 * Field accessors find the instance in stack slot 1 and raise a Lua error if it is missing.
 * Setters take the new value from slot 3. The name, comment and description fields travel as Lua
 * strings, while icon, tagIcon and formulaContext travel as C# object handles. Init must receive a
 * GameUnit, and each description call returns one string.
 */
using LuaInterface;

public class SpellBaseWrap
{
    public SpellBaseWrap() { }
	/// <summary>
	/// Looked up once, so GetClassType always pushes the same Type object.
	/// </summary>
	private static System.Type classType = typeof(SpellBase);

	public static void Register(System.IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("GetDescription", GetDescription),
			new LuaMethod("GetNextDescription", GetNextDescription),
			new LuaMethod("New", _CreateSpellBase),
			new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a getter with a setter. Its name is the key scripts index, so renaming
		// an entry changes the member visible to Lua, and the error strings inside its accessors
		// would then no longer match.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("spellName", get_spellName, set_spellName),
			new LuaField("comment", get_comment, set_comment),
			new LuaField("description", get_description, set_description),
			new LuaField("icon", get_icon, set_icon),
			new LuaField("tagIcon", get_tagIcon, set_tagIcon),
            new LuaField("formulaContext", get_formulaContext, set_formulaContext)
		};

		LuaScriptMgr.RegisterLib(L, "SpellBase", typeof(SpellBase), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSpellBase(System.IntPtr L)
	{
		// Raising a Lua error makes SpellBase.New unusable, so scripts can only work with spells
		// that already exist on the C# side.
		LuaDLL.luaL_error(L, "SpellBase class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_spellName(System.IntPtr L)
	{
        // A null result means slot 1 held no C# object. The branch chooses the message: a plain
        // Lua table reports an unknown member, and anything else, such as nil, reports indexing a
        // nil value.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name spellName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index spellName on a nil value");
			}
		}

        // luaL_error does not return, so this line runs only with a non-null obj. The string is
        // pushed as a Lua string, and the 1 returned counts that single value.
        LuaScriptMgr.Push(L, obj.spellName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_comment(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name comment");
			} else {
				LuaDLL.luaL_error(L, "attempt to index comment on a nil value");
			}
		}

        LuaScriptMgr.Push(L, obj.comment);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_description(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name description");
			} else {
				LuaDLL.luaL_error(L, "attempt to index description on a nil value");
			}
		}

        LuaScriptMgr.Push(L, obj.description);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_icon(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name icon");
			} else {
				LuaDLL.luaL_error(L, "attempt to index icon on a nil value");
			}
		}

        // PushObject is used instead of Push, so the TextureEx reaches Lua as an object handle
        // that set_icon or set_tagIcon can later accept back.
        LuaScriptMgr.PushObject(L, obj.icon);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_tagIcon(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name tagIcon");
			} else {
				LuaDLL.luaL_error(L, "attempt to index tagIcon on a nil value");
			}
		}

        LuaScriptMgr.PushObject(L, obj.tagIcon);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_formulaContext(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name formulaContext");
			} else {
				LuaDLL.luaL_error(L, "attempt to index formulaContext on a nil value");
			}
		}

        // The MathParser is pushed as an object handle, so a script can call its members or assign
        // it to another spell's formulaContext.
        LuaScriptMgr.PushObject(L, obj.formulaContext);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_spellName(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name spellName");
			} else {
				LuaDLL.luaL_error(L, "attempt to index spellName on a nil value");
			}
		}

        // Slot 2, the key of the assignment, is skipped; the text is read from slot 3 and no
        // values are returned.
        obj.spellName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_comment(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name comment");
			} else {
				LuaDLL.luaL_error(L, "attempt to index comment on a nil value");
			}
		}

        obj.comment = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_description(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name description");
			} else {
				LuaDLL.luaL_error(L, "attempt to index description on a nil value");
			}
		}

        obj.description = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_icon(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name icon");
			} else {
				LuaDLL.luaL_error(L, "attempt to index icon on a nil value");
			}
		}

        // GetNetObject reads slot 3 with TextureEx as the expected type before the cast stores it.
        obj.icon = (TextureEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TextureEx));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_tagIcon(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name tagIcon");
			} else {
				LuaDLL.luaL_error(L, "attempt to index tagIcon on a nil value");
			}
		}

        obj.tagIcon = (TextureEx)LuaScriptMgr.GetNetObject(L, 3, typeof(TextureEx));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_formulaContext(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SpellBase obj = (SpellBase)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name formulaContext");
			} else {
				LuaDLL.luaL_error(L, "attempt to index formulaContext on a nil value");
			}
		}

        // The parser is read from slot 3 the same way, with Mathos.Parser.MathParser as the
        // expected type.
        obj.formulaContext = (Mathos.Parser.MathParser)LuaScriptMgr.GetNetObject(L, 3, typeof(Mathos.Parser.MathParser));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(System.IntPtr L)
	{
		// Exactly two arguments: the spell in slot 1 and the unit in slot 2.
		LuaScriptMgr.CheckArgsCount(L, 2);
		SpellBase obj = (SpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellBase");
		// Slot 2 is converted with GameUnit as the expected Unity type before Init receives it.
		GameUnit arg0 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameUnit));
		obj.Init(arg0);
		return 0;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetDescription(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        SpellBase obj = (SpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellBase");
        // The component builds the text and this wrapper pushes it as one Lua string.
        string str = obj.GetDescription();
        LuaScriptMgr.Push(L, str);
        return 1;
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int GetNextDescription(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 1);
        SpellBase obj = (SpellBase)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SpellBase");
        // Works like GetDescription, except the text comes from GetNextDescription on the same
        // instance.
        string str = obj.GetNextDescription();
        LuaScriptMgr.Push(L, str);
        return 1;
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // Non-Unity values and nil become null, and destroyed Unity objects also compare equal to
        // null. Two such operands give true, so a destroyed spell equals nil in Lua.
        UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = left == right;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
