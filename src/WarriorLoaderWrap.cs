/*
 * Binds the methods of WarriorLoader to Lua as a library named "WarriorLoader", with MonoBehaviour
 * passed as its base type. Register must run against a Lua state before scripts can reach any of
 * these entries. Each callback reads its arguments from the Lua stack by position, converts them
 * to engine or game types, and forwards them to WarriorLoader. It then returns the number of
 * values it pushed back. Lua functions given as callbacks are wrapped in C# delegates that call
 * back into Lua through protected calls.
 */
using System;
using LuaInterface;

public class WarriorLoaderWrap
{
    public static void Register(IntPtr L)
    {
  		// Each entry maps a Lua-visible name to its callback. "New" points at a function that only
  		// raises an error, and "__eq" supplies the equality operator for the library's objects.
  		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("LoadWarriorAsync", LoadWarriorAsync),
			new LuaMethod("UpdateWarriorAppearance", UpdateWarriorAppearance),
			new LuaMethod("UpdateWeaponAppearance", UpdateWeaponAppearance),
			new LuaMethod("ChangeMaterial", ChangeMaterial),
			new LuaMethod("CreateWalkWarrior", CreateWalkWarrior),
			new LuaMethod("CreateWalkWarriorEx", CreateWalkWarriorEx),
			new LuaMethod("DeleteWalkWarrior", DeleteWalkWarrior),
			new LuaMethod("LoadWeaponAvatar", LoadWeaponAvatar),
			new LuaMethod("New", _CreateWarriorLoader),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		// No fields are exposed, but RegisterLib still takes the empty array.
		LuaField[] fields = new LuaField[]
		{
		};

        LuaScriptMgr.RegisterLib(L, "WarriorLoader", typeof(WarriorLoader), regs, fields, typeof(UnityEngine.MonoBehaviour));
    }

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateWarriorLoader(IntPtr L)
	{
		// luaL_error raises a Lua error and does not return normally, so the return below only
		// satisfies the delegate signature.
		LuaDLL.luaL_error(L, "WarriorLoader class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes the cached Type object and reports one result to Lua.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	static Type classType = typeof(WarriorLoader);

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadWarriorAsync(IntPtr L)
	{
		// Exactly four arguments are required; any other count raises a Lua error.
		LuaScriptMgr.CheckArgsCount(L, 4);
		WarriorCard arg0 = (WarriorCard)LuaScriptMgr.GetNetObject(L, 1, typeof(WarriorCard));
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		UnityEngine.Quaternion arg2 = LuaScriptMgr.GetQuaternion(L, 3);
		System.Action<Warrior> arg3 = null;
		LuaTypes funcType3 = LuaDLL.lua_type(L, 4);

		// Anything other than a Lua function is read as an existing .NET Action<Warrior> object.
		if (funcType3 != LuaTypes.LUA_TFUNCTION)
		{
			 arg3 = (System.Action<Warrior>)LuaScriptMgr.GetNetObject(L, 4, typeof(System.Action<Warrior>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			// The wrapper keeps func and L. When invoked, BeginPCall records the stack top, the
			// Warrior is pushed as the single argument, and EndPCall restores the stack
			// afterwards.
			arg3 = (param0) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(top, 1);
				func.EndPCall(top);
			};
		}

		// The callback may fire after this method returns, so it runs against the captured state
		// L.
		WarriorLoader.LoadWarriorAsync(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateWarriorAppearance(IntPtr L)
	{
		// The overload is chosen by argument count. Two arguments mean a GameObject and a
		// WarriorCard; three mean a GameObject and two numbers. The numbers are truncated by the
		// int cast, so 2.7 becomes 2.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			WarriorCard arg1 = (WarriorCard)LuaScriptMgr.GetNetObject(L, 2, typeof(WarriorCard));
			WarriorLoader.UpdateWarriorAppearance(arg0, arg1);
			return 0;
		}
		else if (count == 3)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			WarriorLoader.UpdateWarriorAppearance(arg0, arg1, arg2);
			return 0;
		}
		// Any count other than two or three ends here with a Lua error.
		LuaDLL.luaL_error(L, "invalid arguments to method: WarriorLoader.UpdateWarriorAppearance");

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateWeaponAppearance(IntPtr L)
	{
		// Three arguments mean a GameObject, a number and a WarriorCard; four mean a GameObject
		// and three numbers. Every other count falls through to the error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			WarriorCard arg2 = (WarriorCard)LuaScriptMgr.GetNetObject(L, 3, typeof(WarriorCard));
			WarriorLoader.UpdateWeaponAppearance(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 4)
		{
			UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
			int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
			int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
			int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
			WarriorLoader.UpdateWeaponAppearance(arg0, arg1, arg2, arg3);
			return 0;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: WarriorLoader.UpdateWeaponAppearance");

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChangeMaterial(IntPtr L)
	{
		// The arguments are, in order, the target object, a string and the material template.
		LuaScriptMgr.CheckArgsCount(L, 3);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		AvatarMaterialTemplate arg2 = (AvatarMaterialTemplate)LuaScriptMgr.GetNetObject(L, 3, typeof(AvatarMaterialTemplate));
		WarriorLoader.ChangeMaterial(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateWalkWarrior(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Lua numbers arrive as doubles, and the long cast drops any fraction, so 12.9 becomes 12.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		System.Action<long,Warrior> arg1 = null;
		LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

		// The callback is handled as in LoadWarriorAsync, except that the wrapper pushes two
		// arguments: the id and the Warrior.
		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 arg1 = (System.Action<long,Warrior>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<long,Warrior>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
			arg1 = (param0, param1) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				func.EndPCall(top);
			};
		}

		WarriorLoader.CreateWalkWarrior(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateWalkWarriorEx(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// This is the only instance method here, so argument 1 must be the WarriorLoader itself
		// and the remaining arguments shift by one.
		WarriorLoader obj = (WarriorLoader)LuaScriptMgr.GetUnityObjectSelf(L, 1, "WarriorLoader");
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 2);
		System.Action<long,Warrior> arg1 = null;
		LuaTypes funcType2 = LuaDLL.lua_type(L, 3);

		if (funcType2 != LuaTypes.LUA_TFUNCTION)
		{
			 arg1 = (System.Action<long,Warrior>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<long,Warrior>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			arg1 = (param0, param1) =>
			{
				int top = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				LuaScriptMgr.Push(L, param1);
				func.PCall(top, 2);
				func.EndPCall(top);
			};
		}

		// The IEnumerator is not iterated here; it is pushed to Lua as the single result.
		System.Collections.IEnumerator o = obj.CreateWalkWarriorEx(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DeleteWalkWarrior(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		Warrior arg0 = (Warrior)LuaScriptMgr.GetUnityObject(L, 1, typeof(Warrior));
		WarriorLoader.DeleteWalkWarrior(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadWeaponAvatar(IntPtr L)
	{
		// Six arguments are required. The last one is read as a value of any type and passed
		// through untyped.
		LuaScriptMgr.CheckArgsCount(L, 6);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		UnityEngine.Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		int arg3 = (int)LuaScriptMgr.GetNumber(L, 4);
		int arg4 = (int)LuaScriptMgr.GetNumber(L, 5);
		object arg5 = LuaScriptMgr.GetVarObject(L, 6);
		WarriorLoader.LoadWeaponAvatar(arg0, arg1, arg2, arg3, arg4, arg5);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The `as` cast yields null for values that are not Unity objects. Two such values
		// therefore compare equal, and Unity's == treats a destroyed object as equal to null.
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
