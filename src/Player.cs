/*
 * Holds the client-side player model: per-stage records, title progress, tournament warriors and
 * teams, and Player itself, which extends PlayerBase. Player keeps its point balances in a list
 * indexed by PointTypes, wraps WebRequest posts so replies arrive as an error code plus raw text
 * or parsed JSON, and tells scripts registered on its MonoMessageObserver fields when stages, team
 * layout, captain or properties change. A tournament fight runs as a chain: EnterTournamentStage
 * posts the entry, parses the rival and starts a LevelTournament whose completion callback calls
 * FinishTournamentStage, which ends the level and posts the result for the rival saved at entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

/// <summary>
/// One stage's progress as the player holds it; the two counters are IncrField values.
/// </summary>
public class StageData
{
	public int entry;
	public int score;
	public int useTime;
	public bool isPassed = false;
	public int passCount = 0;
	public IncrField challengeCount;
	public IncrField resetCount;
	
	public StageData()
	{
		challengeCount = new IncrField();
		resetCount = new IncrField();
	}

	public int clearChallengeCountCost
	{
		get
		{
			float CLEAR_STAGE_CHALLENGE_COUNT_COST_BASE		= ConstantTemplateData.GetValue("CLEAR_STAGE_CHALLENGE_COUNT_COST_BASE");
			float CLEAR_STAGE_CHALLENGE_COUNT_COST			= ConstantTemplateData.GetValue("CLEAR_STAGE_CHALLENGE_COUNT_COST");
			
			// Cost grows linearly with resets: with base 10 and step 5, two resets cost 10 + 5 × 2
			// = 20; the float sum is truncated to int.
			return (int)(CLEAR_STAGE_CHALLENGE_COUNT_COST_BASE + CLEAR_STAGE_CHALLENGE_COUNT_COST * this.resetCount.value);
		}
	}
	
	public StageTemplate template
	{
		get
		{
			// Looked up from the template table on every read, not cached.
			return TemplateDict<int, StageTemplate>.GetTemplate(entry);
		}
	}
}

public class TitleInfo
{
	/// <summary>
	/// Flags kept in dayState.value: bit 0x1 for reduced exp, bit 0x2 for the reward given.
	/// </summary>
	private const int ReduceExp_Bit = 0x00000001;
	private const int GiveReward_Bit = 0x00000002;

	public int exp;
	
	public int level;
	
	public TitleTemplate titleTeamplate = null;
	
	public IncrField dayState;
	
	public TitleInfo()
	{
		dayState = new IncrField();
	}
	
	public void UpdateTitle(Player player)
	{
		// Only the main player's level is read, from the HeroData entry "title", unboxed as double
		// and truncated to int; other players keep their level.
		if (player == Player.mainPlayer && player.HeroData != null)
			level = (int)(double)player.HeroData.rawget("title");
	}
	
	public bool Reduced()
	{
		return (dayState.value & ReduceExp_Bit) > 0;
	}
	
	public bool Rewarded()
	{
		return (dayState.value & GiveReward_Bit) > 0;
	}
	
	public void SetReward()
	{
		// OR keeps any other bits already set for the day.
		dayState.value |= GiveReward_Bit;
	}
	
	public TitleTemplate GetNextTemplate()
	{
		// Null until a template is set; the next template is the one whose level is one higher.
		if (titleTeamplate == null)
			return null;
	
		return TitleTemplateData.GetTitleByLevel(titleTeamplate.level + 1);
	}
	
	public Property GetProperty()
	{
		// titleTeamplate must be set before this is called; only damage and armor are copied.
		Property prop = new Property();
		prop.damage = titleTeamplate.damage;
		prop.armor = titleTeamplate.armor;
		return prop;
	}
	
	public bool IncrExpByPVP2(bool isWin, Player player)
	{
		int incrTitleExp = 0;
		if (isWin)
			incrTitleExp = (int)ConstantTemplateData.GetValue("PVP2_WIN_TITLE_EXP");
		else
			incrTitleExp = (int)ConstantTemplateData.GetValue("PVP2_LOSE_TITLE_EXP");;

		// exp is added locally, but level changes only through UpdateTitle re-reading HeroData, so
		// the result can be true only for the main player.
		int oldLevel = this.level;
		this.exp += incrTitleExp;
		this.UpdateTitle(player);

		return oldLevel < level;
	}
}

public class WarPushProp
{
	public int entry;
	public float maxHP;
	public float damage;
	public float armor;
	public float crit;
	public float dodge;
	public float critDmgRatio;

	public Property GetProperty()
	{
		Property prop = new Property();
		prop.maxHP = maxHP;
		prop.damage = damage;
		prop.armor = armor;
		prop.crit = crit;
		prop.critDmgRatio = critDmgRatio;
		prop.dodge = dodge;
		
		return prop;
	}
}

public class TournamentWarrior
{
	public WarriorCardTemplate warriorTemplate;
	public Property combatProperty;
	public static TournamentWarrior Create(int entry, Property prop)
	{
		TournamentWarrior tw 	= 	new TournamentWarrior();
		tw.warriorTemplate 		= 	TemplateDict<int, WarriorCardTemplate>.GetTemplate(entry);
		tw.combatProperty 		= 	new Property(prop);
		
		return tw;
	}
	public static TournamentWarrior TestWarrior()
	{
		Property prop 	= 	new Property();
		prop.maxHP 		=	UnityEngine.Random.Range(400f, 1200f);
		prop.damage 	=	UnityEngine.Random.Range(50f, 100f);
		prop.armor 		=	UnityEngine.Random.Range(30f, 80f);
		prop.crit 		=	UnityEngine.Random.Range(0.1f, 0.9f);
		prop.critDmgRatio 	=	UnityEngine.Random.Range(1.0f, 5.0f);
		prop.dodge 		=	UnityEngine.Random.Range(0.1f, 0.6f);
		
		// Random stats within the listed ranges, using the card entry given here.
		return Create(11011001, prop);
	}
}

public class TournamentTeam
{
	public List<TournamentWarrior> 	firstTeam 	= 	new List<TournamentWarrior>();
	public List<TournamentWarrior> 	secondTeam 	= 	new List<TournamentWarrior>();
	public List<TournamentWarrior> 	fullTeam 	= 	new List<TournamentWarrior>();
	public bool 					hasVictory	=	false;
	
	public void AddFirstWarrior(TournamentWarrior tourWar)
	{
		// TournamentWarrior does not override Equals, so this keeps the same instance from being
		// added twice.
		if(!firstTeam.Contains(tourWar))
			firstTeam.Add(tourWar);
	}
	
	public void AddSecondWarrior(TournamentWarrior tourWar)
	{
		if(!secondTeam.Contains(tourWar))
			secondTeam.Add(tourWar);
	}
	
	/// <summary>
	/// Builds six slots: 0–2 from firstTeam and 3–5 from secondTeam, filling gaps with null; two
	/// first and three second warriors give [a, b, null, c, d, e], and members past the third are
	/// left out.
	/// </summary>
	public void UnionTeam()
	{
		fullTeam.Clear();
		
		for (int i = 0; i < 3; i++)
		{	
			if(firstTeam.Count <= i)
			{
				fullTeam.Add(null);
				continue;
			}
			fullTeam.Add(firstTeam[i]);
		}
		for (int i = 0; i < 3; i++)
		{	
			if(secondTeam.Count <= i)
			{
				fullTeam.Add(null);
				continue;
			}
			fullTeam.Add(secondTeam[i]);
		}
	}
	
	public void Clear()
	{
		// fullTeam is not cleared here; it changes only when UnionTeam runs again.
		this.hasVictory = false;
		this.firstTeam.Clear();
		this.secondTeam.Clear();
	}
}
public class Player: PlayerBase
{
	public int stageProgressRewardEntry = 0;
	public int lastRewardDiamond = 0;

	/// <summary>
	/// Set when a tournament fight starts and sent back as the rival when FinishTournamentStage
	/// reports the result.
	/// </summary>
	private int enemyPid = 0;

	private static readonly int tournamentStageEntry = LevelTournamentScript.JJC_ENTRY;
	public Player tournamentSelfPlayer;
	public PlayerBase tournamentEnemyPlayer;

	public bool isWBOpen = false;
	public bool isWBAcOpen = false;
	public int WBtimeLeft;
	public int WBrepaireTimeLeft;
	public Int64 WBHP;
	public Int64 WBMaxHP;
	public int WBReviveCD;
	public static int MAX_WBRANK = 6;
	public float WBAddDmgPercent;
	public struct WBOSS_RANK_NODE
	{
		public bool recorded;
		public string playername;			//昵称
		public int usedTime;					//耗时
		public int rank;
	};
	
	public global::WBOSS_RANK_NODE[] vecWBRank = new global::WBOSS_RANK_NODE [MAX_WBRANK];
	public short WBRank;
	public float WBDmg;//本次副本累计伤害
	public int WBBOSSLV;//blevel(玩家BOSS等级)is different with level here.

	List<int> _points = new List<int>();

	public Dictionary<string, StageData> stages = new Dictionary<string, StageData>();
	
	public void EnterGuideStage()
	{
		LevelLoader.Instance.CreateLevel(LevelGuideStage.Create());
		LevelLoader.Instance.StartLevel();
	}
	
	public IncrField stageRaidCount = new IncrField();
	
	//战斗
	public int fameExp
	{
		get
		{
			return GetPoint(PointTypes.FameExp);
		}
		set
		{
			SetPoint(PointTypes.FameExp, value);
		}
	}
	
	//军贡
	public int crusadeCoin
	{
		get
		{
			return GetPoint(PointTypes.CrusadeCoin);
		}
		set
		{
			SetPoint(PointTypes.CrusadeCoin, value);
		}
	}
	
	/// <summary>
	/// Setting points appends 16 zero slots, then copies each PointTypes member whose number
	/// appears as a string key, so key "3" sets _points[3].
	/// </summary>
	public Dictionary<string,int> points
	{
		set
		{
			for (int i = 0; i < 16; i++)
			{
				_points.Add(0);
			}

			Array pointArray = Enum.GetValues(typeof(PointTypes));
			foreach (Enum pointType in pointArray)
			{
				// Parsing the member's name back yields its int value, which is the index used.
				int type = (int)Enum.Parse(typeof(PointTypes), pointType.ToString());
				int count = 0;

				if (value.TryGetValue(type.ToString(), out count))
				{
					_points[type] = count;
				}
			}
		}
	}
	
	public int GetPoint(PointTypes point)
	{
		int pointType = (int)point;
		// Types outside the list, including any read before points is set, give 0 with a warning.
		if (pointType >= 0 && pointType < _points.Count)
			return _points[pointType];

		Debug.LogWarning("can't find point type: " + point);
		return 0;
	}
	
	public bool HasEnoughPoint(PointTypes point, int value)
	{
		return GetPoint(point) >= value;
	}
	
	public void IncrPoint(PointTypes point, int value)
	{
		// Incr and Decr add or subtract through SetPoint with no floor or cap.
		int curValue = GetPoint(point);
		int newCount = curValue + value;
		SetPoint(point, newCount);
	}
	
	public void DecrPoint(PointTypes point, int value)
	{
		int curValue = GetPoint(point);
		int newCount = curValue - value;
		SetPoint(point, newCount);
	}
	
	private void SetPoint(PointTypes point, int count)
	{
		int pointType = (int)point;
		if (pointType >= 0 && pointType < _points.Count)
			_points[(int)point] = count;
		else
			Debug.LogWarning("can't find point type: " + point);
	}
	
	/// <summary>
	/// A non-zero code shows the localized error for one second and calls back with default(T);
	/// code 0 parses the JSON reply into T first.
	/// </summary>
	public void Request<T>(string req, Action<int, T> onResponse, params object[] args)
	{
		WebRequest.Post(req, delegate(int code, string result) {
			if (code != 0) {
				MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1f);
				if (onResponse != null)
					onResponse(code, default(T));
				return;
			}
			
			T data = JsonHelper.ToObject<T>(result);
			if (onResponse != null)
					onResponse(code, data);
		}, args);
	}
	/// <summary>
	/// Same handling as Request&lt;T&gt;, sent through PostTrivial.
	/// </summary>
	public void RequestTrivial<T>(string req, Action<int, T> onResponse, params object[] args)
	{
		WebRequest.PostTrivial(req, delegate(int code, string result) {
			if (code != 0) {
				MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(code), 1f);
				if (onResponse != null)
					onResponse(code, default(T));
				return;
			}
			
			T data = JsonHelper.ToObject<T>(result);
			if (onResponse != null)
				onResponse(code, data);
		}, args);
	}
	/// <summary>
	/// The raw variant passes code and text through without showing any error.
	/// </summary>
	public void Request(string req, Action<int, string> onResponse, params object[] args)
	{
		WebRequest.Post(req, delegate(int code, string result) {
			if (onResponse != null)
				onResponse(code, result);
		},args);
	}
	
	[Obsolete("Use RequestTrivial<T> instead")]
	public void RequestTrivial(string req, Action<int, string> onResponse, params object[] args)
	{
		WebRequest.PostTrivial(req, delegate(int code, string result) {
			if (onResponse != null)
				onResponse(code, result);
		}, args);
	}
	
	MonoMessageObserver stageObserver = new MonoMessageObserver();
	public void BindStageChange(MonoBehaviour script, string method = "OnStageChanged")
	{
		stageObserver.Regist(script, method);
	}

	public StageData GetStage(int stageEntry)
	{
		StageData stage = null;
		// Stages are keyed by the entry as a decimal string; null when the stage is not recorded.
		stages.TryGetValue(stageEntry.ToString(), out stage);
		return stage;
	}
	
	public int GetStageTotalScore()
	{
		int totalScore = 0;
		// Only passed stages count toward the total.
		foreach (var stage in stages.Values)
		{
			if (stage.isPassed)
				totalScore += stage.score;
		}
		
		return totalScore;
	}
	
	public bool IsStagePassed(int stageEntry)
	{
		var stage = GetStage(stageEntry);
		if (stage == null)
			return false;
		
		return stage.isPassed;
	}
	
	public void UpdateStage(int stageEntry, StageData d)
	{
		// Replaces the record and notifies stage observers with this player.
		stages[stageEntry.ToString()] = d;
		stageObserver.Emit(this);
	}
	
	public void EnterStage(int stageEntry, int invitePlayerId, int[] rewardEntries, Action<int> OnResult = null)
	{
		LevelLoader.Instance.CreateLevel(LevelStage.Create(stageEntry, invitePlayerId, rewardEntries));
		LevelLoader.Instance.StartLevel();
	}
	
	public void FinishStage(Action<int> OnResult = null)
	{
	}
	
	//clear challengeCount
	public void ClearStageChallengeCount(int stageEntry, Action<int> OnResult = null)
	{
	}

	public void ClearFightInviteCD(int playerId, Action<int> OnResult = null)	{
		// The prompt appears only when diamonds fall short, and it shows the shortfall, cost minus
		// current diamonds.
		int diamondCost = (int)ConstantTemplateData.GetValue("INVITE_CLEARCD_COST");
		if (mainPlayer.diamond < diamondCost) {
			string messageText = string.Format(GameLocalization.GetValue("ui_stage_message_16005"), diamondCost - mainPlayer.diamond);
			
			MessageBoxPanel.Show(messageText, "", MessageBoxButtonTypes.OKCancel, delegate(MessageBoxResultTypes result) {
				if (result == MessageBoxResultTypes.OK) {
					return;
				}
			});
			return;
		}
  }

	public void GetStageExtraVipReward(Action<int> OnResult = null)	{
	}
	
	MonoMessageObserver warriorTeamObserver = new MonoMessageObserver();
	MonoMessageObserver warriorCaptainObserver = new MonoMessageObserver();
	MonoMessageObserver warriorCaptainAvatarObserver = new MonoMessageObserver();
	MonoMessageObserver warriorPropertiesObserver = new MonoMessageObserver();
	
	public TitleInfo title = new TitleInfo();
	
	public TitleInfo GetTitle()
	{
		// The title is refreshed lazily while no template is set.
		if (title.titleTeamplate == null)
			title.UpdateTitle(this);
		
		return title;
	}
	
	public void EnterPVPCombat(int enemyID, bool canFree, bool canPayed, bool cding)
	{
		// Checked in order: cooldown blocks, then a free entry, then a paid entry after a diamond
		// check and a Yes, otherwise error 17001.
		if (cding)
		{
			MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(17009), 1f);
			return;
		}
		if (canFree)
		{
			EnterTournamentStage(enemyID, "tournament/enter");
			return;
		}
		if (canPayed)
		{
			int cost = (int)ConstantTemplateData.GetValue("TOURNAMENT_STAMINA_COST_DIAMOND");
			if (cost > GetPoint(PointTypes.Diamond))
			{
				MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(11001), 1f);
				return;
			}			
			MessageBoxPanel.Show(string.Format(GameLocalization.GetValue("ui_tournament_can_buy"), cost), string.Empty, MessageBoxButtonTypes.YesNo, delegate(MessageBoxResultTypes selType) {
                if (selType == MessageBoxResultTypes.Yes)
				{
					EnterTournamentStage(enemyID, "tournament/payedEnter");
				}
			});
			return;
		}
		
		MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(17001), 1f);
	}

	Player ParseTournamentPlayer(string playerJson)
	{
		// A rival parsed from JSON gets its cards linked to it, its full team and its properties
		// built before use.
		Player player = JsonHelper.ToObject<Player>(playerJson);
		if (player != null)
		{
			player.InitWarriorCards();
			player.BuildFullTeam();
			player.BuildAllProperty();
		}
		return player;
	}

	public void EnterTournamentStage(int enemyID, string enterURL)
	{
		Request(enterURL, delegate(int Code, string Result)
        {
			if (Code != 0) {
				MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(Code), 1f);
				return;
			}
			
			JsonData js 			= JsonHelper.ToObject(Result, false);
			tournamentSelfPlayer 	= mainPlayer;
			// The reply must carry rival and diamond; a diamond value below zero leaves the
			// current count unchanged.
			tournamentEnemyPlayer 	= ParseTournamentPlayer(js["rival"].ToJson());
			
			int arg = (int)js["diamond"];
			if (arg >= 0)
			{
				diamond = arg;
			}
			if (enterURL == "tournament/payedEnter")
			{
				// The paid path also subtracts the configured cost from the Diamond point.
				mainPlayer.DecrPoint(PointTypes.Diamond, (int)ConstantTemplateData.GetValue("TOURNAMENT_STAMINA_COST_DIAMOND"));
			}
			Action<bool, float, LevelTournament> OnLevelComplete = 
			delegate(bool isWinner, float combatTime, LevelTournament level)
			{
				// combatTime is truncated to whole seconds before being reported.
				FinishTournamentStage(isWinner, (int)combatTime);	
			};
			
			LevelLoader.Instance.CreateLevel(LevelTournament.Create(tournamentStageEntry, false, null, OnLevelComplete, null));
			LevelLoader.Instance.StartLevel();
			// Stored after the level starts; FinishTournamentStage reads it when the fight ends.
			enemyPid = enemyID;
		},"rival", enemyID);
	}
	
	public void FinishTournamentStage(bool victoryOrDefeat, int useTime)
	{
		// Runs only while the current level is a tournament, and ends that level before the result
		// request is sent.
		if ((LevelLoader.Instance.CurLevel == null) || (LevelLoader.Instance.CurLevel.LevelType != LevelTypes.Tournament))
		{
			Debug.LogWarning("Finish Tournament stage failed. Stage is not exist.");
			return;
		}
		LevelLoader.Instance.EndLevel();
		
		// The stored enemyPid goes out as rival and the outcome as isWin 1 or 0.
		Request("tournament/finish", delegate(int Code, string Result)
        {
			if (Code != 0) {
				MessageBoxPanel.ShowMessage(GameLocalization.GetErrorString(Code), 1f);
				return;
			}
			
		
			// lastRewardDiamond is reset and each award is added only when positive.
			lastRewardDiamond = 0;
			
			JsonData js 		= JsonHelper.ToObject(Result, false);
			int diamond_value 	= (int)js["awardDiamond"];
			if(diamond_value > 0)
			{
				IncrPoint(PointTypes.Diamond, diamond_value);
			}
			int fame_value 		= (int)js["awardFame"];
			if(fame_value > 0)
			{
				IncrPoint(PointTypes.FameExp, fame_value);
			}
		
		},"rival", enemyPid, "isWin", victoryOrDefeat == true ? 1 : 0);
		
		
	}
	
	int UplevelWarriorCondition(WarriorCard card)
	{
		// Returns 0 when allowed, else an error code, checked in order: missing card, level cap,
		// then diamonds.
		if (card == null)
			return 12010;

		if (card.level >= ConstantTemplateData.GetValue("WARRIOR_MAX_UPLEVEL"))
			return 12009;
		
		if (diamond < ConstantTemplateData.GetValue("WARRIOR_COST_UPLEVEL_DIAMOND"))
			return 11001;
		
		return 0;
	}

	public void AddWarriorCard(WarriorCard card)
	{
		// Unlike NewWarriorCard, no check for an entry already held is made here.
		warriorInventory.Add(card.entry, card);
		card.player = this;
	}

	/// <summary>
	/// Returns false for a null card or one whose entry is already held; otherwise links the card
	/// to this player and stores it.
	/// </summary>
	public bool NewWarriorCard(WarriorCard card)
	{
		// 已经有这个卡了
		if (card == null || GetWarriorCard(card.entry) != null) {
			return false;
		}
		
		card.player = this;
		warriorInventory.Add(card.entry, card);

		return true;
	}

	internal void InitWarriorCards()
	{
		foreach (WarriorCard card in GetWarriorCards())
		{
			card.player = this;
		}
	}
	
	public int calculateFightPowerTotal()
	{
		int powerResult = 0;
		
		for (int i = 0; i < teams.Count; i++)
		{
			int warriorEntry = teams[i];
			// Team entries that fail IsValidId add nothing to the total.
			if (!WarriorCard.IsValidId(warriorEntry))
				continue;
			
			WarriorCard card = GetWarriorCard(warriorEntry);
			powerResult = powerResult + card.fightPower;
		}
		
		return powerResult;
	}
	
	public void BindWarriorCaptainChanged(MonoBehaviour script)
	{
		warriorCaptainObserver.Regist(script, "OnWarriorCaptainChanged");
	}
	
	public void BindWarriorCaptainAvatarChanged(MonoBehaviour script)
	{
		warriorCaptainAvatarObserver.Regist(script, "OnWarriorCaptainAvatarChanged");
	}
	
	public void BindWarriorTeamReposition(MonoBehaviour script)
	{
		warriorTeamObserver.Regist(script, "OnWarriorTeamReposition");
	}
	
	public void BindWarriorPropertiesChanged(MonoBehaviour script, string method = "OnWarriorPropertiesChanged")
	{
		warriorPropertiesObserver.Regist(script, method);
	}
	
	public void RepositionWarriorTeamReturn(int[] teams, bool flag)
	{
		// The old captain is kept so a change can be detected after teams are replaced.
		int oldCaptain = warriorCaptain;
		this.teams.Clear();
		this.teams.AddRange(teams);

		
		// Cards are gathered before BuildFullTeam and rebuilt after it, then property and team
		// observers are told.
		WarriorCard[] oldFirst = 	this.GetFirstTeamCard();
		WarriorCard[] oldSecond = 	this.GetSecondTeamCard();
		
		BuildFullTeam();

		foreach(WarriorCard card in oldFirst)
		{
			if(card != null)
				card.BuildProperty();
		}
		
		foreach(WarriorCard card in oldSecond)
		{
			if(card != null)
				card.BuildProperty();
		}

		warriorPropertiesObserver.Emit(this);
		warriorTeamObserver.Emit(this);

		// On a captain change or when flag is set, the city warrior is dismounted and destroyed;
		// in the city CityScript handles the change, elsewhere captain observers are notified.
		if (oldCaptain != warriorCaptain || flag == true)
		{
			if(CityWarriorController.warrior != null)
			{
				CityWarriorController.warrior.Unmount();
				CityWarriorController.warrior.DismissMount();
				CityWarriorController.warrior.UnequipWeaponSoul();
				GameObject.Destroy(CityWarriorController.warrior.gameObject);
			}
			if (Scene.IsInCity() == true)
			{
				if(CityScript.Instance != null)
					CityScript.Instance.OnWarriorCaptainChanged(this);
			}
			else
			{
				warriorCaptainObserver.Emit(this);
			}
		}
	}
	
	int _interactiveRecoverLeftTime = 0;

	
	public int interactiveRecoverLeftTime {
		get { return _interactiveRecoverLeftTime; }
		set 
		{
			// Stored as an absolute realtime: setting 30 at time 100 stores 130.
			_interactiveRecoverLeftTime = (int)Time.realtimeSinceStartup + value;
		}
	}
	
	public int interactive {
		get {
			float maxInteraction = ConstantTemplateData.GetValue("MAX_INTERACTIVE_VALUE");
			float recoverRate = ConstantTemplateData.GetValue("RATE_INTERACTIVE_RECOVER");
			
			// With max 10, rate 60, stored 130 and time 100, 30 s remain, ceil(30 / 60) = 1,
			// giving 9; once time passes the stored value, the full max is returned.
			return (int)maxInteraction - Mathf.CeilToInt(Mathf.Max(_interactiveRecoverLeftTime - Time.realtimeSinceStartup, 0) / recoverRate);		
		}
	}
	
	MonoMessageObserver propertiesObserver = new MonoMessageObserver();
	
	public void BindPropertiesRefresh(MonoBehaviour script, string methodName="OnPlayerPropertiesRefresh")
	{
		propertiesObserver.Regist(script, methodName);
	}
    
	protected void EmitPropertiesRefresh()
	{
		propertiesObserver.Emit(this);
	}

	public void BuildAllProperty(List<WarriorCard> team = null)
	{
	}
	
	public bool IsBattleGM()
	{
		if (HeroData == null)
		{
			return false;
		}
		// True only when the entry exists and equals boxed true.
		object isBattleGM = HeroData.rawget("isBattleGM");
		if (isBattleGM != null && isBattleGM.Equals(true))
		{
			return true;
		}
		return false;
	}
	
#region main player

	public static Player mainPlayer
	{
		get;
		set;
	}
#endregion
}
