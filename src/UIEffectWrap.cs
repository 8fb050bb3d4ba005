/*
 * Lets Lua scripts call the static playback methods of UIEffect. Register passes a table of names
 * and callbacks to LuaScriptMgr.RegisterLib under "UIEffect", with MonoBehaviour as the base type.
 * Each callback reads its arguments from the Lua stack L by 1-based index, converts them to C#
 * values, calls the matching UIEffect method, and returns how many results it pushed back to Lua.
 * PlayAt and PlayBullet choose an overload by argument count; where PlayAt has several candidates
 * with the same count, it tests their types in order with CheckTypes. A Lua function passed as an
 * end callback is wrapped in a delegate that pushes the finished GameObject and calls back into
 * Lua.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIEffectWrap
{
	/// <summary>
	/// Cached Type object that GetClassType hands back to Lua.
	/// </summary>
	private static Type classType = typeof(UIEffect);

	public static void Register(IntPtr L)
	{
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("PlayQueue", new LuaCSFunction(UIEffectWrap.PlayQueue)),
			new LuaMethod("Clear", new LuaCSFunction(UIEffectWrap.Clear)),
			new LuaMethod("PlayAt", new LuaCSFunction(UIEffectWrap.PlayAt)),
			new LuaMethod("PlayAtNew", new LuaCSFunction(UIEffectWrap.PlayAtNew)),
			new LuaMethod("PlayBullet", new LuaCSFunction(UIEffectWrap.PlayBullet)),
			new LuaMethod("New", new LuaCSFunction(UIEffectWrap._CreateUIEffect)),
			new LuaMethod("GetClassType", new LuaCSFunction(UIEffectWrap.GetClassType)),
			new LuaMethod("__eq", new LuaCSFunction(UIEffectWrap.Lua_Eq))
		};
		// No fields are exposed, so an empty array is registered.
		LuaField[] fields = new LuaField[0];
		LuaScriptMgr.RegisterLib(L, "UIEffect", typeof(UIEffect), methods, fields, typeof(MonoBehaviour));
	}

	/// <summary>
	/// Registered as "New", so a Lua call to UIEffect.New raises a Lua error instead of
	/// constructing an object.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateUIEffect(IntPtr L)
	{
		LuaDLL.luaL_error(L, "UIEffect class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// Pushes the Type as one result, which is why the method returns 1.
		LuaScriptMgr.Push(L, UIEffectWrap.classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayQueue(IntPtr L)
	{
		// Exactly three arguments are required, and each number is truncated by the int cast, so
		// 2.7 becomes 2.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int id = (int)LuaScriptMgr.GetNumber(L, 1);
		int type = (int)LuaScriptMgr.GetNumber(L, 2);
		int group = (int)LuaScriptMgr.GetNumber(L, 3);
		UIEffect.PlayQueue(id, type, group);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Clear(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Takes no arguments and pushes nothing back.
		UIEffect.Clear();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayAt(IntPtr L)
	{
		// The stack top index equals the number of arguments Lua passed, and every branch below
		// starts from this count.
		int num = LuaDLL.lua_gettop(L);
		// With two arguments no type test is made, and argument 2 is converted to a Transform
		// directly.
		if (num == 2)
		{
			int id = (int)LuaScriptMgr.GetNumber(L, 1);
			Transform parent = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
			UIEffect.PlayAt(id, parent);
			return 0;
		}
		// Two three-argument overloads exist: three ints select the type/group overload, otherwise
		// int, Transform, function is tried next.
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(int),
			typeof(int),
			typeof(int)
		}))
		{
			int id2 = (int)LuaDLL.lua_tonumber(L, 1);
			int type = (int)LuaDLL.lua_tonumber(L, 2);
			int group = (int)LuaDLL.lua_tonumber(L, 3);
			UIEffect.PlayAt(id2, type, group);
			return 0;
		}
		if (num == 3 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(int),
			typeof(Transform),
			typeof(LuaFunction)
		}))
		{
			int id3 = (int)LuaDLL.lua_tonumber(L, 1);
			Transform parent2 = (Transform)LuaScriptMgr.GetLuaObject(L, 2);
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			UIEffect.PlayAt(id3, parent2, func);
			return 0;
		}
		// The four-argument candidates are tested in this order, and the first CheckTypes match
		// wins.
		if (num == 4 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(int),
			typeof(int),
			typeof(int),
			typeof(LuaFunction)
		}))
		{
			int id4 = (int)LuaDLL.lua_tonumber(L, 1);
			int type2 = (int)LuaDLL.lua_tonumber(L, 2);
			int group2 = (int)LuaDLL.lua_tonumber(L, 3);
			LuaFunction func2 = LuaScriptMgr.ToLuaFunction(L, 4);
			UIEffect.PlayAt(id4, type2, group2, func2);
			return 0;
		}
		// A table in position 2 is read as a Vector3 position.
		if (num == 4 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(int),
			typeof(LuaTable),
			typeof(Action<GameObject>),
			typeof(GameObject)
		}))
		{
			int id5 = (int)LuaDLL.lua_tonumber(L, 1);
			Vector3 pos = LuaScriptMgr.GetVector3(L, 2);
			Action<GameObject> onEnd;
			// A Lua function is wrapped in a delegate that captures L and func3. When invoked, it
			// pushes the GameObject as the single argument (PCall with count 1) inside a
			// BeginPCall/EndPCall pair.
			if (LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TFUNCTION)
			{
				LuaFunction func3 = LuaScriptMgr.GetLuaFunction(L, 3);
				onEnd = delegate(GameObject param0)
				{
					int num4 = func3.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func3.PCall(num4, 1);
					func3.EndPCall(num4);
				};
			}
			else
			{
				// Otherwise argument 3 is taken as an existing Action<GameObject> object.
				onEnd = (Action<GameObject>)LuaScriptMgr.GetLuaObject(L, 3);
			}
			GameObject parent3 = (GameObject)LuaScriptMgr.GetLuaObject(L, 4);
			UIEffect.PlayAt(id5, pos, onEnd, parent3);
			return 0;
		}
		if (num == 4 && LuaScriptMgr.CheckTypes(L, 1, new Type[]
		{
			typeof(int),
			typeof(Transform),
			typeof(Action<GameObject>),
			typeof(GameObject)
		}))
		{
			int id6 = (int)LuaDLL.lua_tonumber(L, 1);
			Transform parent4 = (Transform)LuaScriptMgr.GetLuaObject(L, 2);
			Action<GameObject> onEnd2;
			if (LuaDLL.lua_type(L, 3) == LuaTypes.LUA_TFUNCTION)
			{
				LuaFunction func4 = LuaScriptMgr.GetLuaFunction(L, 3);
				onEnd2 = delegate(GameObject param0)
				{
					int num4 = func4.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func4.PCall(num4, 1);
					func4.EndPCall(num4);
				};
			}
			else
			{
				onEnd2 = (Action<GameObject>)LuaScriptMgr.GetLuaObject(L, 3);
			}
			GameObject parent5 = (GameObject)LuaScriptMgr.GetLuaObject(L, 4);
			UIEffect.PlayAt(id6, parent4, onEnd2, parent5);
			return 0;
		}
		// Three or four arguments whose types match none of the tested overloads end here as well,
		// and the five-argument path runs without a CheckTypes test.
		if (num != 5)
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: UIEffect.PlayAt");
			return 0;
		}
		int id7 = (int)LuaScriptMgr.GetNumber(L, 1);
		int type3 = (int)LuaScriptMgr.GetNumber(L, 2);
		int group3 = (int)LuaScriptMgr.GetNumber(L, 3);
		Action<GameObject> onEnd3;
		if (LuaDLL.lua_type(L, 4) == LuaTypes.LUA_TFUNCTION)
		{
			LuaFunction func5 = LuaScriptMgr.GetLuaFunction(L, 4);
			onEnd3 = delegate(GameObject param0)
			{
				int num4 = func5.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func5.PCall(num4, 1);
				func5.EndPCall(num4);
			};
		}
		else
		{
			// Unlike the four-argument branches, a non-function argument is fetched with
			// GetNetObject and an expected delegate type.
			onEnd3 = (Action<GameObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(Action<GameObject>));
		}
		GameObject parent6 = (GameObject)LuaScriptMgr.GetUnityObject(L, 5, typeof(GameObject));
		UIEffect.PlayAt(id7, type3, group3, onEnd3, parent6);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayAtNew(IntPtr L)
	{
		// Requires id, type, group, an end callback and a parent GameObject, in that order.
		LuaScriptMgr.CheckArgsCount(L, 5);
		int id = (int)LuaScriptMgr.GetNumber(L, 1);
		int type = (int)LuaScriptMgr.GetNumber(L, 2);
		int group = (int)LuaScriptMgr.GetNumber(L, 3);
		Action<GameObject> onEnd;
		if (LuaDLL.lua_type(L, 4) == LuaTypes.LUA_TFUNCTION)
		{
			LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 4);
			onEnd = delegate(GameObject param0)
			{
				int num = func.BeginPCall();
				LuaScriptMgr.Push(L, param0);
				func.PCall(num, 1);
				func.EndPCall(num);
			};
		}
		else
		{
			onEnd = (Action<GameObject>)LuaScriptMgr.GetNetObject(L, 4, typeof(Action<GameObject>));
		}
		GameObject parent = (GameObject)LuaScriptMgr.GetUnityObject(L, 5, typeof(GameObject));
		UIEffect.PlayAtNew(id, type, group, onEnd, parent);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayBullet(IntPtr L)
	{
		// The overload is chosen only by argument count: 4, 5 or 7, with types converted by
		// position without prior checks.
		int num = LuaDLL.lua_gettop(L);
		if (num == 4)
		{
			int id = (int)LuaScriptMgr.GetNumber(L, 1);
			Transform parent = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
			Transform target = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
			float speed = (float)LuaScriptMgr.GetNumber(L, 4);
			UIEffect.PlayBullet(id, parent, target, speed);
			return 0;
		}
		if (num == 5)
		{
			int id2 = (int)LuaScriptMgr.GetNumber(L, 1);
			Transform parent2 = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
			Transform target2 = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
			float speed2 = (float)LuaScriptMgr.GetNumber(L, 4);
			// Any Lua value in position 5 is passed through as a plain object.
			object userData = LuaScriptMgr.GetVarObject(L, 5);
			UIEffect.PlayBullet(id2, parent2, target2, speed2, userData);
			return 0;
		}
		if (num == 7)
		{
			int id3 = (int)LuaScriptMgr.GetNumber(L, 1);
			Transform parent3 = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
			Transform target3 = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
			float speed3 = (float)LuaScriptMgr.GetNumber(L, 4);
			// Argument 5 becomes an AnimationCurve array for the seven-argument overload.
			AnimationCurve[] curves = LuaScriptMgr.GetArrayObject<AnimationCurve>(L, 5);
			Action<GameObject> onEnd;
			if (LuaDLL.lua_type(L, 6) == LuaTypes.LUA_TFUNCTION)
			{
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 6);
				onEnd = delegate(GameObject param0)
				{
					int num2 = func.BeginPCall();
					LuaScriptMgr.Push(L, param0);
					func.PCall(num2, 1);
					func.EndPCall(num2);
				};
			}
			else
			{
				onEnd = (Action<GameObject>)LuaScriptMgr.GetNetObject(L, 6, typeof(Action<GameObject>));
			}
			// The seventh argument is converted to a GameObject and passed as the last parameter.
			GameObject userData2 = (GameObject)LuaScriptMgr.GetUnityObject(L, 7, typeof(GameObject));
			UIEffect.PlayBullet(id3, parent3, target3, speed3, curves, onEnd, userData2);
			return 0;
		}
		// Argument counts other than 4, 5 or 7, such as 6, report this error.
		LuaDLL.luaL_error(L, "invalid arguments to method: UIEffect.PlayBullet");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Values that are not UnityEngine.Object become null through "as", so two such values
		// compare equal. Unity's overloaded == is used for the comparison, and the result is
		// pushed as one boolean.
		bool z = obj == obj2;
		LuaScriptMgr.Push(L, z);
		return 1;
	}
}
