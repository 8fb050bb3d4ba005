/*
 * Runs a two-team lane battle level. Init picks a difficulty template from the main player's
 * first-team fight power, then sets up both camps' buildings, the teleporters, the neutral, boss
 * and trap spawners, and both warrior lineups, and adds the controller last. Each Update advances
 * the match clock, checks for a finish, and ticks the regular, neutral and trap spawn countdowns.
 * Warriors keep a fixed slot in parallel warrior and respawn-data lists and come back through
 * coroutines with growing delays. After a finish, Update waits exitDelay seconds, reports the
 * result to the current LevelPvP2 level and disables itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelPvP2Script : LevelScript {
	/// <summary>
	/// Entry of the PvP2DifficultyTemplate chosen by ResetMapDifficulty; the matching
	/// difficultyTemplate feeds every spawner, the tower and base combat props, and the trap dummy.
	/// </summary>
	private int mapDifficultyEntry;

	/// <summary>
	/// Passed to RegularSpawn, where each level adds 4% (1/25) to every stat of that team's regular
	/// units.
	/// </summary>
	private int selfMoraleLevel;
	private int enemyMoraleLevel;

	private PvP2DifficultyTemplate difficultyTemplate;

	public int myKillNum;

	public int enemyKillNum;

	[HideInInspector]
	public List<GameUnit> selfRegularUnits = new List<GameUnit>();
	[HideInInspector]
	public List<GameUnit> enemyRegularUnits = new List<GameUnit>();

	public float distance = 10f;

	/// <summary>
	/// Set to regularMobInitSpawnDelay in Init and reset to regularMobSpawnInterval each time a
	/// wave fires, so both teams spawn on the same schedule.
	/// </summary>
	private float regularMobSpawnCountdown;

	public float regularMobInitSpawnDelay = 10f;

	public float regularMobSpawnInterval = 15f;

	public float neutralMobInitSpawnDelay = 30f;

	public float neutralMobRespawnInterval = 30f;

	public float trapInitSpawnDelay = 60f;
	public float trapRespawnInterval = 60f;

	private float trapRespawnCountdown;

	public float teleportCD = 30f;

	public Camera gameCamera;

	/// <summary>
	/// Overwritten in Init from the PVP2_MAX_COMBAT_TIME constant; once elapsed passes it,
	/// CheckFinish ends the match as a loss.
	/// </summary>
	private float maxCombatTime = 600f;

	private float elapsed = 0;

	/// <summary>
	/// Seconds Update waits after the finish before reporting the result.
	/// </summary>
	private float exitDelay = 2f;

	public Rect minMapRegion;

	public LevelPvP2Goal selfBase;
	public LevelPvP2Tower selfTower0;
	public LevelPvP2Tower selfTower1;
	public LevelPvP2WarriorSpawner selfSpawner;
	public LevelPvP2RegularUnitSpawner selfRegularUnitSpawner;

	public LevelPvP2Goal enemyBase;
	public LevelPvP2Tower enemyTower0;
	public LevelPvP2Tower enemyTower1;
	public LevelPvP2WarriorSpawner enemySpawner;
	public LevelPvP2RegularUnitSpawner enemyRegularUnitSpawner;

	/// <summary>
	/// Set by CheckFinish or OnDestroy; once true it stops spawner ticking and blocks any pending
	/// warrior respawn.
	/// </summary>
	private bool _finish = false;

	private bool isWinner = false;

	[HideInInspector]
	public List<Warrior> selfWarriors = new List<Warrior>();
	[HideInInspector]
	public List<LevelPvP2WarriorRespawnData> selfRespawnData = new List<LevelPvP2WarriorRespawnData>();

	[HideInInspector]
	public List<Warrior> enemyWarriors = new List<Warrior>();
	[HideInInspector]
	public List<LevelPvP2WarriorRespawnData> enemyRespawnData = new List<LevelPvP2WarriorRespawnData>();

	public bool finish {
		get {
			return _finish;
		}
	}

	public float remainTime {
		get {
			// Clamped so callers never see a negative value, e.g. elapsed 605 with a 600 limit
			// gives 0.
			return Mathf.Max(0, maxCombatTime - elapsed);
		}
	}

	/// <summary>
	/// Sums the fight power of the non-null first-team cards, then keeps the highest template entry
	/// whose combatPowerMax is above that sum. Example: entries 1 (max 1000) and 2 (max 5000) with
	/// a total of 800 both qualify, so entry 2 is chosen. If no template qualifies, entry 0 is
	/// requested.
	/// </summary>
	private void ResetMapDifficulty() {
		var selfWantedCardArray = Player.mainPlayer.tournamentSelfPlayer.GetFirstTeamCard();
		var totalCombatPower = 0;
		foreach (var card in selfWantedCardArray) {
			if (card == null) { continue; } // HOTFIX for LOCAL TOURNAMENT with blank first team(0, 0, 0, 0, 0)
			totalCombatPower += card.fightPower;
		}

		var maxEntry = 0;
		TemplateDict<int, PvP2DifficultyTemplate>.Visit(delegate(PvP2DifficultyTemplate template) {
			if (totalCombatPower < template.combatPowerMax && template.entry > maxEntry) {
				maxEntry = template.entry;
			}
		});

		mapDifficultyEntry = maxEntry;
		Debug.Log("LevelPvP2 set map difficulty to entry: " + mapDifficultyEntry);
		difficultyTemplate = TemplateDict<int, PvP2DifficultyTemplate>.GetTemplate(mapDifficultyEntry);
	}

	/// <summary>
	/// Builds a fresh template with entry -1 and scales each listed stat by 1 + moraleLevel/25, so
	/// morale 5 gives ×1.2 and morale 0 copies the base values. Returns null when the base lookup
	/// throws or yields null, and that null is then passed on to the spawner.
	/// </summary>
	public CreatureCombatPropTemplate CalcRegularUnitCombatProp(int baseCombatPropId, int moraleLevel) {
		CreatureCombatPropTemplate baseProp = null;
		try {
			baseProp = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(baseCombatPropId);
		} catch (Exception ex) {
			Debug.LogWarning(ex);
			return null;
		}

		if (baseProp == null) {
			return null;
		}

		var comProp = new CreatureCombatPropTemplate();
		comProp.entry = -1;
		comProp.maxHp = baseProp.maxHp * (1 + moraleLevel / 25f);
		comProp.damage = baseProp.damage * (1 + moraleLevel / 25f);
		comProp.armor = baseProp.armor * (1 + moraleLevel / 25f);
		comProp.crit = baseProp.crit * (1 + moraleLevel / 25f);
		comProp.dodge = baseProp.dodge * (1 + moraleLevel / 25f);

		comProp.critDmgRatio = baseProp.critDmgRatio * (1 + moraleLevel / 25f);

		comProp.StormDefence = baseProp.StormDefence * (1 + moraleLevel / 25f);
		comProp.StrategyDefence = baseProp.StrategyDefence * (1 + moraleLevel / 25f);
		comProp.NaturalDefence = baseProp.NaturalDefence * (1 + moraleLevel / 25f);
		comProp.CareerDefDec = baseProp.CareerDefDec * (1 + moraleLevel / 25f);
		return comProp;
	}

	/// <summary>
	/// Same as the regular-unit version, but the factor is 1 + clamp(respawnCount/10, 0, 1): +10%
	/// per respawn, capped at double. respawnCount 3 gives ×1.3 and 15 gives ×2.
	/// </summary>
	public CreatureCombatPropTemplate CalcNeutralMobCombatProp(int baseCombatPropId, int respawnCount) {
		CreatureCombatPropTemplate baseProp = null;
		try {
			baseProp = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(baseCombatPropId);
		} catch (Exception ex) {
			Debug.LogWarning(ex);
			return null;
		}

		if (baseProp == null) {
			return null;
		}

		var comProp = new CreatureCombatPropTemplate();
		comProp.entry = -1;
		comProp.maxHp = baseProp.maxHp * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.damage = baseProp.damage * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.armor = baseProp.armor * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.crit = baseProp.crit * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.dodge = baseProp.dodge * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));

		comProp.critDmgRatio = baseProp.critDmgRatio * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));

		comProp.StormDefence = baseProp.StormDefence * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.StrategyDefence = baseProp.StrategyDefence * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.NaturalDefence = baseProp.NaturalDefence * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		comProp.CareerDefDec = baseProp.CareerDefDec * (1 + Mathf.Clamp(respawnCount / 10f, 0f, 1f));
		return comProp;
	}

	/// <summary>
	/// Both getters read difficultyTemplate, so they only work after ResetMapDifficulty has run,
	/// which Init ensures by calling it before InitBuildings.
	/// </summary>
	public int GetTowerCombatProp() {
		return difficultyTemplate.towerCombatPropId;
	}

	public int GetBaseCombatProp() {
		return difficultyTemplate.baseCombatPropId;
	}

	private void InitGoalData() {

	}

	/// <summary>
	/// Rebuilds the option list every frame from the template's four neutral options, dropping null
	/// or empty ones, and ticks every neutral spawner. Boss spawners get bossSpawn as their only
	/// option.
	/// </summary>
	private void UpdateNeutralMobSpawner() {
		var neutralSpawnOptions = new List<string>();
		neutralSpawnOptions.Add(difficultyTemplate.neutralSpawnOption0);
		neutralSpawnOptions.Add(difficultyTemplate.neutralSpawnOption1);
		neutralSpawnOptions.Add(difficultyTemplate.neutralSpawnOption2);
		neutralSpawnOptions.Add(difficultyTemplate.neutralSpawnOption3);
		neutralSpawnOptions.RemoveAll(delegate(string str) {
			return string.IsNullOrEmpty(str);
		});

		neutralMobSpawners.ForEach(delegate(LevelPvP2NeutralMobSpawner spawner) {
			TryNeutralMobRespawn(spawner, neutralSpawnOptions);
		});

		{
			var bossSpawnOptions = new List<string>();
			bossSpawnOptions.Add(difficultyTemplate.bossSpawn);
			bossSpawnOptions.RemoveAll(delegate(string str) {
				return string.IsNullOrEmpty(str);
			});

			bossMobSpawners.ForEach(delegate(LevelPvP2NeutralMobSpawner spawner) {
				TryNeutralMobRespawn(spawner, bossSpawnOptions);
			});
		}
	}

	/// <summary>
	/// The countdown runs only while the spawner is empty. An occupied spawner keeps being reset to
	/// the full interval, so the next spawn comes one full interval after it is cleared.
	/// </summary>
	private void TryNeutralMobRespawn(LevelPvP2NeutralMobSpawner spawner, List<string> spawnOptions) {
		if (spawner.isEmpty) {
			spawner.respawnCountdown -= Time.deltaTime;
			// With no options, the countdown keeps falling below zero and nothing spawns.
			if (spawner.respawnCountdown < 0 && spawnOptions.Count > 0) {
				try {
					// Picks one option at random. Its format is "creature,combatProp" pairs joined
					// by ';', and each pair spawns one mob scaled by this spawner's respawnCount.
					var spawnIndex = UnityEngine.Random.Range(0, spawnOptions.Count);
					var spawnOption = spawnOptions[spawnIndex].Split(';');
					foreach (var spawnString in spawnOption) {
						var spawnParam = spawnString.Split(',');
						var creatureEntry = int.Parse(spawnParam[0]);
						var combatPropEntry = int.Parse(spawnParam[1]);

						var comProp = CalcNeutralMobCombatProp(combatPropEntry, spawner.respawnCount);

						spawner.Spawn(creatureEntry, comProp, null);
					}
				} catch (Exception ex) {
					Debug.LogWarning("Failed to spawn neutral mobs.\n" + ex);
				}

				// Runs even when parsing threw, so a bad option still counts as a respawn and
				// restarts the interval.
				spawner.respawnCountdown = neutralMobRespawnInterval;
				spawner.respawnCount += 1;
			}
		} else {
			spawner.respawnCountdown = neutralMobRespawnInterval;
		}
	}

	private void UpdateRegularSpawners() {
		regularMobSpawnCountdown -= Time.deltaTime;

		if (regularMobSpawnCountdown < 0) {
			regularMobSpawnCountdown = regularMobSpawnInterval;
			RegularSpawn(selfRegularUnitSpawner, selfMoraleLevel, selfRegularUnits);
			RegularSpawn(enemyRegularUnitSpawner, enemyMoraleLevel, enemyRegularUnits);
		}
	}

	/// <summary>
	/// Splits CreatureSpawn into "creature,combatProp" pairs and spawns them with the slot index
	/// reversed: with three pairs, i = 0, 1, 2 use slots 2, 1, 0. The try wraps the whole loop, so
	/// one bad pair skips the rest of that team's wave.
	/// </summary>
	private void RegularSpawn(LevelPvP2RegularUnitSpawner spawner, int moraleLevel, List<GameUnit> creatureList) {
		try {
			var creaturePercentSplit = difficultyTemplate.CreatureSpawn.Split(';');
			for (int i = 0; i < creaturePercentSplit.Length; i++) {
				var creaturePercentParam = creaturePercentSplit[i].Split(',');
				var creatureEntry = int.Parse(creaturePercentParam[0]);
				var combatPropEntry = int.Parse(creaturePercentParam[1]);
				var comProp = CalcRegularUnitCombatProp(combatPropEntry, moraleLevel);

				// The callback adds the unit to the team list and the mini-map. Death removes it
				// from both, while destruction only unregisters the mini-map entry.
				spawner.Spawn(creaturePercentSplit.Length - 1 - i, creatureEntry, comProp, delegate(Creature creature) {
					creatureList.Add((GameUnit)creature);
					var miniMapUnit = creature.gameObject.AddMissingComponent<Pvp2MiniMapUnit>();
					miniMapUnit.unitType = Pvp2MiniMapUnitTypes.Solider;
					Pvp2MiniMap.RegisterMiniMapUnit(miniMapUnit);

					var genericHandler = creature.gameObject.AddMissingComponent<GameUnitMessageProxy>();
					genericHandler.onDeadEvent += delegate() {
						creatureList.Remove((GameUnit)creature);
						Pvp2MiniMap.UnregisterMiniMapUnit(miniMapUnit);
					};
					genericHandler.onDestroyEvent += delegate() {
						Pvp2MiniMap.UnregisterMiniMapUnit(miniMapUnit);
					};
				});
			}
		} catch (Exception ex) {
			Debug.LogWarning("Failed to spawn regular units.\n" + ex);
		}
	}

	/// <summary>
	/// One shared countdown for all trap spawners. When it fires, only the empty ones get a trap
	/// prefab picked at random.
	/// </summary>
	private void UpdateTrapSpawners() {
		trapRespawnCountdown -= Time.deltaTime;
		if (trapRespawnCountdown < 0) {
			trapRespawnCountdown = trapRespawnInterval;
			trapSpawners.ForEach(delegate(LevelPvP2TrapSpawner trap) {
				TryRespawnTrap(trap);
			});
		}
	}

	private void TryRespawnTrap(LevelPvP2TrapSpawner spawner) {
		if (spawner.isEmpty && trapPrefabs.Count > 0) {
			var trapIndex = UnityEngine.Random.Range(0, trapPrefabs.Count);
			var trapPrefab = trapPrefabs[trapIndex];
			spawner.Spawn(trapPrefab);
		}
	}

	/// <summary>
	/// Drops null cards before building the slots, so the slot count equals the number of real
	/// cards. respawnCount 0 makes the first spawn happen without a wait.
	/// </summary>
	private void SpawnWarriors() {
		var selfPlayer = Player.mainPlayer.tournamentSelfPlayer;
		var selfWantedCardArray = new List<WarriorCard>(selfPlayer.GetFirstTeamCard());
		// remove empty card
		selfWantedCardArray.RemoveAll(delegate(WarriorCard card) {
			return card == null;
		});

		// create empty warrior list so that respawn scheme works flawlessly
		for (int i = 0; i < selfWantedCardArray.Count; ++i) {
			selfWarriors.Add(null);
			selfRespawnData.Add(new LevelPvP2WarriorRespawnData());
			var respawnIndex = i; // to fix the closure bug
			RespawnWarrior(selfSpawner, selfWarriors, selfRespawnData, respawnIndex, selfWantedCardArray[respawnIndex], 0);
		}


		// The enemy lineup follows the same slot scheme.
		var enemyPlayer = Player.mainPlayer.tournamentEnemyPlayer;
		var enemyWantedCardArray = new List<WarriorCard>(enemyPlayer.GetFirstTeamCard());
		// remove empty card
		enemyWantedCardArray.RemoveAll(delegate(WarriorCard card) {
			return card == null;
		});

		for (int i = 0; i < enemyWantedCardArray.Count; ++i) {
			enemyWarriors.Add(null);
			enemyRespawnData.Add(new LevelPvP2WarriorRespawnData());
			var respawnIndex = i; // to fix the closure bug
			RespawnWarrior(enemySpawner, enemyWarriors, enemyRespawnData, respawnIndex, enemyWantedCardArray[respawnIndex], 0);
		}
	}

	/// <summary>
	/// Respawns are dropped once the match is finished. Otherwise the delay and the spawn run in a
	/// coroutine on this component.
	/// </summary>
	private void RespawnWarrior(LevelPvP2WarriorSpawner spawner, List<Warrior> warriorList, List<LevelPvP2WarriorRespawnData> respawnData, int index, WarriorCard card, int respawnCount) {
		if (finish) {
			return;
		}
		StartCoroutine(DelayRespawnWarrior(spawner, warriorList, respawnData, index, card, respawnCount));
	}

	private IEnumerator DelayRespawnWarrior(LevelPvP2WarriorSpawner spawner, List<Warrior> warriorList, List<LevelPvP2WarriorRespawnData> respawnData, int index, WarriorCard card, int respawnCount) {
		// The wait is 5 seconds × respawnCount: the first death waits 5 s and the third 15 s. The
		// slot's respawn data is updated each frame so the remaining time can be read.
		if (respawnCount > 0) {
			var respawnTime = respawnCount * 5f;
			var respwanDataEntry = respawnData[index];

			respwanDataEntry.totalTime = respawnTime;
			respwanDataEntry.waitRespawn = true;
			while (respawnTime > 0) {
				respawnTime -= Time.deltaTime;

				respwanDataEntry.timeLeft = respawnTime;
				yield return null;
			}
			respwanDataEntry.waitRespawn = false;
			respwanDataEntry.timeLeft = 0;
		}

		// Checked again after the wait, because the match may have ended meanwhile.
		if (finish) {
			yield break;
		}

		// well, it was in current stage anyway
		LevelLoader.Instance.CurLevel.warriorsInStage.Remove(card);

		LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1);

		spawner.Spawn(card, delegate(Warrior w) {
			// The old warrior is only hidden on death, so its GameObject is destroyed here when
			// the replacement arrives, keeping one object per slot.
			if (warriorList[index] != null) {
				GameObject.Destroy(warriorList[index].gameObject);
			}
			warriorList[index] = w;

			var miniMapUnit = w.gameObject.AddMissingComponent<Pvp2MiniMapUnit>();
			miniMapUnit.unitType = Pvp2MiniMapUnitTypes.Warrior;
			miniMapUnit.icon = w.warriorCard.warriorIcon;
			Pvp2MiniMap.RegisterMiniMapUnit(miniMapUnit);

			var genericHandler = w.gameObject.AddMissingComponent<GameUnitMessageProxy>();

			// Three seconds after death, the warrior is hidden, moved back to its spawner, and a
			// respawn is queued with the count raised by one.
			genericHandler.onDeadEvent += delegate() {
				genericHandler.ExecuteAfter(delegate() {
					w.gameObject.SetActive(false);
					w.transform.position = spawner.transform.position;
					if (!finish) {
						RespawnWarrior(spawner, warriorList, respawnData, index, card, respawnCount + 1);
					}
				}, 3f);
			};
			genericHandler.onDestroyEvent += delegate () {
				Pvp2MiniMap.UnregisterMiniMapUnit(miniMapUnit);
			};
		});
	}

	/// <summary>
	/// The order matters: ResetMapDifficulty must run before InitBuildings, InitTrapSpawners and
	/// SpawnWarriors, since they use difficultyTemplate or its combat props. The controller is
	/// added last.
	/// </summary>
	public override void Init() {
		base.Init();

		maxCombatTime = ConstantTemplateData.GetValue("PVP2_MAX_COMBAT_TIME");

		Pvp2MiniMap.ClearMiniMap();
		Pvp2MiniMap.mapRegion = minMapRegion;

		ResetMapDifficulty();

		this.regularMobSpawnCountdown = regularMobInitSpawnDelay;

		InitBuildings((int)CombatUnitTeams.MainPlayer, selfBase, selfTower0, selfTower1, selfSpawner, selfRegularUnitSpawner);
		InitBuildings((int)CombatUnitTeams.PvpTargetPlayer, enemyBase, enemyTower0, enemyTower1, enemySpawner, enemyRegularUnitSpawner);

		InitTeleporters();

		InitNeutralMobSpawners();

		InitTrapSpawners();

		InitGoalData();

		SpawnWarriors();

		InitController();
	}

	/// <summary>
	/// Setting _finish here stops queued respawns and death callbacks from starting new spawns
	/// after teardown.
	/// </summary>
	private void OnDestroy() {
		Pvp2MiniMap.ClearMiniMap();

		_finish = true;
	}

	protected override void Update() {
		// After the finish, Update only counts down exitDelay. Disabling the component afterwards
		// makes OnFinishCombat run once; the report is skipped if the current level is not a
		// LevelPvP2.
		if (_finish) {
			exitDelay -= Time.deltaTime;
			if (exitDelay < 0) {
				enabled = false;
				var curLevel = LevelLoader.Instance.CurLevel as LevelPvP2;
				if (curLevel != null) {
					curLevel.OnFinishCombat(isWinner, elapsed);
				}
			}
			return;
		}

		elapsed += Time.deltaTime;

		// even no input, allow ending the round
		if (CheckFinish()) {
			// Player input stops as soon as the match ends, while the exit delay runs.
			controller.enabled = false;
			return;
		}

		UpdateRegularSpawners();
		UpdateNeutralMobSpawner();
		UpdateTrapSpawners();
	}

	/// <summary>
	/// The own base is checked first, so if both bases fall in the same frame the result is a loss.
	/// A timeout is also a loss.
	/// </summary>
	private bool CheckFinish() {
		if (selfBase.destroyed) {
			_finish = true;
			isWinner = false;
			return true;
		}
		if (enemyBase.destroyed) {
			_finish = true;
			isWinner = true;
			return true;
		}

		if (elapsed > maxCombatTime) {
			_finish = true;
			isWinner = false;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Gives every piece the team id and registers the base, the towers and the warrior spawner on
	/// the mini-map. It also sets up a chain: tower1 stays invincible until tower0 is destroyed,
	/// and the base until tower1 is destroyed.
	/// </summary>
	private void InitBuildings(int team, LevelPvP2Goal campBase, LevelPvP2Tower tower0, LevelPvP2Tower tower1, LevelPvP2WarriorSpawner warriorSpawner, LevelPvP2RegularUnitSpawner regularUnitSpawner) {
		campBase.team = team;
		campBase.ResetBuildingCombatProperties(GetBaseCombatProp());
		var baseMiniMapUnit = campBase.gameObject.AddMissingComponent<Pvp2MiniMapUnit>();
		baseMiniMapUnit.unitType = Pvp2MiniMapUnitTypes.Flag;
		Pvp2MiniMap.RegisterMiniMapUnit(baseMiniMapUnit);

		if (tower0 != null) {
			tower0.team = team;
			tower1.invincible = true;
			tower0.onDestroy = delegate() {
				tower1.invincible = false;
			};
			tower0.ResetBuildingCombatProperties(GetTowerCombatProp());

			var miniMapUnit = tower0.gameObject.AddMissingComponent<Pvp2MiniMapUnit>();
			miniMapUnit.unitType = Pvp2MiniMapUnitTypes.Tower;
			Pvp2MiniMap.RegisterMiniMapUnit(miniMapUnit);
		}
		// With no tower1, the base never becomes invincible.
		if (tower1 != null) {
			tower1.team = team;
			campBase.invincible = true;
			tower1.onDestroy = delegate() {
				campBase.invincible = false;
			};
			tower1.ResetBuildingCombatProperties(GetTowerCombatProp());

			var miniMapUnit = tower1.gameObject.AddMissingComponent<Pvp2MiniMapUnit>();
			miniMapUnit.unitType = Pvp2MiniMapUnitTypes.Tower;
			Pvp2MiniMap.RegisterMiniMapUnit(miniMapUnit);
		}

		warriorSpawner.team = team;
		var warriorSpawnerMiniMapUnit = warriorSpawner.gameObject.AddMissingComponent<Pvp2MiniMapUnit>();
		warriorSpawnerMiniMapUnit.unitType = Pvp2MiniMapUnitTypes.Spawner;
		Pvp2MiniMap.RegisterMiniMapUnit(warriorSpawnerMiniMapUnit);

		regularUnitSpawner.team = team;
	}

	public List<LevelPvP2TeleporterPair> teleportPairs;
	/// <summary>
	/// Links each pair both ways and gives both ends the same teleportCD.
	/// </summary>
	private void InitTeleporters() {
		teleportPairs.ForEach(delegate(LevelPvP2TeleporterPair pair) {
			pair.a.endpoint = pair.b;
			pair.b.endpoint = pair.a;

			pair.a.cd = pair.b.cd = teleportCD;
		});
	}

	public List<LevelPvP2NeutralMobSpawner> neutralMobSpawners;
	public List<LevelPvP2NeutralMobSpawner> bossMobSpawners;
	/// <summary>
	/// Neutral and boss spawners join the Creature team, and their first spawn waits
	/// neutralMobInitSpawnDelay.
	/// </summary>
	private void InitNeutralMobSpawners() {
		neutralMobSpawners.ForEach(delegate(LevelPvP2NeutralMobSpawner t) {
			t.team = (int)CombatUnitTeams.Creature;
			t.respawnCountdown = neutralMobInitSpawnDelay;
		});
		bossMobSpawners.ForEach(delegate(LevelPvP2NeutralMobSpawner t) {
			t.team = (int)CombatUnitTeams.Creature;
			t.respawnCountdown = neutralMobInitSpawnDelay;
		});
	}

	public List<LevelPvP2TrapSpawner> trapSpawners;
	public List<WingTowerTriggerTrap> trapPrefabs;
	/// <summary>
	/// One dummy object, carrying the template's trapDummyCombatPropId, is shared by every trap
	/// spawner. The first trap wave waits trapInitSpawnDelay.
	/// </summary>
	private void InitTrapSpawners() {
		var trapDummyGo = new GameObject("_TrapDummy");
		var trapDummy = trapDummyGo.AddComponent<WingTowerTrapDummy>();
		trapDummy.combatPropId = difficultyTemplate.trapDummyCombatPropId;

		trapSpawners.ForEach(delegate(LevelPvP2TrapSpawner trap) {
			trap.trapDummy = trapDummy;
		});

		trapRespawnCountdown = trapInitSpawnDelay;
	}

	private ControllerPvP2 controller;
	private void InitController() {
		controller = gameObject.AddComponent<ControllerPvP2>();
		// Falls back to Camera.main when no camera is assigned.
		controller.gameCamera = gameCamera != null ? gameCamera : Camera.main;
		controller.distance = distance;
		controller.levelScript = this;
	}
}

/// <summary>
/// Per-slot respawn state written by DelayRespawnWarrior. waitRespawn is true while waiting, and
/// timeLeft counts down from totalTime and is set to 0 when the wait ends.
/// </summary>
public class LevelPvP2WarriorRespawnData {
	public bool waitRespawn;
	public float timeLeft;
	public float totalTime;
}

/// <summary>
/// Serializable so the pairs can be set in the inspector; InitTeleporters makes a and b endpoints
/// of each other.
/// </summary>
[Serializable]
public class LevelPvP2TeleporterPair {
	public LevelPvP2Teleporter a;
	public LevelPvP2Teleporter b;
}
