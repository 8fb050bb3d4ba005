/*
 * Runs the player's side of a guild battle: it spawns the attending warriors, revives them, drives
 * auto-fight and keeps the camera on the active warrior. Start collects the cards in
 * BuildWarriorAttending, then PlaySpawnWarrior spawns each card asynchronously through Spawn, and
 * each callback ends in OnWarriorSpawned, which registers the unit with FightMgr. Once every card
 * has spawned, a start message goes out. Update checks each frame whether the whole team is dead,
 * which leads into OnGameOver. Revive paths reuse Spawn on the same slot index, so selfWarriors
 * keeps one slot per card across respawns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GvE（公会战）控制器：负责生成己方单位、复活、自动战斗与镜头跟随。
/// </summary>
public class ControllerGvE : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside this component's lifetime.
    /// </summary>
    public static ControllerGvE Instance;

    /// <summary>
    /// 战斗关卡脚本。
    /// </summary>
    public LevelGvEScript levelScript;

    /// <summary>
    /// Filled by BuildWarriorAttending in Start, before PlaySpawnWarrior reads it.
    /// </summary>
    [HideInInspector]
    public List<WarriorCard> warriorsAttending = new List<WarriorCard>();

    /// <summary>
    /// 出生点信息。
    /// </summary>
    public Vector3 spawnPosition;
    /// <summary>
    /// Spawn and the revive paths read spawnPosition; Revive and ReviveUnit overwrite it with the
    /// position of the unit being revived.
    /// </summary>
    public Quaternion spawnRotation;

    /// <summary>
    /// Not read or written anywhere in this class.
    /// </summary>
    [HideInInspector]
    public int activeWarriorIndex = -1;

    /// <summary>
    /// Shared by UpdateStartWait and UpdateRunWait: one flag per player pid, and a single false
    /// flag makes the matching wait property true.
    /// </summary>
    public Dictionary<long, bool> waitFlag = new Dictionary<long, bool>();

    /// <summary>
    /// 是否延后触发自动战斗的标志。
    /// </summary>
    private bool IsDelaySetAutoFight;

    /// <summary>
    /// 中断自动任务的计时器。
    /// </summary>
    private float interruptAutoObjectiveTimer;

    private Camera gameCamera;
    private LookTargetCamera _cameraController;

    /// <summary>
    /// Slot i holds the warrior for warriorsAttending[i]; slots start as null placeholders and are
    /// filled when the async load completes.
    /// </summary>
    private List<Warrior> selfWarriors = new List<Warrior>();
    private Warrior _activeFriendWarrior;

    public LookTargetCamera cameraController { get { return _cameraController; } }

    protected bool canSpawnDefaultWarrior = true;

    public bool isFailedToWin = false;
    private int SpawnWarriorNum = 0;

    /// <summary>
    /// Stores a getter instead of the unit itself, so markedTarget is re-read through that getter
    /// each time it is accessed.
    /// </summary>
    protected System.Func<GameUnit> curMarkedTargetGetter = null;

    protected ControllerUtility.WarriorControlState warriorControlState;

    private float lastCastTime = 0f;

    public bool waitStart { get; set; }
    public bool waitRun { get; set; }
    /// <summary>
    /// Set true by OnGameOver and DelayReviveUnit and cleared when a revived warrior spawns; while
    /// true, Update returns at once.
    /// </summary>
    public bool waitForRevive { get; protected set; }

    public int ReviveCount { get; set; }

    public List<Warrior> selfWarriorsList { get { return selfWarriors; } }
    public Warrior activeFriendWarrior { get { return _activeFriendWarrior; } }
    public static LevelBase level { get { return LevelLoader.Instance.CurLevel; } }

    protected GameUnit markedTarget
    {
        get { return curMarkedTargetGetter != null ? curMarkedTargetGetter() : null; }
        set { curMarkedTargetGetter = value != null ? value.MakeSafeRef() : null; }
    }

    // -------------------- 自动化任务 --------------------
    AutoObjectiveManager autoObjectiveMgr = new AutoObjectiveManager();
    public AutoObjectiveManager AutoObjectiveMgr { get { return autoObjectiveMgr; } }

    public virtual void Awake()
    {
        Instance = this;
    }

    public virtual void Start()
    {
        gameCamera = Camera.main;
        // Unpauses here; PlaySpawnWarrior pauses again 0.3 seconds later while the team spawns.
        FightMgr.pause = false;

        _cameraController = gameCamera.GetComponent<LookTargetCamera>();
        if (_cameraController == null)
        {
            _cameraController = gameCamera.gameObject.AddComponent<LookTargetCamera>();
        }
        _cameraController.UpdateTargetPosImmediate(spawnPosition);

        // Must run before PlaySpawnWarrior, which iterates warriorsAttending.
        BuildWarriorAttending();

        // Remembers whether auto-fight was on and turns it off while spawning; PlaySpawnWarrior
        // turns it back on one second after the active warrior exists.
        IsDelaySetAutoFight = false;
        if (FightMgr.autoObjectiveWorking)
        {
            IsDelaySetAutoFight = true;
        }
        FightMgr.autoObjectiveWorking = false;
        StartCoroutine(PlaySpawnWarrior());

        StartCoroutine(CheckAliveObj());
    }

    private IEnumerator PlaySpawnWarrior()
    {
        yield return new WaitForSeconds(0.3f);
        FightMgr.pause = true;
        SpawnWarriorNum = 0;

        // 生成战斗参与的角色
        if (canSpawnDefaultWarrior)
        {
            // A null placeholder is added first because Spawn indexes warriorList[nIndex] right
            // away, and its callback writes into the same slot later.
            for (int i = 0; i < warriorsAttending.Count; i++)
            {
                selfWarriors.Add(null);
                int index = i;
                this.Spawn(warriorsAttending[i], selfWarriors, index);
                // Marks each player as not yet started, so waitStart stays true until every pid is
                // set true.
                UpdateStartWait(warriorsAttending[i].fightplayer.pid, false);
            }
        }

        // Waits until OnWarriorSpawned has set the main player's warrior as
        // FightMgr.activeWarrior. The loads are asynchronous, so this can take several frames.
        while (FightMgr.Instance.activeWarrior == null)
        {
            yield return null;
        }
        InitAutoObjectives();
        if (waitStart)
        {
            yield return new WaitForSeconds(1.0f);
            FightMgr.pause = true;
        }
        if (IsDelaySetAutoFight)
        {
            yield return new WaitForSeconds(1.0f);
            FightMgr.autoObjectiveWorking = true;
        }
        FightMgr.pause = false;
    }

    private IEnumerator CheckAliveObj()
    {
        // Repeats every three seconds for as long as the coroutine runs; Unity stops it when this
        // component is destroyed.
        for (;;)
        {
            yield return new WaitForSeconds(3.0f);
            msg.MsgSkill.SendAliveObj();
        }
    }

    public void RestartAuto()
    {
        StartCoroutine(RestartAutoGo());
    }

    /// <summary>
    /// Only acts if auto-fight is already on: it switches it off for 0.3 seconds and then back on.
    /// </summary>
    private IEnumerator RestartAutoGo()
    {
        if (FightMgr.autoObjectiveWorking)
        {
            FightMgr.autoObjectiveWorking = false;
            yield return new WaitForSeconds(0.3f);
            FightMgr.autoObjectiveWorking = true;
        }
    }

    public void Spawn(WarriorCard card, List<Warrior> warriorList, int nIndex, bool isReviveFriend = false)
    {
        if (card == null)
        {
            return;
        }
        // 队伍队形出生位置
        float angle = 2.670354f;
        // Slot 0 spawns exactly at spawnPosition. Slot n is placed n units away along the fixed
        // direction (cos angle, sin angle) in the XZ plane, so slot 2 sits twice as far out as
        // slot 1, forming a line.
        float distance = (float)nIndex;
        Vector3 spawnPos = this.spawnPosition;
        if (nIndex != 0)
        {
            spawnPos = this.spawnPosition + new Vector3(Mathf.Cos(angle) * distance, 0f, Mathf.Sin(angle) * distance);
        }

        // Reads the current occupant's pet before loading starts, because the callback replaces
        // that slot.
        Warrior oldPet = warriorList[nIndex] != null ? warriorList[nIndex].pet : null;
        WarriorLoader.LoadWarriorAsync(card, spawnPos, this.spawnRotation, delegate (Warrior warrior)
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1));
            warrior.EnablePassiveSpells();
            this.OnWarriorSpawned(card, warrior, nIndex, isReviveFriend);
            // The new warrior is registered with FightMgr first, and only then is the old instance
            // in the slot destroyed.
            if (warriorList[nIndex] != null)
            {
                UnityEngine.Object.DestroyImmediate(warriorList[nIndex].gameObject);
            }
            warriorList[nIndex] = warrior;

            // Moves the pet over to the new warrior and points its follow AI at the new instance.
            if (oldPet != null)
            {
                warrior.pet = oldPet;
                var fairy = oldPet.GetComponentInChildren<FollowPetAIInBattle>();
                if (fairy != null)
                {
                    fairy.targetParent = warrior;
                }
            }
        });
    }

    private void OnWarriorSpawned(WarriorCard warriorCard, Warrior warrior, int nIndex, bool isReviveFriend = false)
    {
        warrior.gameObject.AddMissingComponent<WarriorController>();
        warrior.gameObject.AddMissingComponent<WarriorAutoObjectiveHandler>();
        // A negative pid gets an AI component added.
        if (warriorCard.fightplayer.pid < 0)
        {
            NGUITools.AddMissingComponent<LevelPveWarriorAI>(warrior.gameObject);
        }

        // Only the main player's warrior gets joystick control and becomes FightMgr.activeWarrior,
        // which also releases the wait loop in PlaySpawnWarrior.
        if (warriorCard.fightplayer.isMainPLayer)
        {
            var slowMotionOnDead = NGUITools.AddMissingComponent<SlowMotionOnDead>(warrior.gameObject);
            slowMotionOnDead.vibrate = "vibrate_09";
            KofJoystickEvent.OnWarriorLoaded(warrior);
            warrior.isControlled = true;
            FightMgr.Instance.activeWarrior = warrior;
            EffectCreator.CreateEffectAt(10002101, warrior.transform.position, Vector3.zero, delegate (GameObject eff)
            {
                eff.transform.AttachTo(warrior.transform, true);
                eff.transform.localScale = Vector3.one;
            }, null);
        }

        // Respawns swap the new warrior in under its pid with SwitchUnit; first spawns add it with
        // AddUnit.
        if (this.waitForRevive || isReviveFriend)
        {
            FightMgr.Instance.SwitchUnit(warrior.pid, warrior);
        }
        else
        {
            FightMgr.Instance.AddUnit(warrior.pid, warrior);
        }

        if (warriorCard.isCaptain)
        {
            warrior.EquipWeaponSoul();
        }

        warrior.EnablePassiveSpells();
        warrior.friendlyHpBar = true;
        warrior.team = (int)CombatUnitTeams.MainPlayer;

        // Reset to zero only at the start of PlaySpawnWarrior. Every later spawn keeps raising it,
        // except friend revives, which return before the check below.
        SpawnWarriorNum ++;
        if (isReviveFriend)
        {
            // A friend revive only clears waitForRevive; it leaves pause state and level flow
            // alone.
            waitForRevive = false;
            return;
        }
        // After a revive, clears the pause and resumes the level. The spell panel is also marked
        // for re-initialisation.
        if (waitForRevive)
        {
            waitForRevive = false;
            FightMgr.pause = false;
            PveFightBottomPanel.instance.IsInitSpell = false;
            LevelLoader.Instance.ResumeLevel();
        }
        else
        {
            var spellFilter = warrior.spellFilter;
            if (spellFilter != null && spellFilter.prologueSpell != null)
            {
                // Lifts the pause just long enough to set the prologue spell, then restores the
                // earlier pause value. During the initial spawn that value is the pause set by
                // PlaySpawnWarrior.
                bool pause = FightMgr.pause;
                FightMgr.pause = false;
                warrior.GetWarriorController().SetSpell(spellFilter.prologueSpell, null, false, false);
                FightMgr.pause = pause;
            }
        }
        // With three attending cards, the third completed spawn makes the count 3 and sends the
        // start message once; further spawns push the count past 3.
        if (SpawnWarriorNum == warriorsAttending.Count)
        {
            var newGvE = new msg.MsgGvE();
            newGvE.CreateGvEStart(Player.mainPlayer.pid, 0);
            newGvE.SendMsg();
            Debug.LogWarning("CreateGvEStart");
            UpdateRunWait(Player.mainPlayer.pid, true);
        }
    }

    /// <summary>
    /// 判断己方是否全部存活
    /// </summary>
    public bool IsAllHeroAlive()
    {
        // Null slots are skipped, so unloaded placeholders count as alive; an empty list returns
        // true.
        for (int i = 0; i < this.selfWarriors.Count; i++)
        {
            if (this.selfWarriors[i] != null &&this.selfWarriors[i].isDead)
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// 整队复活
    /// </summary>
    public void Revive()
    {
        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        // Whole-team revive resets ReviveCount, clears cached combat data, and respawns every
        // non-null slot at the active warrior's position.
        ReviveCount = 0;

        level.ClearWarriorCombatData();

        spawnPosition = FightMgr.Instance.activeWarrior.transform.position;
        for (int i = 0; i < this.selfWarriors.Count; i++)
        {
            if (this.selfWarriors[i] != null)
            {
                var card = this.selfWarriors[i].warriorCard;
                this.Spawn(card, this.selfWarriors, i);
            }
        }

        KofJoystickEvent.SetVisible(true);
    }

    /// <summary>
    /// 仅复活指定单位
    /// </summary>
    public void ReviveUnit(GameUnit target)
    {
        bool activeFlag = true;
        // Reviving the active warrior clears the ultimate spells and goes through the normal Spawn
        // path. Any other unit is spawned as a friend revive.
        if (FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.pid == target.pid)
        {
            activeFlag = false;
            FightMgr.Instance.ultimateSpells.Clear();
        }

        spawnPosition = target.transform.position;

        if (target is Warrior)
        {
            Warrior tar = target as Warrior;
            WarriorCard card = tar.warriorCard;
            for (int i = 0; i < this.selfWarriors.Count; i++)
            {
                // Matches the slot by pid and respawns only the first match.
                if (this.selfWarriors[i].pid == tar.pid)
                {
                    if (activeFlag)
                    {
                        this.Spawn(card, this.selfWarriors, i, true);
                    }
                    else
                    {
                        this.Spawn(card, this.selfWarriors, i);
                    }
                    break;
                }
            }
        }

        PveFightBottomPanel.instance.IsInitSpell = false;
    }

    /// <summary>
    /// 延时复活
    /// </summary>
    public void DelayReviveUnit(long hp, GameUnit unit, float delay)
    {
        // Set before the delay so Update skips its death checks while the revive is pending.
        this.waitForRevive = true;
        StartCoroutine(this.DelayRevive(hp, unit, delay));
    }

    private IEnumerator DelayRevive(long hp, GameUnit unit, float delay)
    {
        yield return new WaitForSeconds(delay);
        // The hp is set on the dead unit before ReviveUnit respawns it.
        unit.hp = hp;
        this.ReviveUnit(unit);
    }

    private void InitAutoObjectives()
    {
        var findResult = FindObjectsOfType<AutoObjective>();
        autoObjectiveMgr.Add(findResult);
    }

    public virtual void OnDestroy()
    {
        Instance = null;
    }

    public float cdSwtchRemain
    {
        // Remaining switch cooldown out of 10 seconds, clamped at 0. For example, with
        // lastCastTime 0 and Time.time 4 it returns 6, and from Time.time 10 onward it returns 0.
        get { return Math.Max(0f, 10f - (Time.time - lastCastTime)); }
    }

    /// <summary>
    /// 战斗失败回调入口
    /// </summary>
    public virtual void OnGameOver(bool IsCouldRevive, float Waiting = 1f)
    {
        KofJoystickEvent.SetVisible(false);
        StartCoroutine(this.OnGameOverCoroutine(IsCouldRevive, Waiting));
        // Setting waitForRevive stops Update from triggering game over again on the next frames.
        this.waitForRevive = true;
    }

    /// <summary>
    /// 超时处理
    /// </summary>
    public virtual void OnTimeOut()
    {
        // While the active warrior is alive, the timeout is ignored if no monster is found within
        // a 9999 radius. Otherwise it is handled below.
        if (FightMgr.Instance.activeWarrior != null && !FightMgr.Instance.activeWarrior.isDead)
        {
            GameUnit[] units = FightMgr.Instance.activeWarrior.FindAllMonstersInRadius(FightMgr.Instance.activeWarrior.transform.position, 9999f);
            if (units.Length <= 0)
            {
                return;
            }
        }
        KofJoystickEvent.SetVisible(false);
        // With isFailedToWin the level ends at once; otherwise the game pauses and Lua is told
        // after half a second.
        if (isFailedToWin)
        {
            LevelLoader.Instance.EndLevel();
        }
        else
        {
            StartCoroutine(OnGameTimeOut());
            FightMgr.pause = true;
        }
    }

    private IEnumerator OnGameTimeOut()
    {
        GrayEffect.SetEnable(true);
        yield return new WaitForSeconds(0.5f);
        LuaSystem.Instance().CacheCall("OnGameTimeOut", new object[0]);
        LevelLoader.Instance.PauseLevel();
    }

    private IEnumerator OnGameOverCoroutine(bool IsCouldRevive, float Waiting)
    {
        GrayEffect.SetEnable(true);
        yield return new WaitForSeconds(Waiting);
        // If stopOtherFlag was set during the wait, it is consumed and the lose callback is
        // skipped.
        if (FightMgr.Instance.stopOtherFlag)
        {
            FightMgr.Instance.stopOtherFlag = false;
            yield break;
        }
        LuaSystem.Instance().CacheCall("OnBattleLose", new object[] { IsCouldRevive });
    }

    /// <summary>
    /// 显示宝箱特效，3 秒后关闭
    /// </summary>
    public void ShowGVEBox(int entry)
    {
        // Places the effect 1.5 units along X from the active warrior; it is destroyed three
        // seconds after creation.
        EffectCreator.CreateEffectAt(entry, FightMgr.Instance.activeWarrior.transform.position + new Vector3(1.5f, 0f, 0f),
            Vector3.zero, delegate (GameObject effObj)
            {
                effObj.transform.localRotation = Quaternion.Euler(0f, 120f, 0f);
                effObj.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                StartCoroutine(CloseGVEBox(effObj));
            }, null);
    }

    private IEnumerator CloseGVEBox(GameObject obj)
    {
        yield return new WaitForSeconds(3.0f);
        GameObject.Destroy(obj);
    }

    /// <summary>
    /// 从 FightMgr 的己方队伍中收集参战卡牌，并取得各自的 GameUnitCombatData。
    /// </summary>
    private void BuildWarriorAttending()
    {
        warriorsAttending.Clear();
        GameUnitCombatData captainCombatData = null;

        LevelGvE levelGvE = LevelLoader.Instance.CurLevel as LevelGvE;
        // Outside a LevelGvE, the list is left empty, so PlaySpawnWarrior spawns nothing.
        if (levelGvE == null)
        {
            return;
        }
        if (FightMgr.Instance.listSelfTeam != null)
        {
            for (int i = 0; i < FightMgr.Instance.listSelfTeam.Count; i++)
            {
                foreach (var card in FightMgr.Instance.listSelfTeam[i].warriors)
                {
                    // Null cards are skipped, so warriorsAttending and selfWarriors contain no
                    // null cards.
                    if (card == null)
                    {
                        continue;
                    }
                    warriorsAttending.Add(card);

                    var combat = level.GetWarriorCombatData(card, 1);
                    if (card == level.GetCaptainWarriorCard())
                    {
                        captainCombatData = combat;
                    }
                }
            }
        }
    }
    public void UpdateStartWait(long pid, bool flag)
    {
        // Example: with pids A=true and B=false, waitStart becomes true; setting B to true then
        // makes it false.
        waitFlag[pid] = flag;
        foreach (var val in waitFlag)
        {
            if (!val.Value)
            {
                waitStart = true;
                return;
            }
        }
        waitStart = false;
    }

    public void UpdateRunWait(long pid, bool flag)
    {
        waitFlag[pid] = flag;
        foreach (var val in waitFlag)
        {
            if (!val.Value)
            {
                waitRun = true;
                return;
            }
        }
        waitRun = false;
    }

    public void QuitGvE()
    {
        // Runs the two Lua calls in this order.
        LuaSystem.Instance().RunScript("ContinueBattle()");
        LuaSystem.Instance().RunScript("OnClickAbort()");
    }

    public void OnGVEFinish(bool win)
    {
        if (!win)
        {
            // On a loss, sets the active warrior's hp to 0 and opens the lose flow with revive
            // allowed and a one-second wait.
            foreach (var hero in this.selfWarriorsList)
            {
                if (hero != null && hero == FightMgr.Instance.activeWarrior)
                {
                    hero.hp = 0;
                }
            }
            if (ControllerGvE.Instance != null)
            {
                Instance.OnGameOver(true, 1);
            }
        }
        else
        {
            if (LevelGvE.current != null)
            {
                LevelGvE.current.missionComplete = win;
            }
            if (FightMgr.Instance.activeWarrior != null)
            {
                // On a win, makes the active warrior invincible and marks the level as not started
                // before the finish sequence runs.
                FightMgr.Instance.activeWarrior.invincible = true;
            }
            if (LevelLoader.Instance != null && LevelLoader.Instance.CurLevel != null)
            {
                LevelLoader.Instance.CurLevel.IsStart = false;
            }
            StartCoroutine(this.FinishStage());
        }
    }

    private IEnumerator FinishStage()
    {
        if (LevelLoader.Instance.CurLevel != null)
        {
            LevelLoader.Instance.CurLevel.StopCalcTime();
        }
        // Waits for any running action play to end before stopping all units.
        while (GameMode.isActionPlay )
        {
            yield return null;
        }
        FightMgr.IsGameOver = true;
        FightMgr.StopAllUnits();
        yield return new WaitForSeconds(0.2f);
        cameraController.IsBreakLimit = true;
        if (FightMgr.Instance.activeWarrior != null)
            cameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);

        PveFightBottomPanel.instance.OnKO();
        if (LevelScript.Instance != null)
        {
            CameraVibrationHelper.Vibrate(Camera.main, LevelScript.Instance.VibrateOnEnd, false, false);
        }
        // Runs at 0.2 speed for 0.6 seconds, then at normal speed for another second, before the
        // level ends.
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 0.2f);
        yield return new WaitForSeconds(0.6f);
        GameSpeedMgr.SetSpeed(GameSpeedLayer.System, 1f);
        yield return new WaitForSeconds(1f);

        LevelLoader.Instance.EndLevel();
    }

    public virtual void Update()
    {
        // The early returns skip all per-frame work while a revive is pending, before the active
        // warrior exists, or when no level is loaded.
        if (waitForRevive)
        {
            return;
        }

        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        if (LevelLoader.Instance.CurLevel == null)
        {
            return;
        }

        interruptAutoObjectiveTimer -= Time.deltaTime;

        if (FightMgr.Instance.activeWarrior.isDead)
        {
            KofJoystickEvent.SetVisible(false);
        }
        // 检查己方所有英雄是否都死亡
        int aliveCount = 0;
        // Counts non-null heroes that are dead. Game over needs a count above zero that also
        // equals the list size, so any null slot or living hero prevents it.
        foreach (var hero in this.selfWarriorsList)
        {
            if (hero != null && hero.isDead)
            {
                aliveCount++;
            }
        }
        if (aliveCount > 0 && aliveCount == this.selfWarriorsList.Count)
        {
            this.OnGameOver(true,2);
            return;
        }

        // A positive interrupt timer tells the auto-objective manager to hold; the timer counts
        // down each frame above.
        autoObjectiveMgr.UpdateWarriorAutoObjective(FightMgr.Instance.activeWarrior, FightMgr.autoObjectiveWorking, interruptAutoObjectiveTimer > 0f);
        markedTarget = ControllerUtility.UpdateTargetMarking(FightMgr.Instance.activeWarrior, markedTarget);
     
        Vector3 orgPosAt0level = FightMgr.Instance.activeWarrior.transform.position;
        // The camera target follows the active warrior's position every frame, and then FightMgr
        // runs its update.
        _cameraController.targetPosition = orgPosAt0level;
        FightMgr.Instance.Run();
    }
}
