/*
 * Exposes LuaHelp, the Lua side's main door into the game, as the library LuaHelp. Every public
 * static of LuaHelp has a callback here: the properties through the field table, the methods through
 * the method table, with overloads told apart by argument count. Scripts call them with dot syntax
 * (LuaHelp.GetAccount()); LuaHelp is a static class, so New raises an error.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Each callback below reads its arguments from fixed Lua stack slots starting at 1, converts them,
/// calls the LuaHelp member, pushes any result and returns how many values it pushed, 0 or 1.
/// </summary>
public class LuaHelpWrap
{
	/// <summary>
	/// Returned to Lua by GetClassType.
	/// </summary>
	static Type classType = typeof(LuaHelp);

	/// <summary>
	/// Installs the LuaHelp library into state L; the two arrays below list every name Lua can
	/// reach on it.
	/// </summary>
	public static void Register(IntPtr L)
	{
		// Each entry pairs the name Lua uses with its callback; New and GetClassType are answered
		// by this wrapper itself rather than by LuaHelp.
		LuaMethod[] regs = new LuaMethod[]
		{
			new LuaMethod("GetAvatarTemplate", GetAvatarTemplate),
			new LuaMethod("RegGuideTrigger", RegGuideTrigger),
			new LuaMethod("CreateEffectAt", CreateEffectAt),
			new LuaMethod("CreateEffectAtPos", CreateEffectAtPos),
			new LuaMethod("OpenSkill", OpenSkill),
			new LuaMethod("Load", Load),
			new LuaMethod("WalkTo", WalkTo),
			new LuaMethod("WalkToPos", WalkToPos),
			new LuaMethod("StopAutoWalk", StopAutoWalk),
			new LuaMethod("StartCoroutine", StartCoroutine),
			new LuaMethod("PlayGroupToggleAnimate", PlayGroupToggleAnimate),
			new LuaMethod("IsSameWith", IsSameWith),
			new LuaMethod("GetAccount", GetAccount),
			new LuaMethod("GC", GC),
			new LuaMethod("Request", Request),
			new LuaMethod("SendToCPP", SendToCPP),
			new LuaMethod("RefreshUI", RefreshUI),
			new LuaMethod("AddChild", AddChild),
			new LuaMethod("FindChild", FindChild),
			new LuaMethod("PlayAllGroupTween", PlayAllGroupTween),
			new LuaMethod("PlayGroupTween", PlayGroupTween),
			new LuaMethod("StopUITween", StopUITween),
			new LuaMethod("Log", Log),
			new LuaMethod("LogError", LogError),
			new LuaMethod("LogWarning", LogWarning),
			new LuaMethod("NameToLayer", NameToLayer),
			new LuaMethod("GetCurrentTouchDelta", GetCurrentTouchDelta),
			new LuaMethod("GetTipsTriggerCollider", GetTipsTriggerCollider),
			new LuaMethod("Itween", Itween),
			new LuaMethod("GrayEffectEnable", GrayEffectEnable),
			new LuaMethod("SetScenarioShow", SetScenarioShow),
			new LuaMethod("SetAction6Finish", SetAction6Finish),
			new LuaMethod("PlayAni", PlayAni),
			new LuaMethod("PlaySkeletonAni", PlaySkeletonAni),
			new LuaMethod("AddExport", AddExport),
			new LuaMethod("DoExport", DoExport),
			new LuaMethod("ReplaceHideWords", ReplaceHideWords),
			new LuaMethod("ChooseLevel", ChooseLevel),
			new LuaMethod("PlayVibrate", PlayVibrate),
			new LuaMethod("OnUpdateWhisperMessageData", OnUpdateWhisperMessageData),
			new LuaMethod("SetWhisperTarget", SetWhisperTarget),
			new LuaMethod("GetNextWhisperMessagePlayerId", GetNextWhisperMessagePlayerId),
			new LuaMethod("SetWhisperTargetReaded", SetWhisperTargetReaded),
			new LuaMethod("AddServerChat", AddServerChat),
			new LuaMethod("GetWhisperWhisperNum", GetWhisperWhisperNum),
			new LuaMethod("ClearGVEChat", ClearGVEChat),
			new LuaMethod("ClearGuildChat", ClearGuildChat),
			new LuaMethod("OnWhisperSendText", OnWhisperSendText),
			new LuaMethod("OnWorldSend", OnWorldSend),
			new LuaMethod("OnWhisperSendVoice", OnWhisperSendVoice),
			new LuaMethod("GetCurWhisperNum", GetCurWhisperNum),
			new LuaMethod("ShowChatPanel", ShowChatPanel),
			new LuaMethod("ShowGVEChatPanel", ShowGVEChatPanel),
			new LuaMethod("OnGVESendText", OnGVESendText),
			new LuaMethod("OnGVESendVoice", OnGVESendVoice),
			new LuaMethod("PlaySound", PlaySound),
			new LuaMethod("Range", Range),
			new LuaMethod("RangeInt", RangeInt),
			new LuaMethod("DirName", DirName),
			new LuaMethod("FileName", FileName),
			new LuaMethod("SetParticleSystemSpeed", SetParticleSystemSpeed),
			new LuaMethod("ScaleParticleSystem", ScaleParticleSystem),
			new LuaMethod("SetAutoFight", SetAutoFight),
			new LuaMethod("ShowChangeTeamTip", ShowChangeTeamTip),
			new LuaMethod("EnterStage", EnterStage),
			new LuaMethod("EnterTreasureStage", EnterTreasureStage),
			new LuaMethod("EnterWorldStage", EnterWorldStage),
			new LuaMethod("EnterExpeditionStage", EnterExpeditionStage),
			new LuaMethod("EscapeURL", EscapeURL),
			new LuaMethod("UnEscapeURL", UnEscapeURL),
			new LuaMethod("UpdateWorldStageFightScore", UpdateWorldStageFightScore),
			new LuaMethod("GoNextWorldStage", GoNextWorldStage),
			new LuaMethod("PauseLevel", PauseLevel),
			new LuaMethod("FinishWorldStage", FinishWorldStage),
			new LuaMethod("AddWorldStageBuff", AddWorldStageBuff),
			new LuaMethod("EnterTournamentStage", EnterTournamentStage),
			new LuaMethod("EnterWorldBoss", EnterWorldBoss),
			new LuaMethod("EnterGveStage", EnterGveStage),
			new LuaMethod("EnterPKStage", EnterPKStage),
			new LuaMethod("EnterPKBattle", EnterPKBattle),
			new LuaMethod("ShowGVEBox", ShowGVEBox),
			new LuaMethod("EnterGuideStage", EnterGuideStage),
			new LuaMethod("SetTeam", SetTeam),
			new LuaMethod("RepositionWarriorTeam", RepositionWarriorTeam),
			new LuaMethod("RefreshWarriorTeam", RefreshWarriorTeam),
			new LuaMethod("LeaveFight", LeaveFight),
			new LuaMethod("SetFightPlayers", SetFightPlayers),
			new LuaMethod("SetFightWarriors", SetFightWarriors),
			new LuaMethod("AddFightWarriors", AddFightWarriors),
			new LuaMethod("SetTryHeroFightWarriors", SetTryHeroFightWarriors),
			new LuaMethod("SetWarriors", SetWarriors),
			new LuaMethod("ResumeLevel", ResumeLevel),
			new LuaMethod("Revive", Revive),
			new LuaMethod("ClearAllDamage", ClearAllDamage),
			new LuaMethod("GetAllDamage", GetAllDamage),
			new LuaMethod("GetMaxHitNum", GetMaxHitNum),
			new LuaMethod("SetGamePause", SetGamePause),
			new LuaMethod("IsGamePause", IsGamePause),
			new LuaMethod("SetWingShow", SetWingShow),
			new LuaMethod("SetCanUseBattlePet", SetCanUseBattlePet),
			new LuaMethod("Charge", Charge),
			new LuaMethod("GetFightAllHp", GetFightAllHp),
			new LuaMethod("ConnectTcp", ConnectTcp),
			new LuaMethod("ShowLoginFail", ShowLoginFail),
			new LuaMethod("SetKofForceHideFlag", SetKofForceHideFlag),
			new LuaMethod("SetLevelRepCamPosX", SetLevelRepCamPosX),
			new LuaMethod("GetServerConfig", GetServerConfig),
			new LuaMethod("DoRequestServer", DoRequestServer),
			new LuaMethod("GetMonoBehaviour", GetMonoBehaviour),
			new LuaMethod("OpenUrl", OpenUrl),
			new LuaMethod("OnClickLogoutSDK", OnClickLogoutSDK),
			new LuaMethod("IsGuestLogin", IsGuestLogin),
			new LuaMethod("IsTencentInstalled", IsTencentInstalled),
			new LuaMethod("IsWeChatInstalled", IsWeChatInstalled),
			new LuaMethod("BindWeChat", BindWeChat),
			new LuaMethod("BindQQ", BindQQ),
			new LuaMethod("InitBaiduSDK", InitBaiduSDK),
			new LuaMethod("BaiduSetAccountName", BaiduSetAccountName),
			new LuaMethod("BaiduSetLevel", BaiduSetLevel),
			new LuaMethod("BaiduStartTaskLog", BaiduStartTaskLog),
			new LuaMethod("BaiduEndTaskLog", BaiduEndTaskLog),
			new LuaMethod("BaiduTaskLog", BaiduTaskLog),
			new LuaMethod("SetXGTag", SetXGTag),
			new LuaMethod("AddTalkingLog", AddTalkingLog),
			new LuaMethod("SetTalkingAdChargeEvent", SetTalkingAdChargeEvent),
			new LuaMethod("SetTalkingAdEvent", SetTalkingAdEvent),
			new LuaMethod("SetOldPlayer", SetOldPlayer),
			new LuaMethod("AddLocalNotiByDayTime", AddLocalNotiByDayTime),
			new LuaMethod("AddLocalNotiByDelayTime", AddLocalNotiByDelayTime),
			new LuaMethod("ClearLocalNoti", ClearLocalNoti),
			new LuaMethod("GetClipboardText", GetClipboardText),
			new LuaMethod("SetClipboardText", SetClipboardText),
			new LuaMethod("GetMd5String", GetMd5String),
			new LuaMethod("OnUserUpdate", OnUserUpdate),
			new LuaMethod("SetGameSpeed", SetGameSpeed),
			new LuaMethod("StopSound", StopSound),
			new LuaMethod("StopAllCoroutines", StopAllCoroutines),
			new LuaMethod("CheckUsersOnline", CheckUsersOnline),
			new LuaMethod("DoHideBossAler", DoHideBossAler),
			new LuaMethod("SetObjsParticleSystemSpeed", SetObjsParticleSystemSpeed),
			new LuaMethod("QuitGVE", QuitGVE),
			new LuaMethod("SetEmotionSymbol", SetEmotionSymbol),
			new LuaMethod("RelivePkBattle", RelivePkBattle),
			new LuaMethod("LeaveWorldBattle", LeaveWorldBattle),
			new LuaMethod("CheckQuickClickTime", CheckQuickClickTime),
			new LuaMethod("GetCreatureMaxHpByCombatPropId", GetCreatureMaxHpByCombatPropId),
			new LuaMethod("EnterClubStage", EnterClubStage),
			new LuaMethod("IsInClubStage", IsInClubStage),
			new LuaMethod("EndCurLevel", EndCurLevel),
			new LuaMethod("IsLoadingShow", IsLoadingShow),
			new LuaMethod("StartAutoStage", StartAutoStage),
			new LuaMethod("SendTcpJsonMsg", SendTcpJsonMsg),
			new LuaMethod("AddTcpJsonClient", AddTcpJsonClient),
			new LuaMethod("SetWBSendTimes", SetWBSendTimes),
			new LuaMethod("StopWorldBossAI", StopWorldBossAI),
			new LuaMethod("StopClubBossAI", StopClubBossAI),
			new LuaMethod("CallGuaJiSpell", CallGuaJiSpell),
			new LuaMethod("CallGuaJiCrossFade", CallGuaJiCrossFade),
			new LuaMethod("BindGameObject", BindGameObject),
			new LuaMethod("PlayAnimation", PlayAnimation),
			new LuaMethod("AcquirePPEffect", AcquirePPEffect),
			new LuaMethod("ClearPPEffect", ClearPPEffect),
			new LuaMethod("GetExistAutoEffect", GetExistAutoEffect),
			new LuaMethod("ClearExistAutoEffect", ClearExistAutoEffect),
			new LuaMethod("EnterLuaStage", EnterLuaStage),
			new LuaMethod("PlayVedio", PlayVedio),
			new LuaMethod("RepeatPlay", RepeatPlay),
			new LuaMethod("ClearBundleCache", ClearBundleCache),
			new LuaMethod("New", _CreateLuaHelp),
			new LuaMethod("GetClassType", GetClassType),
		};

		// A null setter makes the field read-only from Lua; only isLogin, serverUrl and LastCtrl
		// accept assignment.
		LuaField[] fields = new LuaField[]
		{
			new LuaField("DeviceModel", get_DeviceModel, null),
			new LuaField("DeviceIDFA", get_DeviceIDFA, null),
			new LuaField("DeviceID", get_DeviceID, null),
			new LuaField("BundleId", get_BundleId, null),
			new LuaField("ServerID", get_ServerID, null),
			new LuaField("IsWorldBossOpen", get_IsWorldBossOpen, null),
			new LuaField("IsWorldBossFighting", get_IsWorldBossFighting, null),
			new LuaField("IsWBMimeOpen", get_IsWBMimeOpen, null),
			new LuaField("isLogin", get_isLogin, set_isLogin),
			new LuaField("serverUrl", get_serverUrl, set_serverUrl),
			new LuaField("LastCtrl", get_LastCtrl, set_LastCtrl),
			new LuaField("height", get_height, null),
			new LuaField("width", get_width, null),
		};

		// A null base type means no inherited members are wrapped for LuaHelp.
		LuaScriptMgr.RegisterLib(L, "LuaHelp", typeof(LuaHelp), regs, fields, null);
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int _CreateLuaHelp(IntPtr L)
	{
		LuaDLL.luaL_error(L, "LuaHelp class does not have a constructor function");
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClassType(IntPtr L)
	{
		// Pushes typeof(LuaHelp) as one result, not an instance.
		LuaScriptMgr.Push(L, classType);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DeviceModel(IntPtr L)
	{
		// Field getters take no arguments and read the static anew on every access, so Lua never
		// sees a cached value.
		LuaScriptMgr.Push(L, LuaHelp.DeviceModel);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DeviceIDFA(IntPtr L)
	{
		// Read fresh on each access, like DeviceModel.
		LuaScriptMgr.Push(L, LuaHelp.DeviceIDFA);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_DeviceID(IntPtr L)
	{
		// Also read on each access; there is no setter.
		LuaScriptMgr.Push(L, LuaHelp.DeviceID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_BundleId(IntPtr L)
	{
		// Read-only from Lua; pushed as one value.
		LuaScriptMgr.Push(L, LuaHelp.BundleId);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_ServerID(IntPtr L)
	{
		// Read-only like the device fields above.
		LuaScriptMgr.Push(L, LuaHelp.ServerID);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsWorldBossOpen(IntPtr L)
	{
		// Read on each access, so the flag follows LuaHelp's current state rather than its value
		// at registration.
		LuaScriptMgr.Push(L, LuaHelp.IsWorldBossOpen);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsWorldBossFighting(IntPtr L)
	{
		// A separate read-only flag from IsWorldBossOpen; both are read on access.
		LuaScriptMgr.Push(L, LuaHelp.IsWorldBossFighting);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_IsWBMimeOpen(IntPtr L)
	{
		// Read-only flag, pushed as one value.
		LuaScriptMgr.Push(L, LuaHelp.IsWBMimeOpen);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_isLogin(IntPtr L)
	{
		// Getter half of the only boolean field Lua may also set; see set_isLogin.
		LuaScriptMgr.Push(L, LuaHelp.isLogin);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_serverUrl(IntPtr L)
	{
		// Pushes the current serverUrl string, including any value a script assigned earlier.
		LuaScriptMgr.Push(L, LuaHelp.serverUrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_LastCtrl(IntPtr L)
	{
		// Pushes whatever Unity object was last stored in LastCtrl, from either side.
		LuaScriptMgr.Push(L, LuaHelp.LastCtrl);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_height(IntPtr L)
	{
		// height and width are read-only; they have getters but no setters in the field table.
		LuaScriptMgr.Push(L, LuaHelp.height);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int get_width(IntPtr L)
	{
		// Read fresh on each access, like height.
		LuaScriptMgr.Push(L, LuaHelp.width);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_isLogin(IntPtr L)
	{
		// For a field assignment the stack holds the LuaHelp table, the key and the new value, so
		// the value sits in slot 3.
		LuaHelp.isLogin = LuaScriptMgr.GetBoolean(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_serverUrl(IntPtr L)
	{
		// Same slot-3 rule; GetString reads the new serverUrl as a string.
		LuaHelp.serverUrl = LuaScriptMgr.GetString(L, 3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int set_LastCtrl(IntPtr L)
	{
		// Any Unity object type passes the typeof(UnityEngine.Object) check; the cast only
		// restates the static type.
		LuaHelp.LastCtrl = (UnityEngine.Object)LuaScriptMgr.GetUnityObject(L, 3, typeof(UnityEngine.Object));
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAvatarTemplate(IntPtr L)
	{
		// The Lua number is truncated to int, so 1001.9 becomes 1001; the template goes back
		// through PushObject as a plain C# object.
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		AvatarTemplate o = LuaHelp.GetAvatarTemplate(arg0);
		LuaScriptMgr.PushObject(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RegGuideTrigger(IntPtr L)
	{
		// Three arguments in order: a number truncated to int, a GameObject and a string.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		GameObject arg1 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.RegGuideTrigger(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateEffectAt(IntPtr L)
	{
		// Slots 2 and 3 are read as Vector3 values; slot 4 may be any Lua value and is passed on
		// untyped.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Vector3 arg1 = LuaScriptMgr.GetVector3(L, 2);
		Vector3 arg2 = LuaScriptMgr.GetVector3(L, 3);
		object arg3 = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.CreateEffectAt(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CreateEffectAtPos(IntPtr L)
	{
		// Unlike CreateEffectAt, slot 2 is a Transform and slot 3 a string; slot 4 is again
		// untyped.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		Transform arg1 = (Transform)LuaScriptMgr.GetUnityObject(L, 2, typeof(Transform));
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		object arg3 = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.CreateEffectAtPos(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenSkill(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The single number is truncated to int before the call.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.OpenSkill(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Load(IntPtr L)
	{
		// Four arguments: a string, a number truncated to int, a boolean and an untyped value; any
		// other count is rejected by CheckArgsCount.
		LuaScriptMgr.CheckArgsCount(L, 4);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		object arg3 = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.Load(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WalkTo(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The target must be a GameObject; the second argument is handed on untyped.
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		object arg1 = LuaScriptMgr.GetVarObject(L, 2);
		LuaHelp.WalkTo(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int WalkToPos(IntPtr L)
	{
		// Overloads are chosen by argument count alone: three numbers, or a Vector3 plus a
		// condition; any other count raises an error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 3)
		{
			// Each coordinate is narrowed from double to float.
			float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
			float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
			float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
			LuaHelp.WalkToPos(arg0, arg1, arg2);
			return 0;
		}
		else if (count == 2)
		{
			Vector3 arg0 = LuaScriptMgr.GetVector3(L, 1);
			System.Func<bool> arg1 = null;
			// The condition may be a Lua function or a C# Func<bool> already held by Lua; the Lua
			// type of slot 2 decides which path runs.
			LuaTypes funcType2 = LuaDLL.lua_type(L, 2);

			if (funcType2 != LuaTypes.LUA_TFUNCTION)
			{
				arg1 = (System.Func<bool>)LuaScriptMgr.GetNetObject(L, 2, typeof(System.Func<bool>));
			}
			else
			{
				// A Lua function is wrapped in a Func<bool> so LuaHelp can call it like a C#
				// delegate.
				LuaFunction func = LuaScriptMgr.GetLuaFunction(L, 2);
				arg1 = () =>
				{
					// Each call of the wrapper runs one protected Lua call with no arguments.
					int top = func.BeginPCall();
					func.PCall(top, 0);
					object[] objs = func.PopValues(top);
					// EndPCall after PopValues puts the stack back to the top saved by BeginPCall.
					func.EndPCall(top);
					// The Lua function must return a boolean as its first value, since objs[0] is
					// unboxed as bool.
					return (bool)objs[0];
				};
			}
			LuaHelp.WalkToPos(arg0, arg1);
			return 0;
		}
		else
		{
			// The two- and three-argument forms are the only ones accepted.
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.WalkToPos");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopAutoWalk(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.StopAutoWalk();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartCoroutine(IntPtr L)
	{
		// With two arguments slot 1 is the MonoBehaviour to run on and slot 2 the routine; with
		// one argument only the routine is passed.
		int count = LuaDLL.lua_gettop(L);

		if (count == 2)
		{
			MonoBehaviour arg0 = (MonoBehaviour)LuaScriptMgr.GetUnityObject(L, 1, typeof(MonoBehaviour));
			// The routine is passed untyped, so its Lua value is not checked here.
			object arg1 = LuaScriptMgr.GetVarObject(L, 2);
			LuaHelp.StartCoroutine(arg0, arg1);
			return 0;
		}
		else if (count == 1)
		{
			object arg0 = LuaScriptMgr.GetVarObject(L, 1);
			// One-argument form: LuaHelp.StartCoroutine gets the routine with no MonoBehaviour.
			LuaHelp.StartCoroutine(arg0);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.StartCoroutine");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayGroupToggleAnimate(IntPtr L)
	{
		// A UIToggle in slot 1 and three untyped values; all four are required.
		LuaScriptMgr.CheckArgsCount(L, 4);
		UIToggle arg0 = (UIToggle)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIToggle));
		object arg1 = LuaScriptMgr.GetVarObject(L, 2);
		object arg2 = LuaScriptMgr.GetVarObject(L, 3);
		object arg3 = LuaScriptMgr.GetVarObject(L, 4);
		LuaHelp.PlayGroupToggleAnimate(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsSameWith(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both colors are read as UnityEngine.Color values; the bool result is pushed as one
		// value.
		UnityEngine.Color arg0 = LuaScriptMgr.GetColor(L, 1);
		UnityEngine.Color arg1 = LuaScriptMgr.GetColor(L, 2);
		bool o = LuaHelp.IsSameWith(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAccount(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; the account string LuaHelp returns is the one result.
		string o = LuaHelp.GetAccount();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GC(IntPtr L)
	{
		// No arguments and no result; passing any argument fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.GC();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Request(IntPtr L)
	{
		// Two strings and a boolean, in that order.
		LuaScriptMgr.CheckArgsCount(L, 3);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
		LuaHelp.Request(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendToCPP(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Exactly one string is forwarded; nothing comes back.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SendToCPP(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshUI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.RefreshUI();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddChild(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		GameObject arg1 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		// Both slots must hold GameObjects; the GameObject LuaHelp.AddChild returns is pushed back
		// as the single result.
		GameObject o = LuaHelp.AddChild(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FindChild(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		// Passes a GameObject and a name string, and pushes the Transform LuaHelp returns.
		Transform o = LuaHelp.FindChild(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAllGroupTween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Only the GameObject is needed for this call.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		LuaHelp.PlayAllGroupTween(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayGroupTween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// The group number is truncated to int, so 2.5 is passed as 2.
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.PlayGroupTween(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopUITween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// The boolean in slot 2 goes straight through to StopUITween.
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelp.StopUITween(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Log(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// GetVarObject takes any Lua value, so tables and numbers are accepted as well as strings.
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelp.Log(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogError(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same untyped argument as Log.
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelp.LogError(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LogWarning(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same untyped argument as Log and LogError.
		object arg0 = LuaScriptMgr.GetVarObject(L, 1);
		LuaHelp.LogWarning(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int NameToLayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Pushes the int LuaHelp.NameToLayer returns for the layer name.
		int o = LuaHelp.NameToLayer(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurrentTouchDelta(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The Vector2 result is pushed as one value; no arguments are taken.
		Vector2 o = LuaHelp.GetCurrentTouchDelta();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetTipsTriggerCollider(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Pushes the Collider LuaHelp returns as the one result.
		Collider o = LuaHelp.GetTipsTriggerCollider();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Itween(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A GameObject and a string; nothing comes back to Lua.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.Itween(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GrayEffectEnable(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A single boolean; no result.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.GrayEffectEnable(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetScenarioShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A single boolean; no result.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetScenarioShow(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAction6Finish(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// A single boolean read with GetBoolean.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetAction6Finish(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAni(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A GameObject and a string name, both required.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.PlayAni(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySkeletonAni(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Same argument shape as PlayAni: GameObject, then string.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.PlaySkeletonAni(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddExport(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string per call, read as a Lua string and passed on.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddExport(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoExport(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Takes no arguments and returns nothing to Lua.
		LuaHelp.DoExport();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ReplaceHideWords(IntPtr L)
	{
		// Accepts one string, or a string plus two booleans; a two-argument call falls through to
		// the error branch.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string o = LuaHelp.ReplaceHideWords(arg0);
			// One-string form: the string LuaHelp returns is pushed back.
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
			bool arg2 = LuaScriptMgr.GetBoolean(L, 3);
			// Three-argument form: the booleans in slots 2 and 3 go on in that order.
			string o = LuaHelp.ReplaceHideWords(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.ReplaceHideWords");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ChooseLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The level is named by a string, not a number.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.ChooseLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayVibrate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string argument; nothing is returned.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.PlayVibrate(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnUpdateWhisperMessageData(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 must be a LitUIScrollViewItem component.
		LitUIScrollViewItem arg0 = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUIScrollViewItem));
		LuaHelp.OnUpdateWhisperMessageData(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWhisperTarget(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// The id arrives as a Lua double and is cast to long, so values above 2^53 cannot be
		// passed exactly; slot 2 is a string.
		long arg0 = (long)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.SetWhisperTarget(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetNextWhisperMessagePlayerId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// The long result is pushed as a Lua number, exact only up to 2^53.
		long o = LuaHelp.GetNextWhisperMessagePlayerId();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWhisperTargetReaded(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.SetWhisperTargetReaded();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddServerChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string in, nothing pushed.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddServerChat(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetWhisperWhisperNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Pushes the int LuaHelp returns.
		int o = LuaHelp.GetWhisperWhisperNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearGVEChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; the GVE and guild clears are separate calls.
		LuaHelp.ClearGVEChat();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearGuildChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result, like ClearGVEChat.
		LuaHelp.ClearGuildChat();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnWhisperSendText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Takes the UIInput component itself, not its text.
		UIInput arg0 = (UIInput)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIInput));
		LuaHelp.OnWhisperSendText(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnWorldSend(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Unlike the whisper send, this takes the text as a plain string.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.OnWorldSend(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnWhisperSendVoice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Voice sends take a LitUITouchLuaEvent component from slot 1.
		LitUITouchLuaEvent arg0 = (LitUITouchLuaEvent)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUITouchLuaEvent));
		LuaHelp.OnWhisperSendVoice(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCurWhisperNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one int result.
		int o = LuaHelp.GetCurWhisperNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowChatPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One boolean, passed straight on.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.ShowChatPanel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowGVEChatPanel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same LitUIScrollViewItem argument type as OnUpdateWhisperMessageData.
		LitUIScrollViewItem arg0 = (LitUIScrollViewItem)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUIScrollViewItem));
		LuaHelp.ShowGVEChatPanel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnGVESendText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same UIInput shape as OnWhisperSendText.
		UIInput arg0 = (UIInput)LuaScriptMgr.GetUnityObject(L, 1, typeof(UIInput));
		LuaHelp.OnGVESendText(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnGVESendVoice(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same component type as OnWhisperSendVoice.
		LitUITouchLuaEvent arg0 = (LitUITouchLuaEvent)LuaScriptMgr.GetUnityObject(L, 1, typeof(LitUITouchLuaEvent));
		LuaHelp.OnGVESendVoice(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlaySound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The sound id is truncated to int: 12.0 stays 12 and 12.9 becomes 12.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.PlaySound(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Range(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both bounds are narrowed to float; the float result is pushed back.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float o = LuaHelp.Range(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RangeInt(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Both bounds are truncated to int before the call, so RangeInt(1.9, 5.5) passes 1 and 5.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int o = LuaHelp.RangeInt(arg0, arg1);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DirName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The path string goes in and the string LuaHelp returns comes back as the one result.
		string o = LuaHelp.DirName(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FileName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Same string-in, string-out shape as DirName.
		string o = LuaHelp.FileName(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetParticleSystemSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// The speed is narrowed from double to float.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.SetParticleSystemSpeed(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ScaleParticleSystem(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		// Same GameObject-and-float shape as SetParticleSystemSpeed.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.ScaleParticleSystem(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetAutoFight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One boolean; no result.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetAutoFight(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowChangeTeamTip(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Two booleans, in slot order.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelp.ShowChangeTeamTip(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterStage(IntPtr L)
	{
		// Two numbers truncated to int, then a string.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterStage(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterTreasureStage(IntPtr L)
	{
		// The order differs from EnterStage: number, string, number, string.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		string arg3 = LuaScriptMgr.GetLuaString(L, 4);
		LuaHelp.EnterTreasureStage(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterWorldStage(IntPtr L)
	{
		// Same int, int, string shape as EnterStage.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterWorldStage(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterExpeditionStage(IntPtr L)
	{
		// Same three-argument shape again.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterExpeditionStage(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EscapeURL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// String in, string out; the escaping itself is done by LuaHelp.
		string o = LuaHelp.EscapeURL(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UnEscapeURL(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Same string-in, string-out shape as EscapeURL.
		string o = LuaHelp.UnEscapeURL(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int UpdateWorldStageFightScore(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The score is truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.UpdateWorldStageFightScore(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GoNextWorldStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.GoNextWorldStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PauseLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One boolean; nothing is returned.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.PauseLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int FinishWorldStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.FinishWorldStage();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddWorldStageBuff(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A number truncated to int, then one narrowed to float.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.AddWorldStageBuff(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterTournamentStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterTournamentStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterWorldBoss(IntPtr L)
	{
		// No arguments at all; an extra argument fails the count check.
		LuaScriptMgr.CheckArgsCount(L, 0);
		LuaHelp.EnterWorldBoss();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterGveStage(IntPtr L)
	{
		// Same three-argument shape as EnterStage.
		LuaScriptMgr.CheckArgsCount(L, 3);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		string arg2 = LuaScriptMgr.GetLuaString(L, 3);
		LuaHelp.EnterGveStage(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterPKStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterPKStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterPKBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int, as in EnterPKStage.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterPKBattle(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowGVEBox(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.ShowGVEBox(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterGuideStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 must be a Lua function; a LuaFunction reference to it is passed to LuaHelp.
		LuaFunction arg0 = LuaScriptMgr.GetLuaFunction(L, 1);
		LuaHelp.EnterGuideStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTeam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is a Lua table handed on as a LuaTable reference, not converted into C# types
		// here.
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.SetTeam(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RepositionWarriorTeam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same LuaTable argument as SetTeam.
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.RepositionWarriorTeam(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RefreshWarriorTeam(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same LuaTable argument again.
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.RefreshWarriorTeam(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LeaveFight(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.LeaveFight(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFightPlayers(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The list travels as a single string; its format is left to LuaHelp.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetFightPlayers(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetFightWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Same single-string form as SetFightPlayers.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetFightWarriors(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddFightWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Single string, as in SetFightWarriors.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddFightWarriors(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTryHeroFightWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Single string, as in SetFightWarriors.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetTryHeroFightWarriors(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWarriors(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Single string; all of these warrior setters take exactly one.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetWarriors(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ResumeLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.ResumeLevel();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Revive(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.Revive();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearAllDamage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.ClearAllDamage();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetAllDamage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// LuaHelp.GetAllDamage is called but nothing is pushed, so the call returns no values to
		// Lua.
		LuaHelp.GetAllDamage();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMaxHitNum(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Pushes the int LuaHelp returns.
		int o = LuaHelp.GetMaxHitNum();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGamePause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		// One boolean; no result.
		LuaHelp.SetGamePause(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsGamePause(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one boolean result.
		bool o = LuaHelp.IsGamePause();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWingShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One boolean; no result.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetWingShow(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetCanUseBattlePet(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One boolean; no result.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetCanUseBattlePet(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int Charge(IntPtr L)
	{
		// One-number and four-argument forms, chosen by argument count; two or three arguments
		// raise an error.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			// One-number form: the number is truncated to int.
			LuaHelp.Charge(arg0);
			return 0;
		}
		else if (count == 4)
		{
			// Four-argument form: a number truncated to int, then three strings.
			int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			string arg2 = LuaScriptMgr.GetLuaString(L, 3);
			string arg3 = LuaScriptMgr.GetLuaString(L, 4);
			LuaHelp.Charge(arg0, arg1, arg2, arg3);
			return 0;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.Charge");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetFightAllHp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one int result.
		int o = LuaHelp.GetFightAllHp();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ConnectTcp(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A string followed by a number truncated to int.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.ConnectTcp(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ShowLoginFail(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string; nothing is returned.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.ShowLoginFail(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetKofForceHideFlag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One boolean; no result.
		bool arg0 = LuaScriptMgr.GetBoolean(L, 1);
		LuaHelp.SetKofForceHideFlag(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetLevelRepCamPosX(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The x value is narrowed from double to float.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.SetLevelRepCamPosX(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetServerConfig(IntPtr L)
	{
		// One string or three strings; the count alone picks the LuaHelp overload.
		int count = LuaDLL.lua_gettop(L);

		if (count == 1)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string o = LuaHelp.GetServerConfig(arg0);
			// One-string form; the string LuaHelp returns is pushed back.
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else if (count == 3)
		{
			string arg0 = LuaScriptMgr.GetLuaString(L, 1);
			string arg1 = LuaScriptMgr.GetLuaString(L, 2);
			string arg2 = LuaScriptMgr.GetLuaString(L, 3);
			// Three-string form; the result is pushed back as in the one-string form.
			string o = LuaHelp.GetServerConfig(arg0, arg1, arg2);
			LuaScriptMgr.Push(L, o);
			return 1;
		}
		else
		{
			LuaDLL.luaL_error(L, "invalid arguments to method: LuaHelp.GetServerConfig");
		}

		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoRequestServer(IntPtr L)
	{
		// A MonoBehaviour, a string and a Lua function, all three required; the function reaches
		// LuaHelp as a LuaFunction reference.
		LuaScriptMgr.CheckArgsCount(L, 3);
		MonoBehaviour arg0 = (MonoBehaviour)LuaScriptMgr.GetUnityObject(L, 1, typeof(MonoBehaviour));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
		LuaHelp.DoRequestServer(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMonoBehaviour(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// Pushes the MonoBehaviour LuaHelp returns for the given name string.
		MonoBehaviour o = LuaHelp.GetMonoBehaviour(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OpenUrl(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string; nothing is returned.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.OpenUrl(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnClickLogoutSDK(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.OnClickLogoutSDK();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsGuestLogin(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one boolean result.
		bool o = LuaHelp.IsGuestLogin();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsTencentInstalled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// Like IsGuestLogin, this takes no arguments and pushes one boolean.
		bool o = LuaHelp.IsTencentInstalled();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsWeChatInstalled(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one boolean result.
		bool o = LuaHelp.IsWeChatInstalled();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BindWeChat(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.BindWeChat();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BindQQ(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.BindQQ();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int InitBaiduSDK(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// This and the next five wrappers each take one argument: a string, except for the level
		// setter, which truncates a number to int.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.InitBaiduSDK(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BaiduSetAccountName(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string, passed on.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduSetAccountName(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BaiduSetLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The level number is truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.BaiduSetLevel(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BaiduStartTaskLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string, passed on.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduStartTaskLog(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BaiduEndTaskLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string, passed on.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduEndTaskLog(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BaiduTaskLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string, passed on.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.BaiduTaskLog(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetXGTag(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A string, then a boolean.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		bool arg1 = LuaScriptMgr.GetBoolean(L, 2);
		LuaHelp.SetXGTag(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTalkingLog(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string; no result.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.AddTalkingLog(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTalkingAdChargeEvent(IntPtr L)
	{
		// Five arguments: two strings, a number truncated to int, and two more strings.
		LuaScriptMgr.CheckArgsCount(L, 5);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		string arg3 = LuaScriptMgr.GetLuaString(L, 4);
		string arg4 = LuaScriptMgr.GetLuaString(L, 5);
		LuaHelp.SetTalkingAdChargeEvent(arg0, arg1, arg2, arg3, arg4);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetTalkingAdEvent(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A number truncated to int, then a string.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.SetTalkingAdEvent(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetOldPlayer(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.SetOldPlayer();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddLocalNotiByDayTime(IntPtr L)
	{
		// Three numbers, each truncated to int, then a string; all four are required.
		LuaScriptMgr.CheckArgsCount(L, 4);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		string arg3 = LuaScriptMgr.GetLuaString(L, 4);
		LuaHelp.AddLocalNotiByDayTime(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddLocalNotiByDelayTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// One number truncated to int, then a string.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.AddLocalNotiByDelayTime(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearLocalNoti(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.ClearLocalNoti();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetClipboardText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; pushes the string LuaHelp returns.
		string o = LuaHelp.GetClipboardText();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetClipboardText(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string; nothing is returned.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetClipboardText(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetMd5String(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		// The input string goes in and the string LuaHelp.GetMd5String returns is pushed back.
		string o = LuaHelp.GetMd5String(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int OnUserUpdate(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.OnUserUpdate();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetGameSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The speed is narrowed to float before the call.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.SetGameSpeed(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopSound(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.StopSound();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopAllCoroutines(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; which coroutines stop is decided by LuaHelp.
		LuaHelp.StopAllCoroutines();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckUsersOnline(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is a LuaTable; the bool[] result goes back through PushArray as one value.
		LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		bool[] o = LuaHelp.CheckUsersOnline(arg0);
		LuaScriptMgr.PushArray(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int DoHideBossAler(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.DoHideBossAler();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetObjsParticleSystemSpeed(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		UnityEngine.GameObject arg0 = (UnityEngine.GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(UnityEngine.GameObject));
		// A GameObject and a speed narrowed to float, like SetParticleSystemSpeed.
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.SetObjsParticleSystemSpeed(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int QuitGVE(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.QuitGVE();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetEmotionSymbol(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string; nothing is returned.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SetEmotionSymbol(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RelivePkBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// Three numbers, each narrowed to float.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		float arg1 = (float)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaHelp.RelivePkBattle(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int LeaveWorldBattle(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.LeaveWorldBattle();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CheckQuickClickTime(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// The time value is narrowed to float, and one boolean is pushed back.
		float arg0 = (float)LuaScriptMgr.GetNumber(L, 1);
		bool o = LuaHelp.CheckQuickClickTime(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetCreatureMaxHpByCombatPropId(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// The number is truncated to int; the int LuaHelp returns is pushed as one value.
		int o = LuaHelp.GetCreatureMaxHpByCombatPropId(arg0);
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterClubStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.EnterClubStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsInClubStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one boolean result.
		bool o = LuaHelp.IsInClubStage();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EndCurLevel(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; nothing comes back.
		LuaHelp.EndCurLevel();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int IsLoadingShow(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; one boolean result.
		bool o = LuaHelp.IsLoadingShow();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StartAutoStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Slot 1 is a LuaTable, passed by reference as LuaInterface.LuaTable.
		LuaInterface.LuaTable arg0 = LuaScriptMgr.GetLuaTable(L, 1);
		LuaHelp.StartAutoStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SendTcpJsonMsg(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One string is forwarded; it is not parsed here.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		LuaHelp.SendTcpJsonMsg(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AddTcpJsonClient(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.AddTcpJsonClient();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int SetWBSendTimes(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// One number truncated to int.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		LuaHelp.SetWBSendTimes(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopWorldBossAI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.StopWorldBossAI();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int StopClubBossAI(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; separate from the StopWorldBossAI call.
		LuaHelp.StopClubBossAI();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallGuaJiSpell(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A GameObject and a number truncated to int.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaHelp.CallGuaJiSpell(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int CallGuaJiCrossFade(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// A GameObject and a string, the same shape as PlayAni.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.CallGuaJiCrossFade(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int BindGameObject(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// A number truncated to int, a GameObject and a Transform, in that order.
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		GameObject arg1 = (GameObject)LuaScriptMgr.GetUnityObject(L, 2, typeof(GameObject));
		Transform arg2 = (Transform)LuaScriptMgr.GetUnityObject(L, 3, typeof(Transform));
		LuaHelp.BindGameObject(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayAnimation(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 2);
		// Same GameObject-and-string shape as PlayAni.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		LuaHelp.PlayAnimation(arg0, arg1);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int AcquirePPEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// A GameObject, a number truncated to int and one narrowed to float.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		float arg2 = (float)LuaScriptMgr.GetNumber(L, 3);
		LuaHelp.AcquirePPEffect(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearPPEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		// Only the GameObject is needed here.
		GameObject arg0 = (GameObject)LuaScriptMgr.GetUnityObject(L, 1, typeof(GameObject));
		LuaHelp.ClearPPEffect(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int GetExistAutoEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments; pushes the int LuaHelp returns.
		int o = LuaHelp.GetExistAutoEffect();
		LuaScriptMgr.Push(L, o);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearExistAutoEffect(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.ClearExistAutoEffect();
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int EnterLuaStage(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 1);
		int arg0 = (int)LuaScriptMgr.GetNumber(L, 1);
		// One number truncated to int.
		LuaHelp.EnterLuaStage(arg0);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int PlayVedio(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 3);
		// A string, a number truncated to int and a Lua function, passed on as a LuaFunction
		// reference.
		string arg0 = LuaScriptMgr.GetLuaString(L, 1);
		int arg1 = (int)LuaScriptMgr.GetNumber(L, 2);
		LuaFunction arg2 = LuaScriptMgr.GetLuaFunction(L, 3);
		LuaHelp.PlayVedio(arg0, arg1, arg2);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int RepeatPlay(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 4);
		// An Animator, a string, a number truncated to int and one narrowed to float; all four are
		// required.
		Animator arg0 = (Animator)LuaScriptMgr.GetUnityObject(L, 1, typeof(Animator));
		string arg1 = LuaScriptMgr.GetLuaString(L, 2);
		int arg2 = (int)LuaScriptMgr.GetNumber(L, 3);
		float arg3 = (float)LuaScriptMgr.GetNumber(L, 4);
		LuaHelp.RepeatPlay(arg0, arg1, arg2, arg3);
		return 0;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static int ClearBundleCache(IntPtr L)
	{
		LuaScriptMgr.CheckArgsCount(L, 0);
		// No arguments and no result.
		LuaHelp.ClearBundleCache();
		return 0;
	}
}
