/*
 * Exposes the static GameSetting API to Lua as a library named GameSetting. Register builds a
 * table of callable functions and a table of property accessors, then passes both to
 * LuaScriptMgr.RegisterLib. Every callback follows the Lua C-function convention: it reads its
 * arguments off the Lua stack and returns how many values it pushed back. Property getters push
 * the current static value, property setters take the new value from stack slot 3, and each Set*
 * function forwards one argument from slot 1 to the matching GameSetting method. No state is kept
 * here besides the cached Type.
 */
using System;
using LuaInterface;
using UnityEngine;
using System.Collections.Generic;

public class GameSettingWrap
{
	public GameSettingWrap()
	{
	}

	/// <summary>
	/// Returned by GetClassType, so Lua code can get the System.Type of GameSetting.
	/// </summary>
	private static System.Type classType = typeof(GameSetting);

	public static void Register(IntPtr L)
	{
		// Lua-callable functions. The string is the name scripts call, so renaming an entry breaks
		// scripts that use the old name, while the C# method behind it can be renamed freely.
		LuaMethod[] regs = new LuaMethod[]
		{
			
			new LuaMethod("Init", Init),
			
			new LuaMethod("SetQuality", SetQuality),
			
			new LuaMethod("SetAntiAliasing", SetAntiAliasing),
			
			new LuaMethod("SetCameraEffect", SetCameraEffect),
			
			new LuaMethod("SetMusicVolume", SetMusicVolume),
			
			new LuaMethod("SetSoundVolume", SetSoundVolume),
			
			new LuaMethod("SetAudioMute", SetAudioMute),
			
			new LuaMethod("MuteAudioTemp", MuteAudioTemp),
			
			new LuaMethod("SetLastServer", SetLastServer),
			
			new LuaMethod("New", _CreateGameSetting),
			new LuaMethod("GetClassType", GetClassType),
		};

		// Each entry pairs a getter with a setter. Lua reads such as GameSetting.MusicVolume go to
		// the get_ callback, and assignments such as GameSetting.MusicVolume = 0.5 go to the set_
		// callback.
		LuaField[] fields = new LuaField[]
		{
			
			new LuaField("Quality", get_Quality, set_Quality),
			
			new LuaField("AntiAliasing", get_AntiAliasing, set_AntiAliasing),
			
			new LuaField("CameraEffect", get_CameraEffect, set_CameraEffect),
			
			new LuaField("AudioMute", get_AudioMute, set_AudioMute),
			
			new LuaField("MusicVolume", get_MusicVolume, set_MusicVolume),
			
			new LuaField("SoundVolume", get_SoundVolume, set_SoundVolume),
			
			new LuaField("ShowFps", get_ShowFps, set_ShowFps),
			
			new LuaField("PushOnOff", get_PushOnOff, set_PushOnOff),
			
			new LuaField("LastGameServer", get_LastGameServer, set_LastGameServer),
			
			new LuaField("DisplayCount", get_DisplayCount, set_DisplayCount),
		};

		// The last argument is null, so no base type is given, whereas the HudTarget wrapper
		// passes MonoBehaviour.
		LuaScriptMgr.RegisterLib(L, "GameSetting", typeof(GameSetting), regs, fields, null);
	}

	/// <summary>
	/// Bound as GameSetting.New, this always raises a Lua error and constructs nothing. luaL_error
	/// does not return, so the return 0 only satisfies the compiler.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateGameSetting(IntPtr L)
	{
		LuaDLL.luaL_error(L, "GameSetting class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// One value, the cached Type, is pushed, hence the return of 1.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	/// <summary>
	/// Getters ignore the stack contents and push the static value, returning 1 because exactly one
	/// result is left for Lua.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_Quality(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.Quality);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AntiAliasing(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.AntiAliasing);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_CameraEffect(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.CameraEffect);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_AudioMute(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.AudioMute);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_MusicVolume(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.MusicVolume);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_SoundVolume(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.SoundVolume);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ShowFps(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.ShowFps);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_PushOnOff(IntPtr L)
	{
		// This uses PushObject rather than Push, so the Dictionary<string,bool> reaches Lua as a
		// wrapped .NET object, not a converted value.
		LuaScriptMgr.PushObject(L, GameSetting.PushOnOff);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LastGameServer(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.LastGameServer);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DisplayCount(IntPtr L)
	{
		LuaScriptMgr.Push(L, GameSetting.DisplayCount);
		return 1;
	}

	/// <summary>
	/// Setters read the assigned value from slot 3, because a Lua assignment arrives as (table,
	/// key, value). They push nothing and return 0. Lua numbers are doubles, so the cast to Int32
	/// drops the fraction: assigning 2.9 stores 2, and assigning -1.5 stores -1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_Quality(IntPtr L)
	{
		GameSetting.Quality = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_AntiAliasing(IntPtr L)
	{
		GameSetting.AntiAliasing = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_CameraEffect(IntPtr L)
	{
		GameSetting.CameraEffect = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_AudioMute(IntPtr L)
	{
		// This property takes a number, while the SetAudioMute function below takes a boolean, so
		// the two are called with different Lua value types.
		GameSetting.AudioMute = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_MusicVolume(IntPtr L)
	{
		// The Lua double is narrowed to float. A value like 0.5 stays exact, and no range limit is
		// applied in this wrapper.
		GameSetting.MusicVolume = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_SoundVolume(IntPtr L)
	{
		GameSetting.SoundVolume = (System.Single)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_ShowFps(IntPtr L)
	{
		GameSetting.ShowFps = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_PushOnOff(IntPtr L)
	{
		// The assigned value must be a .NET Dictionary<string,bool> object fetched through
		// GetNetObject, for example one previously read from the getter.
		GameSetting.PushOnOff = (System.Collections.Generic.Dictionary<System.String, System.Boolean>)LuaScriptMgr.GetNetObject(L, 3, typeof(System.Collections.Generic.Dictionary<System.String, System.Boolean>));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LastGameServer(IntPtr L)
	{
		GameSetting.LastGameServer = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_DisplayCount(IntPtr L)
	{
		GameSetting.DisplayCount = (System.Int32)LuaScriptMgr.GetNumber(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Init(IntPtr L)
	{
		// CheckArgsCount requires zero arguments before GameSetting.Init runs.
		LuaScriptMgr.CheckArgsCount(L, 0);
		GameSetting.Init();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetQuality(IntPtr L)
	{
		// The Set* functions are static, so their argument sits in slot 1 with no self before it.
		// Call them with a dot, as GameSetting.SetQuality(2). A colon call would add the table as
		// an extra argument and fail the count check of 1.
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 1);
		GameSetting.SetQuality(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAntiAliasing(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 1);
		GameSetting.SetAntiAliasing(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCameraEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Int32 arg0 = (System.Int32)LuaScriptMgr.GetNumber(L, 1);
		GameSetting.SetCameraEffect(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetMusicVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The float passes straight to GameSetting.SetMusicVolume, and this wrapper checks no
		// bounds.
		System.Single arg0 = (System.Single)LuaScriptMgr.GetNumber(L, 1);
		GameSetting.SetMusicVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetSoundVolume(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Single arg0 = (System.Single)LuaScriptMgr.GetNumber(L, 1);
		GameSetting.SetSoundVolume(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAudioMute(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		GameSetting.SetAudioMute(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int MuteAudioTemp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// This has the same shape as SetAudioMute: one boolean from slot 1 is forwarded to
		// GameSetting.MuteAudioTemp.
		System.Boolean arg0 = LuaScriptMgr.GetBoolean(L, 1);
		GameSetting.MuteAudioTemp(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLastServer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The server name is read with GetLuaString from slot 1, whereas the LastGameServer
		// property setter uses GetString on slot 3.
		System.String arg0 = LuaScriptMgr.GetLuaString(L, 1);
		GameSetting.SetLastServer(arg0);
		return 0;
	}
}
