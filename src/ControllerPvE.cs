// Runs a PvE fight as the level scripts set it up.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerPvE : MonoBehaviour
{
    public static ControllerPvE Instance;

    public Vector3 spawnPosition;
    public Quaternion spawnRotation;
    public Transform[] spawnPositions;
    public float yAngle;
    public bool isEnableFight = true;
    public bool bIsExpedition;
    [HideInInspector] public bool isAfterPauseAction;

    LookTargetCamera _cameraController;
    AutoObjectiveManager autoObjectiveMgr = new AutoObjectiveManager();
    /// <summary>
    /// Holds the marked target as the getter that MakeSafeRef returns. The markedTarget property
    /// reads and writes through it.
    /// </summary>
    Func<GameUnit> curMarkedTargetGetter;
    Warrior _activeFriendWarrior;
    /// <summary>
    /// True from OnGameOver until a revived team has fully spawned. Update does nothing while it is
    /// set.
    /// </summary>
    bool waitForRevive;
    /// <summary>
    /// Makes OnTimeOut run once.
    /// </summary>
    bool timedOut;
    /// <summary>
    /// spawnCount counts the loads of the current SpawnTeam that have finished; spawnTotal counts
    /// the non-null cards it started.
    /// </summary>
    int spawnCount;
    int spawnTotal;

    public AutoObjectiveManager AutoObjectiveMgr
    {
        get { return autoObjectiveMgr; }
    }

    public LookTargetCamera cameraController
    {
        get { return _cameraController; }
        set { _cameraController = value; }
    }

    public List<Warrior> selfWarriorsList
    {
        get { return FightMgr.Instance.listSelfWarriorTeam; }
    }

    public Warrior activeWarrior
    {
        get { return FightMgr.Instance.activeWarrior; }
    }

    public Warrior activeFriendWarrior
    {
        get { return _activeFriendWarrior; }
    }

    GameUnit markedTarget
    {
        get { return curMarkedTargetGetter == null ? null : curMarkedTargetGetter(); }
        set { curMarkedTargetGetter = value == null ? null : value.MakeSafeRef(); }
    }

    protected virtual void Awake()
    {
        Instance = this;
    }

    protected virtual void Start()
    {
        FightMgr.pause = false;
        GameMode.fightMode = Fight_Mode.PVE;
        if (_cameraController == null)
        {
            _cameraController = Camera.main.gameObject.AddMissingComponent<LookTargetCamera>();
            _cameraController.yAngle = yAngle;
        }
        if (KofJoystickEvent.Instance != null)
        {
            KofJoystickEvent.Instance.yAngle = _cameraController.yAngle;
        }
        _cameraController.UpdateTargetPosImmediate(spawnPosition);
        SpawnTeam();
    }

    void SpawnTeam()
    {
        spawnCount = 0;
        List<Warrior> list = FightMgr.Instance.listSelfWarriorTeam;
        // Heroes from an earlier spawn are removed from the fight manager and destroyed before the
        // list is rebuilt.
        foreach (Warrior old in list)
        {
            if (old != null)
            {
                FightMgr.Instance.DelUnit(old.pid);
                Destroy(old.gameObject);
            }
        }
        list.Clear();
        FightMgr.Instance.ultimateSpells.Clear();
        // Only the first FightPlayer's cards are used. No team gives an empty list.
        List<WarriorCard> cards = FightMgr.Instance.listSelfTeam == null || FightMgr.Instance.listSelfTeam.Count == 0 ? new List<WarriorCard>() : FightMgr.Instance.listSelfTeam[0].warriors;
        // Adds one null placeholder per card, so each load writes its own index whatever order the
        // loads finish in. Cards [A, null, B] give three entries and spawnTotal 2.
        for (int i = 0; i < cards.Count; i++)
        {
            list.Add(null);
        }
        spawnTotal = cards.FindAll(c => c != null).Count;
        for (int i = 0; i < cards.Count; i++)
        {
            if (cards[i] != null)
            {
                Spawn(cards[i], i, SpawnPoint(i));
            }
        }
    }

    Vector3 SpawnPoint(int index)
    {
        // A set point for this index wins. Otherwise index 0 stands at spawnPosition, and the
        // others stand one unit away on the half circle with angle 0 to π; π/2 gives spawnPosition
        // + (0, 0, 1).
        if (spawnPositions != null && index < spawnPositions.Length && spawnPositions[index] != null)
        {
            return spawnPositions[index].position;
        }
        float angle = UnityEngine.Random.Range(0f, Mathf.PI);
        return index == 0 ? spawnPosition : spawnPosition + new Vector3(Mathf.Cos(angle), 0f, Mathf.Sin(angle));
    }

    void Spawn(WarriorCard card, int index, Vector3 pos)
    {
        WarriorLoader.LoadWarriorAsync(card, pos, spawnRotation, delegate(Warrior warrior)
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
            OnWarriorSpawned(card, warrior, index);
        });
    }

    void OnWarriorSpawned(WarriorCard card, Warrior warrior, int index)
    {
        // Fills the placeholder made by SpawnTeam.
        FightMgr.Instance.listSelfWarriorTeam[index] = warrior;
        PrepareWarrior(warrior);
        if (card.isCaptain)
        {
            warrior.EquipWeaponSoul();
        }
        // The hero at index 0 becomes the controlled one, and the previous active warrior is
        // reported to the level script along with it.
        if (index == 0)
        {
            Warrior old = FightMgr.Instance.activeWarrior;
            FightMgr.Instance.activeWarrior = warrior;
            warrior.isControlled = true;
            warrior.gameObject.AddMissingComponent<SlowMotionOnDead>().vibrate = "vibrate_09";
            KofJoystickEvent.OnWarriorLoaded(warrior);
            LevelScript.ReportGameUnitSwitch(old, warrior);
            EffectCreator.CreateEffectAt(10002101, warrior.transform.position, Vector3.zero, delegate(GameObject eff)
            {
                eff.transform.AttachTo(warrior.transform);
                eff.transform.localScale = Vector3.one;
                FightMgr.Instance.ObjMainHeroEff = eff;
            });
            // With auto fight off, the new hero is told to stop its AI.
            if (!FightMgr.autoObjectiveWorking)
            {
                warrior.gameObject.SendMessage("OnStopAI", SendMessageOptions.DontRequireReceiver);
            }
        }
        else if (GameMode.IsHeroJoinSeq)
        {
            warrior.MoveFarAway();
        }
        // After a revive each hero gets 2 seconds of invincibility instead of the index 0 prologue
        // spell.
        if (waitForRevive)
        {
            warrior.StartInvincibleEffect(2f);
        }
        else if (index == 0 && warrior.spellFilter != null && warrior.spellFilter.prologueSpell != null)
        {
            warrior.spellFilter.prologueSpell.Cast(null);
        }
        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnActiveWarriorChange();
        }
        // Every load counts toward spawnTotal. After a revive, the last load unpauses the fight
        // and resumes the level.
        if (++spawnCount >= spawnTotal && waitForRevive)
        {
            waitForRevive = false;
            FightMgr.pause = false;
            LevelLoader.Instance.ResumeLevel();
        }
    }

    // a hero of the player's side: own team, friendly bar, passives, the warrior AI, registered
    void PrepareWarrior(Warrior warrior)
    {
        warrior.team = (int)CombatUnitTeams.MainPlayer;
        warrior.friendlyHpBar = true;
        warrior.EnablePassiveSpells();
        warrior.gameObject.AddMissingComponent<LevelPveWarriorAI>();
        FightMgr.Instance.AddUnit(warrior.pid, warrior);
        if (warrior.spellFilter != null && warrior.spellFilter.ultimateSpell != null)
        {
            FightMgr.Instance.ultimateSpells.Add(warrior.spellFilter.ultimateSpell);
        }
    }

    /// <summary>
    /// Null slots are ignored, and an empty list counts as all alive.
    /// </summary>
    public bool IsAllHeroAlive()
    {
        return !selfWarriorsList.Exists(w => w != null && w.isDead);
    }

    public bool isAllHeroDie()
    {
        // Needs at least one hero: [null, dead A] gives true, while [] gives false.
        return selfWarriorsList.Exists(w => w != null) && !selfWarriorsList.Exists(w => w != null && !w.isDead);
    }

    public void Revive()
    {
        Warrior active = FightMgr.Instance.activeWarrior;
        if (active == null)
        {
            return;
        }
        LevelLoader.Instance.CurLevel.ClearWarriorCombatData();
        spawnPosition = active.transform.position;
        spawnRotation = active.transform.rotation;
        // Clearing the set points makes SpawnPoint gather the revived team around the fallen hero.
        // waitForRevive, set by OnGameOver, stays true until the last load.
        spawnPositions = null;
        GrayEffect.SetEnable(false);
        KofJoystickEvent.SetVisible(true);
        SpawnTeam();
    }

    public void InviteFriend(Action<Warrior> onSpawned)
    {
        LevelPvE level = LevelPvE.current;
        Warrior active = FightMgr.Instance.activeWarrior;
        // The friend is the FightPlayer whose pid matches the level's invite id. Only that
        // player's first card is used.
        FightPlayer friend = level == null || FightMgr.Instance.listSelfTeam == null ? null : FightMgr.Instance.listSelfTeam.Find(p => p.pid == level.invitePlayerId);
        if (friend == null || active == null || friend.warriors == null || friend.warriors.Count == 0 || friend.warriors[0] == null)
        {
            return;
        }
        WarriorCard card = friend.warriors[0];
        // The friend appears one unit behind the active hero, facing the same way.
        WarriorLoader.LoadWarriorAsync(card, active.transform.position - active.transform.forward, active.transform.rotation, delegate(Warrior warrior)
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
            // Prepared like a team hero, but not put into listSelfWarriorTeam, so IsAllHeroAlive
            // and isAllHeroDie ignore it.
            PrepareWarrior(warrior);
            _activeFriendWarrior = warrior;
            if (onSpawned != null)
            {
                onSpawned(warrior);
            }
        });
    }

    public virtual void OnGameOver(bool IsCouldRevive, float Waiting = 1f)
    {
        KofJoystickEvent.SetVisible(false);
        // Pausing and setting waitForRevive stop Update until Revive's spawn finishes.
        FightMgr.pause = true;
        waitForRevive = true;
        StartCoroutine(OnGameOverCoroutine(IsCouldRevive, Waiting));
    }

    IEnumerator OnGameOverCoroutine(bool IsCouldRevive, float Waiting)
    {
        yield return new WaitForSeconds(Waiting);
        // Skipped when the fight was already over by the end of the wait.
        if (!FightMgr.IsGameOver)
        {
            GrayEffect.SetEnable(true);
            LuaSystem.Instance().CacheCall("OnBattleLose", IsCouldRevive);
            LevelLoader.Instance.PauseLevel();
        }
    }

    public virtual void OnTimeOut()
    {
        if (timedOut)
        {
            return;
        }
        timedOut = true;
        KofJoystickEvent.SetVisible(false);
        FightMgr.pause = true;
        StartCoroutine(OnGameTimeOut());
    }

    IEnumerator OnGameTimeOut()
    {
        GrayEffect.SetEnable(true);
        yield return new WaitForSeconds(0.5f);
        LuaSystem.Instance().CacheCall("OnGameTimeOut");
        LevelLoader.Instance.PauseLevel();
    }

    protected virtual void Update()
    {
        Warrior active = FightMgr.Instance.activeWarrior;
        if (waitForRevive || active == null || LevelLoader.Instance.CurLevel == null)
        {
            return;
        }
        UpdateInvite();
        if (active.isDead)
        {
            // With hero switching allowed, the next hero takes over. The game is over only when
            // switching is off or AutoSwitchNextWarrior returns false.
            if (!GameMode.IsPveCanSwitchHero || !FightMgr.Instance.AutoSwitchNextWarrior())
            {
                OnGameOver(true);
            }
            return;
        }
        autoObjectiveMgr.UpdateWarriorAutoObjective(active, FightMgr.autoObjectiveWorking);
        // The marking update gets the current mark and returns the new one, which is stored back.
        markedTarget = ControllerUtility.UpdateTargetMarking(active, markedTarget);
        if (_cameraController != null)
        {
            _cameraController.targetPosition = active.transform.position;
        }
        FightMgr.Instance.Run();
    }

    // the invite time runs down while the friend fights; then the friend leaves
    void UpdateInvite()
    {
        LevelPvE level = LevelPvE.current;
        if (level == null || !level.inviting)
        {
            return;
        }
        // The time is clamped at 0. Once it runs out, the friend is removed and destroyed, and
        // _activeFriendWarrior is cleared so this happens once.
        level.invitePlayerFightLeftTime = Mathf.Max(0f, level.invitePlayerFightLeftTime - Time.deltaTime);
        if (level.invitePlayerFightLeftTime <= 0f && _activeFriendWarrior != null)
        {
            FightMgr.Instance.DelUnit(_activeFriendWarrior.pid);
            Destroy(_activeFriendWarrior.gameObject);
            _activeFriendWarrior = null;
        }
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
