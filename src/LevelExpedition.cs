/*
 * Runs an expedition PvE stage whose settings come from a Lua stage table rather than from the
 * StageTemplate, which Create passes as null. Create loads that table. OnStart shares it as
 * luatable and reads any boss time condition from scoreTimeList. OnCheckBossSpawn and
 * OnCheckBossDead record the boss timing. CalcStarLv scores every star rule and fills starResult
 * for GetStarResultString. OnEnd starts FinishStage, which waits for play to settle, stops all
 * units and reports the win to Lua, while OnTimer enforces the time limit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

public class LevelExpedition : LevelPvE
{
	public StageTemplate template;
	public LuaTable luatemplate;

	/// <summary>
	/// -2 marks a value not yet read from luatemplate; the getters below cache any template value
	/// of -1 or more on first access.
	/// </summary>
	private int _timeLimit = -2;
	private int _stageType = -2;
	private int _recommendatktype = -2;
	public LevelExpedition(int stageEntry, int inviteId, int[] rewardEntries, StageTemplate stageTemplate)
		:base(stageEntry, inviteId, rewardEntries)
	{
		levelType = LevelTypes.Expedition;
		template = stageTemplate;
	}

	/// <summary>
	/// Null whenever no level is loaded or the loaded level is not an expedition.
	/// </summary>
	public static LevelExpedition current
	{
		get
		{
			return LevelLoader.Instance.CurLevel == null ? null : LevelLoader.Instance.CurLevel as LevelExpedition;
		}
	}

	public override int SceneCount
	{
		get
		{
			LuaTable sceneEntryList = luatemplate["sceneEntryList"] as LuaTable;
			return sceneEntryList.Count;
		}
	}

	private bool _IsTrivial = false;
	public bool IsTrivial
	{
		get
		{
			return _IsTrivial;
		}
	}

	public string title
	{
		get { return luatemplate["title"] as string; }
	}

	public int bosshpnum
	{
		// Lua numbers arrive as double, so this and the other numeric reads unbox to double before
		// narrowing to int.
		get { return (int)((double)luatemplate["bosshpnum"]); }
	}

	public int timeLimit
	{
		get { 
			// A template value below -1 is never cached and is read again on each access.
			if(_timeLimit < -1)
			{
				_timeLimit = (int) ((double)luatemplate["timeLimit"]);
			}
			return _timeLimit;
		}
	}

	public int stageType
	{
		get { 
			if(_stageType < -1)
			{
				_stageType = (int) ((double)luatemplate["stageType"]);
			}
			return _stageType;
		}
	}

	public int recommendatktype
	{
		get { 
			if(_recommendatktype < -1)
			{
				_recommendatktype = (int) ((double)luatemplate["recommendatktype"]);
			}
			return _recommendatktype;
		}
	}

	public override int missionLeftTime
	{
		get
		{
			// Remaining seconds, clamped at 0: a timeLimit of 120 at elapsed 130 gives 0; a
			// negative limit gives -1.
			if(timeLimit >= 0)
				return Math.Max(0, timeLimit - ElapsedTime);
			return -1;
		}
	}

	public override float fmissionLeftTime
	{
		get
		{
			if(timeLimit >= 0)
				return Math.Max(0.0f, timeLimit - ElapsedTimeF);
			return -1.0f;
		}
	}

	public float? bossStartTime
	{
		get;
		protected set;
	}

	protected override void ClearData()
	{
		base.ClearData();
		// Gold and the trivial flag are reloaded from the Lua table on every reset; isTrivial
		// counts only when it equals exactly 1.
		goldLeft = (int)((double)luatemplate["rewardGold"]);
		_IsTrivial = ((int)((double)luatemplate["isTrivial"])) == 1;
		scoreTimeIndex = 0;
	}
	int scoreTimeIndex = 0;
	System.Collections.ArrayList starResult = new System.Collections.ArrayList();
	protected override void OnStart()
	{
		base.OnStart();
		this.luatable = this.luatemplate;
		CheckStarBossEntry();
		Debug.Log("Start stage: " + entry);
	}

	protected override void OnEnd()
	{
		base.OnEnd();
		LevelScript.Instance.StartCoroutine(FinishStage());
	}

	/// <summary>
	/// Coroutine hosted on LevelScript.Instance, so it keeps running after this level's own end
	/// handling returns.
	/// </summary>
	private IEnumerator FinishStage()
	{
		float tBegin = Time.time;
		while (GameMode.isActionPlay)
		{
			yield return null;
		}
		if (current != null)
		{
			// The current guard skips the notice if another level, or none, became current while
			// waiting.
			LuaSystem.Instance().CacheCall("OnFinishStage", new object[] { LevelExpedition.current.entry });
		}
		tBegin = Time.time;
		// isAllDie is sampled once here, so the loop below either waits for the pause to clear or,
		// with every hero dead, does not wait at all.
		bool isAllDie = ControllerPvE.Instance != null && ControllerPvE.Instance.isAllHeroDie();
		while (FightMgr.pause && !isAllDie)
		{
			// 这里要等到游戏逻辑停止之后 操作FightMgr.StopAllUnits 不然会报错误
			yield return null;
		}
		FightMgr.pause = true;
		FightMgr.StopAllUnits();

		int killNum = 0;
		if (LevelScript.Instance is LevelGuardScript)
		{
			LevelGuardScript guardLevelScript = LevelScript.Instance as LevelGuardScript;
			if (guardLevelScript.isGoldRep)
			{
				killNum = guardLevelScript.GetCreatureDeadCount();
				// Arguments are evaluated left to right, so CalcStarLv refills starResult before
				// GetStarResultString reads it; the same holds in the other win reports.
				LuaSystem.Instance().CacheCall("OnTreasureWin", new object[] { ElapsedTime, collectedGold, CalcStarLv(), GetStarResultString(), 1, CollectionsTrap.collectNum });
				KofJoystickEvent.SetVisible(false);
				yield break;
			}
		}
		LuaSystem.Instance().CacheCall("OnBattleWin", new object[] { ElapsedTime, CalcStarLv(), GetStarResultString(), killNum, CollectionsTrap.collectNum });
		KofJoystickEvent.SetVisible(false);
	}

	private float? bossEndTime = null;
	private float? bossPassTime = null;
	private int? bossStarEntry = null;
	private int? bossStar3Time = null;
	private int? bossStar2Time = null;
	/// <summary>
	/// Boss tracking is armed only when the first entry in scoreTimeList, parsed as comma-separated
	/// ints, starts with BOSS_INTIME; its second field is the boss creature entry. The 2-star and
	/// 3-star times are then taken from the third field of the second and third entries; Lua lists
	/// start at index 1.
	/// </summary>
	private void CheckStarBossEntry()
	{
		bossStarEntry = null;
		LuaTable scoreTimeList = luatemplate["scoreTimeList"] as LuaTable;
		if (scoreTimeList == null)
		{
			Debug.LogWarning("luatemplate luascoreTimeList not found ");
			return;
		}
		var firstScoreString = scoreTimeList[1] as string;
		var firstScore = TypeParser.ParseArray<int>(firstScoreString, ',');
		if (firstScore == null || firstScore.Length == 0) return;
		if (firstScore[0] != (int)STAR_CONDITION.BOSS_INTIME) return;
		bossStarEntry = firstScore[1];
		bossStartTime = null;
		bossEndTime = null;
		bossPassTime = null;
		var sString = scoreTimeList[2] as string;
		var s2Score = TypeParser.ParseArray<int>(sString, ',');
		bossStar2Time = s2Score[2];
		var sString3 = scoreTimeList[3] as string;
		var s3Score = TypeParser.ParseArray<int>(sString3, ',');
		bossStar3Time = s3Score[2];
	}

	/// <summary>
	/// Matches the spawned creature against the armed boss entry; the panel gets both star
	/// thresholds and the spawn time.
	/// </summary>
	public void OnCheckBossSpawn(int creatureEntry)
	{
		if (bossStarEntry != null && creatureEntry == bossStarEntry.Value)
		{
			bossStartTime = Time.time;
			if (PveFightPanel.instance != null && bossStar3Time != null && bossStar2Time != null)
			{
				PveFightPanel.instance.OnBossSpawn(bossStar3Time.Value, bossStar2Time.Value, bossStartTime.Value);
			}
		}
	}

	/// <summary>
	/// bossPassTime comes only from the panel's out value; without a panel it stays null and a
	/// timed BOSS_INTIME star cannot be earned.
	/// </summary>
	public void OnCheckBossDead(int creatureEntry)
	{
		if (bossStarEntry != null && creatureEntry == bossStarEntry.Value)
		{
			bossEndTime = Time.time;
			if (PveFightPanel.instance != null)
			{
				PveFightPanel.instance.OnBossDead(out bossPassTime);
			}
		}
	}

	/// <summary>
	/// Each scoreTimeList entry adds at most one star and one 0 or 1 to starResult in list order.
	/// With entries PASS and PASS_INTIME limit 90 and ElapsedTime 100, res is 1 and starResult is
	/// 1,0. Unknown condition codes add nothing.
	/// </summary>
	public override int CalcStarLv()
	{
		LuaTable scoreTimeList = luatemplate["scoreTimeList"] as LuaTable;
		if (scoreTimeList == null)
		{
			Debug.LogWarning("luatemplate luascoreTimeList not found ");
			return 0;
		}
		int res = 0;
		starResult.Clear();
		for (int i = 1; i <= scoreTimeList.Count; i++)
		{
			var scoreString = scoreTimeList[i] as string;
			var starReq = TypeParser.ParseArray<int>(scoreString, ',');
			if (starReq.Length <= 0)
			{
				starResult.Add(0);
				continue;
			}
			int lastRes = res;
			if (starReq[0] == (int)STAR_CONDITION.PASS) 	// 消灭所有敌人
			{
				res++;
			}
			else if (starReq[0] == (int)STAR_CONDITION.PASS_INTIME)  // 通关时间限制
			{
				if (ElapsedTime < starReq[1])
					res++;
			}
			else if (starReq[0] == (int)STAR_CONDITION.MAIN_HP)  // 主角残血通关
			{
				Warrior warrior = FightMgr.Instance.activeWarrior;
				// Threshold is a percentage of max HP: 30 with maxHp 1000 needs hp of at least
				// 300.
				float cond = starReq[1] * warrior.maxHp / 100.0f;
				if (warrior.hp >= cond) res++;
			}
			else if (starReq[0] == (int)STAR_CONDITION.NO_DEATH)  // 不死通过关卡
			{
				if (FightMgr.revivetimes <= 0 && ControllerPvE.Instance.IsAllHeroAlive())
					res++;
			}
			else if (starReq[0] == (int)STAR_CONDITION.TOWER_HP)  // 保留的血量存在
			{
				if (LevelSelector.CurLevelSript is LevelGuardScript)
				{
					LevelGuardScript script = LevelSelector.CurLevelSript as LevelGuardScript;
					// Only the first self tower is checked, and it must stay strictly above the
					// percentage threshold.
					float cond = starReq[1] * script.vecSelfTower[0].maxHp / 100.0f;
					if (script.vecSelfTower[0].hp > cond) res++;
				}
			}
			else if (starReq[0] == (int)STAR_CONDITION.BOSS_INTIME) // 指定怪物死亡时间
			{
				// A time of -1 makes this star free.
				if (starReq[2] == -1)
					res++;
				else if (bossPassTime != null && bossPassTime.Value < starReq[2]) res++;
			}
			else if (starReq[0] == (int)STAR_CONDITION.COLLECTALL) // 解救人质
			{
				if (CollectionsTrap.collectNum >= starReq[1])
				{
					res++;
				}
			}
			else if (starReq[0] == (int)STAR_CONDITION.NO_GETDAMAGE) // 我方单位不受伤
			{
				bool isSelfDamaged = FightMgr.IsExistEnemyDamage();
				if (isSelfDamaged == false)
				{
					res++;
				}
			}
			starResult.Add(lastRes == res ? 0 : 1);
		}
		return res;

	}

	/// <summary>
	/// Produces one digit per entry, each followed by a comma, for example "1,0,1,".
	/// </summary>
	public string GetStarResultString()
	{
		string result = string.Empty;
		foreach (int res in starResult)
		{
			result += res.ToString() + ',';
		}
		return result;
	}

	protected override void OnDestroy(object param)
	{
		// A null parameter is treated as a plain leave; every leave type ends by loading the city
		// scene.
		if (param == null)
			param = LeaveTypes.Leave;
		LeaveTypes type = (LeaveTypes)(int)param;
		switch (type)
		{
			case LeaveTypes.Leave:
				break;
			default:
				break;
		}
		Scene.LoadScene(Scene.CITY_ID, () => { });
	}

	public override void OnTimer(float diff)
	{
		base.OnTimer(diff);
		if (IsStart && !missionComplete)
		{
			// Only a positive limit times out. Setting missionComplete first makes a guard
			// time-out win fire just once.
			if (timeLimit > 0 && ElapsedTime >= timeLimit)
			{
				if (LevelScript.Instance is LevelGuardScript && (LevelScript.Instance as LevelGuardScript).isTimeOutWin)
				{
					missionComplete = true;
					OnTimeOutWin();
				}
				else
				{
					ControllerPvE.Instance.OnTimeOut();
				}
			}
		}
	}
	/// <summary>
	/// Ends the fight at once and reports a win with a kill count of 0, without the waiting
	/// FinishStage does.
	/// </summary>
	public void OnTimeOutWin()
	{
		FightMgr.pause = true;
		FightMgr.StopAllUnits();
		LuaSystem.Instance().CacheCall("OnBattleWin", new object[] { ElapsedTime, CalcStarLv(), GetStarResultString(), 0, CollectionsTrap.collectNum });
		KofJoystickEvent.SetVisible(false);
	}
	protected override void OnSummarize(object param)
	{
		UIUtility.ShowPanel("StageSummaryPanel");
	}

	protected override bool LoadLevel(int index, Action onLoaded = null)
	{
		LuaTable sceneEntryList = luatemplate["sceneEntryList"] as LuaTable;
		if (sceneEntryList == null)
		{
			Debug.LogWarning("luatemplate sceneEntryList index out of range " + index);
			return false;
		}
		if (index < 0 || index >= sceneEntryList.Count)
		{
			Debug.LogWarning("Stage level index out of range " + index);
			return false;
		}
		// index is zero-based and the Lua list is one-based, so index 0 loads sceneEntryList[1];
		// entries are numeric strings.
		Scene.LoadScene(int.Parse(sceneEntryList[index + 1] as string), onLoaded);
		return true;
	}

	/// <summary>
	/// Returns null when no Lua stage data exists for the entry.
	/// </summary>
	public static LevelExpedition Create(int entry, int invitePlayerId, int[] rewardEntries)
	{
		LuaTable luastage = TemplateLuaData.GetStageTemplateData(entry);
		if (luastage == null)
		{
			Debug.LogWarning("Lua Invalid stage for " + entry);
			return null;
		}

		LevelExpedition level = new LevelExpedition(entry, invitePlayerId, rewardEntries, null);
		level.luatemplate = luastage;
		return level;
	}
}
