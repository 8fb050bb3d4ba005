/*
 * Exposes the static AvatarLoader methods to Lua under the table name "AvatarLoader". Register
 * pairs each Lua-visible name with a callback and hands the list to LuaScriptMgr.RegisterLib. Each
 * callback reads its arguments from the Lua stack by position, starting at index 1, and converts
 * them to .NET types. It then calls the matching AvatarLoader member and returns how many values
 * it pushed back to Lua. Overloads are picked by argument count, and Lua functions passed as
 * callbacks are wrapped in Action<GameObject> delegates that call back into Lua.
 */
using System;
using UnityEngine;
using LuaInterface;

public class AvatarLoaderWrap
{
 public AvatarLoaderWrap()
 {
 }
	static Type classType = typeof(AvatarLoader);
	/// <summary>
	/// Lua cannot call any AvatarLoader.* name on this state until this has run. The fields array
	/// is empty, so only the eight methods are exposed.
	/// </summary>
	public static void Register(IntPtr L)
	{
		LuaMethod[] regs = new LuaMethod[]{
			new LuaMethod("Load", Load),
			new LuaMethod("LoadBy", LoadBy),
			new LuaMethod("LoadFromLua", LoadFromLua),
			new LuaMethod("LoadLuaUnitAvatar", LoadLuaUnitAvatar),
			new LuaMethod("BuildLuaUnitAvatar", BuildLuaUnitAvatar),
			new LuaMethod("BuildAvatar", BuildAvatar),
			new LuaMethod("New", _CreateAvatarLoader),
			new LuaMethod("GetClassType", GetClassType),
		};

		LuaField[] fields = new LuaField[]{
		};

		LuaScriptMgr.RegisterLib(L, "AvatarLoader", typeof(AvatarLoader), regs, fields, typeof(System.Object));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateAvatarLoader(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// New accepts no arguments, so any call from Lua that passes a value reaches the
		// luaL_error path.
		if (count == 0)
		{
			AvatarLoader obj = new AvatarLoader();
			LuaScriptMgr.PushObject(L, obj);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: AvatarLoader.New");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// The count picks the overload. Two values mean a template and a callback. Four add a
		// position at index 3 and a rotation at index 4. Any other count, such as 3, falls through
		// to the error.
		if (count == 2)
		{
			AvatarTemplate arg0 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
			System.Action<UnityEngine.GameObject> arg1 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);


			// A value that is not a Lua function is read as an existing .NET delegate of the
			// matching type rather than wrapped.
			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg1 = (System.Action<UnityEngine.GameObject>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<UnityEngine.GameObject>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				// The wrapper captures func and L. BeginPCall records the stack top, the loaded
				// GameObject is pushed as the only argument, PCall runs with that one argument,
				// and EndPCall restores the stack to oldTop. Without that final step, values would
				// be left on the Lua stack after every callback.
				arg1 = (param0) =>
				{
					int oldTop = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func.PCall(oldTop, 1);
					func.EndPCall(oldTop);
				};
			}

			// Nothing is pushed back, so 0 is returned; results reach Lua only through the
			// callback.
			AvatarLoader.Load(arg0, arg1);
			return 0;
		}
		else if (count == 4)
		{
			AvatarTemplate arg0 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
			System.Action<UnityEngine.GameObject> arg1 = null;
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);


			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				 arg1 = (System.Action<UnityEngine.GameObject>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Action<UnityEngine.GameObject>));
			}
			else
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				arg1 = (param0) =>
				{
					int oldTop = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func.PCall(oldTop, 1);
					func.EndPCall(oldTop);
				};
			}

			UnityEngine.Vector3 arg2 = LuaScriptMgr.GetVector3(L, 3);
			UnityEngine.Quaternion arg3 = LuaScriptMgr.GetQuaternion(L, 4);
			AvatarLoader.Load(arg0, arg1, arg2, arg3);
			return 0;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: AvatarLoader.Load");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadBy(IntPtr L)
	{
		// Exactly three values are required: the target GameObject, the template, and a callback
		// at index 3 that is converted the same way as in Load.
		LuaScriptMgr.CheckArgsCount(L, 3);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		AvatarTemplate arg1 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 2, typeof(AvatarTemplate));
		System.Action<UnityEngine.GameObject> arg2 = null;
		LuaTypes funcType3 = LuaDLL.lua_type(L, 3);

		if (funcType3 != LuaTypes.LUA_TFUNCTION)
		{
			 arg2 = (System.Action<UnityEngine.GameObject>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Action<UnityEngine.GameObject>));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 3);
			arg2 = (param0) =>
			{
				int oldTop = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(oldTop, 1);
				func.EndPCall(oldTop);
			};
		}

		AvatarLoader.LoadBy(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadFromLua(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		AvatarTemplate arg0 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
		// Slot 2 is taken as an untyped value of any Lua kind and passed on unchanged.
		object arg1 = LuaScriptMgr.GetVarObject(L, 2);
		AvatarLoader.LoadFromLua(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LoadLuaUnitAvatar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The Lua number is cast to int, which drops the fraction: 3.7 becomes 3.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		object arg1 = LuaScriptMgr.GetVarObject(L, 2);
		AvatarLoader.LoadLuaUnitAvatar(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BuildLuaUnitAvatar(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		AvatarTemplate arg0 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
		UnityEngine.Object arg1 = LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Object));
		UnityEngine.Object arg2 = LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Object));
		GameObject o = AvatarLoader.BuildLuaUnitAvatar(arg0, arg1, arg2);
		// The built GameObject is pushed as the single return value, hence 1.
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BuildAvatar(IntPtr L)
	{
		int count = LuaDLL.lua_gettop(L);

		// Four values give a template, two Unity objects and a GameUnit. Six add a position and a
		// rotation at indices 5 and 6. A count of 5 reaches the error.
		if (count == 4)
		{
			AvatarTemplate arg0 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
			UnityEngine.Object arg1 = LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Object));
			UnityEngine.Object arg2 = LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Object));
			GameUnit arg3 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 4, typeof(GameUnit));
			GameObject o = AvatarLoader.BuildAvatar(arg0, arg1, arg2, arg3);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 6)
		{
			AvatarTemplate arg0 = (AvatarTemplate)LuaScriptMgr.GetNetObject(L, 1, typeof(AvatarTemplate));
			UnityEngine.Object arg1 = LuaScriptMgr.GetUnityObject(L, 2, typeof(UnityEngine.Object));
			UnityEngine.Object arg2 = LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Object));
			GameUnit arg3 = (GameUnit)LuaScriptMgr.GetUnityObject(L, 4, typeof(GameUnit));
			UnityEngine.Vector3 arg4 = LuaScriptMgr.GetVector3(L, 5);
			UnityEngine.Quaternion arg5 = LuaScriptMgr.GetQuaternion(L, 6);
			GameObject o = AvatarLoader.BuildAvatar(arg0, arg1, arg2, arg3, arg4, arg5);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		LuaDLL.luaL_error(L, "invalid arguments to method: AvatarLoader.BuildAvatar");
		return 0;
	}
}
