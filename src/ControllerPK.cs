// Runs a real-time PK fight.
using System.Collections.Generic;
using UnityEngine;

public class ControllerPK : MonoBehaviour
{
    /// <summary>
    /// The running controller. Awake sets it, and OnDestroy clears it only while it still points at
    /// this one, so a newer controller is not undone.
    /// </summary>
    public static ControllerPK Instance;
    /// <summary>
    /// Holds the pids that have reported ready. It is static, so a report that arrives before this
    /// controller exists or before the warriors spawn is still seen by SpawnTeam.
    /// </summary>
    public static List<long> hasAllReady = new List<long>();

    public Camera gameCamera;
    public float distance = 10f;
    public LevelPKScript levelScript;
    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public Transform cameraStartPoint;
    public Transform cameraStopPoint;
    public bool isTeamLeft = true;

    bool _isRobot;
    LookTargetCamera cameraController;
    /// <summary>
    /// Holds one entry per remote human player (pid &gt;= 0, not the main player). Update starts
    /// the fight only when every entry is true, and an empty dictionary counts as all ready.
    /// </summary>
    Dictionary<long, bool> waitFlag = new Dictionary<long, bool>();
    List<Warrior> leftWarriors = new List<Warrior>();
    List<Warrior> rightWarriors = new List<Warrior>();
    /// <summary>
    /// Counts the warrior loads still pending. SpawnTeam raises it before each load, and the load
    /// callback lowers it.
    /// </summary>
    int spawning;
    bool started;
    bool finishSent;
    float elapsed;

    /// <summary>
    /// Turning this on hands the other side's already loaded warriors to local AI. Warriors that
    /// load later are caught by the isRobot check in the SpawnTeam callback.
    /// </summary>
    public bool isRobot
    {
        get { return _isRobot; }
        set
        {
            _isRobot = value;
            if (value)
            {
                foreach (Warrior w in isTeamLeft ? rightWarriors : leftWarriors)
                {
                    MakeRobot(w);
                }
            }
        }
    }

    public static void AddHasStart(long pid)
    {
        if (!hasAllReady.Contains(pid))
        {
            hasAllReady.Add(pid);
        }
    }

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameMode.fightMode = Fight_Mode.PK;
        FightMgr.IsGameOver = false;
        // The fight stays paused until Update finds every load finished, the player's hero present
        // and every awaited player ready.
        FightMgr.pause = true;
        cameraController = (gameCamera != null ? gameCamera : Camera.main).gameObject.AddMissingComponent<LookTargetCamera>();
        cameraController.distance = distance;
        if (cameraStopPoint != null)
        {
            cameraController.UpdateTargetPosImmediate(cameraStopPoint.position);
        }
        List<FightPlayer> left = FightMgr.Instance.listSelfTeam ?? new List<FightPlayer>();
        List<FightPlayer> right = FightMgr.Instance.listEnemyTeam ?? new List<FightPlayer>();
        // The player's side is the left one unless the main player is found only in the right
        // team. With the main player in neither team it is still true.
        isTeamLeft = left.Exists(p => p.isMainPLayer) || !right.Exists(p => p.isMainPLayer);
        SpawnTeam(left, selfSpawnPoints, (int)CombatUnitTeams.MainPlayer, leftWarriors);
        SpawnTeam(right, enemySpawnPoints, (int)CombatUnitTeams.PvpTargetPlayer, rightWarriors);
        PvpFightPanel.controllerPK = this;
        PvpFightPanel3.controllerPk = this;
        UIUtility.ShowPanel(GameMode.IsInNewCJYX ? "CJYX2_PvpFightPanel" : "PvpFightPanel");
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
    }

    void SpawnTeam(List<FightPlayer> team, Transform[] points, int teamId, List<Warrior> warriors)
    {
        for (int i = 0; i < team.Count; i++)
        {
            FightPlayer player = team[i];
            WarriorCard card = player.warriors == null ? null : player.warriors.Find(c => c != null);
            if (card == null || points == null || points.Length == 0)
            {
                continue;
            }
            if (player.pid >= 0 && !player.isMainPLayer)
            {
                // The flag starts from hasAllReady, so a player who reported ready before spawning
                // is not waited on again.
                waitFlag[player.pid] = hasAllReady.Contains(player.pid);
            }
            // Players cycle through the points: with 3 players and 2 points the third player
            // stands on point 0.
            Transform at = points[i % points.Length];
            spawning++;
            WarriorLoader.LoadWarriorAsync(card, at.position, at.rotation, delegate(Warrior warrior)
            {
                spawning--;
                warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
                warrior.EnablePassiveSpells();
                warrior.team = teamId;
                // A bar is friendly when the warrior is on the viewer's side. With isTeamLeft true
                // the left (MainPlayer) team gets friendly bars; with it false the right team
                // does.
                warrior.friendlyHpBar = (teamId == (int)CombatUnitTeams.MainPlayer) == isTeamLeft;
                FightMgr.Instance.AddUnit(player.pid, warrior);
                warriors.Add(warrior);
                if (player.isMainPLayer)
                {
                    warrior.gameObject.AddMissingComponent<WarriorController>();
                    warrior.gameObject.AddMissingComponent<WarriorAutoPvpHandler>();
                    FightMgr.Instance.activeWarrior = warrior;
                    warrior.isControlled = true;
                    KofJoystickEvent.OnWarriorLoaded(warrior);
                    cameraController.UpdateTargetPosImmediate(warrior.transform.position);
                }
                else if (player.pid < 0 || isRobot)
                {
                    MakeRobot(warrior);
                }
                else
                {
                    warrior.SetMovementType(MovementTypes.NetNormal);
                }
                // When the last pending load ends, the start message goes to the server.
                if (spawning == 0)
                {
                    msg.MsgPK pk = new msg.MsgPK();
                    pk.CreatePKStart(Player.mainPlayer.pid, 0);
                    pk.SendMsg();
                }
            });
        }
    }

    static void MakeRobot(Warrior warrior)
    {
        if (warrior != null)
        {
            warrior.SetMovementType(MovementTypes.Normal);
            warrior.gameObject.AddMissingComponent<WarriorController>();
            warrior.gameObject.AddMissingComponent<WarriorAutoPvpHandler>();
        }
    }

    public void UpdateStartWait(long pid, bool flag)
    {
        // The report is stored globally. The flag is only set for a player this fight waits on, so
        // unknown pids go into hasAllReady alone.
        AddHasStart(pid);
        if (waitFlag.ContainsKey(pid))
        {
            waitFlag[pid] = flag;
        }
    }

    public void OnPKFinish(bool isWin)
    {
        // Guards against a second finish, so everything below runs once per fight.
        if (FightMgr.IsGameOver)
        {
            return;
        }
        FightMgr.IsGameOver = true;
        FightMgr.StopAllUnits();
        KofJoystickEvent.SetVisible(false);
        // Disabling the component stops Update and makes the bottom panel's enabled check false.
        enabled = false;
        if (LevelPK.current != null)
        {
            LevelPK.current.OnFinishCombat(isWin, elapsed);
        }
    }

    void Update()
    {
        if (FightMgr.IsGameOver)
        {
            return;
        }
        if (!started)
        {
            // Waits for all loads, the player's hero and every awaited player. Only then is the
            // fight unpaused.
            if (spawning > 0 || FightMgr.Instance.activeWarrior == null || !new List<bool>(waitFlag.Values).TrueForAll(f => f))
            {
                return;
            }
            started = true;
            FightMgr.pause = false;
        }
        // Counts only from the start; this is the time handed to OnFinishCombat.
        elapsed += Time.deltaTime;
        if (levelScript != null)
        {
            FightMgr.Instance.leftSecs = levelScript.remainTime;
        }
        foreach (Warrior w in leftWarriors)
        {
            AssignTarget(w);
        }
        foreach (Warrior w in rightWarriors)
        {
            AssignTarget(w);
        }
        Warrior active = FightMgr.Instance.activeWarrior;
        if (active != null)
        {
            cameraController.targetPosition = active.transform.position;
        }
        FightMgr.Instance.Run();
        // A side with no living warrior counts as down, and so does an empty list.
        bool leftDown = !leftWarriors.Exists(w => w != null && !w.isDead);
        bool rightDown = !rightWarriors.Exists(w => w != null && !w.isDead);
        // The finish message goes out once. This does not end the fight; OnPKFinish does that.
        if ((leftDown || rightDown) && !finishSent)
        {
            finishSent = true;
            msg.MsgPK pk = new msg.MsgPK();
            pk.CreatePKFinish(Player.mainPlayer.pid, 0);
            pk.SendMsg();
        }
    }

    static void AssignTarget(Warrior warrior)
    {
        WarriorAutoPvpHandler handler = warrior == null || warrior.isDead ? null : warrior.GetComponent<WarriorAutoPvpHandler>();
        // A live target is kept. The nearest enemy is looked up only when there is no target or it
        // has died.
        if (handler != null && (handler.target == null || handler.target.isDead))
        {
            handler.target = warrior.FindNearestEnemy();
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        PvpFightPanel.controllerPK = null;
        PvpFightPanel3.controllerPk = null;
    }
}
