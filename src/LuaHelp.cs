using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using LuaInterface;
using msg;
using System.Diagnostics;
using System.Collections;
using Debug = UnityEngine.Debug ;
using UnityEngine;
using Spine;
using Spine.Unity;

public static class LuaHelp
{
	private const string LUA_HELP_ID = "16";

//-------------------------------------- for c++ -------------------------------------

	public static string DeviceModel
	{
		get
		{
			return PlatformUtils.GetDeviceModel();
		}
	}

	public static string DeviceIDFA
	{
		get
		{
			return PlatformUtils.GetDeviceIDFA();
		}
	}

	public static string DeviceID
	{
		get
		{
			return PlatformUtils.GetDeviceID();
		}
	}

	public static string BundleId
	{
		get
		{
			return PlatformUtils.GetBundleId();
		}
	}

	public static string ServerID
	{
		get
		{
			return GameConfig.Instance.currentServer == null ? "0" : GameConfig.Instance.currentServer.id;
		}
	}

	public static bool IsWorldBossOpen
	{
		get
		{
			return null != Player.mainPlayer && Player.mainPlayer.isWBOpen;
		}
	}

	public static bool IsWorldBossFighting
	{
		get
		{
			return null != LevelWorldBoss.current && LevelWorldBoss.current.isFighting;
		}
	}
    public static bool IsWBMimeOpen
    {
        get
        {
            if (Player.mainPlayer == null)
            {
                return false;
            }
            return Player.mainPlayer.isWBAcOpen;
        }
    }
	public static bool isLogin 
	{
		get 
		{
			return GameClient.isLogin;
		}
		set 
		{
			GameClient.isLogin = value;	
		}
	}

    public static string serverUrl
    {
        get;
        set;
    }

	public static UnityEngine.Object LastCtrl
	{
        get;
		set;
	}

	public static AvatarTemplate GetAvatarTemplate(int entry)
	{
		return TemplateDict<int, AvatarTemplate>.GetTemplate(entry);
	}

	public static void RegGuideTrigger(int nTriggerType, GameObject objTarget, string luaFunc)
	{
		GuideFightTriggerMgr.Instance.RegGuideTrigger(nTriggerType, objTarget, luaFunc);
	}

	public static void CreateEffectAt(int effectId, Vector3 pos, Vector3 rot, object func)
	{
		if (func == null)
		{
			EffectCreator.CreateEffectAt(effectId, pos, rot, null);
		}
		else
		{
			LuaFunction luaFunc = (LuaFunction)func;
			EffectCreator.CreateEffectAt(effectId, pos, rot, (GameObject obj) =>
				{
					luaFunc.Call(new object [] { obj });
					luaFunc.Dispose();
				});
		}
	}

	public static void CreateEffectAtPos(int effectId, Transform target, string bp, object func)
	{
		if (func == null)
		{
			EffectCreator.CreateEffectAt(effectId, target, bp, null);
		}
		else
		{
			LuaFunction luaFunc = (LuaFunction)func;
			EffectCreator.CreateEffectAt(effectId, target, bp, (GameObject obj) =>
				{
					luaFunc.Call(new object [] { obj });
					luaFunc.Dispose();
				});
		}
	}
	
	public static void OpenSkill(int idx)
	{
		if (PveFightBottomPanel.instance.IsNotNull())
		{
			if (idx >= 0 && idx < PveFightBottomPanel.instance.spellBtns.Count)
			{
				PveFightBottomPanel.instance.spellBtns[idx].SetLock(false);
			}
		}
	}

	public static void Load(string assetPath, int priority, bool unloadAsset, object func)
	{
		if (func == null)
		{
			return;
		}

		LuaFunction luaFunc = (LuaFunction)func;

		AssetLoader.Load(assetPath, (obj) =>
		{
			luaFunc.Call(new object [] { obj });
			luaFunc.Dispose();
		}, (GameAsset.AssetLoadPriority)priority, null, unloadAsset);
	}

	public static void WalkTo(UnityEngine.GameObject obj, object func)
	{
		if (func == null)
		{
			return;
		}

		// disable joystick
		if (KofJoystickEvent.Instance.IsNotNull())
		{
			KofJoystickEvent.Instance.DisableOnce();
		}

		// check warrior exist
		if (CityWarriorController.warrior.IsNull() || CityWarriorController.instance.IsNull())
		{
			if(ControllerPKBattle.Instance.IsNull() || ( null == FightMgr.Instance || FightMgr.Instance.activeWarrior.IsNull()))
				return;
		}
		LuaFunction luaFunc = (LuaFunction)func;

		if (CityWarriorController.instance.IsNotNull())
		{
			if (!CityWarriorController.instance.gameObject.activeSelf) 
			{
				CityWarriorController.instance.gameObject.SetActive(true);
			}
			CityWarriorController.instance.StartCoroutine(CityWarriorController.instance.WalkTo(obj, luaFunc));
		}
		//PKBattle walk
		if(ControllerPKBattle.Instance.IsNotNull())
		{

			if(null != FightMgr.Instance && FightMgr.Instance.activeWarrior.IsNotNull())
			{
				ControllerPKBattle.Instance.StopHangUp();
				ControllerPKBattle.Instance.StartCoroutine(FightMgr.Instance.activeWarrior.GetWarriorController().WalkTo(obj, luaFunc));
			}
		}
	}

	public static void WalkToPos(float x, float y, float z)
	{
		Vector3 pos = new Vector3(x, y, z);
		if(null != ControllerPKBattle.Instance)
			WalkToPos(pos, ControllerPKBattle.Instance.checkStopFunc);
	}
	
	public static void WalkToPos(Vector3 pos, System.Func<bool> checkStop = null)
	{
		if(ControllerPKBattle.Instance.IsNotNull())
		{
			if(null != FightMgr.Instance && FightMgr.Instance.activeWarrior.IsNotNull())
			{
				ControllerPKBattle.Instance.StartCoroutine(FightMgr.Instance.activeWarrior.GetWarriorController().WalkToPos(pos, checkStop));
			}
		}
	}
	
	public static void StopAutoWalk()
	{
		if (CityWarriorController.warrior.IsNull())
		{
			return;
		}

		if (CityWarriorController.instance.IsNull())
		{
			return;
		}

		CityWarriorController.warrior.StopAutoWalk();
	}

	static IEnumerator LuaCoroutine(object luaTbl)
	{
		LuaTable tbl = (LuaTable)luaTbl;
		for (int i = 0; i < tbl.Count; ++i)
		{
			object obj = tbl[i + 1];
			
			if (obj is LuaTable)
			{
				LuaTable subTbl = (LuaTable)obj;
				if (subTbl.Count > 0)
				{
					double timeDelay = (double)subTbl[1];
					LuaFunction func = null;
					if (subTbl.Count > 1)
					{
						func = (LuaFunction)subTbl[2];
					}
					
					if (func != null)
					{
						func.Call();
					}
					
					if (timeDelay > 0)
					{
						yield return new WaitForSeconds((float)timeDelay);
					}
				}
			}
			else if (obj is LuaFunction)
			{
				((LuaFunction)obj).Call();
			}
			else if (obj is double)
			{
				double timeDelay = (double)obj;
				if (timeDelay > 0)
				{
					yield return new WaitForSeconds((float)timeDelay);
				}
			}
		}
		tbl.Dispose();
	}

	public static void StartCoroutine(MonoBehaviour owner, object luaTbl)
	{
		if (owner == null)
		{
			return;
		}

		if (luaTbl == null)
		{
			return;
		}

		owner.StartCoroutine(LuaCoroutine(luaTbl));
	}

	public static void StartCoroutine(object luaTbl)
	{
		if (LuaSystem.Instance() == null)
		{
			return;
		}
		LuaSystem.Instance().StartCoroutine(LuaCoroutine(luaTbl));

	}
	
	static IEnumerator EnterGuideStageCoroute(LuaFunction onFinished)
	{
		GameObject objLoginSceneBox = GameObject.Find("Login_scenebox(Clone)");
		if (objLoginSceneBox != null)
		{
			UnityEngine.Object.Destroy(objLoginSceneBox);	
		}
		
		UIUtility.HidePanel(UIRoot.List.LayerOfInterface, "LoginPanel");
						
		yield return null;

		FightMgr.Instance.Clear();
		LevelGuideStage curGuideStage = (LevelGuideStage)LevelGuideStage.Create();
		curGuideStage.onEndEvent = () => {
			if (onFinished != null)
			{
				onFinished.Call();
				onFinished.Dispose();
			}
		};
		LevelLoader.Instance.CreateLevel(curGuideStage);
		LevelLoader.Instance.StartLevel();
		yield return null;
	}

	public static void PlayGroupToggleAnimate(UIToggle target, object toggles, object times, object callback)
	{
		if (target == false) return;

		if (target.group != 0)
		{
			target.StartCoroutine(ToggleCoroutine(toggles, target, times, callback));
		}
	}
	
	static IEnumerator ToggleCoroutine(object toggles, UIToggle target, object times, object callback)
	{
		LuaTable tbl = (LuaTable)toggles;
		UIToggle[] temp = tbl.ToArray<UIToggle>();
		int curIndex = 0;
		
		LuaTable timeTbl = (LuaTable)times;
		double[] timeInterval = timeTbl.ToArray<double>();
		int loopNum = timeInterval.Length;
		for (int j = 0; j < loopNum; j++)
		{
			float interval = (float)timeInterval[j];
			for (int i = 0; i < temp.Length; i++)
			{
				temp[curIndex].value = true;
				yield return new WaitForSeconds(interval);
				if (j == loopNum - 1 && temp[curIndex] == target)
				{
					break;
				}
				
				++curIndex;
				if (curIndex >= temp.Length)
				{
					curIndex = 0;	
				}
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		
		LuaFunction luaFunc = (LuaFunction)callback;
		if (luaFunc != null)
		{
			luaFunc.Call();
			luaFunc.Dispose();
		}

		tbl.Dispose();
		timeTbl.Dispose();
	}

	public static bool IsSameWith(UnityEngine.Color c1, UnityEngine.Color c2)
	{
		return c1.IsSameWith(c2);
	}

	public static string GetAccount()
	{
		return GameProcedure.GetAccount();
	}

	public static void GC()
	{
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	public static void Request(string url, string data, bool isTrivial)
	{
		WebRequest.Request(url + WWW.EscapeURL(data), isTrivial);
	}
	public static void SendToCPP(string data)
	{
		msg.CMsgToLua.SendFromLua(data);
	}

	public static void RefreshUI()
	{
		if (UIPanel.list[0] != null)
			UIPanel.list[0].Refresh();
	}
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		return NGUITools.AddChild(parent, prefab);
	}
	
	public static Transform FindChild(GameObject ObjParent, string strChildName)
	{
		return NGUITools.FindChild(ObjParent, strChildName);
	}
	
	public static void PlayAllGroupTween(GameObject obj)
	{
		NGUITools.PlayAllGroupTween(obj);
	}
	public static void PlayGroupTween(GameObject obj, int nGroup)
	{
		NGUITools.PlayGroupTween(obj, nGroup);
	}
	
	public static void StopUITween(GameObject obj, bool bEnd)
	{
		NGUITools.StopUITween(obj, bEnd);
	}
	
	public static void Log(object message)
	{
		Debug.Log(message);
	}
	
	public static void LogError(object message)
	{
		Debug.LogError(message);
	}
	
	public static void LogWarning(object message)
	{
		Debug.LogWarning(message);
	}
	
	public static int NameToLayer(string layerName)
	{
		return LayerMask.NameToLayer(layerName);
	}
	
	public static int height { get { return Screen.height; } }
	public static int width { get { return Screen.width; } }

	#region called by lua
	public static Vector2 GetCurrentTouchDelta()
	{
		return UICamera.currentTouch == null ? Vector2.zero : UICamera.currentTouch.delta;
	}

	public static Collider GetTipsTriggerCollider()
	{
		return UITipsTrigger.GetTriggerCollider();
	}

	public static void Itween(GameObject target, string strParam)
	{
		GameProcedure.Itween(target, strParam);
	}

	public static void GrayEffectEnable(bool enable)
	{
		GrayEffect.SetEnable(enable);
	}

	public static void SetScenarioShow(bool bShow)
	{
	}
	
	public static void SetAction6Finish( bool flag )
	{
		Action6.waitRun = flag;		
	}
	#endregion

	public static void PlayAni(GameObject target, string name)
	{
		Animator ani = target.GetComponentInChildren<Animator>();
		if(ani != null)
			ani.Play(name);
	}

	public static void PlaySkeletonAni(GameObject target, string name)
	{
		SkeletonAnimation skeletonAnimation = target.GetComponentInChildren<SkeletonAnimation>();
		if(skeletonAnimation != null)
		{
			skeletonAnimation.AnimationName = name;
		}
	}

	public static void AddExport(string s)
	{
	}
	
	public static void DoExport()
	{
	}

	public static string ReplaceHideWords(string text)
	{
		return ReplaceHideWords(text, true, true);
	}
	
	public static string ReplaceHideWords(string text, bool replaceSymbols, bool replaceHideWords)
	{
		if (replaceSymbols)
		{
			text = NGUIText.StripSymbols(text);
        }

        if (replaceHideWords)
        {
            text = ChatHideTemplateData.ReplaceHideWords(text);
		}

		return text;
	}

	public static void ChooseLevel(string strLevel)
	{
		LevelCityMgr.ChooseLevel(strLevel);
	}
	
	public static void PlayVibrate(string strVibrate)
	{
		CameraVibrationHelper.Vibrate(Camera.main, strVibrate, true, true);
	}

	//聊天面板 更新Whisper 消息数量
	public static void OnUpdateWhisperMessageData(LitUIScrollViewItem item)
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null)
		{
			chatPanel.OnUpdateWhisperMessageExData(item);
		}
	}

	public static void SetWhisperTarget(long id, string name)
	{
		if (ChatClient.instance != null && ChatClient.ready)
		{
			ChatWhisperPlayerInfo playerInfo = ChatWhisperPlayerInfo.FromPlayer(id, name);
			ChatClient.instance.SetCurrentActiveWhisper(playerInfo);
		}
	}

	public static long GetNextWhisperMessagePlayerId()
	{
		if (ChatClient.instance == null || !ChatClient.ready )
			return 0L;

		return ChatClient.instance.GetNextWhisperMessagePlayerId();
	}

	public static void SetWhisperTargetReaded()
	{
		if(ChatClient.instance == null || !ChatClient.ready) return;

		if(ChatClient.instance.currentForceActivePlayer != null)
		{
			ChatClient.instance.MarkReaded(ChatClient.instance.currentForceActivePlayer.playerId);
		}
	}


	public static void AddServerChat(string content)
	{
		if(ChatClient.instance == null || !ChatClient.ready)return;

		ChatClient.instance.AddServerChat(content);
	}

	public static int GetWhisperWhisperNum()
	{
		if(ChatClient.instance == null || !ChatClient.ready)return 0;

		return ChatClient.instance.GetCurrentWhisperMessagePlayerCount();
	}

	public static void ClearGVEChat()
	{
		if(ChatClient.instance == null || !ChatClient.ready)return;
		
		ChatClient.instance.CleanChannel(ChatChannelType.GVE);

		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null)
		{
			chatPanel.RefreshGVEMessage();
		}
	}

    public static void ClearGuildChat()
    {
        if (ChatClient.instance == null || !ChatClient.ready)
            return;

        ChatClient.instance.CleanChannel(ChatChannelType.Guild);

        ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
        if (chatPanel != null)
        {
            chatPanel.RefreshGuildMessage();
        }
    }

	public static void OnWhisperSendText(UIInput input)
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null && input != null)
		{
			chatPanel.OnWhisperSend(input);
		}
	}

    public static void OnWorldSend(string text)
    {
        ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
        if (chatPanel != null)
        {
            chatPanel.OnWorldSend(text);
        }
    }

	public static void OnWhisperSendVoice(LitUITouchLuaEvent e)
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null && e != null)
		{
			chatPanel.OnWhisperLongPressVoiceBtn(e);
		}
	}

	public static int GetCurWhisperNum()
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null)
		{
			return chatPanel.GetCurWhisperMessage();
		}
		return 0;
	}

	public static void ShowChatPanel( bool bShow )
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null)
		{
			chatPanel.ShowPanel(bShow);
		}
	}

	public static void ShowGVEChatPanel(LitUIScrollViewItem item)
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null)
		{
			chatPanel.OnUpdateGVEMessageData(item);
		}
	}

	public static void OnGVESendText(UIInput input)
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null && input != null)
		{
			chatPanel.OnGVESend(input);
		}
	}

	public static void OnGVESendVoice(LitUITouchLuaEvent e)
	{
		ChatPanel chatPanel = UIUtility.GetPanelScript<ChatPanel>("ChatPanel");
		if (chatPanel != null && e != null)
		{
			chatPanel.OnGVELongPressVoiceBtn(e);
		}
	}

    public static void PlaySound(int id)
    {
        if (SoundManager.mListener != null)
        {
            SoundManager.mListener.audio.Stop();
        }
        SoundManager.Play2DSound(id);
    }

    public static float Range(float min, float max)
    {
        return UnityEngine.Random.Range(min, max);
    }

    public static int RangeInt(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }

    public static string DirName(string strPath)
    {
        return System.IO.Path.GetDirectoryName(strPath);
    }

    public static string FileName(string strPath)
    {
        return System.IO.Path.GetFileNameWithoutExtension(strPath);
    }

	public static void SetParticleSystemSpeed(GameObject obj, float speed)
	{
		UIEffectObject uiEffectObject = obj.GetComponent<UIEffectObject>();
		if(uiEffectObject)
		{
			uiEffectObject.SetParticleSystemSpeed(speed);
		}
	}

	public static void ScaleParticleSystem(GameObject gameObj, float scale)
	{
		ParticleSystem[] list = gameObj.GetComponentsInChildren<ParticleSystem>(true);
		foreach(ParticleSystem item in list)
		{
			item.startSize *= scale;
			item.startSpeed *= scale;			
		}
	}

	public static void SetAutoFight(bool bFight)
	{
		if(FightMgr.autoObjectiveWorking == bFight) 
		{
			return;
		}

		PveFightBottomPanel objUI = UIUtility.GetPanelScript<PveFightBottomPanel>("PveFightBottomPanel");
		if (objUI)
		{
			objUI.OnClickAutoObjectiveBtn();
		}
	}

	public static void ShowChangeTeamTip(bool bShow, bool bLeft)
	{
		TeamChange TCS = UnityEngine.Object.FindObjectOfType<TeamChange>();
		if (TCS != null)
		{
			TCS.ShowTip(bShow, bLeft);
		}
	}

	public static void EnterStage(int stageEntry,int invitePlayerId, string sRewardEntries)
	{
		GameMode.isActionPlay = false;
		GameMode.isActionMove = false;
		
		FightMgr.Instance.entry = stageEntry;
		int[] rewardEntries = TypeParser.ParseArray<int>(sRewardEntries, ',');
		Player.mainPlayer.EnterStage(stageEntry, invitePlayerId, rewardEntries);
	}

	public static void EnterTreasureStage(int stageEntry, string team, int invitePlayerId, string sRewardEntries)
	{
		FightMgr.Instance.entry = stageEntry;		
		int[] ids = TypeParser.ParseArray<int>(team, ',');
		int[] rewardEntries = TypeParser.ParseArray<int>(sRewardEntries, ',');	
		LevelLoader.Instance.CreateLevel(LevelTreasureStage.Create(stageEntry, ids, invitePlayerId, rewardEntries));
		LevelLoader.Instance.StartLevel();
	}
	
	public static void EnterWorldStage(int stageEntry, int invitePlayerId, string sRewardEntries)
	{
		FightMgr.Instance.entry = stageEntry;
		int[] rewardEntries = TypeParser.ParseArray<int>(sRewardEntries, ',');
		LevelLoader.Instance.CreateLevel(LevelWorldStage.Create(stageEntry, invitePlayerId,rewardEntries));
		LevelLoader.Instance.StartLevel();
	}

	public static void EnterExpeditionStage(int stageEntry, int invitePlayerId, string sRewardEntries)
	{
		GameMode.isActionPlay = false;
		GameMode.isActionMove = false;
		
		FightMgr.Instance.entry = stageEntry;
		int[] rewardEntries = TypeParser.ParseArray<int>(sRewardEntries, ',');
		LevelLoader.Instance.CreateLevel(LevelExpedition.Create(stageEntry, invitePlayerId, rewardEntries));
		LevelLoader.Instance.StartLevel();
	}

	public static string EscapeURL(string text)
	{
		return WWW.EscapeURL(text, System.Text.Encoding.GetEncoding("utf-8"));
	}
	public static string UnEscapeURL(string text)
	{
		return WWW.UnEscapeURL(text, System.Text.Encoding.GetEncoding("utf-8"));
	}

	
	public static void UpdateWorldStageFightScore(int num)
	{
		if( LevelWorldStage.current != null )
			LevelWorldStage.current.fFightScore = num;
		 
	
	}
	
	public static void GoNextWorldStage(int stage)
	{
		LevelWorldStageGoScript worldStageGo = LevelScript.Instance as LevelWorldStageGoScript;
		if(worldStageGo != null)
			worldStageGo.PlayNextStage(stage);
	}
	
	public static void PauseLevel(bool flag)
	{
		if (LevelLoader.Instance.CurLevel != null)
		{
			if (flag)
				LevelLoader.Instance.CurLevel.Pause();
			else
				LevelLoader.Instance.CurLevel.Resume();
		}
		
	}
	
	public static void FinishWorldStage()
	{
		if( LevelWorldStage.current != null )
			LevelWorldStage.current.End();
	}

	public static void AddWorldStageBuff(int type, float value)
	{
		LevelWorldStageGoScript worldStageGo = LevelScript.Instance as LevelWorldStageGoScript;
		if(worldStageGo != null)
		{
			worldStageGo.AddWorldStageBuff(type,value);
		}
	}

	public static void EnterTournamentStage(int tournamentStageEntry)
	{
		LevelLoader.Instance.CreateLevel(LevelTournament.Create(tournamentStageEntry,false,null,null));
		LevelLoader.Instance.StartLevel();
	}

	public static void EnterWorldBoss()
	{
		LevelLoader.Instance.CreateLevel(LevelWorldBoss.Create(Scene.WBOSS_ID,false,null,null));
		LevelLoader.Instance.StartLevel();
	}

    /// <summary>
    /// 进入GVE关卡
    /// </summary>
    /// <param name="stageEntry">关卡入口</param>
    /// <param name="invitePlayerId">邀请ID</param>
    /// <param name="sRewardEntries">奖励条目</param>
    public static void EnterGveStage(int stageEntry, int invitePlayerId, string sRewardEntries)
    {
        FightMgr.Instance.entry = stageEntry;
        int[] rewardEntries = TypeParser.ParseArray<int>(sRewardEntries, ',');
        LevelLoader.Instance.CreateLevel(LevelGvEStage.Create(stageEntry, invitePlayerId, rewardEntries));
        LevelLoader.Instance.StartLevel();
    }

    public static void EnterPKStage(int stageEntry)
    {
        if (null != ControllerPK.hasAllReady)
            ControllerPK.hasAllReady.Clear();

        LevelLoader.Instance.CreateLevel(LevelPK.Create(stageEntry, null, null));

        LevelLoader.Instance.StartLevel();
    }

    public static void EnterPKBattle(int stageEntry)
    {
        LevelLoader.Instance.CreateLevel(LevelPKBattle.Create(stageEntry, null));

        LevelLoader.Instance.StartLevel();
    }

    /// <summary>
    /// 显示GVE开始界面
    /// </summary>
    /// <param name="entry">关卡条目</param>
    public static void ShowGVEBox(int entry)
    {
        if (null != ControllerGvE.Instance)
        {
            ControllerGvE.Instance.ShowGVEBox(entry);
        }
    }

	public static void EnterGuideStage(LuaFunction onFinished)
	{
		if(LuaSystem.Instance() == null)
		{
			return;
		}
		LuaSystem.Instance().StartCoroutine(EnterGuideStageCoroute(onFinished));
	}

	public static void SetTeam(LuaTable tbl)
	{
		Player.mainPlayer.teams.Clear();
		double[] pos = tbl.ToArray<double>();
		for (int i = 0; i < pos.Length; i++)
		{
			Player.mainPlayer.teams.Add((int)pos[i]);
		}
	}

	public static void RepositionWarriorTeam(LuaTable tbl)
	{
		int[] objArray = new int[tbl.Count];
		double[] pos = tbl.ToArray<double>();
        for (int i = 0; i < pos.Length; i++)
        {
            objArray[i] = (int)pos[i];
        }
        Player.mainPlayer.RepositionWarriorTeamReturn(objArray, false);
	}

	public static void RefreshWarriorTeam(LuaTable tbl)
	{
		if (CityWarriorController.instance == null)
		{
			return;
		}
		
		int[] objArray = new int[tbl.Count];
		double[] pos = tbl.ToArray<double>();
		for (int i = 0; i < pos.Length; i++)
		{
			objArray[i] = (int)pos[i];
		}
		Player.mainPlayer.RepositionWarriorTeamReturn(objArray, true);
	}

	public static void LeaveFight(int LeaveType)
	{
        if (LeaveType == (int)LevelBase.LeaveTypes.RetWBScene)
		{
			LevelWorldBossScript.Instance.ReEnter();
			return;
		}
        LevelLoader.Instance.DestroyLevel((LevelBase.LeaveTypes)LeaveType);
	}

	public static void SetFightPlayers(string strJson)
	{
		FightMgr.Instance.Clear();

		FightPlayerList fplayers = JsonHelper.ToObject<FightPlayerList>(strJson);
        FightMgr.Instance.leaderId = fplayers.leaderid;

        if (null != Player.mainPlayer)
            FightMgr.Instance.IsLeader = (fplayers.leaderid == Player.mainPlayer.pid);

		FightMgr.Instance.listSelfTeam = fplayers.FightPlayers;
		for (int i = 0; i < fplayers.FightPlayers.Count; i++)
		{
			fplayers.FightPlayers[i].BuildProperty();
			fplayers.FightPlayers[i].BuildPlayer();
		}

		FightMgr.Instance.listSelfTeamEx = new List<WarriorCard>();
		for (int i = 0; i < fplayers.FightPlayers.Count; i++)
		{
			FightMgr.Instance.listSelfTeamEx.AddRange(fplayers.FightPlayers[i].warriors.ToArray());
		}
		if (fplayers.EnemyFightPlayers != null)
		{
			FightMgr.Instance.listEnemyTeam = fplayers.EnemyFightPlayers;
			for (int i = 0; i < fplayers.EnemyFightPlayers.Count; i++)
			{
				fplayers.EnemyFightPlayers[i].BuildProperty();
				fplayers.EnemyFightPlayers[i].BuildPlayer();
			}
		}
	}

	public static void SetFightWarriors(string strJson)
	{
		FightMgr.Instance.Clear();

		FightPlayer fplayers = JsonHelper.ToObject<FightPlayer>(strJson);

		if(fplayers != null)
		{
			fplayers.pid = Player.mainPlayer.pid;
			if (null == FightMgr.Instance.listSelfTeam)
			{
				FightMgr.Instance.listSelfTeam = new List<FightPlayer>();
			}
			
			if (null == FightMgr.Instance.listSelfTeamEx)
			{
				FightMgr.Instance.listSelfTeamEx = new List<WarriorCard>();
			}
			
			FightMgr.Instance.listSelfTeam.Clear();
			FightMgr.Instance.listSelfTeam.Add(fplayers);

			FightMgr.Instance.listSelfTeamEx.Clear();
			FightMgr.Instance.listSelfTeamEx.AddRange(fplayers.warriors.ToArray());

			Player.mainPlayer.warriors = fplayers.warriors;
			Player.mainPlayer.InitWarriorCards();
			Player.mainPlayer.BuildFullTeam();
			fplayers.BuildProperty();
		}
	}

	public static void AddFightWarriors(string strJson)
	{
		FightPlayer fHero = JsonHelper.ToObject<FightPlayer>(strJson);

		if(fHero != null)
		{
			fHero.pid = Player.mainPlayer.pid;
			FightMgr.Instance.listSelfTeam[0].warriors.Add(fHero.warriors[0]);
			FightMgr.Instance.listSelfTeam[0].propertys.Add(fHero.propertys[0]);			
			FightMgr.Instance.listSelfTeamEx.Add(fHero.warriors[0]);
			fHero.warriors[0].player = Player.mainPlayer;
			Player.mainPlayer.BuildFullTeam();
            fHero.BuildProperty();
		}
	}

	public static void SetTryHeroFightWarriors(string strJson)
	{
		FightMgr.Instance.Clear();
		
		FightPlayer fplayers = JsonHelper.ToObject<FightPlayer>(strJson);
		
		if(fplayers != null)
		{
			fplayers.pid = Player.mainPlayer.pid;
			if (null == FightMgr.Instance.listSelfTeam)
			{
				FightMgr.Instance.listSelfTeam = new List<FightPlayer>();
			}
			
			if (null == FightMgr.Instance.listSelfTeamEx)
			{
				FightMgr.Instance.listSelfTeamEx = new List<WarriorCard>();
			}
			
			FightMgr.Instance.listSelfTeam.Clear();
			FightMgr.Instance.listSelfTeam.Add(fplayers);
			
			FightMgr.Instance.listSelfTeamEx.Clear();
			FightMgr.Instance.listSelfTeamEx.AddRange(fplayers.warriors.ToArray());
			fplayers.BuildProperty();
		}
	}

	public static void SetWarriors(string strJson)
	{
		FightPlayer fplayers = JsonHelper.ToObject<FightPlayer>(strJson);
		if (fplayers != null)
		{
			fplayers.pid = Player.mainPlayer.pid;
			Player.mainPlayer.warriors = fplayers.warriors;
			Player.mainPlayer.InitWarriorCards();
			Player.mainPlayer.BuildFullTeam();
			fplayers.BuildProperty();
		}
	}

	public static void ResumeLevel()
	{
		LevelLoader.Instance.ResumeLevel();
	}

	public static void Revive() 
	{
		if (null != ControllerPvE.Instance)
		{
			ControllerPvE.Instance.Revive();
			++FightMgr.revivetimes;
		}
	}

	public static void ClearAllDamage()
	{
		FightMgr.ClearAllDamage();
	}

	public static void GetAllDamage()
	{
		FightMgr.GetAllDamage();
	}

	public static int GetMaxHitNum()
	{
		return FightMgr.GetMaxHitNum();
	}

	public static void SetGamePause(bool bset)
	{
		FightMgr.pause = bset;
		if (LevelWorldStage.current != null)
		{
			if (bset)
				LevelWorldStage.current.OnGamePause();
			else
				LevelWorldStage.current.OnGameResume();
		}
	}

	public static bool IsGamePause()
	{
		return FightMgr.pause;
	}

	public static void SetWingShow(bool b)
	{
		FightMgr.showWing = b;
		if(Scene.IsInCity())
			LuaSystem.Instance().StartCoroutine(PlayerWalkManager.Instance().ReloadWarrior());
	}

	public static void SetCanUseBattlePet(bool b)
	{
		FightMgr.canUseBattlePet = b;
	}

	public static void Charge(int nMoney)
	{
		if (nMoney > 0)
		{
			string name = "钻石";
			LuaFunction func = Singleton<LuaScriptMgr>.Instance.GetLuaFunction("GLGetChargeItemName");
			if (func != null)
			{
				name = (string)func.Call()[0];
			}

			if (!string.IsNullOrEmpty(name))
				Charge(nMoney, string.Empty, name, name);
		}
	}

	public static void Charge(int nMoney, string itemID, string itemName, string itemDesc)
	{
		if (nMoney > 0)
		{
			PlatformUtils.Charge(nMoney, itemID, itemName, itemDesc);
		}
	}

	public static int GetFightAllHp()
	{
		int nCurr=0;
		foreach (Warrior war in FightMgr.Instance.listSelfWarriorTeam)
		{
			nCurr += (int)(war.maxHp - war.hp);
		}
		return nCurr;
	}

	static IEnumerator ConnectTcpMethod(string ip, int port)
	{
		yield return null;
		NetManager.Instance().Init(ip, port, () => 
			{
				msg.MsgLogin loginMsg = new msg.MsgLogin();
				if (GameClient.isLogin)
				{
					loginMsg.CreateReLogin(GameClient.account.name, GameClient.token);
					loginMsg.SendMsg();
				}
				else
				{
					loginMsg.CreateLogin(GameClient.account.name, GameClient.token);
					loginMsg.SendMsg();
				}
			});
	}

	public static void ConnectTcp(string ip, int port)
	{
		HttpManager.Instance().StartCoroutine(ConnectTcpMethod(ip, port));
	}

	public static void ShowLoginFail(string error)
	{
		msg.MsgLogin.OnLoginFail(error, "ShowLoginFail", false);
	}

	public static void SetKofForceHideFlag(bool bFlag) 
	{
		KofJoystickEvent.isForceHide = bFlag;
	}

	public static void SetLevelRepCamPosX( float posX )
	{		
		if( Camera.main != null )
			Camera.main.transform.localPosition = new Vector3( posX , Camera.main.transform.localPosition.y , Camera.main.transform.localPosition.z );
	}

	public static string GetServerConfig(string name)
	{
		if (name == "LuaHelpID") return LUA_HELP_ID;
		if (name == "TCPValid") {return  NetManager.Instance().IsClose() ? "0" : "1";}
		return PlatformUtils.GetServerConfig(name, string.Empty, string.Empty);
	}

	public static string GetServerConfig(string name, string key, string value)
	{
		return PlatformUtils.GetServerConfig(name, key, value);
	}

	public static void DoRequestServer(MonoBehaviour owner, string target, LuaFunction onFinished)
	{
		if (owner == null)
		{
			return;
		}

		owner.StartCoroutine(PlatformUtils.DoRequestServer(target, (txt) =>
			{
				if (onFinished != null)
				{
					onFinished.Call(txt);
					onFinished.Dispose();
				}
			}));
	}

	public static MonoBehaviour GetMonoBehaviour(string name)
	{
		if (name == "GameProcedure")
		{
			return GameProcedure.Instance();
		}
		else if (name == "LuaSystem")
		{
			return LuaSystem.Instance();
		}
		return null;
	}
    static MessageBoxPanel.MessageBoxHandle _MessageboxHandle;
    public static void OpenUrl(string param)
    {
        PlatformUtils.OpenUrl(param);
    }

    public static void OnClickLogoutSDK()
    {
        string text = GameLocalization.GetValue("ui_logout_confirm");
        string title = string.Empty;
        int types = (int)MessageBoxButtonTypes.YesNo;
        if (null == _MessageboxHandle)
        {
            _MessageboxHandle = (result) =>
            {
                if (result == MessageBoxResultTypes.Yes)
                {
                    NetManager.Instance().Close();
                    LuaSystem.Instance().CacheCall("OnLogout");
                    WebRequest.Clear();
                    Scene.LoadScene(Scene.LOGIN_ID);
                    PlatformUtils.LogoutSDK();
                }
            };
        }
        MessageBoxPanel.Show(text, title, (MessageBoxButtonTypes)types, _MessageboxHandle);
    }

	public static bool IsGuestLogin()
	{
            return true;
	}

	public static bool IsTencentInstalled()
	{
            return true;
	}
	
	public static bool IsWeChatInstalled()
	{
            return true;
    }
	
	public static void BindWeChat()
	{
		IOSUtils.instance.LoginWeChatSDK();
		IOSUtils.instance.LoginBind();
	}
	
	public static void BindQQ()
	{
		IOSUtils.instance.LoginTencentSDK();
		IOSUtils.instance.LoginBind();
	}

    public static void InitBaiduSDK(string account)
    {
         PlatformUtils.InitBaiduSDK(PlatformUtils.GetPlatformName(), GameConfig.Instance.AppVersion.ToString(), account);
    }

    public static void BaiduSetAccountName(string name)
	{
        PlatformUtils.SetAccountName(name);
	}

    public static void BaiduSetLevel(int level)
    {
        PlatformUtils.SetLevel(level);
    }

	public static void BaiduStartTaskLog(string name)
	{
		PlatformUtils.StartTaskLog(name);
	}
	
	public static void BaiduEndTaskLog(string name)
	{
		PlatformUtils.EndTaskLog(name);
	}

	public static void BaiduTaskLog(string name)
	{
		PlatformUtils.StartTaskLog(name);
		PlatformUtils.EndTaskLog(name);
	}

	public static void SetXGTag(string name, bool flag)
	{
		PlatformUtils.SetXGTag( name , flag );
	}

	public static void AddTalkingLog(string name)
	{
		PlatformUtils.AddTalkingLog(name);
	}

	public static void SetTalkingAdChargeEvent(string roleId, string orderId, int num, string currencyType, string payType)
	{
        PlatformUtils.SetTalkingAdChargeEvent( roleId ,  orderId ,  num,  currencyType ,  payType );
	}

	public static void SetTalkingAdEvent(int tag, string ex)
	{
		if(string.IsNullOrEmpty(ex)) ex = LuaHelp.DeviceID;
		if(tag == 1)
			PlatformUtils.SetTalkingAdEvent(tag, LuaHelp.DeviceID);
		else if(tag == 2)
			PlatformUtils.SetTalkingAdEvent(tag, ex);
		else if(tag == 3)
			PlatformUtils.SetTalkingAdEvent(tag, ex);
		else
			PlatformUtils.SetTalkingAdEvent(tag, ex);
	}
	
	public static void SetOldPlayer()
	{
		PlatformUtils.SetOldPlayer();
	}

	public static void AddLocalNotiByDayTime(int day, int hour, int minute, string text)
	{
		try
		{
			PlatformUtils.AddLocalNotiByDayTime(day, hour, minute, text);
		}
		catch(Exception ex)
		{
			Debug.LogError("AddLocalNotiByDayTime Error:" + ex.ToString() + "," + day.ToString() + "," + hour.ToString() + "," + minute.ToString() + "," + text);
		}
	}

	public static void AddLocalNotiByDelayTime(int delayTime, string text)
	{
		try
		{
			PlatformUtils.AddLocalNotiByDelayTime(delayTime, text);
		}
		catch(Exception ex)
		{
			Debug.LogError("AddLocalNotiByDelayTime Error:" + ex.ToString() + "," + delayTime.ToString() + "," + text);
		}
	
	}
	
	public static void ClearLocalNoti()
	{
		try
		{
			PlatformUtils.ClearLocalNoti();
		}
		catch (Exception ex)
		{
			Debug.LogError("ClearLocalNoti Error:" + ex.ToString());
		}
	}

	public static string GetClipboardText()
	{
		return PlatformUtils.GetClipboardText();
	}
	
	public static void SetClipboardText(string text)
	{
		PlatformUtils.SetClipboardText(text);
	}

	public static string GetMd5String(string s)
	{
		return GameProcedure.GetMd5String(s);
	}

	public static void OnUserUpdate()
	{
		PlatformUtils.OnUserUpdate();
	}

	public static void SetGameSpeed(float speed)
	{
		GameSpeedMgr.SetSpeed(GameSpeedLayer.System, speed);
	}

	public static void StopSound()
	{
		if (SoundManager.mListener != null)
		{
			SoundManager.mListener.audio.Stop();
		}
	}

	public static void StopAllCoroutines()
	{
		LuaSystem.Instance().StopAllCoroutines();
	}

	public static bool[] CheckUsersOnline(LuaTable tbl)
	{
		System.Collections.Generic.List<bool> onlineFlagList = new System.Collections.Generic.List<bool>();
		for (int i = 1; i <= tbl.Count; i++)
		{
			int playerId = (int)(double)tbl[i];
			bool isOnline = PlayerWalkManager.Instance().IsPlayerWalkInfoExist(playerId);
			onlineFlagList.Add(isOnline);
		}
		return onlineFlagList.ToArray();
	}

	public static void DoHideBossAler()
	{
		PveFightPanel panelPve = UIUtility.GetPanelScript<PveFightPanel>("PveFightPanel");
		if (panelPve != null)
		{
			if (panelPve.bossInfo != null)
			{
				panelPve.bossInfo.HideBossAlert();
			}
		}
	}

    public static void SetObjsParticleSystemSpeed(UnityEngine.GameObject obj, float speed)
    {
        foreach (ParticleSystem ps in obj.GetComponentsInChildren<ParticleSystem>())
        {
            ps.playbackSpeed = speed;
        }
    }

    //退出组队妖山
    public static void QuitGVE()
    {
        if (LevelBase.IsMultiPlayerLevel() && FightMgr.Instance != null)
        {
            MsgGvE msg = new MsgGvE();
            msg.CreateGvEQuit(Player.mainPlayer.pid);
            msg.SendMsg();
        }
    }

    public static void SetEmotionSymbol(string symbol)
    {
        if (string.IsNullOrEmpty(symbol))
        {
            return;
        }

        GameObject objChatPanel = UIUtility.GetPanelGameObject(UIRoot.List.LayerOfInterface, "ChatPanel");
        if (objChatPanel == null)
        {
            return;
        }

        ChatPanel script = objChatPanel.GetComponent<ChatPanel>();
        if (script == null)
        {
            return;
        }

        UIInput input = script.input;
        if (input == null)
        {
            return;
        }

        if (input.value.Length + 3 > input.characterLimit)
        {
            return;
        }

        LuaTable faceTb = TemplateLuaData.GetFaceFromLua(Int32.Parse(symbol.Substring(1, 2)));
        if (faceTb != null)
        {
            UISprite spriteSample = script.spriteObj.GetComponent<UISprite>();
            string spriteName = (faceTb["prefix"] as string) + "01";
            spriteSample.spriteName = spriteName;
            spriteSample.MakePixelPerfect();

            float scale = spriteSample.width * (float)(double)faceTb["scale1"];
            if (script.curInputLenght + scale > script.chatItemScript.widthMessageLabel)
            {
                return;
            }

            script.curInputLenght += scale;
            script.isAddEmotion = true;
        }

        input.value += symbol;
    }

    public static void RelivePkBattle(float x, float y, float z)
    {
        if (null != ControllerPKBattle.Instance)
            ControllerPKBattle.Instance.ReviveSelfUnit(x, y, z);
    }

    public static void LeaveWorldBattle()
    {
        if (null != ControllerPKBattle.Instance)
            LeaveFight((int)(LevelBase.LeaveTypes.Leave));
    }
    private static float lastCheckClickTime = 0;

    public static bool CheckQuickClickTime(float wait)
    {
        if (0 == lastCheckClickTime || Mathf.Abs(Time.realtimeSinceStartup - lastCheckClickTime) >= wait)
        {
            lastCheckClickTime = Time.realtimeSinceStartup;
            return false;
        }
        else
        {
            return true;
        }
    }

    //根据战斗力属性获得最大血量
    public static int GetCreatureMaxHpByCombatPropId(int combatPropId)
    {
        var temp = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
        return (int)temp.maxHp;
    }
   
    public static void EnterClubStage(int stageEntry)
    {
        GameMode.isActionPlay = false;
        GameMode.isActionMove = false;
        
        FightMgr.Instance.entry = stageEntry;

        LevelLoader.Instance.CreateLevel(LevelClubStage.Create(stageEntry));
        LevelLoader.Instance.StartLevel();
    }

    public static bool IsInClubStage()
    {
        return ControllerClubStage.Instance != null;
    }

    public static void EndCurLevel()
    {
        LevelLoader.Instance.EndLevel();
    }

	public static bool IsLoadingShow()
	{
		return LoadingPanel.Instance != null && LoadingPanel.isLoading;
	}

	public static void StartAutoStage(LuaInterface.LuaTable tbl)
	{
		List<int> tempList = new List<int>();
		
		for (int i = 1; i <= tbl.Count; i++)
        {
            tempList.Add((int)(double)tbl[i]);
        }
		
		AutoStage comp = NGUITools.AddMissingComponent<AutoStage>(GameConfig.Instance.gameObject);
		comp.curIndex = 0;
		AutoStage.autoStages = tempList;
		comp.StartAutoStage();
	}

	public static void SendTcpJsonMsg(string data)
	{
		NetManager.SendTcpJsonMsg(data);
	}

	public static void AddTcpJsonClient()
	{
		if(GameConfig.Instance != null)
		{
			TcpJsonClient component = GameConfig.Instance.gameObject.GetComponent<TcpJsonClient>();
			if(component != null)
			{
				component.DisConnectServer();
				component.ConnectServer();
			}
			else
			{
				GameConfig.Instance.gameObject.AddComponent<TcpJsonClient>();
			}
		}
	}

	public static void SetWBSendTimes(int times)
	{
		if(ControllerPKBattle.Instance != null)
		{
			ControllerPKBattle.Instance.sendTimes = times;
		}
	}
	
	public static void StopWorldBossAI()
	{
		if(LevelWorldBossScript.worldBoss != null)
		{
			LevelWorldBossScript.worldBoss.StopAllCoroutines();
		}
	}
	
	public static void StopClubBossAI()
	{
		if(LevelClubStageScript.clubBoss != null)
		{
			LevelClubStageScript.clubBoss.StopAllCoroutines();
		}
	}

	public static void CallGuaJiSpell(GameObject objTarget ,int skillEntry)
	{
		if(objTarget == null) 
		{
			Debug.LogWarning("CallGuaJiSpell failed, the objTarget is null");
			return;
		}
		GuaJiLuaSpell component = NGUITools.AddMissingComponent<GuaJiLuaSpell>(objTarget);
		if(component != null)
		{
			GameUnit gameUnit = objTarget.GetComponent<GameUnit>();
			gameUnit.normalSpells.Clear();
			gameUnit.normalSpells.Add(component);
			component.skillentry = skillEntry;
			component.Init(gameUnit);
            component.Cast(null);
		}
	}

	public static void CallGuaJiCrossFade(GameObject objTarget, string stateName)
	{
		if(objTarget == null)
		{
			Debug.LogWarning("CallGuaJiCrossFade failed, the objTarget is null");
			return;
		}
		
		GuaJiLuaSpell comp = objTarget.GetComponent<GuaJiLuaSpell>();
		if(comp == null)
		{
			Debug.LogWarning("CallGuaJiCrossFade failed, the GuaJiLuaSpell is null");
			return;
		}
		
		comp.CallCrossFade(stateName);
	}

	public static void BindGameObject(int bindType, GameObject go, Transform target)
	{
		GameObjectBinder.Bind((GameObjectBinder.BindType)bindType, go, target);
	}

	public static void PlayAnimation(GameObject obj, string stateName)
	{
		Animation comp = obj.GetComponentInChildren<Animation>();
		if(comp != null)
		{
			comp.Play(stateName);
		}
	}

	public static void AcquirePPEffect(GameObject obj, int effectType, float lifetime)
	{
		if(obj == null)
		{
			Debug.LogWarning("AcquirePPEffect failed, the obj is null");
			return;
		}
		PPEffectTarget comp = NGUITools.AddMissingComponent<PPEffectTarget>(obj);
		comp.lifetime = lifetime;
		comp.effectType = (PPEffectTarget.EffectTypes)effectType;
	}
	
	public static void ClearPPEffect(GameObject obj)
	{
		if(obj == null)
		{
			Debug.LogWarning("ClearPPEffect failed, the obj is null");
			return;
		}
		
		PPEffectTarget comp = obj.GetComponent<PPEffectTarget>();
		if(comp != null)
		{
			comp.lifetime = -1f;
			comp.effectType = PPEffectTarget.EffectTypes.None;
		}
	}

	public static int GetExistAutoEffect()
	{
		return EffectAutoDestruct.existAutoEffect;
	}
	
	public static void ClearExistAutoEffect()
	{
		EffectAutoDestruct.existAutoEffect = 0;
	}
	
	public static void EnterLuaStage(int stageEntry)
	{
		GameMode.isActionPlay = false;
		GameMode.isActionMove = false;
		
		FightMgr.Instance.entry = stageEntry;	
		LevelLoader.Instance.CreateLevel(LevelLuaStage.Create(stageEntry));
		LevelLoader.Instance.StartLevel();
	}

	public static void PlayVedio(string vedioName, int playMode, LuaFunction onFinished)
	{
		if(LuaSystem.Instance() == null)
		{
			return;
		}
		LuaSystem.Instance().StartCoroutine(PlayVedioCoroute(vedioName, playMode, onFinished));
	}

	static IEnumerator PlayVedioCoroute(string vedioName, int playMode, LuaFunction onFinished)
	{
		AddTalkingLog(vedioName + ".mp4");
#if !UNITY_EDITOR && UNITY_IPHONE
		Handheld.PlayFullScreenMovie(vedioName + ".mp4", Color.black, (FullScreenMovieControlMode)playMode);
#else
		Handheld.PlayFullScreenMovie(vedioName + ".mp4", Color.black, (FullScreenMovieControlMode)playMode);
#endif
		if(playMode != (int)FullScreenMovieControlMode.Hidden)
		{
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
		}
		
		if (onFinished != null)
		{
			onFinished.Call();
			onFinished.Dispose();
		}
	
		yield return null;
	}

	public static void RepeatPlay(Animator ani, string stateName, int layer, float normalizedTime)
	{
		ani.Play(stateName, layer, normalizedTime);
	}

	public static void ClearBundleCache()
	{
		AssetBundleLoader.ClearCachedBundles();
	}
	
}
