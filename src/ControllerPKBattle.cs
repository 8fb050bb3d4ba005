// Runs the world battle (camp war, mine war, 3v3) as the server drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ControllerPKBattle : MonoBehaviour
{
    public static ControllerPKBattle Instance;
    public static int mineShowLevel;
    public static float checkWarriorDistance = 30f;

    /// <summary>
    /// How long SpawnSelf waits for the server's info about the player before falling back to local
    /// data.
    /// </summary>
    const float SELF_INFO_WAIT = 3f;
    /// <summary>
    /// Seconds between the unit checks made in Update.
    /// </summary>
    const float CHECK_UNITS_INTERVAL = 2f;

    public Camera gameCamera;
    public float distance = 10f;
    public LevelPKBattleScript levelScript;
    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public Transform cameraStartPoint;
    public Transform cameraStopPoint;
    public Transform midPos;
    public float mapRadius;
    public bool isInMimeWar;
    public bool Is3v3Level;
    public bool isHideEffect;

    public int camp;
    public int curSelfPlayerNum;
    public int curEnemyPlayerNum;
    public int maxSelfPlayerNum;
    public int maxEnemyPlayerNum;
    public int camp1Dmg;
    public int camp2Dmg;
    public int myDmg;
    public int myRank;
    public float bossTime;
    public int bossLv;
    public long bossHp;
    public long bossMaxHp;
    public int camp1Score;
    public int camp2Score;
    /// <summary>
    /// Holds the camp of each mine, indexed by mine id minus one. SetMine grows it when a larger id
    /// arrives.
    /// </summary>
    public int[] mimesData = new int[5];
    public int sendTimes;
    public float timer3v3;
    public int camp13v3Score;
    public int camp23v3Score;
    public bool isGameStart;
    public GameObject warriorRoot;
    public Func<bool> checkStopFunc;

    public bool isHideWarriors { get; private set; }

    LookTargetCamera cameraController;
    List<Vector3> enemyList = new List<Vector3>();
    List<Vector3> friendList = new List<Vector3>();
    Action<bool> onAutoChanged;
    /// <summary>
    /// True once the current death has been reported. ReliveUnit clears it for the player's hero.
    /// </summary>
    bool deadReported;
    /// <summary>
    /// Starts at 0, so the first live frame runs a unit check at once.
    /// </summary>
    float checkTimer;

    void Awake()
    {
        Instance = this;
        // Parent object for the battle's warriors. HideWarriors searches under it, and OnDestroy
        // removes it.
        warriorRoot = new GameObject("WarriorRoot");
        // Reports true while auto fight runs, when there is no active hero, or when that hero is
        // dead.
        checkStopFunc = () => FightMgr.autoObjectiveWorking || FightMgr.Instance.activeWarrior == null || FightMgr.Instance.activeWarrior.isDead;
    }

    void Start()
    {
        GameMode.fightMode = Fight_Mode.PKBATTLE;
        FightMgr.pause = false;
        FightMgr.IsGameOver = false;
        cameraController = (gameCamera != null ? gameCamera : Camera.main).gameObject.AddMissingComponent<LookTargetCamera>();
        cameraController.distance = distance;
        gameObject.AddMissingComponent<ArrowEffectManager>();
        PvpFightPanel.controllerPkBattle = this;
        UIUtility.ShowPanel(Is3v3Level ? "PK3v3InfoPanel" : "WorldBattleFightInfoPanel");
        // The bottom panel's auto toggle asks the server through SendHold rather than setting the
        // flag here. The flag follows when OnMsgAutoFunc arrives.
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => SendHold(v), () => FightMgr.autoObjectiveWorking, true, true, true);
        if (midPos != null)
        {
            // The map reads the lists through lambdas, so lists replaced later by SetEnemyList and
            // SetFriendList are shown.
            MiniMapPanel.Show(midPos.position, mapRadius, false, () => enemyList.ToArray(), () => friendList.ToArray());
        }
        if (isInMimeWar)
        {
            msg.MsgWorldBattleMime mimes = new msg.MsgWorldBattleMime();
            // The mine list request is sent only when CreateMimeList succeeds.
            if (mimes.CreateMimeList())
            {
                mimes.SendMsg();
            }
        }
        StartCoroutine(SpawnSelf());
    }

    IEnumerator SpawnSelf()
    {
        Player player = Player.mainPlayer;
        WorldBattleInfo info = null;
        // Polls once per frame for up to SELF_INFO_WAIT seconds and stops early as soon as the
        // info arrives.
        for (float t = 0f; t < SELF_INFO_WAIT && (info = FightMgr.Instance.GetWorldBattleInfo(player.pid)) == null; t += Time.deltaTime)
        {
            yield return null;
        }
        if (player.worldBattleCard == null)
        {
            player.worldBattleCard = new WorldBattleCard();
        }
        // Without info the card's camp is used, raised to at least 1, and written back to the
        // card.
        camp = info != null ? info.camp : Mathf.Max(1, player.worldBattleCard.camp);
        player.worldBattleCard.camp = camp;
        // Camp 2 spawns at the enemy points when there are any; every other camp spawns at the
        // self points.
        Transform[] points = camp == 2 && enemySpawnPoints != null && enemySpawnPoints.Length > 0 ? enemySpawnPoints : selfSpawnPoints;
        // The server sends coordinates scaled by 10000, so posX 125000 gives x = 12.5. Without
        // info a random point of the chosen set is used.
        Vector3 pos = info != null ? new Vector3(info.posX / 10000f, info.posY / 10000f, info.posZ / 10000f) : points[UnityEngine.Random.Range(0, points.Length)].position;
        WarriorCard card = player.captainWarriorCard;
        WarriorLoader.LoadWarriorAsync(card, pos, Quaternion.identity, delegate(Warrior warrior)
        {
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
            if (info != null)
            {
                player.worldBattleCard.crystal = info.crystal;
                // The server's hp values replace those taken from the combat data.
                warrior.SetMaxHp(info.userMaxHp);
                warrior.hp = info.userHp;
            }
            warrior.EnablePassiveSpells();
            // Camps map to team ids starting at 31: camp 1 is team 31, camp 2 is team 32.
            warrior.team = camp - 1 + 31;
            warrior.friendlyHpBar = true;
            warrior.gameObject.AddMissingComponent<WarriorController>();
            warrior.gameObject.AddMissingComponent<WarriorAutoObjectiveHandler>();
            if (warrior.hudTarget != null)
            {
                warrior.hudTarget.CreateHudPanel("WorldBattleHudPanel", 3, null, null);
            }
            FightMgr.Instance.AddUnit(player.pid, warrior);
            FightMgr.Instance.activeWarrior = warrior;
            warrior.isControlled = true;
            KofJoystickEvent.OnWarriorLoaded(warrior);
            cameraController.UpdateTargetPosImmediate(warrior.transform.position);
            if (PveFightBottomPanel.instance != null)
            {
                PveFightBottomPanel.instance.OnActiveWarriorChange();
            }
        });
    }

    public void SetMine(int id, int campID)
    {
        // Mine ids start at 1, so 0 and negative ids are ignored.
        if (id <= 0)
        {
            return;
        }
        // The array grows to fit the id: id 7 with 5 entries resizes to 7 and writes slot 6.
        if (id > mimesData.Length)
        {
            Array.Resize(ref mimesData, id);
        }
        mimesData[id - 1] = campID;
        if (WorldBattleFightInfoPanel.Instance != null)
        {
            WorldBattleFightInfoPanel.Instance.OnMimeCampChange(mimesData);
        }
        if (MiniMapPanel.instance != null)
        {
            MiniMapPanel.instance.SetMineCamp(id - 1, campID);
        }
    }

    public void HideMimes()
    {
        foreach (WorldBattleMime mime in FindObjectsOfType<WorldBattleMime>())
        {
            mime.gameObject.SetActive(false);
        }
    }

    public void SetEnemyList(Vector3[] list)
    {
        // The array is copied into a new list, and the arrow manager gets that same list.
        enemyList = new List<Vector3>(list);
        if (ArrowEffectManager.Instance != null)
        {
            ArrowEffectManager.Instance.SetList(enemyList);
        }
    }

    public void SetFriendList(Vector3[] list)
    {
        friendList = new List<Vector3>(list);
    }

    // asks the server to turn hang-up the other way; its answer comes to OnMsgAutoFunc
    public void OnClickAutoFight(Action<bool> onChanged)
    {
        // A null callback keeps the one stored earlier.
        if (onChanged != null)
        {
            onAutoChanged = onChanged;
        }
        // Requests the opposite of the current hang-up state.
        SendHold(!FightMgr.autoObjectiveWorking);
    }

    public void OnMsgAutoFunc(bool isAuto)
    {
        FightMgr.autoObjectiveWorking = isAuto;
        if (onAutoChanged != null)
        {
            onAutoChanged(isAuto);
        }
    }

    public void StopHangUp()
    {
        // Only acts while hang-up is on. The flag is cleared locally before the server is told, so
        // checkStopFunc and the panel see it off at once.
        if (FightMgr.autoObjectiveWorking)
        {
            FightMgr.autoObjectiveWorking = false;
            SendHold(false);
        }
    }

    static void SendHold(bool on)
    {
        msg.MsgWorldBattle hold = new msg.MsgWorldBattle();
        // The message is sent only when CreateWBHold succeeds: 1 turns hang-up on, 0 turns it off.
        if (hold.CreateWBHold((byte)(on ? 1 : 0)))
        {
            hold.SendMsg();
        }
    }

    public void OnTriggerHangUpZone(bool isEnter, Vector3 pos)
    {
        if (!isEnter)
        {
            StopHangUp();
        }
    }

    public void HideWarriors(bool hide)
    {
        isHideWarriors = hide;
        // Passing true includes inactive warriors. Only the animator's children are toggled, so
        // the units keep their objects and logic.
        foreach (Warrior warrior in warriorRoot.GetComponentsInChildren<Warrior>(true))
        {
            if (warrior.animator != null)
            {
                NGUITools.SetActiveChildren(warrior.animator.gameObject, !hide);
            }
        }
    }

    // Lua brings the player's hero back at the given place
    public void ReviveSelfUnit(float x, float y, float z)
    {
        Warrior warrior = FightMgr.Instance.activeWarrior;
        if (warrior != null)
        {
            // Revives at full health by passing the warrior's max hp as the new hp.
            ReliveUnit(warrior, new Vector3(x, y, z), (long)warrior.maxHp);
        }
    }

    public void ReliveUnit(GameUnit unit, Vector3 pos, long hp)
    {
        if (unit == null)
        {
            return;
        }
        // Max hp is raised when the given hp exceeds it: max 1000 with hp 1200 gives 1200.
        unit.SetMaxHp(Mathf.Max(unit.maxHp, hp));
        unit.hp = hp;
        unit.DelAllBuff();
        unit.ReActivate();
        unit.RunImmediate(pos, unit.transform.rotation);
        unit.PlayAnimation("Idle");
        Warrior warrior = unit as Warrior;
        if (warrior != null)
        {
            warrior.ClearAllSpellCD();
            // For the player's hero, control, the joystick and the normal screen come back.
            // deadReported is cleared so a later death is reported again.
            if (warrior == FightMgr.Instance.activeWarrior)
            {
                warrior.GetWarriorController().Reactive();
                deadReported = false;
                GrayEffect.SetEnable(false);
                KofJoystickEvent.SetVisible(true);
            }
        }
    }

    void Update()
    {
        Warrior active = FightMgr.Instance.activeWarrior;
        if (active == null)
        {
            return;
        }
        if (active.isDead)
        {
            // The loss goes to Lua once per death. While the hero is dead, the camera and the
            // fight manager are not updated.
            if (!deadReported)
            {
                deadReported = true;
                StopHangUp();
                KofJoystickEvent.SetVisible(false);
                GrayEffect.SetEnable(true);
                LuaSystem.Instance().CacheCall("OnBattleLose", true);
            }
            return;
        }
        cameraController.targetPosition = active.transform.position;
        checkTimer -= Time.deltaTime;
        if (checkTimer <= 0f)
        {
            // Resets the timer, so a check runs every CHECK_UNITS_INTERVAL seconds while the hero
            // lives.
            checkTimer = CHECK_UNITS_INTERVAL;
            FightMgr.Instance.CheckWorldBattleFightUnits();
        }
        FightMgr.Instance.Run();
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        PvpFightPanel.controllerPkBattle = null;
        if (warriorRoot != null)
        {
            // The root is removed with its children when the controller goes away.
            Destroy(warriorRoot);
        }
    }
}
