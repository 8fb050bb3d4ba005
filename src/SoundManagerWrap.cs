/*
 * Exposes SoundManager's static members to Lua as a library named SoundManager. Register builds
 * one table of method callbacks and one of field getter and setter callbacks, then hands both to
 * LuaScriptMgr.RegisterLib. Each callback reads its arguments from the Lua stack by position,
 * forwards them to SoundManager and returns how many values it pushed back. All state lives in
 * SoundManager's statics; the wrapper keeps only the cached type that GetClassType pushes.
 */
using LuaInterface;

public class SoundManagerWrap
{
	public SoundManagerWrap()
	{
	}

	private static System.Type classType = typeof(SoundManager);

	public static void Register(System.IntPtr L)
	{
		// Lua names map one to one onto the callbacks below; "__eq" makes Lua's == operator use
		// Lua_Eq.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("RegisterSoundSource", RegisterSoundSource),
			new LuaMethod("UnregisterSoundSource", UnregisterSoundSource),
			new LuaMethod("Play3DSound", Play3DSound),
			new LuaMethod("Play2DSound", Play2DSound),
			new LuaMethod("PlayMusic", PlayMusic),
			new LuaMethod("New", _CreateSoundManager),
			new LuaMethod("GetClassType", GetClassType),
			new LuaMethod("__eq", Lua_Eq),
		};

		LuaField[] fields = new LuaField[]
		{
			new LuaField("musicPlayer", get_musicPlayer, set_musicPlayer),
			new LuaField("mListener", get_mListener, set_mListener),
			new LuaField("SoundVolume", get_SoundVolume, set_SoundVolume),
			new LuaField("MusicVolume", get_MusicVolume, set_MusicVolume),
		};

		// MonoBehaviour is passed as the base type, so SoundManager objects are set up as that
		// type's subclass on the Lua side.
		LuaScriptMgr.RegisterLib(L, "SoundManager", typeof(SoundManager), regs, fields, typeof(UnityEngine.MonoBehaviour));
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _CreateSoundManager(System.IntPtr L)
	{
		// Scripts cannot build a SoundManager, so calling New raises a Lua error instead of
		// returning an object.
		LuaDLL.luaL_error(L, "SoundManager class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_musicPlayer(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, SoundManager.musicPlayer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_mListener(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, SoundManager.mListener);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoundVolume(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, SoundManager.SoundVolume);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MusicVolume(System.IntPtr L)
	{
		LuaScriptMgr.Push(L, SoundManager.MusicVolume);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_musicPlayer(System.IntPtr L)
	{
		// Setters read the new value from stack slot 3, after the object and field name that a
		// field assignment places in slots 1 and 2.
		SoundManager.musicPlayer = (UnityEngine.AudioSource)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.AudioSource));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_mListener(System.IntPtr L)
	{
		SoundManager.mListener = (UnityEngine.AudioListener)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.AudioListener));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SoundVolume(System.IntPtr L)
	{
		// The Lua number is narrowed to float, and no range check is made here.
		SoundManager.SoundVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MusicVolume(System.IntPtr L)
	{
		SoundManager.MusicVolume = (float)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegisterSoundSource(System.IntPtr L)
	{
		// The call must have exactly one argument, and it is read as a SoundSource.
		LuaScriptMgr.CheckArgsCount(L, 1);
		SoundSource arg0 = (SoundSource)LuaScriptMgr.GetUnityObject(L, 1, typeof(SoundSource));
		SoundManager.RegisterSoundSource(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnregisterSoundSource(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		SoundSource arg0 = (SoundSource)LuaScriptMgr.GetUnityObject(L, 1, typeof(SoundSource));
		SoundManager.UnregisterSoundSource(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play3DSound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// The sound id is truncated toward zero, so 2.7 becomes 2.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		SoundSource arg1 = (SoundSource)LuaScriptMgr.GetUnityObject(L, 2, typeof(SoundSource));
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		SoundManager.Play3DSound(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Play2DSound(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		SoundManager.Play2DSound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayMusic(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		// PlayMusic's int result is pushed back, which is why this callback returns 1 and the
		// others return 0.
		int o = SoundManager.PlayMusic(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Lua_Eq(System.IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.Object obj1 = LuaScriptMgr.GetLuaObject(L, 1) as UnityEngine.Object;
		UnityEngine.Object obj2 = LuaScriptMgr.GetLuaObject(L, 2) as UnityEngine.Object;
		// Values that are not Unity objects become null through the as casts. Unity's overloaded
		// == then treats two such values as equal, and it also treats a destroyed object as equal
		// to null.
		bool o = obj1 == obj2;
		LuaScriptMgr.Push(L, o);
		return 1;
	}
}
