/*
 * Runs a lane battle between the main player's team and an enemy team. Init loads a difficulty
 * template, assigns teams and combat stats to each side's base, towers and spawners, and creates
 * the player controller. After any creature preloading finishes, it spawns the enemy boss and
 * starts coroutines that refresh buff pickups and send both sides' regular units in waves. Update
 * ends the match when either base is destroyed: a loss goes to the controller's game-over, and a
 * win runs FinishStage. OnViewChange swaps between two LookTargetCamera views, and
 * GameMode.pveMOBAView records the choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelPvEMOBAScript : LevelScript {

	public Transform selfSpawnPoint;
	public LevelPvP2Goal selfBase;
	public LevelPvP2Tower selfTower0;
	public LevelPvP2Tower selfTower1;
	public LevelPvEMOBABossSpawner selfSpawner;//boss
	public LevelPvERegularUnitSpawner selfRegularUnitSpawner;//小兵

	public LevelPvP2Goal enemyBase;
	public LevelPvP2Tower enemyTower0;
	public LevelPvP2Tower enemyTower1;
	public LevelPvEMOBABossSpawner enemySpawner;

	public LevelPvERegularUnitSpawner enemyRegularUnitSpawner;
	
	public int mapDifficultyEntry;
	public float regularMobSpawnInterval = 15.0f;
	/// <summary>
	/// Extra delay before the first wave; RegularSpawnersConroute waits this value plus 2 seconds.
	/// </summary>
	public float regularMobSpawnCountdown = 0.0f;
	
	public Transform[] buffPoints;
	public GameObject[] buffDataBases;
	public float buffRefreshIntarval = 10.0f;
	/// <summary>
	/// One slot per buff point. A slot is refilled only when its spawned object is gone, that is,
	/// when it compares equal to null.
	/// </summary>
	private GameObject[] buffTraps;

    public LookTargetCamera cmpLookTargetCamera1;
    public LookTargetCamera cmpLookTargetCamera2;
	
	
	
	
	/// <summary>
	/// Passed as the second argument of controller.OnGameOver when the player's own base falls.
	/// </summary>
	public float CrystalDeadAniTime=3; //水晶爆炸的动画时间。

    private float elapsed = 0;
    
    private bool _finish = false;
    public bool finish { get { return _finish; } }
    private bool isWinner = false;
    /// <summary>
    /// After the match ends, Update counts this down and disables the script once it drops below
    /// zero.
    /// </summary>
    private float exitDelay = 2.0f;
    
    /// <summary>
    /// Keeps the end-of-match report to a single time, even though Update keeps running while
    /// exitDelay counts down.
    /// </summary>
    private bool finishNotified = false;
    
    private ControllerPvE controller;
    
    private int selfMoraleLevel;
    private int enemyMoraleLevel;
    
    private PvP2DifficultyTemplate difficultyTemplate;
    
    #region Lifecycle
    /// <summary>
    /// The order matters. The difficulty template must be loaded before InitBuildings, which reads
    /// the tower and base combat prop ids from it. The controller must exist before ShowUI, which
    /// hands it to the panels.
    /// </summary>
    public override void Init() {
        base.Init();

        ResetMapDifficulty();
        
        InitBuildings((int)CombatUnitTeams.MainPlayer, selfBase, selfTower0, selfTower1, selfSpawner, selfRegularUnitSpawner);
        InitBuildings((int)CombatUnitTeams.PvpTargetPlayer, enemyBase, enemyTower0, enemyTower1, enemySpawner, enemyRegularUnitSpawner);
        
        DefaultSpellCastRule.GetDefault();

        StartCoroutine(BeginCreateConroute());
		
        InitController();
        
        ShowUI();
    }
	
	/// <summary>
	/// Stops the spawn, buff and finish coroutines this script started, and marks the match
	/// finished.
	/// </summary>
	private void OnDestroy() {
		StopAllCoroutines();
		_finish = true;
	}

    /// <summary>
    /// Swaps the active camera, copying the target position, last target position and view angle so
    /// the newly enabled camera starts where the other was looking. If the controller uses neither
    /// camera, nothing changes.
    /// </summary>
    public void OnViewChange()
    {
        if (controller.cameraController == cmpLookTargetCamera1)
        {
            cmpLookTargetCamera1.enabled = false;
            cmpLookTargetCamera2.targetPosition = cmpLookTargetCamera1.targetPosition;
            cmpLookTargetCamera2.lastTargetPosition = cmpLookTargetCamera1.lastTargetPosition;
            cmpLookTargetCamera2.lastviewAngle = cmpLookTargetCamera1.viewAngle;
            cmpLookTargetCamera2.enabled = true;
            controller.cameraController = cmpLookTargetCamera2;
            GameMode.pveMOBAView = PVEMOBA_VIEW.VIEW2;

        }
        else if (controller.cameraController == cmpLookTargetCamera2)
        {
            cmpLookTargetCamera2.enabled = false;
            controller.cameraController = cmpLookTargetCamera1;

            cmpLookTargetCamera1.targetPosition = cmpLookTargetCamera2.targetPosition;
            cmpLookTargetCamera1.lastviewAngle = cmpLookTargetCamera2.viewAngle;
            cmpLookTargetCamera1.lastTargetPosition = cmpLookTargetCamera2.lastTargetPosition;
            cmpLookTargetCamera1.enabled = true;
            GameMode.pveMOBAView = PVEMOBA_VIEW.VIEW1;
        }

    }
    
    /// <summary>
    /// Both panels get the controller before they are shown. The bottom panel also receives getters
    /// for whether control is enabled, the active warrior and the auto-objective flag, plus a
    /// setter for that flag.
    /// </summary>
    public override void ShowUI() {
        PveFightPanel.controller = controller;
        UIUtility.ShowPanel("PveFightPanel");
        PveFightBottomPanel.Show(()=>controller.enabled, () => FightMgr.Instance.activeWarrior, (v) => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true, true, false);
        PveFightRightTopPanel.controller = controller;
        UIUtility.ShowPanel("PveFightRightTopPanel");
    }
    
    public override void HideUI() {
    }
    
    
    
    /// <summary>
    /// Once finished, the result is reported on the first such frame only, and the script disables
    /// itself after exitDelay (2 seconds by default). Before that, each frame adds to elapsed and
    /// checks both bases.
    /// </summary>
    protected override void Update() {
        if (_finish) {
            if (!this.finishNotified) {
                if (!isWinner) {
                    controller.OnGameOver(false, CrystalDeadAniTime);
                }
                else {
                    StartCoroutine(FinishStage());
                }
                finishNotified = true;
            }
            exitDelay -= Time.deltaTime;
            if (exitDelay < 0) {
                this.enabled = false;
            }
        }
        else {
            this.elapsed += Time.deltaTime;
            if (CheckFinish()) {
                return;
            }
        }
    }
    
    /// <summary>
    /// Victory sequence: stop the level timer, then wait until GameMode.isActionPlay is false,
    /// which ActionStopFinish can set. It then stops all units and, after 0.2 seconds, points
    /// whichever controller exists at the active warrior with camera limits lifted. Next it shows
    /// the KO and shakes the camera. The System speed layer runs at 0.2 for a 0.6-second wait, then
    /// returns to 1, and the level ends one second later.
    /// </summary>
    private IEnumerator FinishStage() {
				if(LevelLoader.Instance.CurLevel!=null)
				LevelLoader.Instance.CurLevel.StopCalcTime();
        while (GameMode.isActionPlay) {
            yield return null;
        }
        FightMgr.IsGameOver = true;
        FightMgr.StopAllUnits();

        yield return new WaitForSeconds(0.2f);
        if (ControllerPvE.Instance != null) {
            ControllerPvE.Instance.cameraController.IsBreakLimit = true;
            if (FightMgr.Instance.activeWarrior != null)
                ControllerPvE.Instance.cameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);
        }
        else if (ControllerGvE.Instance != null) {
            ControllerGvE.Instance.cameraController.IsBreakLimit = true;
            if (FightMgr.Instance.activeWarrior != null)
                ControllerGvE.Instance.cameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);
        }
        PveFightBottomPanel.instance.OnKO();
        if (LevelScript.Instance != null) {
            CameraVibrationHelper.Vibrate(Camera.main, LevelScript.Instance.VibrateOnEnd, false, false);
        }
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 0.2f);
        yield return new WaitForSeconds(0.6f);
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 1.0f);
        
        yield return new WaitForSeconds(1);

        LevelLoader.Instance.EndLevel();
    }
    
    /// <summary>
    /// The player's base is checked first, so if both bases are destroyed in the same frame the
    /// match counts as a loss.
    /// </summary>
    private bool CheckFinish() {
        if (selfBase.destroyed) {
            this._finish = true;
            this.isWinner = false;
            return true;
        }
        
        if (enemyBase.destroyed) {
            this._finish = true;
            this.isWinner = true;
            return true;
        }
        return false;
    }
    #endregion
    
    
    #region InitStuff
    /// <summary>
    /// Builds a protection chain: tower1 is invincible until tower0 is destroyed, and the base is
    /// invincible until tower1 is destroyed. Towers must therefore fall in order 0, then 1, then
    /// the base. A null spawner is skipped, but the base and the regular unit spawner are used
    /// without a null check.
    /// </summary>
    private void InitBuildings(int team,
                               LevelPvP2Goal campBase,
                               LevelPvP2Tower tower0,
                               LevelPvP2Tower tower1,
                               LevelPvEMOBABossSpawner warriorSpawner,
                               LevelPvERegularUnitSpawner regularUnitSpawner) {
        campBase.team = team;
        campBase.ResetBuildingCombatProperties(GetBaseCombatProp());
        if (tower0 != null) {
            tower0.team = team;
            tower1.invincible = true;
            tower0.onDestroy = () => {
                tower1.invincible = false;
            };
            tower0.ResetBuildingCombatProperties(GetTowerCombatProp());
        }
        if (tower1 != null){
            tower1.team = team;
            campBase.invincible = true;
            tower1.onDestroy = () => {
                campBase.invincible = false;
            };
            tower1.ResetBuildingCombatProperties(GetTowerCombatProp());
        }
        if (warriorSpawner != null) {
            warriorSpawner.team = team;
        }
        regularUnitSpawner.team = team;
    }
    
    /// <summary>
    /// Both getters read the template loaded by ResetMapDifficulty, so they are only valid after
    /// Init has started.
    /// </summary>
    public int GetTowerCombatProp() {
        return difficultyTemplate.towerCombatPropId;
    }
    public int GetBaseCombatProp() {
        return difficultyTemplate.baseCombatPropId;
    }
    
    /// <summary>
    /// Adds ControllerPvE at runtime and places the player spawn at selfSpawnPoint. It enables the
    /// camera that GameMode.pveMOBAView names, and any value other than VIEW1 selects camera 2.
    /// </summary>
    private void InitController() {
        controller = gameObject.AddComponent<ControllerPvE>();
        controller.spawnPosition = selfSpawnPoint.position;
        controller.spawnRotation = selfSpawnPoint.rotation;
        
        if (GameMode.pveMOBAView == PVEMOBA_VIEW.VIEW1)
        {
            controller.cameraController = cmpLookTargetCamera1;
            cmpLookTargetCamera1.enabled = true;
        }
        else
        {
            controller.cameraController = cmpLookTargetCamera2;
            cmpLookTargetCamera2.enabled = true;
        }
    }
    #endregion
    
    
    #region Spawn Routines
    // 创建敌人
    private IEnumerator BeginCreateConroute() {
        
        // Waits for any creature preloading to finish before the first spawn. Only the enemy side
        // gets a boss here.
        if (CreaturePreLoader.Instance != null) {
            while (CreaturePreLoader.Instance.isLoading) {
                yield return null;
            }
        }
        
        PveMOBABossSpawn(enemySpawner, enemyMoraleLevel);
        StartCoroutine(BuffPointsConroute());
        StartCoroutine(RegularSpawnersConroute());
    }

    // buff点随机出现buff
    private IEnumerator BuffPointsConroute() {
        // With no buff points, the coroutine ends at once.
        if (buffPoints.Length <= 0) {
            yield break;
        }
        
        buffTraps = new GameObject[buffPoints.Length];
        while (true) {
            for (int i = 0; i < buffPoints.Length; i++) {
                // Each pass picks a random prefab for each point (Random.Range with ints excludes
                // the upper bound). A null prefab or an occupied slot skips that point until the
                // next pass, buffRefreshIntarval seconds later. The loop ends only after a wait
                // during which the game ended.
                int idx = Random.Range(0, buffDataBases.Length);
                if (buffDataBases[idx] != null && buffTraps[i] == null) {
                    buffTraps[i] = Instantiate(buffDataBases[idx], buffPoints[i].position, buffPoints[i].rotation) as GameObject;
                }
            }
            yield return new WaitForSeconds(buffRefreshIntarval);
            if (FightMgr.IsGameOver) {
                break;
            }
        }
    }
    private void UpdateRegularSpawners() {
    }
    
    private IEnumerator RegularSpawnersConroute() {
		
        // The first wave comes regularMobSpawnCountdown + 2 seconds after start (2 seconds with
        // the default 0), then every regularMobSpawnInterval seconds (15 by default). A pause
        // holds back both the first wave and each later one.
        yield return new WaitForSeconds(regularMobSpawnCountdown + 2);

        while (FightMgr.pause) { yield return null; }
		
        while (true) {
            // Both sides spawn as separate coroutines, so their units come out in parallel.
            StartCoroutine(RegularPlayerSpawn(selfRegularUnitSpawner,selfMoraleLevel));
            StartCoroutine(RegularSpawn(enemyRegularUnitSpawner, enemyMoraleLevel));
						
            yield return new WaitForSeconds(regularMobSpawnInterval);

            while (FightMgr.pause) { yield return null; }
            
            if (FightMgr.IsGameOver) {
                break;
            }
        }
    }
    #endregion
    
    
    #region Difficulty
    private void ResetMapDifficulty() {
		Debug.Log("LevelPvP2 set map difficulty to entry: " + mapDifficultyEntry);
        difficultyTemplate = TemplateDict<int, PvP2DifficultyTemplate>.GetTemplate(mapDifficultyEntry);
    }
    
    /// <summary>
    /// bossSpawn is a ';'-separated list of "creatureEntry,combatPropId" pairs, and a negative prop
    /// id falls back to the creature template's own id. Offsets are assigned in reverse: with 3
    /// entries, the first gets index 2 (4.5 units ahead) and the last gets index 0 (1.5 units). A
    /// parse error stops the remaining entries and is only logged.
    /// </summary>
    private void PveMOBABossSpawn(LevelPvEMOBABossSpawner spawner, int moraleLevel) {
        try {
			string[] SpawnStr = difficultyTemplate.bossSpawn.Split(new char[]{';'});
            for (int i = 0; i < SpawnStr.Length; i++) {
				string str = SpawnStr[i];
                string[] fields = str.Split(new char[]{','});
                int creatureEntry = int.Parse(fields[0]);
                int combatPropId = int.Parse(fields[1]);
                if (combatPropId < 0) {
                    CreatureTemplate ct = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
                    if (ct != null) {
                        combatPropId = ct.combatPropId;
                    }
                }
                CreatureCombatPropTemplate combatPropTemplate = CalcRegularUnitCombatProp(combatPropId, moraleLevel);
                spawner.Spawn(SpawnStr.Length-1-i, creatureEntry, combatPropTemplate);
            }
        }
        catch (System.Exception e) {
            Debug.LogWarning("Failed to spawn regular units.\n" + e);
        }
    }
	
	/// <summary>
	/// Uses the same pair format as the boss list, read from playerCreatureSpawn. One unit is
	/// started every 0.5 seconds, all at offset 0.
	/// </summary>
	private IEnumerator RegularPlayerSpawn(LevelPvERegularUnitSpawner spawner, int moraleLevel) {
		foreach (string fieldsGroup in difficultyTemplate.playerCreatureSpawn.Split(new char[]{';'})) {
            string[] fields = fieldsGroup.Split(new char[]{','});
            int creatureEntry = int.Parse(fields[0]);
            int combatPropId = int.Parse(fields[1]);
            if (combatPropId < 0) {
                CreatureTemplate ct = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
                if (ct != null) {
                    combatPropId = ct.combatPropId;
                }
            }
            CreatureCombatPropTemplate combatPropTemplate = CalcRegularUnitCombatProp(combatPropId, moraleLevel);
            spawner.Spawn(0, creatureEntry, combatPropTemplate, delegate (Creature creature) {
			});
            yield return new WaitForSeconds(0.5f);
        }
	}
	
    /// <summary>
    /// Enemy counterpart of RegularPlayerSpawn, reading the CreatureSpawn list.
    /// </summary>
    private IEnumerator RegularSpawn(LevelPvERegularUnitSpawner spawner, int moraleLevel) {
        foreach (string fieldsGroup in difficultyTemplate.CreatureSpawn.Split(new char[]{';'})) {
            string[] fields = fieldsGroup.Split(new char[]{','});
            int creatureEntry = int.Parse(fields[0]);
            int combatPropId = int.Parse(fields[1]);
            if (combatPropId < 0) {
                CreatureTemplate ct = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
                if (ct != null) {
                    combatPropId = ct.combatPropId;
                }
            }
            CreatureCombatPropTemplate combatPropTemplate = CalcRegularUnitCombatProp(combatPropId, moraleLevel);
            spawner.Spawn(0, creatureEntry, combatPropTemplate, delegate (Creature creature) {
			});
            yield return new WaitForSeconds(0.5f);
        }
    }

    
    // 补兵属性加成
    public CreatureCombatPropTemplate CalcRegularUnitCombatProp(int baseCombatPropId, int moraleLevel) {
        CreatureCombatPropTemplate baseProp = null;
        try {
            baseProp = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(baseCombatPropId);
        }
        catch (System.Exception e) {
            Debug.LogWarning(e);
            return null;
        }
        if (baseProp == null) {
            return null;
        }

        CreatureCombatPropTemplate prop = new CreatureCombatPropTemplate();
        prop.entry = -1;
        prop.maxHp = baseProp.maxHp * (1 + moraleLevel / 25f);
        prop.damage = baseProp.damage * (1 + moraleLevel / 25f);
        prop.armor = baseProp.armor * (1 + moraleLevel / 25f);
        prop.crit = baseProp.crit * (1 + moraleLevel / 25f);
        prop.dodge = baseProp.dodge * (1 + moraleLevel / 25f);
        prop.critDmgRatio = baseProp.critDmgRatio * (1 + moraleLevel / 25f);
        prop.StormDefence = baseProp.StormDefence * (1 + moraleLevel / 25f);
        prop.StrategyDefence = baseProp.StrategyDefence * (1 + moraleLevel / 25f);
        prop.NaturalDefence = baseProp.NaturalDefence * (1 + moraleLevel / 25f);
        prop.CareerDefDec = baseProp.CareerDefDec * (1 + moraleLevel / 25f);
        return prop;
    }
    #endregion
}
