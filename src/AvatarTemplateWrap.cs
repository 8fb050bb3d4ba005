/*
 * Exposes AvatarTemplate objects to Lua scripts through uLua. Register gives LuaScriptMgr a table
 * of method callbacks and a table of field getter and setter pairs under the Lua name
 * AvatarTemplate. Every callback receives the Lua state, reads its arguments from the Lua stack
 * and returns how many values it pushed back. Field getters and setters take the object from stack
 * slot 1 and raise a Lua error when that slot holds no AvatarTemplate; setters then read the new
 * value from slot 3 and convert it to the field's type. Register must run on a Lua state before
 * scripts there can use any of these names.
 */
using System;
using LuaInterface;

public class AvatarTemplateWrap
{
	/// <summary>
	/// Holds only static callbacks, so an instance carries no state and the constructor has nothing
	/// to set up.
	/// </summary>
	public AvatarTemplateWrap()
	{
	}

	/// <summary>
	/// Created once in a static field and shared by every Lua state that registers this class;
	/// GetClassType pushes this same Type object.
	/// </summary>
	private static Type classType = typeof(AvatarTemplate);

	/// <summary>
	/// Builds the method and field tables and passes them to LuaScriptMgr.RegisterLib, together
	/// with the library name AvatarTemplate, the wrapped type and System.Object as base type. A
	/// script name reaches a callback only if it is listed in one of these tables.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// New is bound to _CreateAvatarTemplate, so scripts construct with AvatarTemplate.New().
		// Init and GetKey expect the instance as their only argument, as in obj:Init().
		LuaMethod[] reg = new LuaMethod[]
		{
			new LuaMethod("Init", Init),
			new LuaMethod("GetKey", GetKey),
			new LuaMethod("New", _CreateAvatarTemplate),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Pairs each Lua-visible name with a getter that pushes one value and a setter that pushes
		// none. Each name is repeated by hand in the error messages inside its own pair of
		// callbacks, so a rename must change both places.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("entry", get_entry, set_entry),
			new LuaField("avatarPath", get_avatarPath, set_avatarPath),
			new LuaField("eventPath", get_eventPath, set_eventPath),
			new LuaField("materialPath", get_materialPath, set_materialPath),
			new LuaField("iconPath", get_iconPath, set_iconPath),
			new LuaField("halfIcon", get_halfIcon, set_halfIcon),
			new LuaField("halfBGIcon", get_halfBGIcon, set_halfBGIcon),
			new LuaField("fullBGIcon", get_fullBGIcon, set_fullBGIcon),
			new LuaField("guiPosition", get_guiPosition, set_guiPosition),
			new LuaField("guiAvatarPosition", get_guiAvatarPosition, set_guiAvatarPosition),
			new LuaField("guiScale", get_guiScale, set_guiScale),
			new LuaField("guiAvatarScale", get_guiAvatarScale, set_guiAvatarScale),
			new LuaField("guiRotate", get_guiRotate, set_guiRotate),
			new LuaField("guiAvatarRotate", get_guiAvatarRotate, set_guiAvatarRotate),
			new LuaField("desc", get_desc, set_desc),
			new LuaField("bindEffects", get_bindEffects, set_bindEffects),
			new LuaField("isAlwaysAnimate", get_isAlwaysAnimate, set_isAlwaysAnimate),
			new LuaField("isloadcityres", get_isloadcityres, set_isloadcityres),
		};

		LuaScriptMgr.RegisterLib(L, "AvatarTemplate", typeof(AvatarTemplate), reg, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAvatarTemplate(IntPtr L)
	{
		// lua_gettop counts the arguments on the stack. AvatarTemplate.New() gives 0, but
		// AvatarTemplate:New() passes the library table as an argument, gives 1, and falls through
		// to the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 0)
		{
			// Only the parameterless constructor can be reached from Lua; fields change afterwards
			// through Init or the setters.
			AvatarTemplate obj = new AvatarTemplate();
			LuaScriptMgr.PushObject(L, obj);
			// Returns 1 because exactly one value, the new object, is left on the stack for the
			// caller.
			return 1;
		}

		// Reached for any argument count other than zero; the 0 returned after the error call
		// means nothing is pushed.
		LuaDLL.luaL_error(L, "invalid arguments to method: AvatarTemplate.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Never reads the stack, so any arguments given are ignored; it always returns the cached
		// Type as one value.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_entry(IntPtr L)
	{
		// Slot 1 is the object whose field is being read. GetLuaObject resolves it to a C# object
		// or null, and the cast accepts only an AvatarTemplate or null.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		// Null means slot 1 did not resolve to an object. A plain Lua table gets "unknown member
		// name entry", and anything else, such as nil, gets the nil-index message.
		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name entry");
			else
				LuaDLL.luaL_error(L, "attempt to index entry on a nil value");
		}

		LuaScriptMgr.Push(L, obj.entry);
		return 1;
	}

	/// <summary>
	/// Same slot 1 check as get_entry, then pushes avatarPath, which set_avatarPath fills from a
	/// Lua string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_avatarPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name avatarPath");
			else
				LuaDLL.luaL_error(L, "attempt to index avatarPath on a nil value");
		}

		LuaScriptMgr.Push(L, obj.avatarPath);
		return 1;
	}

	/// <summary>
	/// Pushes eventPath after the shared receiver check; the error texts name eventPath so the
	/// script can see which access failed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_eventPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name eventPath");
			else
				LuaDLL.luaL_error(L, "attempt to index eventPath on a nil value");
		}

		LuaScriptMgr.Push(L, obj.eventPath);
		return 1;
	}

	/// <summary>
	/// Pushes materialPath; its setter reads slot 3 with GetString, like the other path fields.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_materialPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name materialPath");
			else
				LuaDLL.luaL_error(L, "attempt to index materialPath on a nil value");
		}

		LuaScriptMgr.Push(L, obj.materialPath);
		return 1;
	}

	/// <summary>
	/// Pushes iconPath; the receiver check and messages follow get_entry, and only the member name
	/// differs.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_iconPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name iconPath");
			else
				LuaDLL.luaL_error(L, "attempt to index iconPath on a nil value");
		}

		LuaScriptMgr.Push(L, obj.iconPath);
		return 1;
	}

	/// <summary>
	/// Pushes halfIcon, which set_halfIcon writes as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_halfIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name halfIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index halfIcon on a nil value");
		}

		LuaScriptMgr.Push(L, obj.halfIcon);
		return 1;
	}

	/// <summary>
	/// Pushes halfBGIcon, which set_halfBGIcon writes as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_halfBGIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name halfBGIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index halfBGIcon on a nil value");
		}

		LuaScriptMgr.Push(L, obj.halfBGIcon);
		return 1;
	}

	/// <summary>
	/// Pushes fullBGIcon, which set_fullBGIcon writes as a string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_fullBGIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fullBGIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index fullBGIcon on a nil value");
		}

		LuaScriptMgr.Push(L, obj.fullBGIcon);
		return 1;
	}

	/// <summary>
	/// Pushes guiPosition. Its setter reads slot 3 with GetString, while the guiAvatarPosition
	/// setter uses GetVector3, so the two position fields take different kinds of Lua value.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_guiPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiPosition");
			else
				LuaDLL.luaL_error(L, "attempt to index guiPosition on a nil value");
		}

		LuaScriptMgr.Push(L, obj.guiPosition);
		return 1;
	}

	/// <summary>
	/// Pushes guiAvatarPosition, which set_guiAvatarPosition fills from a Lua Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_guiAvatarPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiAvatarPosition");
			else
				LuaDLL.luaL_error(L, "attempt to index guiAvatarPosition on a nil value");
		}

		LuaScriptMgr.Push(L, obj.guiAvatarPosition);
		return 1;
	}

	/// <summary>
	/// Pushes guiScale. set_guiScale takes a string, whereas guiAvatarScale takes a Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_guiScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiScale");
			else
				LuaDLL.luaL_error(L, "attempt to index guiScale on a nil value");
		}

		LuaScriptMgr.Push(L, obj.guiScale);
		return 1;
	}

	/// <summary>
	/// Pushes guiAvatarScale, which its setter fills through GetVector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_guiAvatarScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiAvatarScale");
			else
				LuaDLL.luaL_error(L, "attempt to index guiAvatarScale on a nil value");
		}

		LuaScriptMgr.Push(L, obj.guiAvatarScale);
		return 1;
	}

	/// <summary>
	/// Pushes guiRotate, which is set as a string; the guiAvatarRotate pair below uses a Vector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_guiRotate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiRotate");
			else
				LuaDLL.luaL_error(L, "attempt to index guiRotate on a nil value");
		}

		LuaScriptMgr.Push(L, obj.guiRotate);
		return 1;
	}

	/// <summary>
	/// Pushes guiAvatarRotate, which is set through GetVector3.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_guiAvatarRotate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiAvatarRotate");
			else
				LuaDLL.luaL_error(L, "attempt to index guiAvatarRotate on a nil value");
		}

		LuaScriptMgr.Push(L, obj.guiAvatarRotate);
		return 1;
	}

	/// <summary>
	/// Pushes desc, which set_desc fills from a Lua string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_desc(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name desc");
			else
				LuaDLL.luaL_error(L, "attempt to index desc on a nil value");
		}

		LuaScriptMgr.Push(L, obj.desc);
		return 1;
	}

	/// <summary>
	/// Pushes bindEffects, which its setter stores from a single Lua string.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_bindEffects(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name bindEffects");
			else
				LuaDLL.luaL_error(L, "attempt to index bindEffects on a nil value");
		}

		LuaScriptMgr.Push(L, obj.bindEffects);
		return 1;
	}

	/// <summary>
	/// Pushes isAlwaysAnimate; its setter stores an Int32 truncated from a Lua number.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isAlwaysAnimate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isAlwaysAnimate");
			else
				LuaDLL.luaL_error(L, "attempt to index isAlwaysAnimate on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isAlwaysAnimate);
		return 1;
	}

	/// <summary>
	/// Pushes isloadcityres, which is likewise set as a truncated Int32.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isloadcityres(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isloadcityres");
			else
				LuaDLL.luaL_error(L, "attempt to index isloadcityres on a nil value");
		}

		LuaScriptMgr.Push(L, obj.isloadcityres);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_entry(IntPtr L)
	{
		// Setters use the same receiver check as the getters, so assigning to a field of nil or of
		// a plain table raises the same messages as reading it.
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name entry");
			else
				LuaDLL.luaL_error(L, "attempt to index entry on a nil value");
		}

		// Slot 3 holds the assigned value, as in the Lua assignment obj.entry = v. GetNumber
		// yields a double and the Int32 cast truncates toward zero, so 7.9 stores 7 and -2.5
		// stores -2.
		obj.entry = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		// Returns 0 because an assignment leaves no result for Lua.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_avatarPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name avatarPath");
			else
				LuaDLL.luaL_error(L, "attempt to index avatarPath on a nil value");
		}

		// GetString reads slot 3 as text, and the result replaces the previous path.
		obj.avatarPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_eventPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name eventPath");
			else
				LuaDLL.luaL_error(L, "attempt to index eventPath on a nil value");
		}

		// Slot 2 is not read, because this callback serves only eventPath; the value comes from
		// slot 3.
		obj.eventPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_materialPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name materialPath");
			else
				LuaDLL.luaL_error(L, "attempt to index materialPath on a nil value");
		}

		// Stores materialPath from slot 3 as a string.
		obj.materialPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_iconPath(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name iconPath");
			else
				LuaDLL.luaL_error(L, "attempt to index iconPath on a nil value");
		}

		// Stores iconPath from slot 3 as a string.
		obj.iconPath = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_halfIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name halfIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index halfIcon on a nil value");
		}

		// Stores halfIcon from slot 3 as a string.
		obj.halfIcon = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_halfBGIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name halfBGIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index halfBGIcon on a nil value");
		}

		// Stores halfBGIcon from slot 3 as a string.
		obj.halfBGIcon = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_fullBGIcon(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name fullBGIcon");
			else
				LuaDLL.luaL_error(L, "attempt to index fullBGIcon on a nil value");
		}

		// Stores fullBGIcon from slot 3 as a string.
		obj.fullBGIcon = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_guiPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiPosition");
			else
				LuaDLL.luaL_error(L, "attempt to index guiPosition on a nil value");
		}

		// guiPosition is read with GetString, so the script assigns text here rather than a
		// Vector3.
		obj.guiPosition = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_guiAvatarPosition(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiAvatarPosition");
			else
				LuaDLL.luaL_error(L, "attempt to index guiAvatarPosition on a nil value");
		}

		// GetVector3 reads slot 3 as a Vector3, which sets this field apart from guiPosition
		// above.
		obj.guiAvatarPosition = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_guiScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiScale");
			else
				LuaDLL.luaL_error(L, "attempt to index guiScale on a nil value");
		}

		// guiScale is read as a string, unlike guiAvatarScale below.
		obj.guiScale = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_guiAvatarScale(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiAvatarScale");
			else
				LuaDLL.luaL_error(L, "attempt to index guiAvatarScale on a nil value");
		}

		// Reads slot 3 with GetVector3 for the avatar scale.
		obj.guiAvatarScale = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_guiRotate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiRotate");
			else
				LuaDLL.luaL_error(L, "attempt to index guiRotate on a nil value");
		}

		// guiRotate is read as a string, unlike guiAvatarRotate below.
		obj.guiRotate = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_guiAvatarRotate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name guiAvatarRotate");
			else
				LuaDLL.luaL_error(L, "attempt to index guiAvatarRotate on a nil value");
		}

		// Reads slot 3 with GetVector3 for the avatar rotation.
		obj.guiAvatarRotate = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_desc(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name desc");
			else
				LuaDLL.luaL_error(L, "attempt to index desc on a nil value");
		}

		// Stores desc from slot 3 as a string.
		obj.desc = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_bindEffects(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name bindEffects");
			else
				LuaDLL.luaL_error(L, "attempt to index bindEffects on a nil value");
		}

		// bindEffects takes one string from slot 3, replacing the whole previous value.
		obj.bindEffects = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isAlwaysAnimate(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isAlwaysAnimate");
			else
				LuaDLL.luaL_error(L, "attempt to index isAlwaysAnimate on a nil value");
		}

		// The flag is an Int32 from a Lua number, so scripts pass numbers such as 1 or 0. The cast
		// truncates, so 1.7 stores 1 and 0.4 stores 0.
		obj.isAlwaysAnimate = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isloadcityres(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		AvatarTemplate obj = (AvatarTemplate)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name isloadcityres");
			else
				LuaDLL.luaL_error(L, "attempt to index isloadcityres on a nil value");
		}

		// Same number-to-Int32 truncation as isAlwaysAnimate; for example, 2.0 stores 2.
		obj.isloadcityres = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// Requires exactly one argument, the instance itself, so the call must be obj:Init().
		// Calling obj.Init() with no argument fails this count check.
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes the instance from slot 1, passing the name AvatarTemplate along for the lookup.
		AvatarTemplate obj = (AvatarTemplate)LuaScriptMgr.GetNetObjectSelf(L, 1, "AvatarTemplate");
		obj.Init();
		// Init's work stays on the C# object, and nothing goes back to Lua, so the callback
		// returns 0.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetKey(IntPtr L)
	{
		// Same single-argument rule as Init, so scripts call obj:GetKey().
		LuaScriptMgr.CheckArgsCount(L, 1);
		AvatarTemplate obj = (AvatarTemplate)LuaScriptMgr.GetNetObjectSelf(L, 1, "AvatarTemplate");
		int o = obj.GetKey();
		// The int key is pushed as a Lua number, and the return of 1 reports that one result.
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
