// Runs an arena fight of the tournament between the player's team and the rival's copy.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerPvP : MonoBehaviour
{
    public static ControllerPvP Instance;

    /// <summary>
    /// Seconds the camera flies from the start point to the stop point before spawning.
    /// </summary>
    const float INTRO_TIME = 1.5f;
    /// <summary>
    /// Seconds between OnFinishCombat and OnFinishCombatAfterDelay.
    /// </summary>
    const float FINISH_DELAY = 2f;
    /// <summary>
    /// The longest time Intro waits for the player's hero before starting anyway.
    /// </summary>
    const float SPAWN_WAIT = 10f;

    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public Transform cameraStartPoint;
    public Transform cameraStopPoint;
    public bool manualUltimateSpell;
    public float leftSecs = 180f;

    /// <summary>
    /// Holds one slot per self spawn point. The warrior of slot 0 takes control when it spawns.
    /// </summary>
    public List<WarriorSlot> selfWarriors = new List<WarriorSlot>();
    protected List<WarriorSlot> enemyWarriors = new List<WarriorSlot>();
    /// <summary>
    /// The queues passed to the slots' TrySpawnNext and IsDeadSlot for each side.
    /// </summary>
    protected List<WarriorCard> selfQueue;
    protected List<WarriorCard> enemyQueue;
    protected LookTargetCamera cameraController;
    protected bool started;
    protected bool finished;
    protected float elapsed;

    public List<WarriorCard> selfWarriorsAll { get; private set; }

    protected virtual void Awake()
    {
        Instance = this;
    }

    protected virtual void Start()
    {
        GameMode.fightMode = Fight_Mode.PVP;
        FightMgr.IsGameOver = false;
        // The fight stays paused until Intro ends.
        FightMgr.pause = true;
        FightMgr.Instance.activeWarrior = null;
        FightMgr.Instance.listSelfWarriorTeam.Clear();
        FightMgr.Instance.listEnemyWarriorTeam.Clear();
        // When no tournament self player is set, the main player is used.
        selfWarriorsAll = Cards(FightMgr.Instance.listSelfTeam, Player.mainPlayer.tournamentSelfPlayer ?? Player.mainPlayer);
        // A separate list, so changes made to the queue leave selfWarriorsAll whole.
        selfQueue = new List<WarriorCard>(selfWarriorsAll);
        enemyQueue = EnemyCards();
        BuildSlots(selfWarriors, selfSpawnPoints, true, selfQueue.Count);
        BuildSlots(enemyWarriors, enemySpawnPoints, false, enemyQueue.Count);
        cameraController = Camera.main.gameObject.AddMissingComponent<LookTargetCamera>();
        ShowUI();
        StartCoroutine(Intro());
    }

    // the cards of a side: the fight's team lists when Lua set them, else the tournament player's team
    protected static List<WarriorCard> Cards(List<FightPlayer> team, PlayerBase player)
    {
        List<WarriorCard> cards = new List<WarriorCard>();
        // Only the first FightPlayer's cards are taken, and nulls are dropped either way.
        if (team != null && team.Count > 0 && team[0].warriors != null)
        {
            cards.AddRange(team[0].warriors);
        }
        else if (player != null && LevelTournament.current != null)
        {
            cards.AddRange(LevelTournament.current.GetTeam(player));
        }
        cards.RemoveAll(c => c == null);
        return cards;
    }

    protected virtual List<WarriorCard> EnemyCards()
    {
        return Cards(FightMgr.Instance.listEnemyTeam, Player.mainPlayer.tournamentEnemyPlayer);
    }

    // one slot per spawn point
    protected virtual void BuildSlots(List<WarriorSlot> slots, Transform[] points, bool self, int cardCount)
    {
        // The slot count follows the points alone, whatever cardCount is.
        for (int i = 0; points != null && i < points.Length; i++)
        {
            AddSlot(slots, points[i], self);
        }
    }

    protected void AddSlot(List<WarriorSlot> slots, Transform point, bool self)
    {
        WarriorSlot slot = new WarriorSlot();
        // The index is taken before Add, so slot i reports index i to OnWarriorSpawned.
        int index = slots.Count;
        slot.defaultPos = point.position;
        slot.defaultRotation = point.rotation;
        slot.onSpawned = delegate(Warrior w) { OnWarriorSpawned(w, self, index); };
        slots.Add(slot);
    }

    protected virtual int TeamOf(bool self, int index)
    {
        return (int)(self ? CombatUnitTeams.MainPlayer : CombatUnitTeams.PvpTargetPlayer);
    }

    protected virtual void ShowUI()
    {
        PvpFightPanel.controllerPVP = this;
        PvpFightPanel2.controller = this;
        PvpFightPanel3.controllerPVP = this;
        UIUtility.ShowPanel(GameMode.IsInNewCJYX ? "CJYX2_PvpFightPanel" : "PvpFightPanel");
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
    }

    IEnumerator Intro()
    {
        Transform cam = Camera.main.transform;
        if (cameraStartPoint != null && cameraStopPoint != null)
        {
            // The follow camera is off during the flight so it does not move the camera as well.
            cameraController.enabled = false;
            for (float t = 0f; t < INTRO_TIME; t += Time.deltaTime)
            {
                // t / INTRO_TIME runs from 0 toward 1, so at t = 0.75 the camera is halfway.
                cam.position = Vector3.Lerp(cameraStartPoint.position, cameraStopPoint.position, t / INTRO_TIME);
                cam.rotation = Quaternion.Lerp(cameraStartPoint.rotation, cameraStopPoint.rotation, t / INTRO_TIME);
                yield return null;
            }
            cameraController.enabled = true;
        }
        SpawnAll();
        // Waits until the player's hero exists, up to SPAWN_WAIT seconds. With no self slots there
        // is no wait.
        for (float t = 0f; FightMgr.Instance.activeWarrior == null && selfWarriors.Count > 0 && t < SPAWN_WAIT; t += Time.deltaTime)
        {
            yield return null;
        }
        if (FightMgr.Instance.activeWarrior != null)
        {
            cameraController.UpdateTargetPosImmediate(FightMgr.Instance.activeWarrior.transform.position);
        }
        // The fight starts even if no hero arrived in time.
        started = true;
        FightMgr.pause = false;
    }

    void SpawnAll()
    {
        foreach (WarriorSlot slot in selfWarriors)
        {
            slot.TrySpawnNext(selfQueue);
        }
        foreach (WarriorSlot slot in enemyWarriors)
        {
            slot.TrySpawnNext(enemyQueue);
        }
    }

    protected virtual void OnWarriorSpawned(Warrior warrior, bool self, int index)
    {
        warrior.team = TeamOf(self, index);
        warrior.friendlyHpBar = self;
        WarriorPvPAutoSpellRule rule = warrior.GetComponent<WarriorPvPAutoSpellRule>();
        if (rule != null)
        {
            // Only self warriors may leave the ultimate spell to the player.
            rule.manualUltimateSpell = self && manualUltimateSpell;
        }
        warrior.gameObject.AddMissingComponent<WarriorAutoPvpHandler>();
        FightMgr.Instance.AddUnit(warrior.pid, warrior);
        Record(warrior, self ? FightMgr.Instance.listSelfWarriorTeam : FightMgr.Instance.listEnemyWarriorTeam, self ? FightMgr.Instance.listSelfTeam : FightMgr.Instance.listEnemyTeam);
        if (self && index == 0)
        {
            Control(warrior);
        }
    }

    // the hero takes the place of its card in the fight's lists, so switching finds it
    static void Record(Warrior warrior, List<Warrior> list, List<FightPlayer> team)
    {
        // Finds the position of the warrior's card in the first FightPlayer's cards. Index 2 with
        // an empty list gives [null, null, warrior]; a card that is not found is appended.
        int index = team != null && team.Count > 0 && team[0].warriors != null ? team[0].warriors.IndexOf(warrior.warriorCard) : -1;
        if (index < 0)
        {
            list.Add(warrior);
            return;
        }
        while (list.Count <= index)
        {
            list.Add(null);
        }
        list[index] = warrior;
    }

    protected void Control(Warrior warrior)
    {
        Warrior old = FightMgr.Instance.activeWarrior;
        // The previous hero loses control.
        if (old != null && old != warrior)
        {
            old.isControlled = false;
        }
        FightMgr.Instance.activeWarrior = warrior;
        warrior.isControlled = true;
        KofJoystickEvent.OnWarriorLoaded(warrior);
        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnActiveWarriorChange();
        }
    }

    public List<Warrior> GetSelfWarriors()
    {
        return selfWarriors.ConvertAll(s => s.curWarrior);
    }

    protected virtual bool EnemiesDefeated()
    {
        return enemyWarriors.TrueForAll(s => s.IsDeadSlot(enemyQueue));
    }

    protected virtual void Update()
    {
        if (!started || finished)
        {
            return;
        }
        // The clock and the elapsed time stop while the fight is paused.
        if (!FightMgr.pause)
        {
            leftSecs = Mathf.Max(0f, leftSecs - Time.deltaTime);
            elapsed += Time.deltaTime;
        }
        // Runs every frame so the slots keep being refilled from the queues.
        SpawnAll();
        foreach (WarriorSlot slot in selfWarriors)
        {
            AssignTarget(slot.curWarrior);
        }
        foreach (WarriorSlot slot in enemyWarriors)
        {
            AssignTarget(slot.curWarrior);
        }
        Warrior active = FightMgr.Instance.activeWarrior;
        // When the controlled hero dies, the first living self warrior in slot order takes over.
        // With none left, the dead one stays active.
        if (active != null && active.isDead)
        {
            Warrior next = GetSelfWarriors().Find(w => w != null && !w.isDead);
            if (next != null)
            {
                Control(next);
                active = next;
            }
        }
        if (active != null)
        {
            cameraController.targetPosition = active.transform.position;
        }
        FightMgr.Instance.Run();
        // Victory is checked first, so both sides down in the same frame counts as a win. A loss
        // is every self slot dead or the clock at 0.
        if (EnemiesDefeated())
        {
            Finish(true);
        }
        else if (selfWarriors.TrueForAll(s => s.IsDeadSlot(selfQueue)) || leftSecs <= 0f)
        {
            Finish(false);
        }
    }

    static void AssignTarget(Warrior warrior)
    {
        if (warrior == null || warrior.isDead)
        {
            return;
        }
        WarriorAutoPvpHandler handler = warrior.GetComponent<WarriorAutoPvpHandler>();
        if (handler != null && (handler.target == null || handler.target.isDead))
        {
            handler.target = warrior.FindNearestEnemy();
        }
    }

    protected virtual void Finish(bool isWinner)
    {
        // finished stops Update, so Finish runs once.
        finished = true;
        FightMgr.IsGameOver = true;
        FightMgr.StopAllUnits();
        KofJoystickEvent.SetVisible(false);
        if (LevelTournament.current != null)
        {
            LevelTournament.current.OnFinishCombat(isWinner, elapsed);
        }
        // The level hears the result at once and again after FINISH_DELAY seconds.
        StartCoroutine(FinishAfterDelay(isWinner));
    }

    IEnumerator FinishAfterDelay(bool isWinner)
    {
        yield return new WaitForSeconds(FINISH_DELAY);
        if (LevelTournament.current != null)
        {
            LevelTournament.current.OnFinishCombatAfterDelay(isWinner, elapsed);
        }
    }

    protected virtual void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        PvpFightPanel.controllerPVP = null;
        PvpFightPanel2.controller = null;
        PvpFightPanel3.controllerPVP = null;
    }
}
