/*
 * Maps delegate types to builders that wrap a Lua function as a C# delegate. Register must fill
 * the map before CreateDelegate is used, and CreateDelegate logs and returns null for unknown
 * types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LuaInterface;

public static class DelegateFactory
{
    delegate System.Delegate DelegateValue(LuaFunction func);
    static Dictionary<Type, DelegateValue> dict = new Dictionary<Type, DelegateValue>();

    [NoToLuaAttribute]
    public static void Register(IntPtr L)
    {
		// Dictionary.Add throws if Register runs twice without Clear in between.
		dict.Add(typeof(System.Action<GameObject>), Action_GameObject);
    }

    [NoToLuaAttribute]
    public static System.Delegate CreateDelegate(Type t, LuaFunction func)
    {
        DelegateValue dv = null;

        if (!dict.TryGetValue(t, out dv))
        {
            Debugger.LogError("Delegate {0} not register", t.FullName);
            return null;
        }
               
        return dv(func);
    }
	
	public static System.Delegate Action_GameObject(LuaFunction func)
	{
		System.Action<GameObject> arg0 = (param0) =>
		{
			// On each invocation, the GameObject is pushed as the one argument and the function
			// runs in protected mode between BeginPCall and EndPCall.
			int top = func.BeginPCall();
			IntPtr L = func.GetLuaState();
			LuaScriptMgr.Push(L, param0);
			func.PCall(top, 1);
			func.EndPCall(top);	
			return;		
		};
		
		return arg0;
	}

    public static void Clear()
    {
        dict.Clear();
    }
}
