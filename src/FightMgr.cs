/*
 * Keeps one shared battle state for the client: the player's heroes and which one is controlled,
 * enemy heroes, every spawned unit keyed by id, world-battle player info, combo and damage totals,
 * and auto-battle flags per mode. Callers reach it through the lazily created Instance. Clear
 * resets the per-battle collections, and Run must be called every frame so the combo counter
 * lapses and leftSecs counts down. Hero switching reorders listSelfTeam[0].warriors and
 * listSelfWarriorTeam together so that slot 0 holds the controlled hero, then refreshes the UI,
 * the joystick and the AI. In multiplayer levels the Syn methods send position, walk, facing and
 * skill messages, throttling the frequent ones by time, and the damage handlers apply server
 * results back onto units by id.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class FightMgr
{
	/// <summary>
	/// Sets the static showWing flag, so each construction turns wing display back on for everyone,
	/// not just for this instance.
	/// </summary>
	public FightMgr()
	{
		showWing = true;
	}


	public int entry;

	//生物数量统计
	public static int CreatureNum = 0;

	/// <summary>
	/// Clear sets this back to false.
	/// </summary>
	public static bool IsGameOver = false;

	/// <summary>
	/// Clear sets this back to 0.
	/// </summary>
	public static int revivetimes = 0;

	public static int curCreatorType = 0;

	public static int curRandomGold = 0;

	public bool stopOtherFlag = false;

	/// <summary>
	/// Optional effect that both switch methods reparent under the newly controlled hero at unit
	/// scale. When it is null, no effect follows the hero.
	/// </summary>
	public GameObject ObjMainHeroEff;
	//是否暂停
	static bool _pause = false;
	
	public static bool pause
	{
		get
		{
			return _pause;
		}
		set
		{
			_pause = value;
		}
	}
	
	/// <summary>
	/// Static and not touched by Clear, so a boss reference stays until a caller overwrites it.
	/// </summary>
	static Creature _boss;
	static Creature _boss2;
	
	public static Creature boss
	{
		get
		{
			return _boss;
		}
		set
		{
			_boss = value;
		}
	}
	
	public static Creature boss2
	{
		get
		{
			return _boss2;
		}
		set
		{
			_boss2 = value;
		}
	}

	public static bool showWing
	{ get; set;}

	public static bool canUseBattlePet
	{ get; set; }
	//宠物操作状态
	public static PET_BATTLE_OP petBattleOp = PET_BATTLE_OP.AUTO;

	/// <summary>
	/// The hero the player steers. After any switch it is also slot 0 of listSelfWarriorTeam. Clear
	/// sets it to null.
	/// </summary>
	public Warrior activeWarrior
	{ get; set;}
	/// <summary>
	/// Spawned hero objects in the same order as the cards in listSelfTeam[0].warriors. The switch
	/// methods swap entries in both lists together, so index i here matches card i there.
	/// </summary>
	public List<Warrior> listSelfWarriorTeam = new List<Warrior>();

	static bool _autoObjectiveWorking = false;
	/// <summary>
	/// Turning auto-battle off (true to false) stops the controlled hero, except in a world PK
	/// battle where ControllerPKBattle exists. Turning it on, or setting the same value again, only
	/// stores it.
	/// </summary>
	static public bool autoObjectiveWorking
	{
		get { return _autoObjectiveWorking; }
		set 
		{
			bool newValue = value;
			if (newValue != _autoObjectiveWorking)
			{
				if (!newValue && FightMgr.Instance.activeWarrior != null && ControllerPKBattle.Instance == null)
				{
					FightMgr.Instance.activeWarrior.Stop();
				}
			}
			

			_autoObjectiveWorking = newValue; 
		}
	}

	/// <summary>
	/// True when this client leads a multiplayer level, or in any world boss level.
	/// SynUnitSkillCast uses this to broadcast casts from units other than the player's own.
	/// </summary>
	public static bool IsDamageCalcByServer
	{
		get
		{
			if (Instance.IsLeader && LevelBase.IsMultiPlayerLevel())
			{
				return true;
			}
			if (LevelWorldBoss.current != null)
			{
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Scans the whole scene for Warrior components instead of using the unit map, so heroes never
	/// registered through AddUnit are stopped too.
	/// </summary>
	public static void StopAllUnits()
	{
		Warrior[] warriors = UnityEngine.Object.FindObjectsOfType<Warrior>();
		if (warriors == null)
		{
			return;
		}
		if (warriors.Length <= 0)
		{
			return;
		}
		for (int i = 0; i < warriors.Length; i++)
		{
			if (warriors[i] != null)
			{
				warriors[i].Stop();
			}
		}
	}

	/// <summary>
	/// Appends without a duplicate check. The order of calls fixes the index, which must line up
	/// with listSelfTeam[0].warriors.
	/// </summary>
	public void AddSelfWarrior(Warrior warrior)
	{
		listSelfWarriorTeam.Add(warrior);
	}

	/// <summary>
	/// Gives every registered ultimate the same cooldown, except one that is mid-cast, which keeps
	/// its own timing.
	/// </summary>
	public void SetUltimateSpellsCCD(float fsec)
	{
		for (int i = 0; i < ultimateSpells.Count; i++)
		{
			if (ultimateSpells[i] != null && !ultimateSpells[i].isProcessing)
			{
				ultimateSpells[i].SetCooldown(fsec);
			}
		}
	}

	//大招是否激活
	public bool isActiveWarriorUltimating
	{ get; set;}

	//当前英雄切换的时候刷新所有Ultimate spells 的显示
	public List<NormalSpellBase> ultimateSpells = new List<NormalSpellBase>();

	/// <summary>
	/// Only an active hero in ultimate speed blocks switching. With no active hero, switching is
	/// allowed.
	/// </summary>
	public bool canSwitchNow
	{
		get
		{
			if(activeWarrior != null && activeWarrior.inUltimateSpeed)
			{
				return false;
			}
            return true;
		}
	}

	/// <summary>
	/// used by pvp
	/// </summary>
	/// <param name="warrior"></param>
	public void ChangeActiveWarrior(Warrior warrior)
	{
		// Does nothing when the hero is already active or is not one of the player's own heroes.
		if(warrior == activeWarrior)
		{
			return;
		}
		int idx = listSelfWarriorTeam.IndexOf(warrior);
		if( idx < 0 )
		{
			return;
		}

		// idxEx is the card's position in listSelfTeamEx, the order the team-change widgets use.
		// Every fight panel that is open is centred on it.
		int idxEx = listSelfTeamEx.IndexOf(warrior.warriorCard);
		if(idxEx >=0 )
		{
			PveFightPanel pve = UIUtility.GetPanelScript<PveFightPanel>("PveFightPanel");
			if(pve != null)
			{
				TeamChange sc = pve.GetComponentInChildren<TeamChange>();
				if(sc != null)
				{
					sc.CenterOn(idxEx);
				}
			}
			PvpFightPanel pvp = UIUtility.GetPanelScript<PvpFightPanel>("PvpFightPanel");
			if(pvp != null)
			{
				TeamChange sc = pvp.GetComponentInChildren<TeamChange>();
				if(sc != null)
				{
					sc.CenterOn(idxEx);
				}
			}
			WorldBossFightPanel worldboss = UIUtility.GetPanelScript<WorldBossFightPanel>(UIUtility.RESERVED_SCREEN, "WorldBossFightPanel");
			if (worldboss != null)
			{
				TeamChange sc = worldboss.GetComponentInChildren<TeamChange>();
				if (sc != null)
				{
					sc.CenterOn(idxEx);
				}
			}
		}

		Warrior warriorOld = activeWarrior;
		// The swap happens only when the index falls inside the card list. The new hero's card and
		// object move to slot 0, and the old hero's take its place. Example: team A,B,C with A
		// active; choosing C (idx 2) gives cards C,B,A, with objects in the same order.
		if( idx < listSelfTeam[0].warriors.Count )
		{
			//跟换
			//换主英雄
			listSelfTeam[0].warriors[0] = warrior.warriorCard;

			listSelfTeam[0].warriors[idx] = warriorOld.warriorCard;
			listSelfWarriorTeam[0] = listSelfWarriorTeam[idx];
			listSelfWarriorTeam[idx] = warriorOld;
			
		}
		// An active hero must already be set, because warriorOld is used from here on.
		warriorOld.isControlled = false;

		//设置无敌状态

		activeWarrior = warrior;
		activeWarrior.isControlled = true;
		// The new hero is vulnerable at once. SwitchWarrior instead grants one second of
		// invincibility in sequential-join mode.
		activeWarrior.invincible = false;
		// In sequential-join mode only one hero is on the field, so the old one is silenced and
		// sent away.
		if(GameMode.IsHeroJoinSeq)
		{
			warriorOld.AcquireSilence();
			warriorOld.MoveFarAway();
		}

		if (ObjMainHeroEff != null)
		{
			ObjMainHeroEff.transform.AttachTo(activeWarrior.transform);
			ObjMainHeroEff.transform.localScale = Vector3.one;
		}

		KofJoystickEvent.OnWarriorLoaded(activeWarrior);
		if (PveFightBottomPanel.instance != null)
		{
			PveFightBottomPanel.instance.OnActiveWarriorChange();
		}

		// In sequential-join mode the controlled hero keeps running its AI. Otherwise its AI is
		// stopped so the player steers it.
		if (GameMode.IsHeroJoinSeq)
		{
			activeWarrior.gameObject.SendMessage("OnResumeAI", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			activeWarrior.gameObject.SendMessage("OnStopAI", SendMessageOptions.DontRequireReceiver);
		}
	}

	//游戏场景中物体删除
	public void CheckAliveObj(List<long> list)
	{
		// Sets hp to 0 on every registered enemy of the controlled hero whose id appears in list.
		// Own-side units stay untouched even when listed. Entries are not removed from the map
		// here.
		foreach (long a in mapGameUnits.Keys)
		{
			GameUnit obj = mapGameUnits[a];
			if (GameUnit.IsEnemy(obj, Instance.activeWarrior) && list.Contains(a))
			{
				if (obj != null && obj.gameObject != null)
				{
					obj.hp = 0;
				}
			}
		}
	}

	//游戏场景中活的物体
	public List<long> GetAliveObj()
	{
		// Returns a new list of the ids of units that are not dead, in the map's enumeration
		// order.
		List<long> list = new List<long>();
		foreach (long a in mapGameUnits.Keys)
		{
			GameUnit gameUnit = mapGameUnits[a];
			if (!gameUnit.isDead)
				list.Add(a);
		}
		return list;
	}

	/// <summary>
	/// used by boss only.
	/// </summary>
	/// <param name="warriorCard"></param>
	public bool SwitchWarrior(WarriorCard warriorCard, bool initPosition = false, bool ignoreCD = false)
	{
		// Returns false and changes nothing when switching is blocked, the card is null, the
		// card's switch cooldown is running (unless ignoreCD is set), or the target hero is
		// missing, dead or busy casting.
		if(!canSwitchNow)
		{
			return false;
		}
		if(warriorCard == null)
		{
			Debug.Log("Cant find warrior.");
			return false;
		}

		if(!ignoreCD && ControllerUtility.GetWarriorSwitchCD(warriorCard) > 0)
		{
			return false;
		}
		// iPos indexes both lists, which relies on the two sharing one order.
		int iPos = listSelfTeam[0].warriors.IndexOf(warriorCard);
		Warrior newSelectedWarrior = listSelfWarriorTeam[iPos];
		if(null == newSelectedWarrior || newSelectedWarrior.isDead)
		{
			return false;
		}
	
		//如果新切出来的英雄释放大招中不允许出手
		if(GameMode.IsHeroJoinSeq)
		{
			// In sequential-join mode, a hero still in any spell or helper skill cannot come in.
			// In the other mode, only a running ultimate blocks it.
			if(newSelectedWarrior.isSpellProcessing || newSelectedWarrior.isCastingHelperSkill)
			{
				return false;
			}
		}
		else
		{
			if(newSelectedWarrior.spellFilter.ultimateSpell && newSelectedWarrior.spellFilter.ultimateSpell.isProcessing)
			{
				return false;
			}
		}
		
		Warrior oldWarrior = Instance.activeWarrior;
		if (oldWarrior)
		{
			if (!oldWarrior.isDead)
			{
				// Only a living outgoing hero gets the switch hp restore and the button effect.
				// Its AI resumes so it keeps fighting beside the newcomer, or stops in
				// sequential-join mode, where it leaves the field.
				ControllerUtility.ResumeWarriorHpOnSwitch(oldWarrior);
				PveFightPanel.PlayUIEffectAtBtn(0, 23102401);
				//切换成功的话，原来的英雄开始自动行为
				if (!GameMode.IsHeroJoinSeq)
				{
					oldWarrior.gameObject.SendMessage("OnResumeAI", SendMessageOptions.DontRequireReceiver);
				}
				else
				{
					oldWarrior.Stop();
					oldWarrior.gameObject.SendMessage("OnStopAI", SendMessageOptions.DontRequireReceiver);
				}
				if (GameMode.fightMode == Fight_Mode.PVP)
				{
					oldWarrior.isControlled = false;
				}
			}
			//活的、死的英雄都有cd时间
			foreach(WarriorCard card in Instance.listSelfTeam[0].warriors)
			{
				// Every other card, living or dead, starts its switch cooldown, so the outgoing
				// hero cannot be brought straight back. The incoming card is skipped.
				if(card != warriorCard)
				{
					ControllerUtility.SetWarriorSwitchCD(card);
				}
			}

			// Slots 0 and iPos swap in both lists. Example: cards A,B,C with A active; switching
			// to B (iPos 1) gives B,A,C, with objects in the same order.
			if (iPos < Instance.listSelfTeam[0].warriors.Count)
			{
				listSelfTeam[0].warriors[0] = warriorCard;
				listSelfTeam[0].warriors[iPos] = oldWarrior.warriorCard;
				listSelfWarriorTeam[0] = listSelfWarriorTeam[iPos];
				activeWarrior = listSelfWarriorTeam[iPos];
				listSelfWarriorTeam[iPos] = oldWarrior;
			}
			oldWarrior.isControlled = false;

			// Position and rotation are read before MoveFarAway runs, so the newcomer takes the
			// exact spot the old hero held.
			if (GameMode.IsHeroJoinSeq)
			{
				Vector3 aPos = oldWarrior.transform.position;
				Quaternion aQuat = oldWarrior.transform.rotation;
				oldWarrior.AcquireSilence();
				oldWarrior.MoveFarAway();//角色技能过程中切换 执行技能权重会变为0

				listSelfWarriorTeam[0].RestoreFormFarAway(aPos, aQuat);
			}

		}
		else if (iPos > 0)
		{
			listSelfTeam[0].warriors[iPos] = listSelfTeam[0].warriors[0];
			listSelfTeam[0].warriors[0] = warriorCard;
			listSelfWarriorTeam[iPos] = listSelfWarriorTeam[0];
			listSelfWarriorTeam[0] = newSelectedWarrior;
		}

		// Slot 0 holds the new hero after the swap. It is set here even when there was no previous
		// active hero.
		activeWarrior = listSelfWarriorTeam[0];
		activeWarrior.isControlled = true;

		if (ObjMainHeroEff != null)
		{
			ObjMainHeroEff.transform.AttachTo(activeWarrior.transform);
			ObjMainHeroEff.transform.localScale = Vector3.one;
		}


		KofJoystickEvent.OnWarriorLoaded(activeWarrior);
		if (PveFightBottomPanel.instance != null)
		{
			PveFightBottomPanel.instance.OnActiveWarriorChange();
		}



		// Sequential-join entrance: one second of invincibility, the optional prologue spell, and
		// AI kept running. In the other mode the player takes over unless auto-battle is on.
		if (GameMode.IsHeroJoinSeq)
		{
			//开始无敌
			listSelfWarriorTeam[0].StartInvincibleEffect(1.0f);
			if(listSelfWarriorTeam[0].spellFilter !=null && listSelfWarriorTeam[0].spellFilter.prologueSpell !=null)
			{
				listSelfWarriorTeam[0].spellFilter.prologueSpell.Cast(null); //增加开场白
			}
			activeWarrior.gameObject.SendMessage("OnResumeAI", SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			if (autoObjectiveWorking == false)
			{
				activeWarrior.gameObject.SendMessage("OnStopAI", SendMessageOptions.DontRequireReceiver);
			}
		}
		//PVP中的切换需要被通知


		if (ControllerPK.Instance != null)
		{
			// Only a PK fight reports the switch, with the player's id and the chosen card's pid.
			msg.MsgPK pk = new msg.MsgPK();
			pk.CreatePKSwitch(Player.mainPlayer.pid, warriorCard.pid);
			pk.SendMsg();
		}

		return true;
	}

	/// <summary>
	/// Set only by AutoSwitchNextWarrior, and starts at 0.
	/// </summary>
	private float lastCastTime;

	/// <summary>
	/// Seconds left of a fixed 10 second window since the last auto switch, clamped at 0. Example:
	/// switch at 30s and now at 34s gives 6; at 41s it gives 0.
	/// </summary>
	public float cdSwtchRemain
	{
		get
		{
			return Math.Max(0, 10.0f - (Time.time - lastCastTime));
		}
	}

	//切换到下一个活的英雄
	public bool AutoSwitchNextWarrior()
	{
		// iPos stays 0, so the scan starts at slot 1 and wraps round to slot 0 last. For three
		// cards it checks 1, 2, then 0. The active hero's card is passed over by the comparison
		// below.
		WarriorCard[] list = Instance.listSelfTeam[0].warriors.ToArray();
		int iPos = 0;
		for (int i = 0; i < list.Length; ++i)
		{
			int iNext = (iPos + i + 1) % list.Length;
			// Life comes from the level's combat data for the card, not from the spawned hero
			// object.
			GameUnitCombatData combat_data = LevelLoader.Instance.CurLevel.GetWarriorCombatData(list[iNext], 1.0f);
			if (combat_data.hp <= 0)
				continue;
			if (list[iNext] != Instance.activeWarrior.warriorCard)
			{
				// Cooldowns are ignored for this switch.
				// A refused switch is tried again on the next frame, so it neither ends the fight
				// nor restarts the cooldown.
				if (!SwitchWarrior(list[iNext], false, true))
				{
					return true;
				}
				lastCastTime = Time.time;
				int idxEx = Instance.listSelfTeamEx.IndexOf(list[iNext]);
				if(idxEx >=0 )
				{
					PveFightPanel pve = UIUtility.GetPanelScript<PveFightPanel>("PveFightPanel");
					if(pve != null)
					{
						TeamChange sc = pve.GetComponentInChildren<TeamChange>();
						if(sc != null)
						{
							sc.CenterOn(idxEx);
						}
					}
					PvpFightPanel pvp = UIUtility.GetPanelScript<PvpFightPanel>("PvpFightPanel");
					if(pvp != null)
					{
						TeamChange sc = pvp.GetComponentInChildren<TeamChange>();
						if(sc != null)
						{
							sc.CenterOn(idxEx);
						}
					}
					WorldBossFightPanel worldboss = UIUtility.GetPanelScript<WorldBossFightPanel>(UIUtility.RESERVED_SCREEN, "WorldBossFightPanel");
					if (worldboss != null)
					{
						TeamChange sc = worldboss.GetComponentInChildren<TeamChange>();
						if (sc != null)
						{
							sc.CenterOn(idxEx);
						}
					}
				}
				return true;
			}
		}
		// Reached when no other card has hp above 0.
		return false;
	}

	/// <summary>
	/// Linear search by card reference that skips null slots. Returns null when the card has no
	/// spawned hero.
	/// </summary>
	public Warrior GetSelfWarrior(WarriorCard card)
	{
		foreach (Warrior warrior in listSelfWarriorTeam)
		{
			if(warrior == null) continue;
			if(warrior.warriorCard == card)
			{
				return warrior;
			}
		}
		return null;
	}

	/// <summary>
	/// Same search over the enemy heroes.
	/// </summary>
	public Warrior GetEnemyWarrior(WarriorCard card)
	{
		foreach (Warrior warrior in listEnemyWarriorTeam)
		{
			if(warrior.warriorCard == card)
			{
				return warrior;
			}
		}
		return null;
	}

	//战斗本身数据
	public List<FightPlayer> listSelfTeam;
	//战斗敌手数据
	public List<FightPlayer> listEnemyTeam;
	public List<Warrior> listEnemyWarriorTeam = new List<Warrior>();


	/// <summary>
	/// Card order the team-change widgets are laid out by. Switches reorder
	/// listSelfTeam[0].warriors but not this list, so widget positions are looked up here.
	/// </summary>
	public List<WarriorCard> listSelfTeamEx;

	/// <summary>
	/// Every registered unit by id. GetUnit treats id 0 as no unit.
	/// </summary>
	private Dictionary<long, GameUnit> mapGameUnits = new Dictionary<long, GameUnit>();

	/// <summary>
	/// World-battle info per user id. RemoveWorldBattleInfo keeps ControllerPKBattle's camp counts
	/// in step with it.
	/// </summary>
	private Dictionary<long, WorldBattleInfo> mapBattleInfos = new Dictionary<long, WorldBattleInfo>();

	#region "Singleton"
	static public FightMgr _Instance = null;
	/// <summary>
	/// Creates the shared instance on first access. Clear empties it instead of replacing it.
	/// </summary>
	static public FightMgr Instance
	{
		get{
			if (_Instance == null)
			{
				_Instance = new FightMgr();
			}
			return _Instance;
		}
	}

	#endregion
	/// <summary>
	/// Resets per-battle state for a new fight and puts the level borders back to ±10000. Boss
	/// references, showWing, autoObjectiveWorking, leftSecs and the damage totals are left as they
	/// are.
	/// </summary>
	public void Clear()
	{
		activeWarrior = null;
		IsGameOver = false;
		CreatureNum = 0;
		// Goes through the HitNum setter, so open fight panels are told the combo is 0.
		HitNum = 0;
		petBattleOp = PET_BATTLE_OP.AUTO;
		mapGameUnits.Clear();
		mapBattleInfos.Clear();
		listSelfWarriorTeam.Clear();
		listEnemyWarriorTeam.Clear();
		if(listSelfTeam != null)
		{
			listSelfTeam.Clear();
		}

		if(listSelfTeamEx != null)
		{
			listSelfTeamEx.Clear();
		}
		if(listEnemyTeam != null)
		{
			listEnemyTeam.Clear();
		}
		loadingPid.Clear();
		ultimateSpells.Clear();
		revivetimes = 0;
		isActiveWarriorUltimating = false;
		GameMode.xRightBorder = 10000;
		GameMode.xLeftBorder = -10000;
	}

	/// <summary>
	/// Returns the live map, not a copy. A caller that adds or removes entries while another loop
	/// iterates it changes this state.
	/// </summary>
	public Dictionary<long,GameUnit> GetFightUnits()
	{
		return mapGameUnits;
	}

	/// <summary>
	/// Collects every registered hero whose card belongs to the player with this pid, in map order.
	/// </summary>
	public GameUnit[] GetPlayerUnit(long id)
	{
		List<GameUnit> res = new List<GameUnit>();
		foreach(KeyValuePair<long,GameUnit> pair in mapGameUnits)
		{
			if(pair.Value is Warrior)
			{
				Warrior w = (Warrior)pair.Value;
				if(w!=null && w.warriorCard!=null && w.warriorCard.fightplayer.pid == id)
				{
					res.Add(w);
				}
			}
		}
		return res.ToArray();

	}




	/// <summary>
	/// Id 0 means no unit. Unknown ids also give null.
	/// </summary>
	public GameUnit GetUnit(long id)
	{
		if (id == 0)
		{
			return null;
		}

		if (mapGameUnits.ContainsKey(id))
		{
			return mapGameUnits[id];
		}
		return null;
	}

	/// <summary>
	/// A repeated id replaces the old entry and logs a warning. With isDelOdl the old unit's
	/// GameObject is destroyed first; otherwise it stays in the scene but is no longer tracked.
	/// </summary>
	public void AddUnit(long id, GameUnit ObjUnit,bool isDelOdl =false)
	{
	
		if (mapGameUnits.ContainsKey(id))
		{
			if (isDelOdl)
			{
				GameObject.Destroy(mapGameUnits[id].gameObject);
			}
			Debug.LogWarning(id + "Already In mapGameUnits" + ObjUnit.name);
			mapGameUnits[id] = ObjUnit;
		}
		else
		{
			mapGameUnits.Add(id, ObjUnit);

		}
	}

	/// <summary>
	/// Replaces existing ids only. An unknown id logs an error and adds nothing.
	/// </summary>
	public void SwitchUnit(long id, GameUnit ObjUnit)
	{
	
		if (mapGameUnits.ContainsKey(id))
		{
			mapGameUnits[id] = ObjUnit;
		}
		else
		{
           Debug.LogError(id + "can not Find In mapGameUnits" + ObjUnit.name);
		}
	}
	
	/// <summary>
	/// 检查世界PK场景中场景中单位情况，如果角色方向相反则销毁
	/// </summary>
	public void CheckWorldBattleFightUnits()
	{
		// Runs only in a world PK battle that has an active hero.
		if(!ControllerPKBattle.Instance || Instance.activeWarrior == null)
		{
			return;
		}
		int selfCamp = ControllerPKBattle.Instance.camp;
		int selfCampPlayerNum = 0;
		int enemyCampPlayerNum = 0;
		if(mapGameUnits != null && mapGameUnits.Count > 0)
		{
			var enumrator = mapGameUnits.GetEnumerator();
			Vector3 selfPosition = Instance.activeWarrior.transform.position;
			List<long> killIdList = new List<long>();
			//遍历场景中游戏单位
			while(enumrator.MoveNext())
			{
				if(enumrator.Current.Value is Warrior)
				{
					Warrior warrior = enumrator.Current.Value as Warrior;
					if(warrior && !warrior.isPet)
					{
						// Pets and heroes without world-battle card data are skipped and not
						// counted.
						if(warrior.warriorCard == null || warrior.warriorCard.player == null || warrior.warriorCard.player.worldBattleCard == null)
						{
							continue;
						}
						//起点大于一定距离的都销毁
						if((warrior.transform.localPosition-selfPosition).magnitude > ControllerPKBattle.checkWarriorDistance)
						{
							// Heroes beyond checkWarriorDistance from the controlled hero are
							// destroyed at once and their ids collected. Map removal waits until
							// enumeration ends, because removing during MoveNext would break the
							// enumerator.
							killIdList.Add(enumrator.Current.Key);
							GameObject.DestroyImmediate(warrior.gameObject);
						}
						//世界PK中，战士分己方，敌方
						else if(warrior.warriorCard.player.worldBattleCard.camp == ControllerPKBattle.Instance.camp)
						{
							selfCampPlayerNum++;
						}
						else
						{
							enemyCampPlayerNum++;
						}
					}
				}
			}
			for(int i = 0; i < killIdList.Count; i++)
			{
				DelUnit(killIdList[i]);
			}
		}
		// One is subtracted from the own-camp count, so three own-camp heroes in range store 2.
		ControllerPKBattle.Instance.curSelfPlayerNum = selfCampPlayerNum-1;
		ControllerPKBattle.Instance.curEnemyPlayerNum = enemyCampPlayerNum;
	}

	/// <summary>
	/// 获取指定玩家信息
	/// </summary>
	/// <returns>
	/// The world battle info.
	/// </returns>
	/// <param name='userId'>
	/// Player identifier.
	/// </param>
	public WorldBattleInfo GetWorldBattleInfo(long userId)
	{
		// Id 0 and unknown ids both give null.
		if (userId == 0)
		{
			return null;
		}
		
		WorldBattleInfo info = null;
		mapBattleInfos.TryGetValue(userId, out info);
		return info;
	}

	/// <summary>
	/// 移除指定玩家
	/// </summary>
	/// <param name="userId">用户的Id</param>
	public void RemoveWorldBattleInfo(long userId)
	{
		if (userId == 0)
		{
			return;
		}
		
		// Camp counts drop only for info with a positive camp while a PK battle exists. Removals
		// outside that battle leave the counts alone.
		if (mapBattleInfos.ContainsKey(userId))
		{
			WorldBattleInfo info = mapBattleInfos[userId];
			if(info != null && info.camp>0 && ControllerPKBattle.Instance!=null)
			{
				if(info.camp == ControllerPKBattle.Instance.camp)
				{
					ControllerPKBattle.Instance.curSelfPlayerNum--;
				}
				else
				{
					ControllerPKBattle.Instance.curEnemyPlayerNum--;
				}
			}
			mapBattleInfos.Remove(userId);
		}
	}

	/// <summary>
	/// 添加指定玩家，同id会覆盖，在角色进入屏幕时添加
	/// </summary>
	/// <param name="userId">玩家Id</param>
	/// <param name="info">玩家的战斗信息</param>
	public void AddWorldBattleInfo(long userId, WorldBattleInfo info)
	{
		// The same id replaces the stored info. Unlike removal, this leaves the camp counts
		// unchanged.
		if (mapBattleInfos.ContainsKey(userId))
		{
			mapBattleInfos[userId] = info;
		}
		else
		{
			mapBattleInfos.Add(userId, info);
		}
	}


	//游戏场景中物体删除
	public void DelUnit(long id)
	{
		// Removes only the map entry. The GameObject itself is not destroyed here.
		if (mapGameUnits.ContainsKey(id))
		{
			mapGameUnits.Remove(id);
		}
	}
	
	///<summary>
	/// 同步神一样的坐标到服务器
	/// </summary>
    public void SynUnitPos(GameUnit objUnit )
    {
        // Sends the unit's current world position under its pid, in multiplayer levels only. Null
        // units are ignored.
        if(objUnit == null)
        {
            return;
        }
        if (!LevelBase.IsMultiPlayerLevel())
        {
            return;
        }
        msg.MsgWalk.SendRoleSynPos(objUnit.pid, objUnit.transform.position);


	 }
///<summary>
	/// 同步神一样的坐标到服务器
	/// </summary>
    public void SynUnitTranslatePos(GameUnit objUnit)
    {
        if(objUnit == null)
        {
            return;
        }
		// Only the player's own unit reports skill displacement. It sends the current spell's
		// skill entry, or -1 when no spell is set.
		if(!objUnit.IsSelf() || !LevelBase.IsMultiPlayerLevel())
        {
            return;
        }
		msg.MsgWalk.SendRoleSkillTranslatePos(objUnit.pid, (objUnit.curNormalSpells!=null)? objUnit.curNormalSpells.skillentry : -1 , objUnit.transform.position);
    }
	public long leaderId { get; set; }
	/// <summary>
	/// Times of the last move and face sends. They limit SynUnitMove to one message per 0.08s and
	/// SysnUnitFace to one per 0.1s, shared across all units.
	/// </summary>
	private float lastSendMove = 0;
	private float lastSendFace = 0;
	/// <summary>
	/// 主队长确定
	/// </summary>
	public bool IsLeader { get; set; }


    /// <summary>
    /// 同步英雄行走
    /// </summary>
    public void SynUnitWalk(GameUnit objUnit,bool isStop)
    {
        if (!LevelBase.IsMultiPlayerLevel())
        {
            return;
        }

        // A stop goes out for creatures only from the leader. For heroes it goes out from the
        // owner, or for a hero whose player pid is negative. Other players' heroes are left to
        // their own clients.
        if (isStop)
        {

            if (objUnit is Creature)
            {
                if (IsLeader)
                {
                    msg.MsgWalk.SendRoleStopWalk(objUnit.pid, objUnit.creatureID, objUnit.transform.position, objUnit.transform.rotation.eulerAngles);
                }
            }
            else if (objUnit is Warrior)
            {
                Warrior warrior = objUnit as Warrior;
                if (warrior.IsSelf() || warrior.warriorCard.fightplayer.pid < 0)
                {
                    msg.MsgWalk.SendRoleStopWalk(objUnit.pid, objUnit.creatureID, objUnit.transform.position, objUnit.transform.rotation.eulerAngles);
                }
            }
        }
        else
        {
            // Movement updates are sent only when the unit's IsWalkUpdate allows, and only for
            // heroes. Creature movement is not sent here.
            if (!objUnit.IsWalkUpdate())
                return;

            if (objUnit is Warrior)
            {
                var warrior = objUnit as Warrior;
                if (warrior.IsSelf() || warrior.warriorCard.fightplayer.pid < 0)
                {
                    msg.MsgWalk.SendRoleWalk(objUnit.pid, objUnit.creatureID, objUnit.transform.position, 0.2f);
                }
            }
        }
    }
    /// <summary>
    /// 同步英雄移动
    /// </summary>
    public void SynUnitMove(GameUnit objUnit,bool isStop)
    {
        if (!LevelBase.IsMultiPlayerLevel())
        {
            return;
        }
        // A call within 0.08s of the last accepted one is dropped, even for a different unit. The
        // timestamp updates before the hero check, so a call that sends nothing still starts the
        // window.
        if (Time.time - lastSendMove < 0.08f)
            return;
        lastSendMove = Time.time;
        if (objUnit is Warrior)
        {
            Warrior warrior = objUnit as Warrior;
            if (warrior.IsSelf() || warrior.warriorCard.fightplayer.pid < 0)
            {
                // The sent point lies 0.15 ahead along the unit's facing, and 0.15 is also passed
                // as the last argument.
                msg.MsgWalk.SendSkillMove(objUnit.pid, objUnit.creatureID, objUnit.transform.position + objUnit.transform.forward * 0.15f, 0.15f);
            }
        }
    }
    /// <summary>
    /// 同步英雄朝向
    /// </summary>
    public void SysnUnitFace(GameUnit objUnit)
    {
        if (!LevelBase.IsMultiPlayerLevel())
        {
            return;
        }

        // Same shared throttle as SynUnitMove, with a 0.1s window.
        if (Time.time - lastSendFace < 0.1f)
            return;
        lastSendFace = Time.time;
        if (objUnit is Warrior)
        {
            Warrior warrior = objUnit as Warrior;
            if (warrior.IsSelf() || warrior.warriorCard.fightplayer.pid < 0)
            {
                msg.MsgWalk.SendSkillFace(objUnit.pid, objUnit.creatureID, objUnit.transform.position, objUnit.transform.eulerAngles);
            }
        }

    }


	//战斗的时候可以让服务器广播主角的技能位置，版本变迁传过
    bool IsEnableCastToServer
    {
		// True in multiplayer levels and in world boss levels.
		get
		{
			if(LevelBase.IsMultiPlayerLevel())
			{
				return true;
			}
			if(LevelWorldBoss.current != null){
				return true;
			}
			return false;
		}
    }


    /// <summary>
    /// 同步技能释放到服务启
    /// </summary>
    public void SynUnitSkillCast(GameUnit caster, NormalSpellBase spell)
    {
        if (!IsEnableCastToServer)
        {
			return;
        }


		//选择是主角或者会导致非主角服务器伤害计算的副本类型，才要广播技能
		//如果自己是服务端，任何角色的技能都要广播
        if (spell.skillentry >= 0)
        {



			// The player's own casts are always sent, and other units' casts are sent too when
			// damage is calculated by the server. Spells with a negative skill entry are never
			// sent.
			if (caster.IsSelf() || FightMgr.IsDamageCalcByServer )
			{
				caster.CheckCompleteWalk();

				// Outside world boss levels only heroes qualify, and another player's hero only
				// when its player pid is negative. World boss levels skip these checks.
				if (LevelWorldBoss.current == null)
				{
					//世界BOSS跳过检查
					if (!(caster is Warrior))
						return;
					if (!caster.IsSelf() && (caster as Warrior).warriorCard.fightplayer.pid >= 0)
						return;
				}
				// A pid of 0 is never sent, matching GetUnit, which treats 0 as no unit.
				if(caster.pid == 0) {
					return;
				}
				msg.MsgSkill msgSkill = new msg.MsgSkill();
				// The target pid is 0 when the spell has no current target. The last byte is 1 for
				// a combined sub-spell.
				msgSkill.CreateSKillCast(caster.pid, caster.creatureID, spell.skillentry, caster.transform.position, caster.transform.rotation.eulerAngles, spell.GetCurTarget()==null ? 0 : spell.GetCurTarget().pid, spell.combinSubSpell ? (byte)1: (byte)0);
				msgSkill.SendMsg();
			}
        }
    }

	/// <summary>
	/// 释放技能命中效果
	/// </summary>
	/// <param name="caster"></param>
	/// <param name="idxskill"></param>
	public void HitTarget( GameUnit caster, int idxskill)
	{
		// Only the leader reports hits. A missing spell at that index sends nothing. Otherwise a
		// damage-list message is built for the caster and skill, the spell's targets are collected
		// and checked, and the message is sent.
		if(!IsLeader)
		{
			return;
		}

        NormalSpellBase spell = caster.Spell(idxskill);
        if (spell == null)
        {
            return;
        }
			msg.MsgSkill msgSkill = new msg.MsgSkill();

			msgSkill.CreateSkillDamageList(caster.pid, idxskill);
			GameUnit[] arrTargets = spell.CollectTarget();
			foreach (GameUnit targetin in arrTargets)
			{
			    if (targetin == null)
			    {
			        continue;
			    }
               
				if( caster.CanAttack(targetin))
				{

				}
			}
			msgSkill.SendSkillDamageMsg();
		
	}

	/// <summary>
	/// 服务器广播的伤害命中目标
	/// </summary>
	/// <param name="damages"></param>
	public void OnHitTargetByNetwork(msg.SkillDamage[] damages)
	{
		// Sets each found target's hp to the server's hp minus damage, floored at 0. A target
		// already at 0 or below stays 0. Example: hp 500 with damage 120 gives 380; hp 100 with
		// damage 150 gives 0. Unknown ids are skipped.
		foreach (msg.SkillDamage data in damages)
		{
			GameUnit target = FightMgr.Instance.GetUnit(data.idbeattack);
			if (target != null)
			{
				//目标角色当前血量 - 服务器重新计算的伤害
				target.hp = (target.hp > 0 && (data.hp - data.nDamage) >= 0) ? (data.hp - data.nDamage) : 0;
			}	
		}
	}

	/// <summary>
	/// Call once per frame. It ends a lapsed combo and lowers leftSecs by scaled frame time down to
	/// 0, so 180 reaches 0 after 180 seconds of game time.
	/// </summary>
	public void Run()
	{
		RunHitCheck();
		if(leftSecs > 0)
		{
			leftSecs -= Time.deltaTime;
			leftSecs = Mathf.Max(0, leftSecs);
		}
	}

	#region overload FindObjectsOfType
	/// <summary>
	/// Returns the self hero closest to pos. Only heroes closer than 9999 can win.
	/// </summary>
	public GameUnit GetNearstWarrior(Vector3 pos)
	{
		int bIdx = -1;
		float disMin = 9999;

		for(int i=0; i< listSelfWarriorTeam.Count; ++i)
		{
			float f = (pos - listSelfWarriorTeam[i].transform.position).magnitude;
			if(f < disMin)
			{
				disMin = f;
				bIdx = i;
			}
		}

		if (bIdx < 0)
		{
			return null;
		}
		return listSelfWarriorTeam[bIdx];
	}

    /// <summary>
    /// Result buffer shared by the three Find methods. Each call clears it and returns a ToArray
    /// copy, so an earlier result survives later calls.
    /// </summary>
    List<GameUnit> units = new List<GameUnit>();
	public GameUnit[] FindEnemiesInFrontRect(Vector3 position,Vector3 forward,Quaternion rot, int team, float width, float length,Func<GameUnit,bool> filter = null)
    {
        units.Clear();
        // The box starts 0.3 behind position, reaches length ahead along forward, is width by 5 by
        // length in size, and is rotated by rot. Example: length 4 centres it 1.7 ahead, spanning
        // -0.3 to 3.7.
        foreach (var col in PhysicsExtension.OverlapBox(new Bounds(position - forward*0.3f+ forward * length / 2, new Vector3(width, 5, length)), rot, 1 << LayerMask.NameToLayer("GameUnit")))
        {
            GameUnit u = col.transform.GetComponent<GameUnit>();
            if (u == null)
                continue;
            // Same-team and invincible units are excluded before the optional filter runs.
            if (u.team == team || u.invincible)
                continue;
			if(filter!=null && !filter(u))
			{
				continue;
			}
            units.Add(u);
        }
        
        return units.ToArray();
    }

	/// <summary>
	/// 在距离内找玩家
	/// </summary>
	/// <param name="center"></param>
	/// <param name="radius"></param>
	/// <param name="team"></param>
	/// <param name="filter"></param>
	/// <returns></returns>
	public GameUnit[] FindEnemiesInRadius(Vector3 center, float radius, int team, Func<GameUnit,bool> filter)
	{
		
		Collider[] list = Physics.OverlapSphere(center, radius, 1 << LayerMask.NameToLayer("GameUnit"));

		
		units.Clear();
		for (int i=0;i<list.Length;++i)
		{
			
			GameUnit u = list[i].transform.GetComponent<GameUnit>();
			if (u == null)
				continue;
			if (u.team == team || u.invincible)
				continue;
			// In PvP3 and PvP4, team / 10 gives the camp. Teams 11 and 12 are both camp 1 and so
			// allies, while team 21 is an enemy.
			if ((ControllerPvP3.Instance != null) || (ControllerPvP4.Instance != null))
			{ 
				int selfCamp = team  / 10;
				int enemtCamp = u.team / 10;

				
				if (selfCamp == enemtCamp)
					continue;
				
			}
			if(filter!=null && !filter(u))
			{
				continue;
			}
			units.Add(u); 
		}
		return units.ToArray();
	}


	/// <summary>
	/// Like FindEnemiesInRadius but without the team or invincibility test. Only the filter, which
	/// may be null, narrows the result.
	/// </summary>
	public GameUnit[] FindUnitsInRadius(Vector3 center, float radius ,Func<GameUnit,bool> filter)
	{
		
		Collider[] list = Physics.OverlapSphere(center, radius, 1 << LayerMask.NameToLayer("GameUnit"));
		
		
		units.Clear();
		for (int i=0;i<list.Length;++i)
		{
			
			GameUnit u = list[i].transform.GetComponent<GameUnit>();
			if (u == null)
				continue;
			
			if(filter!=null && !filter(u))
			{
				continue;
			}
			units.Add(u); 
		}
		return units.ToArray();
	}


	#endregion

	#region Loading

	/// <summary>
	/// Pids currently loading. As a set, a pid added twice is stored once and cleared by a single
	/// removal. Clear empties it.
	/// </summary>
	private HashSet<long> loadingPid = new HashSet<long>();

	public void AddLodingPid(long pid)
	{
		loadingPid.Add(pid);
	}

	public void RemoveLoadingPid(long pid)
	{
		loadingPid.Remove(pid);
	}

	public bool CheckLoadingPid(long pid)
	{
		if(loadingPid.Contains(pid)) 
		{
			return true;
		}
		return false;
	}

	#endregion

    #region 服务器伤害计算
    /// <summary>
    /// 接受服务器时算的伤害，进行纠正
    /// </summary>
    /// <param name="vecSkillDamage"></param>
	public void GetDamageFromServer(msg.SkillDamage[] vecSkillDamage)
    {
		// Each entry goes to the unit with that id through GetDamageFromServerNoSource, with the
		// damage, hit result and server hp. Unknown ids are skipped. Unlike OnHitTargetByNetwork,
		// hp is not assigned here directly.
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
            var unit = Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (unit != null)
            {
                unit.GetDamageFromServerNoSource(vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            }
		}
    }
    #endregion

    /// <summary>
    /// Battle countdown in seconds. Run lowers it, and Clear does not reset it.
    /// </summary>
    public float leftSecs = 180;
	#region 显示Hit

	/// <summary>
	/// Time of the last positive combo update. 0 means no combo is running.
	/// </summary>
	float mHitCheck =0;
	int m_HitNum;

	public int serverHitNum = 0;

	public int HitNum
	{
		get{ return m_HitNum;}
		set 
		{
			int num = value;
            // maxHitNum keeps the highest combo set through this property since the last
            // ClearAllDamage.
            if (num > maxHitNum)
            {
                maxHitNum = num;
            }
			// Zero or less ends the combo: the counter takes the value, the lapse timer stops, and
			// the panels show 0 unless GameMode.IsInNewCJYX is set.
			if (value <= 0)
			{
				m_HitNum = value;
				mHitCheck = 0;

				if (PveFightPanel.instance != null && !GameMode.IsInNewCJYX)
					PveFightPanel.instance.OnHitChange(0);
				if (PveFightBottomPanel.instance != null && !GameMode.IsInNewCJYX)
					PveFightBottomPanel.instance.OnHitChange(0);
			}
			else
			{
				if (m_HitNum <= 0)
				{
					m_HitNum = value;
				}
				else
				{
					m_HitNum = value;
				}

				// Each positive value restarts the 2 second lapse window that RunHitCheck tests.
				mHitCheck = Time.time;

				if (PveFightPanel.instance != null && !GameMode.IsInNewCJYX)
					PveFightPanel.instance.OnHitChange(m_HitNum);
				if (PveFightBottomPanel.instance != null && !GameMode.IsInNewCJYX)
					PveFightBottomPanel.instance.OnHitChange(m_HitNum);
			}
		}
	}

	void RunHitCheck()
	{
		// Example: last hit at 10.0s, so from 12.0s on the combo resets to 0.
		if (mHitCheck > 0 && Time.time - mHitCheck >= 2.0f)
		{
			HitNum = 0;
		}
	}

	#endregion


	#region 伤害统计

	/// <summary>
	/// Damage totals per entry key for the whole battle. They are static, so they survive Clear and
	/// are emptied only by ClearAllDamage.
	/// </summary>
	static Dictionary<string, float> damageFriendDic = new Dictionary<string, float>();
	static Dictionary<string, float> damageEnemyDic = new Dictionary<string, float>();
	static int maxHitNum = 0;

	public static void AddFriendDamage(string entry, float damage)
	{
		// Empty keys and zero or negative damage are ignored, so totals only grow. Example: adding
		// 50 and then 30 under one key stores 80.
		if (entry.Length <= 0 || damage <= 0)
		{
			return;
		}

		if (damageFriendDic.ContainsKey(entry) == false)
		{
			damageFriendDic[entry] = damage;
		}
		else
		{
			damageFriendDic[entry] += damage;
		}
	}

	public static void AddEnemyDamage(string entry, float damage)
	{
		if (entry.Length <= 0 || damage <= 0)
		{
			return;
		}

		if (damageEnemyDic.ContainsKey(entry) == false)
		{
			damageEnemyDic[entry] = damage;
		}
		else
		{
			damageEnemyDic[entry] += damage;
		}
	}

	/// <summary>
	/// Clears the Lua-side damage pool as well as both dictionaries and the max combo.
	/// </summary>
	public static void ClearAllDamage()
	{
		LuaSystem.Instance().RunScript("g_DataPool:ClearDamage()");
		damageFriendDic.Clear();
		damageEnemyDic.Clear();
		maxHitNum = 0;
	}

	/// <summary>
	/// Rebuilds the Lua-side pool by clearing it and replaying every friend and enemy total through
	/// CacheCall. The C# totals are kept, so two calls give the same result.
	/// </summary>
	public static void GetAllDamage()
	{
		LuaSystem.Instance().RunScript("g_DataPool:ClearDamage()");
		foreach (var kvp in damageFriendDic)
		{
			LuaSystem.Instance().CacheCall("OnAddFriendDamage", kvp.Key, kvp.Value);
		}
		
		foreach (var kvp in damageEnemyDic)
		{
			LuaSystem.Instance().CacheCall("OnAddEnemyDamage", kvp.Key, kvp.Value);
		}
	}

	public static bool IsExistEnemyDamage()
	{
		if (damageEnemyDic != null && damageEnemyDic.Count > 0)
		{
			return true;
		}

		return false;
	}

	public static int GetMaxHitNum()
	{
		return maxHitNum;
	}

	#endregion

	#region 自动战斗UI
	//根据 key 读取一个保存的值  默认返回 false

	static bool GetComfigAutoFight(string key)
	{
		// Reads "auto" plus the key. A missing pref reads as 0, so it gives false.
		if (PlayerPrefs.GetInt(string.Format("auto{0}", key), 0) == 1)
			return true;
		return false;
	}

/// <summary>
/// 读取保存的勾选状态
/// </summary>
	public static void ReadStateFromPrefs(string userid)
	{
		// Keys must match those RecordAutoBtnState writes: "auto", then the mode name, then the
		// user id.
		autoBtnStateList[(int)AUTO_BTN_STATE.Normal] = GetComfigAutoFight("Normal" + userid);
		autoBtnStateList[(int)AUTO_BTN_STATE.Tournament] = GetComfigAutoFight("Tournament" + userid);
		autoBtnStateList[(int)AUTO_BTN_STATE.Resources] = GetComfigAutoFight("Resources" + userid);
		autoBtnStateList[(int)AUTO_BTN_STATE.PK] = GetComfigAutoFight("PK" + userid);
	}



	/// <summary>
	/// Auto button state
	/// </summary>
	public static AUTO_BTN_STATE AutoBtnState = AUTO_BTN_STATE.Normal;
	
	/// <summary>
	/// Auto-battle flag per mode, indexed by AUTO_BTN_STATE cast to int, with one slot for each of
	/// the four modes used here.
	/// </summary>
	public static bool[] autoBtnStateList = new bool[4];

	public static void SetAutoBtnState(LevelTypes type)
	{
		// Chooses the mode slot for the level type. Only two tournament entries map to Tournament
		// or Resources; other tournaments and unknown types stay Normal. The slot's flag is then
		// loaded into autoObjectiveWorking, which can stop the active hero when it turns off.
		AutoBtnState = AUTO_BTN_STATE.Normal;
		if (type == LevelTypes.Tournament)
		{
			if (LevelTournament.current.entry == 700003)
			{
				AutoBtnState = AUTO_BTN_STATE.Tournament;
			}
			else if (LevelTournament.current.entry == LevelTournamentScript.ZYZD_ENTRY)
			{
				AutoBtnState = AUTO_BTN_STATE.Resources;
			}	
		}
        else if (type == LevelTypes.Stage)
		{
			AutoBtnState = AUTO_BTN_STATE.Normal;
        }
        else if (type == LevelTypes.PK)
        {
            AutoBtnState = AUTO_BTN_STATE.PK;
        }

		autoObjectiveWorking = autoBtnStateList[(int)AutoBtnState] ? true : false ;
	}

	public static void RecordAutoBtnState()
	{
		// Stores the current auto flag in the active mode's slot and writes only that slot to
		// prefs, under the current user id.
		string _userid = GameProcedure.GetUserID().ToString();

		autoBtnStateList[(int)AutoBtnState] = autoObjectiveWorking ? true : false ;
		if(AutoBtnState == AUTO_BTN_STATE.Normal)
		{
			PlayerPrefs.SetInt("autoNormal"+_userid, autoBtnStateList[(int)AUTO_BTN_STATE.Normal] ? 1 : 0);
		}
		else if(AutoBtnState == AUTO_BTN_STATE.Tournament)
		{
			PlayerPrefs.SetInt("autoTournament" + _userid, autoBtnStateList[(int)AUTO_BTN_STATE.Tournament] ? 1 : 0);
		}
		else if(AutoBtnState == AUTO_BTN_STATE.Resources)
		{
			PlayerPrefs.SetInt("autoResources" + _userid, autoBtnStateList[(int)AUTO_BTN_STATE.Resources] ? 1 : 0);
		}
        else if (AutoBtnState == AUTO_BTN_STATE.PK)
        {
            PlayerPrefs.SetInt("autoPK" + _userid, autoBtnStateList[(int)AUTO_BTN_STATE.PK] ? 1 : 0);
        }
	}


	#endregion

	/// <summary>
	/// State 1 applies an effect: the effect with bufId on fromUnit acts on toUnit, so a source is
	/// required. Any other state removes the matching effect from toUnit. Only the first effect
	/// with that id is used.
	/// </summary>
	public void ProcessFromTarget(GameUnit fromUnit, GameUnit toUnit, float leftTime, int bufId, byte state)
	{
		if (null == toUnit)
		{
			return;
		}
		if(fromUnit == null && state == (byte)EnumBuf.Show)
		{
			return;
		}

        if (state == (byte)EnumBuf.Show)
        {
            var list = fromUnit.GetComponents<SpellEffectBase>();
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].id == bufId)
                {
                    list[i].DoEffect(toUnit, fromUnit);
                    break;
                }
            }
        }
        else
        {
            var list = toUnit.GetComponents<SpellEffectBase>();
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].id == bufId)
                {
                    list[i].UnApplyEffect(toUnit);
                    break;
                }
            }
        }
	}
}
