/*
 * Exposes the UIEffectMovetoAnimation component to Lua scripts through uLua. Register hands
 * LuaScriptMgr tables of static callbacks: methods, plus getter and setter pairs for four fields.
 * Each accessor takes the component from stack slot 1 and raises a Lua error when that slot holds
 * no instance. Setters read the new value from slot 3. The static creation call picks an overload
 * by argument count and types, and wraps a Lua function into an Action so C# can call it when the
 * effect finishes.
 */
using System;
using LuaInterface;
using UnityEngine;

public class UIEffectMovetoAnimationWrap
{
	public UIEffectMovetoAnimationWrap()
	{
	}

	/// <summary>
	/// Cached once and returned to scripts by GetClassType, so that call never repeats the typeof
	/// lookup.
	/// </summary>
	private static Type classType = typeof(UIEffectMovetoAnimation);

	/// <summary>
	/// Must run against a Lua state before any script there refers to UIEffectMovetoAnimation. The
	/// strings given here are the only member names Lua can resolve through this wrapper.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// "New" is mapped to a function that always raises an error, so scripts can only work with
		// instances they are handed. "__eq" is registered as the equality metamethod.
		LuaMethod[] methods = new LuaMethod[]
		{
			new LuaMethod("CreateUIEffectAndMovetoPosition", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.CreateUIEffectAndMovetoPosition)),
			new LuaMethod("New", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap._CreateUIEffectMovetoAnimation)),
			new LuaMethod("GetClassType", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.GetClassType)),
			new LuaMethod("__eq", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.Lua_Eq)),
		};
		// Each entry pairs a getter with a setter, so Lua reads and assigns these members like
		// plain properties.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("realEffectObject", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.get_realEffectObject), new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.set_realEffectObject)),
			new LuaField("onFinish", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.get_onFinish), new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.set_onFinish)),
			new LuaField("movePos", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.get_movePos), new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.set_movePos)),
			new LuaField("moveSpeed", new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.get_moveSpeed), new LuaInterface.LuaCSFunction(UIEffectMovetoAnimationWrap.set_moveSpeed)),
		};
		LuaScriptMgr.RegisterLib(L, "UIEffectMovetoAnimation", typeof(UIEffectMovetoAnimation), methods, fields, typeof(MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateUIEffectMovetoAnimation(IntPtr L)
	{
		// A MonoBehaviour comes into being through AddComponent on a GameObject, not through a
		// constructor, so construction from Lua is rejected outright.
		LuaDLL.luaL_error(L, "UIEffectMovetoAnimation class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetClassType(IntPtr L)
	{
		// One return value: the Type object for the wrapped component.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_realEffectObject(IntPtr L)
	{
		// Slot 1 holds the object being indexed, which is the receiver of the property access.
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		// When no component comes back, the error text depends on slot 1. A Lua table there means
		// a script-side object lacking this member. Anything else is reported as indexing nil.
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name realEffectObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index realEffectObject on a nil value");
			}
		}
		// Reaching this push relies on luaL_error unwinding the call when the instance was
		// missing.
		LuaScriptMgr.Push(L, uieffectMovetoAnimation.realEffectObject);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_onFinish(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name onFinish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onFinish on a nil value");
			}
		}
		// A callback assigned from Lua comes back as the wrapping Action, not as the original Lua
		// function.
		LuaScriptMgr.Push(L, uieffectMovetoAnimation.onFinish);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_movePos(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name movePos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index movePos on a nil value");
			}
		}
		// movePos is a Vector3, which LuaScriptMgr pushes as its Lua vector form.
		LuaScriptMgr.Push(L, uieffectMovetoAnimation.movePos);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_moveSpeed(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name moveSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index moveSpeed on a nil value");
			}
		}
		LuaScriptMgr.Push(L, uieffectMovetoAnimation.moveSpeed);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_realEffectObject(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name realEffectObject");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index realEffectObject on a nil value");
			}
		}
		// In an assignment the stack holds object, key name and value, so the new value is at slot
		// 3, not slot 2.
		uieffectMovetoAnimation.realEffectObject = (GameObject)LuaScriptMgr.GetUnityObject(L, 3, typeof(GameObject));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_onFinish(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag3 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag3)
			{
				LuaDLL.luaL_error(L, "unknown member name onFinish");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index onFinish on a nil value");
			}
		}
		// A value in slot 3 that is not a Lua function is converted as a .NET Action. A Lua
		// function is captured in a closure instead, so it stays referenced for as long as
		// onFinish holds the delegate.
		bool flag2 = LuaDLL.lua_type(L, 3) != LuaTypes.LUA_TFUNCTION;
		if (flag2)
		{
			uieffectMovetoAnimation.onFinish = (Action)LuaScriptMgr.GetNetObject(L, 3, typeof(Action));
		}
		else
		{
			LuaFunction func = LuaScriptMgr.ToLuaFunction(L, 3);
			uieffectMovetoAnimation.onFinish = delegate()
			{
				func.Call();
			};
		}
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_movePos(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name movePos");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index movePos on a nil value");
			}
		}
		uieffectMovetoAnimation.movePos = LuaScriptMgr.GetVector3(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_moveSpeed(IntPtr L)
	{
		object luaObject = LuaScriptMgr.GetLuaObject(L, 1);
		UIEffectMovetoAnimation uieffectMovetoAnimation = (UIEffectMovetoAnimation)luaObject;
		bool flag = uieffectMovetoAnimation == null;
		if (flag)
		{
			LuaTypes luaTypes = LuaDLL.lua_type(L, 1);
			bool flag2 = luaTypes == LuaTypes.LUA_TTABLE;
			if (flag2)
			{
				LuaDLL.luaL_error(L, "unknown member name moveSpeed");
			}
			else
			{
				LuaDLL.luaL_error(L, "attempt to index moveSpeed on a nil value");
			}
		}
		// Lua numbers arrive as doubles and are narrowed to float here.
		uieffectMovetoAnimation.moveSpeed = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateUIEffectAndMovetoPosition(IntPtr L)
	{
		// Dispatch uses the argument count. Four arguments select the overload without a callback.
		// Five arguments try the Action signature first, then the LuaFunction one, and any other
		// count raises an error.
		int num = LuaDLL.lua_gettop(L);
		bool flag = num == 4;
		int result;
		if (flag)
		{
			// This branch has no CheckTypes guard, so it uses the checked getters. For example,
			// CreateUIEffectAndMovetoPosition(12, parent, target, true) passes resID 12 to the
			// four-parameter overload and returns no values to Lua.
			int resID = (int)LuaScriptMgr.GetNumber(L, 1);
			Transform parentTrans = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
			Transform target = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
			bool effectIsRotate = LuaScriptMgr.GetBoolean(L, 4);
			UIEffectMovetoAnimation.CreateUIEffectAndMovetoPosition(resID, parentTrans, target, effectIsRotate);
			result = 0;
		}
		else
		{
			// CheckTypes starts at index 1 and validates all five slots in order. Because this
			// test runs first, any fifth argument that passes as an Action goes to the Action
			// overload. The LuaFunction overload below is tried only when this test fails.
			bool flag2 = num == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(Transform), typeof(Transform), typeof(bool), typeof(Action));
			if (flag2)
			{
				// The raw reads are acceptable here because CheckTypes has already confirmed each
				// slot's type.
				int resID2 = (int)LuaDLL.lua_tonumber(L, 1);
				Transform parentTrans2 = (Transform)LuaScriptMgr.GetLuaObject(L, 2);
				Transform target2 = (Transform)LuaScriptMgr.GetLuaObject(L, 3);
				bool flag3 = LuaDLL.lua_toboolean(L, 4);
				Action callBack = null;
				// If slot 5 passed the Action check but is a Lua function, it is wrapped so the C#
				// side sees an Action that calls back into Lua.
				bool flag4 = LuaDLL.lua_type(L, 5) != LuaTypes.LUA_TFUNCTION;
				if (flag4)
				{
					callBack = (Action)LuaScriptMgr.GetLuaObject(L, 5);
				}
				else
				{
					LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 5);
					callBack = delegate()
					{
						func.Call();
					};
				}
				UIEffectMovetoAnimation.CreateUIEffectAndMovetoPosition(resID2, parentTrans2, target2, flag3, callBack);
				result = 0;
			}
			else
			{
				bool flag5 = num == 5 && LuaScriptMgr.CheckTypes(L, 1, typeof(int), typeof(Transform), typeof(Transform), typeof(bool), typeof(LuaFunction));
				if (flag5)
				{
					int resID3 = (int)LuaDLL.lua_tonumber(L, 1);
					Transform parentTrans3 = (Transform)LuaScriptMgr.GetLuaObject(L, 2);
					Transform target3 = (Transform)LuaScriptMgr.GetLuaObject(L, 3);
					bool effectIsRotate2 = LuaDLL.lua_toboolean(L, 4);
					// This overload receives the LuaFunction itself rather than an Action wrapper.
					LuaFunction callBack2 = LuaScriptMgr.ToLuaFunction(L, 5);
					UIEffectMovetoAnimation.CreateUIEffectAndMovetoPosition(resID3, parentTrans3, target3, effectIsRotate2, callBack2);
					result = 0;
				}
				else
				{
					// Any other argument count, such as 3 or 6, ends here, as does a fifth
					// argument that fits neither signature.
					LuaDLL.luaL_error(L, "invalid arguments to method: UIEffectMovetoAnimation.CreateUIEffectAndMovetoPosition");
					result = 0;
				}
			}
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_Eq(IntPtr L)
	{
		// The __eq metamethod always receives exactly two operands.
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object object2 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object object3 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Operands that are not UnityEngine.Object become null through the as casts, so two such
		// values compare equal. Unity's overloaded == also treats a destroyed object as equal to
		// null.
		bool b = object2 == object3;
		LuaScriptMgr.Push(L, b);
		return 1;
	}
}
