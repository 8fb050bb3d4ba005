/*
 * Exposes SoundSource components to Lua. Register puts the callable functions and one get/set
 * field into tables and passes them to LuaScriptMgr.RegisterLib under the name SoundSource, with
 * MonoBehaviour as the base type. Each callback reads its arguments from the Lua stack by
 * position, with the instance always in slot 1. It forwards them to the component and returns how
 * many values it pushed back. Scripts cannot construct instances, so every object they use must
 * already exist on the C# side.
 */
using LuaInterface;

public class SoundSourceWrap
{
    public SoundSourceWrap() { }
	/// <summary>
	/// Looked up once, so GetClassType pushes the same Type object on every call.
	/// </summary>
	private static System.Type classType = typeof(SoundSource);

	public static void Register(System.IntPtr L)
	{
		// Including "New" and "__eq" here sends SoundSource.New and == comparisons made in Lua
		// through the callbacks below.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("PlayMusic", PlayMusic),
			new LuaMethod("PlayLimitSound", PlayLimitSound),
			new LuaMethod("PlaySound", PlaySound),
			new LuaMethod("Play2DSound", Play2DSound),
			new LuaMethod("PlayRandomSound", PlayRandomSound),
			new LuaMethod("PlayRandom2DSound", PlayRandom2DSound),
			new LuaMethod("Stop", Stop),
			new LuaMethod("SetVolume", SetVolume),
			new LuaMethod("PlayVoice", PlayVoice),
			new LuaMethod("New", _CreateSoundSource),
			new LuaMethod("GetClassType", GetClassType),
            new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("enablePlayVoice", get_enablePlayVoice, set_enablePlayVoice),
		};

		LuaScriptMgr.RegisterLib(L, "SoundSource", typeof(SoundSource), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateSoundSource(System.IntPtr L)
	{
		// Raising a Lua error makes SoundSource.New fail in scripts rather than hand back an
		// object.
		LuaDLL.luaL_error(L, "SoundSource class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_enablePlayVoice(System.IntPtr L)
	{
        // A null result means slot 1 held no C# object. The branch then picks the message: a plain
        // Lua table gets "unknown member name", and anything else, such as nil, gets the nil-index
        // message.
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SoundSource obj = (SoundSource)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name enablePlayVoice");
			} else {
				LuaDLL.luaL_error(L, "attempt to index enablePlayVoice on a nil value");
			}
		}

        // luaL_error raises a Lua error and does not return, so this push runs only with a
        // non-null obj. Returning 1 tells Lua that one value was pushed.
        LuaScriptMgr.Push(L, obj.enablePlayVoice);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_enablePlayVoice(System.IntPtr L)
	{
        object o = LuaScriptMgr.GetLuaObject(L, 1);
        SoundSource obj = (SoundSource)o;

        if (obj == null) {
            LuaTypes types = LuaDLL.lua_type(L, 1);

            if (types == LuaTypes.LUA_TTABLE) {
				LuaDLL.luaL_error(L, "unknown member name enablePlayVoice");
			} else {
				LuaDLL.luaL_error(L, "attempt to index enablePlayVoice on a nil value");
			}
		}

        // Slot 2 is never read; the new value comes from slot 3, which is the table, key, value
        // order of a Lua assignment. The method returns 0 because it pushes nothing.
        obj.enablePlayVoice = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayMusic(System.IntPtr L)
	{
		// The count includes the instance, so exactly two arguments are needed: the object and one
		// number.
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		// Lua numbers arrive as doubles and the cast truncates toward zero, so 3.7 is passed as 3
		// and -1.5 as -1.
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.PlayMusic(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayLimitSound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.PlayLimitSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.PlaySound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play2DSound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.Play2DSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayRandomSound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		// The random variants take a string from slot 2 instead of a number.
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.PlayRandomSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayRandom2DSound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 2);
		obj.PlayRandom2DSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Stop(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		obj.Stop();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetVolume(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		// The double is narrowed to float, so the component receives the nearest single-precision
		// value.
		System.Single arg0 = (float)LuaScriptMgr.GetNumber(L, 2);
		obj.SetVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayVoice(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		SoundSource obj = (SoundSource)LuaScriptMgr.GetUnityObjectSelf(L, 1, "SoundSource");
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 2);
		obj.PlayVoice(arg0);
		return 0;
	}
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_Eq(System.IntPtr L)
    {
        LuaScriptMgr.CheckArgsCount(L, 2);
        // The as cast turns nil or any non-Unity value into null, and Unity's == also treats a
        // destroyed object as null. Two such values therefore compare equal, and Lua receives
        // true.
        UnityEngine.Object left = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
        UnityEngine.Object right = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
        bool o = left == right;
        LuaScriptMgr.Push(L, o);
        return 1;
    }
}
