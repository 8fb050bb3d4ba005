/*
 * Exposes the CityBuilding component to Lua scripts through uLua. Register builds one table of
 * method callbacks and one of property accessors, then hands both to LuaScriptMgr, which links
 * them to the "CityBuilding" library with Doodad as its base. Each callback reads its arguments
 * from the Lua stack and converts them with LuaScriptMgr helpers. It then forwards the call to the
 * real CityBuilding member, pushes any result back, and returns how many values it left on the
 * stack. Instance accessors take the building from stack slot 1, and setters take the new value
 * from slot 3. The two static flags, stopCheckInside and isFirstIn, ignore slot 1 and are shared
 * by every building.
 */
using System;
using System.Collections;
using UnityEngine;
using LuaInterface;

/// <summary>
/// A static adapter class that keeps no per-building state; its only field is the cached type
/// below.
/// </summary>
public class CityBuildingWrap
{
	/// <summary>
	/// GetClassType returns this unchanged so scripts can get the System.Type of CityBuilding.
	/// </summary>
	static Type classType = typeof(CityBuilding);

	public static void Register(IntPtr L)
	{
		// Names in this table become the callable members of the Lua library; "New" and "__eq"
		// route to the constructor guard and the equality metamethod rather than to CityBuilding
		// members.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("FindWithBuildingType", FindWithBuildingType),
			new LuaMethod("FindWithBuildingName", FindWithBuildingName),
			new LuaMethod("Start", Start),
			new LuaMethod("OnEnter", OnEnter),
			new LuaMethod("OnExit", OnExit),
			new LuaMethod("StopCheckInside", StopCheckInside),
			new LuaMethod("OnPress", OnPress),
			new LuaMethod("UnOnPress", UnOnPress),
			new LuaMethod("OnClick", OnClick),
			new LuaMethod("PlayFunctionOpenEffect", PlayFunctionOpenEffect),
			new LuaMethod("New", _CreateCityBuilding),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// Each entry pairs a property name with a getter and a setter: reading a building's
		// property in Lua goes through the getter, and assigning to it goes through the setter.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("hudTarget", get_hudTarget, set_hudTarget),
			new LuaField("buildingName", get_buildingName, set_buildingName),
			new LuaField("buildingType", get_buildingType, set_buildingType),
			new LuaField("effectOnFunctionOpen", get_effectOnFunctionOpen, set_effectOnFunctionOpen),
			new LuaField("cameraPosOnFunctionOpen", get_cameraPosOnFunctionOpen, set_cameraPosOnFunctionOpen),
			new LuaField("stopCheckInside", get_stopCheckInside, set_stopCheckInside),
			new LuaField("checkInside", get_checkInside, set_checkInside),
			new LuaField("isFirstIn", get_isFirstIn, set_isFirstIn),
		};

		// Names Doodad as the base type, so this library is registered as a child of the Doodad
		// library that DoodadWrap registers.
		LuaScriptMgr.RegisterLib(L, "CityBuilding", typeof(CityBuilding), regs, fields, typeof(Doodad));
	}

	/// <summary>
	/// Bound to "New" and always raises a Lua error, so Lua code cannot construct a CityBuilding
	/// and must get one from FindWithBuildingType, FindWithBuildingName or another binding.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateCityBuilding(IntPtr L)
	{
		LuaDLL.luaL_error(L, "CityBuilding class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getter pattern repeated below: slot 1 holds the building. When it resolves to null, a table
	/// in slot 1 is reported as an unknown member and anything else as indexing nil, so the message
	/// tells the script which mistake it made.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_hudTarget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hudTarget");
			else
				LuaDLL.luaL_error(L, "attempt to index hudTarget on a nil value");
		}

		LuaScriptMgr.Push(L, obj.hudTarget);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_buildingName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name buildingName");
			else
				LuaDLL.luaL_error(L, "attempt to index buildingName on a nil value");
		}

		LuaScriptMgr.Push(L, obj.buildingName);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_buildingType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name buildingType");
			else
				LuaDLL.luaL_error(L, "attempt to index buildingType on a nil value");
		}

		LuaScriptMgr.Push(L, obj.buildingType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_effectOnFunctionOpen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectOnFunctionOpen");
			else
				LuaDLL.luaL_error(L, "attempt to index effectOnFunctionOpen on a nil value");
		}

		LuaScriptMgr.Push(L, obj.effectOnFunctionOpen);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_cameraPosOnFunctionOpen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cameraPosOnFunctionOpen");
			else
				LuaDLL.luaL_error(L, "attempt to index cameraPosOnFunctionOpen on a nil value");
		}

		LuaScriptMgr.Push(L, obj.cameraPosOnFunctionOpen);
		return 1;
	}

	/// <summary>
	/// There is no slot-1 check because stopCheckInside is static: the value is the same whichever
	/// building, or even nil, is indexed.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_stopCheckInside(IntPtr L)
	{
		LuaScriptMgr.Push(L, CityBuilding.stopCheckInside);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_checkInside(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name checkInside");
			else
				LuaDLL.luaL_error(L, "attempt to index checkInside on a nil value");
		}

		LuaScriptMgr.Push(L, obj.checkInside);
		return 1;
	}

	/// <summary>
	/// isFirstIn is static too, so reading it through any building returns one flag shared by every
	/// building.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isFirstIn(IntPtr L)
	{
		LuaScriptMgr.Push(L, CityBuilding.isFirstIn);
		return 1;
	}

	/// <summary>
	/// Setter pattern repeated below: slot 1 is the building, slot 2 the property name and slot 3
	/// the assigned value, following the argument order Lua gives an assignment metamethod.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_hudTarget(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name hudTarget");
			else
				LuaDLL.luaL_error(L, "attempt to index hudTarget on a nil value");
		}

		// GetUnityObject converts slot 3 while requesting HudTarget; the explicit cast then
		// requires the result to be a HudTarget or null.
		obj.hudTarget = (HudTarget)LuaScriptMgr.GetUnityObject(L, 3, typeof(HudTarget));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_buildingName(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name buildingName");
			else
				LuaDLL.luaL_error(L, "attempt to index buildingName on a nil value");
		}

		obj.buildingName = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_buildingType(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name buildingType");
			else
				LuaDLL.luaL_error(L, "attempt to index buildingType on a nil value");
		}

		// The enum arrives as a boxed .NET object, so it is read with GetNetObject rather than as
		// a Lua number and then unboxed to CityBuildingType.
		obj.buildingType = (CityBuildingType)LuaScriptMgr.GetNetObject(L, 3, typeof(CityBuildingType));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_effectOnFunctionOpen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name effectOnFunctionOpen");
			else
				LuaDLL.luaL_error(L, "attempt to index effectOnFunctionOpen on a nil value");
		}

		obj.effectOnFunctionOpen = (EffectAutoDestruct)LuaScriptMgr.GetUnityObject(L, 3, typeof(EffectAutoDestruct));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_cameraPosOnFunctionOpen(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name cameraPosOnFunctionOpen");
			else
				LuaDLL.luaL_error(L, "attempt to index cameraPosOnFunctionOpen on a nil value");
		}

		obj.cameraPosOnFunctionOpen = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		return 0;
	}

	/// <summary>
	/// Writing this through any one building changes the static flag for all of them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_stopCheckInside(IntPtr L)
	{
		CityBuilding.stopCheckInside = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_checkInside(IntPtr L)
	{
		object o = LuaScriptMgr.GetLuaObject(L, 1);
		CityBuilding obj = (CityBuilding)o;

		if (obj == null)
		{
			LuaTypes types = LuaDLL.lua_type(L, 1);

			if (types == LuaTypes.LUA_TTABLE)
				LuaDLL.luaL_error(L, "unknown member name checkInside");
			else
				LuaDLL.luaL_error(L, "attempt to index checkInside on a nil value");
		}

		obj.checkInside = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isFirstIn(IntPtr L)
	{
		CityBuilding.isFirstIn = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	/// <summary>
	/// Overloaded dispatch that takes exactly one argument: an enum value goes to the
	/// CityBuildingType overload, and failing that, a number goes to the int overload. Any other
	/// count or type raises "invalid arguments".
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindWithBuildingType(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(CityBuildingType)))
		{
			CityBuildingType arg0 = (CityBuildingType)LuaScriptMgr.GetLuaObject(L, 1);
			CityBuilding obj = CityBuilding.FindWithBuildingType(arg0);
			LuaScriptMgr.Push(L, obj);
			return 1;
		}
		else if (count == 1 && LuaScriptMgr.CheckTypes(L, 1, typeof(int)))
		{
			// lua_tonumber yields a double; if a fractional number reaches this line, the cast
			// drops the fraction toward zero, so 2.9 becomes 2.
			int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
			CityBuilding obj = CityBuilding.FindWithBuildingType(arg0);
			LuaScriptMgr.Push(L, obj);
			return 1;
		}
		else
			LuaDLL.luaL_error(L, "invalid arguments to method: CityBuilding.FindWithBuildingType");

		// Reached only after the error branch; it reports no return values.
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindWithBuildingName(IntPtr L)
	{
		// Takes exactly one argument, the name string; whatever FindWithBuildingName returns is
		// pushed back unchanged.
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		CityBuilding obj = CityBuilding.FindWithBuildingName(arg0);
		LuaScriptMgr.Push(L, obj);
		return 1;
	}

	/// <summary>
	/// Instance calls below count self in the argument count, so a script call b:Start() counts as
	/// one argument, with Lua's colon syntax placing the building in slot 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Start(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		obj.Start();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnEnter(IntPtr L)
	{
		// Takes two arguments: the building, and the GameObject that is passed on to OnEnter.
		LuaScriptMgr.CheckArgsCount(L, 2);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.OnEnter(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnExit(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		obj.OnExit(arg0);
		return 0;
	}

	/// <summary>
	/// Static and argument-free: the enumerator that CityBuilding.StopCheckInside creates is
	/// returned to Lua without being iterated here, so running it is left to whoever receives it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopCheckInside(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		IEnumerator o = CityBuilding.StopCheckInside();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnPress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		obj.OnPress();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnOnPress(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		obj.UnOnPress();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClick(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		obj.OnClick();
		return 0;
	}

	/// <summary>
	/// Takes the building, a Camera and a completion callback; the callback slot may hold either a
	/// Lua function or a .NET Action.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayFunctionOpenEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		CityBuilding obj = (CityBuilding)LuaScriptMgr.GetUnityObjectSelf(L, 1, "CityBuilding");
		Camera arg0 = (Camera)LuaScriptMgr.GetUnityObject(L, 2, typeof(Camera));
		Action arg1 = null;
		LuaTypes funcType4 = LuaDLL.lua_type(L, 3);

		// A value that is not a Lua function is read as a .NET Action object, which lets a script
		// pass along a delegate it already holds.
		if (funcType4 != LuaTypes.LUA_TFUNCTION)
		{
			arg1 = (Action)LuaScriptMgr.GetNetObject(L, 3, typeof(Action));
		}
		else
		{
			// The Lua function is captured in a closure so the C# side can invoke it as a plain
			// Action whenever PlayFunctionOpenEffect runs its callback; the call passes no
			// arguments and ignores any results.
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			arg1 = () =>
			{
				func.Call();
			};
		}

		obj.PlayFunctionOpenEffect(arg0, arg1);
		return 0;
	}

	/// <summary>
	/// Equality metamethod: both operands are cast with as, so any non-Unity value becomes null.
	/// The comparison uses UnityEngine.Object's overloaded ==, under which a destroyed object
	/// equals null, so a destroyed building and nil compare equal.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object l = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object r = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = l == r;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
