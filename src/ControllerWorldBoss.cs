/*
 * Runs the player's side of a world-boss PvE fight. Start points the camera at the spawn point,
 * gathers the attending warrior cards, and after a short delay loads each one asynchronously into
 * its own slot of FightMgr.listSelfWarriorTeam. The warrior in slot 0 becomes the controlled
 * active warrior. Once it exists, the bottom panel is shown and the world boss unit is registered.
 * Each frame, Update drives the active warrior's auto-objective and target marking, moves the
 * camera onto it and runs FightMgr. OnGameOver sets waitForRevive and pauses the fight; Revive
 * respawns the team, and OnWarriorSpawned resumes the level once ReviveCount reaches the attending
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerWorldBoss : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and set to null in OnDestroy, so it refers to the most recently awakened
    /// controller until that one is destroyed.
    /// </summary>
    public static ControllerWorldBoss Instance;

    /// <summary>
    /// Revive overwrites this with the active warrior's current position, so a revived team appears
    /// where the fight stopped rather than at the original spawn point.
    /// </summary>
    public Vector3 spawnPosition;
    public Quaternion spawnRotation;
    public float yAngle;
    /// <summary>
    /// Records whether auto-objective was on when Start ran, because Start switches it off during
    /// spawning; PlaySpawnWarrior switches it back on one second after the panel appears.
    /// </summary>
    private bool IsDelaySetAutoFight;
    /// <summary>
    /// Filled by BuildWarriorAttending. Each card's index here is the slot index it is spawned
    /// into, and Count is the number of revived spawns needed before the level resumes.
    /// </summary>
    [HideInInspector] public List<WarriorCard> warriorsAttending = new List<WarriorCard>();
    /// <summary>
    /// Stays -1 until a warrior in slot 0 finishes loading; OnWarriorLoaded sets it to that card's
    /// position in warriorsAttending, which is -1 if the card is absent.
    /// </summary>
    [HideInInspector] public int activeWarriorIndex = -1;
    /// <summary>
    /// When set, every warrior spawned into a slot other than 0 gets a LevelPveWarriorAI component.
    /// </summary>
    [HideInInspector] public bool isNewWorldBossRule;
    protected bool firstLoad = true;
    protected bool canInviteFriend = true;

    /// <summary>
    /// Set only for a LevelPvE level whose curLevelIndex is 0. Every spawned or loaded warrior
    /// clears it, so only the next warrior to finish loading can mount, and only if it is the
    /// captain and has a mount card.
    /// </summary>
    protected bool needMount = false;
    private int SpawnWarriorNum = 0;
    /// <summary>
    /// markedTarget stores its value as the getter returned by MakeSafeRef and reads it back by
    /// calling that getter; with no getter it reads as null.
    /// </summary>
    protected Func<GameUnit> curMarkedTargetGetter;
    protected ControllerUtility.WarriorControlState warriorControlState;

    Camera gameCamera;
    LookTargetCamera _cameraController;

    /// <summary>
    /// lastTime and timePoint throttle FindIllegalObject to one run per 2 seconds of real time.
    /// </summary>
    private float lastTime = 0f;
    private int timePoint = 2;

    bool isSwitching = false;

    //automatic to next target upon current target dead
    private AutoObjectiveManager autoObjectiveMgr = new AutoObjectiveManager();
    public AutoObjectiveManager AutoObjectiveMgr
    {
        get { return autoObjectiveMgr; }
    }


    int _activeIndex;

    public LookTargetCamera cameraController
    {
        get { return _cameraController; }
        set { _cameraController = value; }
    }

    /// <summary>
    /// Alias for FightMgr's list. During loading a slot can still hold its null placeholder, so
    /// readers must allow for null entries.
    /// </summary>
    public List<Warrior> selfWarriorsList
    {
        get { return FightMgr.Instance.listSelfWarriorTeam; }
    }

    /// <summary>
    /// Set by OnGameOver. While true, Update does nothing, and each spawned warrior is counted
    /// toward ReviveCount instead of casting its prologue spell.
    /// </summary>
    public bool waitForRevive { get; protected set; }

    public static LevelBase level { get { return LevelLoader.Instance.CurLevel; } }

    public int ReviveCount { get; set; }
    protected GameUnit markedTarget
    {
        get { return curMarkedTargetGetter == null ? null : curMarkedTargetGetter(); }
        set { curMarkedTargetGetter = value == null ? null : value.MakeSafeRef(); }
    }

    public virtual void Awake()
    {
        Instance = this;
    }
    public virtual void Start()
    {
        gameCamera = Camera.main;
        // FightMgr.pause is static and is left true by OnGameOver or OnTimeOut, so it is cleared
        // before the new fight starts.
        FightMgr.pause = false;

        DefaultSpellCastRule.GetDefault();

        GameMode.fightMode = Fight_Mode.PVE;

        // Uses a controller assigned through the property if there is one; otherwise it takes the
        // main camera's LookTargetCamera, adding one if the camera has none.
        if (_cameraController == null)
        {
            _cameraController = gameCamera.GetComponent<LookTargetCamera>();
            if (_cameraController == null)
            {
                _cameraController = gameCamera.gameObject.AddComponent<LookTargetCamera>();
            }
        }

        _cameraController.UpdateTargetPosImmediate(spawnPosition);

        BuildWarriorAttending();

        IsDelaySetAutoFight = false;
        // The auto-fight state is saved and then switched off while warriors are spawned;
        // PlaySpawnWarrior restores it once the team is in place.
        if (FightMgr.autoObjectiveWorking)
        {
            IsDelaySetAutoFight = true;
        }
        FightMgr.autoObjectiveWorking = false;
        StartCoroutine(PlaySpawnWarrior());
    }

    /// <summary>
    /// Waits 0.3 s, then starts one asynchronous load per card. It waits for slot 0 to become the
    /// active warrior, shows the bottom panel, optionally restores auto-fight, and registers the
    /// world boss 1.5 s later.
    /// </summary>
    IEnumerator PlaySpawnWarrior()
    {
        yield return new WaitForSeconds(0.3f);

        SpawnWarriorNum = 0;
        FightMgr.Instance.listSelfWarriorTeam.Clear();

        for (int i = 0; i < warriorsAttending.Count; i++)
        {
            // A null placeholder is added for every card so each load callback can write into its
            // own index, whatever order the loads finish in. For example, with 3 cards the list
            // starts as [null, null, null], and if card 2 loads first it fills slot 2.
            FightMgr.Instance.listSelfWarriorTeam.Add(null);
            int CurrIdx = i;
            Spawn(warriorsAttending[i], FightMgr.Instance.listSelfWarriorTeam, CurrIdx);
        }

        // Only the warrior spawned with nIndex 0 sets activeWarrior in OnWarriorSpawned, so this
        // loop waits for that particular load.
        while (FightMgr.Instance.activeWarrior == null)
        {
            yield return null;
        }

        if (ControllerWorldBoss.level is LevelPvE && ((LevelPvE)ControllerWorldBoss.level).curLevelIndex == 0)
        {
            needMount = true;
        }

        // The panel reads the controller's enabled state and the current active warrior through
        // these delegates, and it reads and writes FightMgr.autoObjectiveWorking through the last
        // two.
        PveFightBottomPanel.Show(() => { return enabled; }, () => { return FightMgr.Instance.activeWarrior; }, (bool v) => { FightMgr.autoObjectiveWorking = v; },
            () => { return FightMgr.autoObjectiveWorking; }, true);

        if (IsDelaySetAutoFight)
        {
            yield return new WaitForSeconds(1f);
            FightMgr.autoObjectiveWorking = true;
        }

        // The boss is registered 1.5 s after the panel appears, or 2.5 s after it when auto-fight
        // was restored.
        yield return new WaitForSeconds(1.5f);
        if (LevelWorldBossScript.worldBoss != null)
        {
            FightMgr.Instance.AddUnit(LevelWorldBossScript.worldBoss.pid, LevelWorldBossScript.worldBoss);
        }
    }
    /// <summary>
    /// Slot 0 spawns exactly at spawnPosition. Every other slot spawns 1 unit away, at a random
    /// angle between 0 and π, so the offset's z is never negative; an angle of π/2 gives an offset
    /// of (0, 0, 1). The list must already have a slot at nIndex. A null card is skipped, and its
    /// slot keeps whatever it held.
    /// </summary>
    public void Spawn(WarriorCard card, List<Warrior> warriorList, int nIndex)
    {
        if (card == null)
        {
            return;
        }

        float randomAngle = UnityEngine.Random.Range(0f, Mathf.PI);
        float randomRange = 1.0f;
        Vector3 offsetPos = spawnPosition;
        if (nIndex != 0)
        {
            offsetPos = spawnPosition + new Vector3(Mathf.Cos(randomAngle) * randomRange, 0, Mathf.Sin(randomAngle) * randomRange);
        }
        

        WarriorLoader.LoadWarriorAsync(card, offsetPos, spawnRotation, (warrior) => {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
            warrior.EnablePassiveSpells();

            OnWarriorSpawned(card, warrior, nIndex);
            // OnWarriorSpawned runs while the slot still holds the previous occupant. That
            // occupant's GameObject is then destroyed and replaced, which is how Revive swaps a
            // dead warrior for a new one.
            if (warriorList[nIndex] != null)
            {
                UnityEngine.Object.DestroyImmediate(warriorList[nIndex].gameObject);
            }
            warriorList[nIndex] = warrior;
        });
    }

    /// <summary>
    /// Sets up every spawned warrior for the player's team. Only slot 0 also becomes the controlled
    /// active warrior: the team slider is centred on its index in listSelfTeamEx, and it gets slow
    /// motion on death and an attached effect.
    /// </summary>
    void OnWarriorSpawned(WarriorCard warriorCard, Warrior warrior, int nIndex)
    {
        warrior.gameObject.AddMissingComponent<WarriorController>();
        warrior.gameObject.AddMissingComponent<WarriorAutoObjectiveHandler>();
        if (nIndex == 0)
        {
            activeWarriorIndex = nIndex;
            FightMgr.Instance.activeWarrior = warrior;

            int activeIndex = FightMgr.Instance.listSelfTeamEx.IndexOf(warriorCard);
            if (activeIndex >= 0)
            {
                var panel = UIUtility.GetPanelScript<WorldBossFightPanel>(UIUtility.RESERVED_SCREEN, "WorldBossFightPanel");
                if (panel != null)
                {
                    var slider = panel.GetComponentInChildren<TeamChange>();
                    if (slider != null)
                    {
                        slider.CenterOn(activeIndex);
                    }
                }
            }

            SlowMotionOnDead slowMotionOnDead = warrior.gameObject.AddMissingComponent<SlowMotionOnDead>();
            slowMotionOnDead.vibrate = "vibrate_09";

            KofJoystickEvent.OnWarriorLoaded(warrior);
            warrior.isControlled = true;

            // 特效
            EffectCreator.CreateEffectAt(10002101, warrior.transform.position, Vector3.zero,
                (eff) => {
                    eff.transform.AttachTo(warrior.transform);
                    eff.transform.localScale = Vector3.one;
                    FightMgr.Instance.ObjMainHeroEff = eff;
                });
        }

        // Warriors in slot 0 are left without this AI because slot 0 is the one the player
        // controls.
        if (isNewWorldBossRule && nIndex > 0)
        {
            warrior.gameObject.AddMissingComponent<LevelPveWarriorAI>();
        }

        FightMgr.Instance.AddUnit(warrior.pid, warrior);

        if (LevelSelector.CurLevelSript is LevelPvEMOBAScript)
        {
            warrior.gameObject.AddMissingComponent<LevelPvEMOBAWarriorAI>();
        }

        if (needMount && warriorCard.isCaptain && warriorCard.player != null && warriorCard.player.mountCard != null)
        {
            warrior.MountImmediately(false);
        }
        if (warriorCard.isCaptain)
        {
            warrior.EquipWeaponSoul();
        }
        // Cleared for every spawn, including warriors that did not mount.
        needMount = false;
        warrior.EnablePassiveSpells();
        warrior.friendlyHpBar = true;

        warrior.team = (int)CombatUnitTeams.MainPlayer;

        SpawnWarriorNum++;
        if (warrior.spellFilter != null && warrior.spellFilter.ultimateSpell)
        {
            FightMgr.Instance.ultimateSpells.Add(warrior.spellFilter.ultimateSpell);
        }

        // A revived warrior gets 2 s of invincibility and is counted toward ReviveCount; a
        // first-time spawn casts its prologue spell instead.
        if (waitForRevive)
        {
            ReviveCount += 1;
            warrior.StartInvincibleEffect(2.0f);
        }
        else
        {
            if (warrior.spellFilter != null && warrior.spellFilter.prologueSpell != null)
            {
                warrior.spellFilter.prologueSpell.Cast(null);
            }
        }

        // In a hero-join sequence every warrior except slot 0 is moved away. Otherwise each
        // warrior is made vulnerable and its nav agent is enabled.
        if (GameMode.IsHeroJoinSeq)
        {
            if (nIndex != 0)
            {
                warrior.MoveFarAway();
            }
        }
        else
        {
            warrior.invincible = false;
            warrior.navAgent.enabled = true;
        }

        // Revive resets ReviveCount to 0. For example, with 3 attending cards, the third revived
        // spawn brings the count to 3, which unpauses FightMgr and resumes the level.
        if (ReviveCount == warriorsAttending.Count)
        {
            waitForRevive = false;
            FightMgr.pause = false;
            PveFightBottomPanel.instance.IsInitSpell = false;
            LevelLoader.Instance.ResumeLevel();
        }
    }

    /// <summary>
    /// A null slot that is still loading counts as alive, so an empty or partly loaded team returns
    /// true.
    /// </summary>
    public bool IsAllHeroAlive()
    {
        for (int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; i++)
        {
            if (FightMgr.Instance.listSelfWarriorTeam[i] != null && FightMgr.Instance.listSelfWarriorTeam[i].isDead)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Revives only the active warrior, at its current position and facing. OnWarriorLoaded then
    /// leaves it as the only entry in listSelfWarriorTeam before the pause is lifted.
    /// </summary>
    public void ReviveSeq()
    {
        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        level.ClearWarriorCombatData();

        // The pose and card are read now because OnWarriorLoaded destroys the current active
        // warrior's GameObject.
        Vector3 position = FightMgr.Instance.activeWarrior.transform.position;
        Quaternion rotation = FightMgr.Instance.activeWarrior.transform.rotation;
        WarriorCard activeCard = FightMgr.Instance.activeWarrior.warriorCard;

        LoadWarrior(activeCard, position, rotation, (warrior) => {
            OnWarriorLoaded(activeCard, warrior);
            waitForRevive = false;
            FightMgr.pause = false;
            LevelLoader.Instance.ResumeLevel();
        });
    }

    /// <summary>
    /// Respawns every non-null slot into the same index through Spawn, which destroys each old
    /// GameObject once its replacement has loaded. The level itself resumes later, from
    /// OnWarriorSpawned, after all revived spawns have been counted.
    /// </summary>
    public void Revive()
    {
        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        ReviveCount = 0;
        level.ClearWarriorCombatData();
        // Emptied because OnWarriorSpawned adds each respawned warrior's ultimate spell again.
        FightMgr.Instance.ultimateSpells.Clear();
        spawnPosition = FightMgr.Instance.activeWarrior.transform.position;

        _activeIndex = 0; //currently still load all

        for (int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; i++)
        {
            if (FightMgr.Instance.listSelfWarriorTeam[i] != null)
            {
                WarriorCard card = FightMgr.Instance.listSelfWarriorTeam[i].warriorCard;

                Spawn(card, FightMgr.Instance.listSelfWarriorTeam, i);
            }
        }

        KofJoystickEvent.SetVisible(true);
    }
    /// <summary>
    /// Removes leftover warning indicators and effect-tagged objects and hides the bottom panel
    /// when the controller goes away.
    /// </summary>
    public virtual void OnDestroy()
    {
        Instance = null;

        DestroyWarning();
        DestroyEffect();
        UIUtility.HidePanel("PveFightBottomPanel");
    }

    private void DestroyEffect()
    {
        GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Effect");
        foreach (var v in gameObjects)
        {
            GameObject.Destroy(v);
        }
    }

    /// <summary>
    /// Object.Destroy only takes effect at the end of the frame, so oldWarrior can still be
    /// reported as the unit being switched out after the destroy call.
    /// </summary>
    void OnWarriorLoaded(WarriorCard warriorCard, Warrior warrior)
    {
        if (FightMgr.Instance.activeWarrior != null)
        {
            UnityEngine.Object.Destroy(FightMgr.Instance.activeWarrior.gameObject);
        }

        Warrior oldWarrior = FightMgr.Instance.activeWarrior;

        FightMgr.Instance.activeWarrior = warrior;
        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnActiveWarriorChange();
        }
        KofJoystickEvent.OnWarriorLoaded(warrior);
        LevelScript.ReportGameUnitSwitch(oldWarrior, FightMgr.Instance.activeWarrior);
        activeWarriorIndex = warriorsAttending.IndexOf(warriorCard);

        if (needMount && warriorCard.isCaptain && warriorCard.player != null && warriorCard.player.mountCard != null)
        {
            warrior.MountImmediately(false);
        }
        if (warriorCard.isCaptain)
        {
            warrior.EquipWeaponSoul();
        }
        needMount = false;

        // The team list shrinks to just this warrior, so slot indices no longer match
        // warriorsAttending after a ReviveSeq.
        FightMgr.Instance.listSelfWarriorTeam.Clear();
        FightMgr.Instance.listSelfWarriorTeam.Add(warrior);

        warrior.EnablePassiveSpells();
        warrior.friendlyHpBar = true;

        warrior.StartInvincibleEffect(1.0f);
        if (warrior.spellFilter != null && warrior.spellFilter.prologueSpell != null)
        {
            warrior.spellFilter.prologueSpell.Cast(null);
        }

        warrior.team = (int)CombatUnitTeams.MainPlayer;
    }
    /// <summary>
    /// Pauses at once and hides the joystick. After Waiting seconds the coroutine grays the screen,
    /// asks Lua to show the loss with the revive flag and pauses the level, but only if
    /// FightMgr.IsGameOver is still false by then.
    /// </summary>
    public virtual void OnGameOver(bool IsCouldRevive, float Waiting = 1.0f)
    {
        KofJoystickEvent.SetVisible(false);
        FightMgr.pause = true;
        StartCoroutine(OnGameOverCoroutine(IsCouldRevive, Waiting));
        waitForRevive = true;
    }

    public virtual void OnTimeOut()
    {
        KofJoystickEvent.SetVisible(false);
        FightMgr.pause = true;
        StartCoroutine(OnGameTimeOut());
    }

    /// <summary>
    /// Unlike OnGameOverCoroutine, this does not check FightMgr.IsGameOver, and OnTimeOut never
    /// sets waitForRevive.
    /// </summary>
    private IEnumerator OnGameTimeOut()
    {
        GrayEffect.SetEnable(true);
        yield return new WaitForSeconds(0.5f);
        LuaSystem.Instance().CacheCall("OnGameTimeOut");
        LevelLoader.Instance.PauseLevel();
    }

    IEnumerator OnGameOverCoroutine(bool IsCouldRevive, float Waiting)
    {
        yield return new WaitForSeconds(Waiting);
        if (!FightMgr.IsGameOver)
        {
            GrayEffect.SetEnable(true);
            LuaSystem.Instance().CacheCall("OnBattleLose", IsCouldRevive);
            LevelLoader.Instance.PauseLevel();
        }
    }

    /// <summary>
    /// Flattens the warrior lists of every team in listSelfTeam into warriorsAttending, skipping
    /// null cards. If no attending card's combat data is marked default, the captain's combat data
    /// is marked default instead.
    /// </summary>
    void BuildWarriorAttending()
    {
        warriorsAttending.Clear();
        bool anyDefaultWarrior = false;
        GameUnitCombatData captinCombatData = null;

        if (FightMgr.Instance.listSelfTeam != null)
        {
            for (int i = 0; i < FightMgr.Instance.listSelfTeam.Count; i++)
            {
                foreach (var warriorCard in FightMgr.Instance.listSelfTeam[i].warriors)
                {
                    if (warriorCard == null)
                    {
                        continue;
                    }
                    warriorsAttending.Add(warriorCard);
                    var pc = ControllerWorldBoss.level.GetWarriorCombatData(warriorCard);

                    if (warriorCard == ControllerWorldBoss.level.GetCaptainWarriorCard())
                    {
                        captinCombatData = pc;
                    }

                    if (pc.isDefault)
                    {
                        anyDefaultWarrior = true;
                    }
                }
            }
        }

        // 只有上阵没有设置默认角色,队长为默认角色
        if (!anyDefaultWarrior && captinCombatData != null)
        {
            captinCombatData.isDefault = true;
        }
    }

    /// <summary>
    /// With a null card the load is never started, so onLoaded is never called.
    /// </summary>
    void LoadWarrior(WarriorCard card, Vector3 pos, Quaternion rot, Action<Warrior> onLoaded)
    {
        if (card == null)
        {
            return;
        }

        WarriorLoader.LoadWarriorAsync(card, pos, rot, (Warrior warrior) => {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));

            if (onLoaded != null)
            {
                onLoaded(warrior);
            }
        });
    }

    public virtual void Update()
    {
        if (waitForRevive)
        {
            return;
        }

        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        if (isSwitching)
        {
            return;
        }

        if (LevelLoader.Instance.CurLevel == null)
        {
            return;
        }

        // Whatever AutoSwitchNextWarrior returns, this frame ends here, so the camera and
        // FightMgr.Run are not updated while a dead warrior is being replaced.
        if (FightMgr.Instance.activeWarrior.isDead)
        {
            bool isGameOver = FightMgr.Instance.AutoSwitchNextWarrior();
            if (isGameOver)
            {
                return;
            }
            return;
        }
        else
        {
            autoObjectiveMgr.UpdateWarriorAutoObjective(FightMgr.Instance.activeWarrior, FightMgr.autoObjectiveWorking);
            markedTarget = ControllerUtility.UpdateTargetMarking(FightMgr.Instance.activeWarrior, markedTarget);
        }

        Vector3 pos = FightMgr.Instance.activeWarrior.transform.position;
        _cameraController.targetPosition = pos;

        FindIllegalObject();

        // FightMgr.Run advances only from here, so it stops whenever any of the early returns
        // above applies.
        FightMgr.Instance.Run();
    }

    /// <summary>
    /// realtimeSinceStartup ignores time scale, so the throttle holds even during pause or slow
    /// motion. For example, with lastTime at 10 a call at 11.5 returns early (gap 1.5 &lt; 2), and
    /// a call at 12 runs and sets lastTime to 12. When the check runs, it clears PlayerWalkManager
    /// only if that manager holds at least one entry.
    /// </summary>
    void FindIllegalObject()
    {
        float curTime = Time.realtimeSinceStartup;
        if (timePoint > curTime - this.lastTime)
        {
            return;
        }
        this.lastTime = curTime;
        if (0 >= PlayerWalkManager.Instance().GetMapPlayerWalkInfoCount())
        {
            return;
        }
        PlayerWalkManager.Instance().Clear();
    }

    /// <summary>
    /// Finds every warning indicator in the scene and destroys its GameObject.
    /// </summary>
    void DestroyWarning()
    {
        GameUnitWarningIndicatorBase[] indicators = UnityEngine.Object.FindObjectsOfType<GameUnitWarningIndicatorBase>();
        for(int i =0 ; i < indicators.Length; i++)
        {
            if(indicators[i].gameObject != null)
            {
                GameObject.Destroy(indicators[i].gameObject);
            }
        }
    }
}
