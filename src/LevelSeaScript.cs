/*
 * Runs a sea level in which the player's lead warrior steers a ship through an endless ring of
 * four randomly chosen islands. Awake builds the spawn point lists, creates the level, and fills
 * both team lists with empty slots. It then loads the first four islands and spawns the player's
 * warriors onto the ship. Once all four islands have loaded, BeginSail starts the lead warrior
 * running. Each FixedUpdate moves that warrior's local motion onto the ship and recycles islands
 * as each leg of distance is crossed. Update keeps each living warrior targeting the first living
 * warrior of the other team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// desc: 海上世界关
/// </summary>
public class LevelSeaScript : MonoBehaviour
{
    private static System.Func<List<Warrior>, Warrior> beh;

    /// <summary>
    /// Length of one sailing leg; islands sit at half this distance around the centre of each leg.
    /// </summary>
    public float distance = 10f;
    /// <summary>
    /// Upper bound of the random jitter added to an island's world x and z.
    /// </summary>
    public float distanceRange = 2f;
    /// <summary>
    /// Each island gets a random yaw between angleMin and angleMax degrees.
    /// </summary>
    public float angleMin;
    public float angleMax = 360f;
    /// <summary>
    /// Rate at which the camera yaw catches up with the ship; it is scaled by the frame time and
    /// capped at one full step.
    /// </summary>
    public float rotateSpeed = 10f;
    /// <summary>
    /// Yaw gaps in degrees at or below this value are snapped rather than eased.
    /// </summary>
    public float rotateDelayDelta = 0.5f;
    public float rotateXStartMin = 0.1f;
    public float rotateXSpeedMin = 0.07f;
    public float rotateXSpeedMax = 0.1f;
        
    public static LevelSeaScript Instance;
    public int[] selfSpawnIDs;
    public int[] enemySpawnIDs;
    public Transform[] selfSpawnPoints;
    public Transform[] enemySpawnPoints;
    public string[] islandNames;
    /// <summary>
    /// Entry n-1 holds the n spawn points used when a team has n members.
    /// </summary>
    List<List<Transform>> selfSpawnPointsList = new List<List<Transform>>();
    List<List<Transform>> enemySpawnPointsList = new List<List<Transform>>();
    public Transform shipTransformParent;
    public Transform waterPlane;
    public Transform islandTransformParent;

    /// <summary>
    /// Four island slots: 0 rear-left, 1 rear-right, 2 front-left and 3 front-right, relative to
    /// nowDir.
    /// </summary>
    private Transform[] islandTransforms;
    private int loadedNum;
    /// <summary>
    /// Island name index per slot; -1 marks a slot that GetNextIslandID ignores when checking for
    /// duplicates.
    /// </summary>
    private int[] islandIDs;
    bool isRobot = false;
    /// <summary>
    /// nowPos is the start of the current leg and nowDir its heading; CheckLoadIslands advances
    /// both.
    /// </summary>
    Vector3 nowDir = Vector3.forward;
    Vector3 nowPos = Vector3.zero;
    private LevelBase level;
    /// <summary>
    /// Local pose the lead warrior is reset to each tick, so the ship moves instead of the warrior.
    /// </summary>
    Vector3 lastLocalPos = Vector3.zero;
    Vector3 lastLocalRot = Vector3.zero;
    LookTargetCamera _cameraController = null;
    public LookTargetCamera cameraController
    {
        get
        {
            return _cameraController;
        }
        set
        {
            _cameraController = value;
        }
    }

    /// <summary>
    /// Order matters here: the team lists must be filled with null slots before any spawn callback
    /// writes into them by index, and Instance is set only at the end.
    /// </summary>
    private void Awake()
    {
        // Spawn point group i must have children named "1" to "i+1". For example, with three
        // groups, entry 2 holds children "1", "2" and "3".
        for (int i = 0; i < selfSpawnPoints.Length; i++)
        {
            List<Transform> tempList = new List<Transform>();
            for (int j = 0; j <= i; j++)
            {
                tempList.Add(selfSpawnPoints[i].FindChild((j + 1).ToString()));
            }
            selfSpawnPointsList.Add(tempList);
        }
        for (int i = 0; i < enemySpawnPoints.Length; i++)
        {
            List<Transform> tempList = new List<Transform>();
            for (int j = 0; j <= i; j++)
            {
                tempList.Add(enemySpawnPoints[i].FindChild((j + 1).ToString()));
            }
            enemySpawnPointsList.Add(tempList);
        }

        _cameraController = Camera.main.GetComponent<LookTargetCamera>();
        _cameraController.targetPosition = shipTransformParent.position;

        level = new LevelBase();
        LevelLoader.Instance.CreateLevel(level);

        // Each slot is null-filled so Spawn can assign vecWarrior[nIndex] directly, whatever order
        // the async loads finish in.
        FightMgr.Instance.listSelfWarriorTeam.Clear();
        FightMgr.Instance.listEnemyWarriorTeam.Clear();
        for (int i = 0; i < selfSpawnIDs.Length; i++)
        {
            FightMgr.Instance.listSelfWarriorTeam.Add(null);
        }
        for (int i = 0; i < enemySpawnIDs.Length; i++)
        {
            FightMgr.Instance.listEnemyWarriorTeam.Add(null);
        }

        InitIslands();
        InitSelfShip();

        Instance = this;
    }

    /// <summary>
    /// Draws random island indices until one is found that no occupied slot uses. It returns 0 when
    /// there are fewer island names than slots.
    /// </summary>
    int GetNextIslandID()
    {
        if (islandNames == null || islandNames.Length < islandIDs.Length || islandIDs == null)
        {
            return 0;
        }
        while (true)
        {
            int next = Random.Range(0, islandNames.Length);
            bool isInList = false;
            for (int i = 0; i < islandIDs.Length; i++)
            {
                if (islandIDs[i] == -1)
                {
                    continue;
                }
                else if (islandIDs[i] == next)
                {
                    isInList = true;
                    break;
                }
            }
            if (!isInList)
            {
                return next;
            }
        }
    }

    /// <summary>
    /// Offsets the centre of the leg ahead by half a distance on each rotated axis. For example,
    /// with nowPos zero, heading forward and distance 10, the centre is (0,0,10) and slot 0 is
    /// (-5,0,5), before jitter.
    /// </summary>
    Vector3 GetNextIslandPos(int index)
    {
        Vector3 nowIslandPos = nowPos + nowDir * distance;
        Quaternion qurNowDir = Quaternion.LookRotation(nowDir);
        switch (index)
        {
            case 0:
                nowIslandPos += qurNowDir * new Vector3(-1, 0, -1) * distance * 0.5f;
                break;
            case 1:
                nowIslandPos += qurNowDir * new Vector3(1, 0, -1) * distance * 0.5f;
                break;
            case 2:
                nowIslandPos += qurNowDir * new Vector3(-1, 0, 1) * distance * 0.5f;
                break;
            case 3:
                nowIslandPos += qurNowDir * new Vector3(1, 0, 1) * distance * 0.5f;
                break;
        }
        // The jitter is applied on world axes, not along the heading.
        nowIslandPos.x += Random.Range(0f, distanceRange);
        nowIslandPos.z += Random.Range(0f, distanceRange);
        return nowIslandPos;
    }

    /// <summary>
    /// 加载第一批岛屿
    /// </summary>
    void InitIslands()
    {
        islandTransforms = new Transform[4];
        islandIDs = new int[] { -1, -1, -1, -1 };
        for (int i = 0; i < 4; i++)
        {
            // A per-iteration copy, so each load callback fills its own slot.
            int index = i;
            islandIDs[index] = GetNextIslandID();
            string path = islandNames[islandIDs[index]];

            AssetLoader.LoadBy(this.gameObject, path,
                (UnityEngine.Object asset) =>
                {
                    if (asset == null)
                    {
                        Debug.LogWarning(string.Format("asset error: name={0}", path));
                        return;
                    }
                    if (islandTransformParent != null && asset is GameObject)
                    {
                        islandTransforms[index] = (Instantiate(asset, GetNextIslandPos(index), Quaternion.Euler(0, Random.Range(angleMin, angleMax), 0)) as GameObject).transform;
                        islandTransforms[index].parent = islandTransformParent;
                        islandTransforms[index].name += "_index:" + index;
                        // Only islands that were instantiated count; sailing starts once all four
                        // exist.
                        loadedNum++;
                        if (loadedNum == 4)
                        {
                            StartCoroutine(BeginSail());
                        }
                    }
                    else
                    {
                        Destroy(asset);
                    }
                });
        }
    }

    void InitSelfShip()
    {
        if (selfSpawnIDs.Length == 0)
        {
            return;
        }
        // Uses the spawn point set sized for the team. Its first point also sets the pose
        // FixedUpdate locks the lead warrior to.
        List<Transform> spawnPointList = selfSpawnPointsList[selfSpawnIDs.Length - 1];
        lastLocalPos = spawnPointList[0].localPosition;
        lastLocalRot = spawnPointList[0].localEulerAngles;
        for (int i = 0; i < selfSpawnIDs.Length; i++)
        {
            int entry = selfSpawnIDs[i];
            WarriorCard card = new WarriorCard();
            card.fightplayer = new FightPlayer();
            card.entry = selfSpawnIDs[i];
            card.stars = 1;
            card.itemStars = 1;
            card.player = Player.mainPlayer;
            // Gives own warriors non-negative ids derived from the player id. For example, a
            // player pid of 7 gives 700, 701 and so on.
            card.pid = Player.mainPlayer.pid * 100 + i;
            card.finalProperty = new Property();
            card.finalProperty.maxHP = 1000;
            card.finalProperty.damage = 1;
            card.finalProperty.armor = 1;
            card.finalProperty.crit = 1;
            card.finalProperty.dodge = 1;
            card.finalProperty.critDmgRatio = 1;
            card.finalProperty.dmgPower = 1;
            card.finalProperty.speed = 1;

            Spawn(card, i, FightMgr.Instance.listSelfWarriorTeam, spawnPointList[i], true);
        }
    }

    void InitEnemyShip()
    {
        if (enemySpawnIDs.Length == 0)
        {
            return;
        }
        List<Transform> spawnPointList = enemySpawnPointsList[enemySpawnIDs.Length - 1];
        for (int i = 0; i < enemySpawnIDs.Length; i++)
        {
            int entry = enemySpawnIDs[i];
            WarriorCard card = new WarriorCard();
            card.fightplayer = new FightPlayer();
            card.entry = enemySpawnIDs[i];
            card.stars = 1;
            card.itemStars = 1;
            card.player = new Player();
            // Enemy ids are zero or negative, which lets Spawn's pid check tell them apart.
            card.pid = -i;
            card.finalProperty = new Property();
            card.finalProperty.maxHP = 1000;
            card.finalProperty.damage = 1;
            card.finalProperty.armor = 1;
            card.finalProperty.crit = 1;
            card.finalProperty.dodge = 1;
            card.finalProperty.critDmgRatio = 1;
            card.finalProperty.dmgPower = 1;
            card.finalProperty.speed = 1;

            Spawn(card, i, FightMgr.Instance.listEnemyWarriorTeam, spawnPointList[i], false);
        }
    }

    /// <summary>
    /// 获取战士的pvp自动战斗模块
    /// </summary>
    protected WarriorAutoPvpHandler GetWarriorAutoPvpHanlder(Warrior warrior)
    {
        // Reuses an existing handler, so repeated calls never stack components.
        var handler = warrior.gameObject.GetComponent<WarriorAutoPvpHandler>();
        if (handler == null)
        {
            handler = warrior.gameObject.AddComponent<WarriorAutoPvpHandler>();
        }
        return handler;
    }

    int SpawnWarriorNum = 0;
    int SpawnWarriorTotalNum = 0;
    void Spawn(WarriorCard card, int nIndex, List<Warrior> vecWarrior, Transform spawntransofrm, bool bSelf)
    {
        if (card == null)
        {
            return;
        }
        // Counted at once, while SpawnWarriorNum rises only in the callback; UpdatePvpTargets
        // waits until the two are equal.
        SpawnWarriorTotalNum++;
        WarriorLoader.LoadWarriorAsync(card, spawntransofrm.position, spawntransofrm.rotation, (Warrior warrior) =>
        {
            // Only cards with a negative pid are flagged as robots and get the auto-PVP handler
            // here.
            if (card.pid < 0)
            {
                isRobot = true;
                warrior.gameObject.AddMissingComponent<WarriorAutoPvpHandler>();
            }
            warrior.BindCombatData(LevelLoader.Instance.CurLevel.GetWarriorCombatData(card));
            warrior.EnablePassiveSpells();

            //第一个英雄操作英雄，添加控制摇杆接口
            if (nIndex == 0)
            {
                // Only own slot 0 becomes the joystick-controlled active warrior, which BeginSail
                // and FixedUpdate wait on.
                if (bSelf)
                {
                    warrior.isControlled = true;

                    KofJoystickEvent.OnWarriorLoaded(warrior);

                    FightMgr.Instance.activeWarrior = warrior;

                    EffectCreator.CreateEffectAt(10002101, warrior.transform.position, Vector3.zero, (eff) =>
                    {
                        // The warrior may be destroyed before the effect finishes loading; in that
                        // case the effect is discarded.
                        if (warrior == null)
                        {
                            Destroy(eff);
                            return;
                        }

                        eff.transform.AttachTo(warrior.transform);
                        eff.transform.localScale = Vector3.one;
                        FightMgr.Instance.ObjMainHeroEff = eff;
                    });
                }
            }
#region VFX
            if (bSelf)
            {
                EffectCreator.CreateEffectAt(10000003, warrior.transform.position, Vector3.zero, (eff) =>
                {
                    if (warrior == null)
                    {
                        Destroy(eff);
                        return;
                    }

                    eff.transform.AttachTo(warrior.transform);
                    eff.transform.localScale = Vector3.one;
                });

                // Own ultimates are collected into the shared FightMgr list.
                if (warrior.spellFilter != null && warrior.spellFilter.ultimateSpell != null && FightMgr.Instance.ultimateSpells != null)
                {
                    FightMgr.Instance.ultimateSpells.Add(warrior.spellFilter.ultimateSpell);
                }
            }
#endregion

            warrior.SetMoveSpeed(2f);

            if ((warrior.spellFilter != null) && (warrior.spellFilter.ultimateSpell != null))
            {
                // The ultimate cooldown is read from the Lua constant "UltimateCDInArena".
                warrior.spellFilter.ultimateSpell.SetCooldown(TemplateLuaData.GetConstFromLua("UltimateCDInArena"));
            }
            FightMgr.Instance.AddUnit(warrior.pid, warrior, false);
            if (LevelBase.IsMultiPlayerLevel())
            {
                //多人竞技场
                if (warrior.IsSelf() == false)
                {
                    warrior.SetMovementType(MovementTypes.NetNormal);
                }
            }

            //为守护兽装备希灵兵器
            if (card.isCaptain)
            {
                warrior.EquipWeaponSoul();
            }

            //需要先被动添加身上的被动buff
            warrior.EnablePassiveSpells();

            warrior.friendlyHpBar = true;

            if (bSelf)
            {
                warrior.team = (int)CombatUnitTeams.MainPlayer;              
            }
            else
            {
                warrior.team = (int)CombatUnitTeams.PvpTargetPlayer;
            }

            var pvp_handler = GetWarriorAutoPvpHanlder(warrior);

            // In join-sequence mode, warriors after the first are moved away and their auto-PVP
            // handler is paused.
            if (GameMode.IsHeroJoinSeq)
            {
                if (nIndex != 0)
                {
                    warrior.MoveFarAway();
                    pvp_handler.pause = true;
                }
            }
            else
            {
                warrior.invincible = false;
                warrior.navAgent.enabled = true;
            }

            // A warrior already in this slot is destroyed at once, so the slot never holds two.
            if (vecWarrior[nIndex] != null)
            {
                DestroyImmediate( vecWarrior[nIndex].gameObject);
            }

            vecWarrior[nIndex] = warrior;
            // Parenting to the ship makes the warrior's local pose relative to the ship, which
            // FixedUpdate relies on.
            warrior.transform.parent = shipTransformParent;

            //判断是否加载完成
            SpawnWarriorNum++;
            if (SpawnWarriorNum == SpawnWarriorTotalNum)
            {
                OnWarriorLoadFinish();
            }
        });
    }

    void OnWarriorLoadFinish()
    {        
    }

    /// <summary>
    /// Waits for the active warrior to exist, then runs it 1.2 legs ahead of nowPos. This carries
    /// it past the distance + 0.1 threshold in CheckLoadIslands.
    /// </summary>
    IEnumerator BeginSail()
    {
        while (FightMgr.Instance.activeWarrior == null)
        {
            yield return null;
        }
        FightMgr.Instance.activeWarrior.RunTo(nowPos + nowDir * distance * 1.2f, 0.8f);
    }

    Vector3 GetNextDir()
    {
        // The lower bound grows with distance travelled, which pushes later picks towards turns.
        // At the origin the range is 0 to 1000, so forward is chosen about 30% of the time, right
        // 40% and left 30%.
        float next = Random.Range(nowPos.magnitude / distance, 1000);
        float a = Vector3.Angle(nowDir, nowPos);
        float noTurn = 300;
        float canTurn = 400;
        // When the heading points more than 45 degrees away from the origin direction, the forward
        // band widens to 400 and right takes the next 400.
        if (a > 45)
        {
            noTurn = 400;
            canTurn = 400;
        }
        else if (a > 45)
        {
            noTurn = 400;
            canTurn = 200;
        }
        if (next < noTurn)
        {
            return Vector3.forward;
        }
        else if (next < canTurn + noTurn)
        {
            return Vector3.right;
        }
        else
        {
            return Vector3.left;
        }
    }

    /// <summary>
    /// 检验是否到下一个点
    /// </summary>
    void CheckLoadIslands()
    {
        // Fires only once the ship has advanced more than distance + 0.1 along nowDir past the
        // start of the leg.
        if (shipTransformParent == null || Vector3.Dot(shipTransformParent.position - nowPos, nowDir) < distance + 0.1f)
        {
            return;
        }
        Debug.LogWarning("check in");
        // The new leg starts where the old one ended; the chosen turn then rotates nowDir by 90
        // degrees about Y.
        nowPos += distance * nowDir;
        Vector3 nextDir = GetNextDir();
        if (nextDir == Vector3.forward)
        {
            // Going straight, the front islands become the rear ones and new islands load in
            // front.
            ChangeIslands(2, 0, 2);
            ChangeIslands(3, 1, 3);
        }
        else if (nextDir == Vector3.left)
        {
            // A left turn is a -90 degree yaw; the kept island moves to its slot under the new
            // heading, and the other slots get fresh islands.
            nowDir = Quaternion.Euler(0, -90, 0) * nowDir;
            ChangeIslands(2, 1, 0);
            ChangeIslands(3, 3, 2);
        }
        else if (nextDir == Vector3.right)
        {
            nowDir = Quaternion.Euler(0, 90, 0) * nowDir;
            ChangeIslands(3, 0, 1);
            ChangeIslands(2, 2, 3);
        }
        // Starts the warrior running again along the new leg.
        StartCoroutine(BeginSail());
    }

    /// <summary>
    /// Destroys the island in slot indexB and moves slot indexA's island and ID into it. It then
    /// loads a fresh island into indexA. When the two indices are equal, the slot is simply
    /// replaced.
    /// </summary>
    void ChangeIslands(int indexA, int indexB, int posIndexA)
    {
        if (islandTransforms[indexB] != null)
        {
            Destroy(islandTransforms[indexB].gameObject);
        }
        islandIDs[indexB] = -1;
        islandTransforms[indexB] = islandTransforms[indexA];
        if (islandTransforms[indexB])
        {
            islandTransforms[indexB].name += "_indexB:" + indexA;
        }
        islandIDs[indexB] = islandIDs[indexA];

        islandTransforms[indexA] = null;
        // Chosen after indexA's old ID has moved to indexB, so the new island cannot repeat any
        // kept one.
        islandIDs[indexA] = GetNextIslandID();
        if (islandIDs[indexA] == -1)
        {
            return;
        }
        string path = islandNames[islandIDs[indexA]];

        AssetLoader.LoadBy(this.gameObject, path,
            (UnityEngine.Object asset) =>
            {
                if (asset == null)
                {
                    Debug.LogWarning(string.Format("asset error: name={0}", path));
                    return;
                }
                if (islandTransformParent != null && asset is GameObject)
                {
                    // The position is computed when the asset arrives, using nowPos and nowDir at
                    // that moment.
                    islandTransforms[indexA] = (Instantiate(asset, GetNextIslandPos(indexA), Quaternion.Euler(0, Random.Range(angleMin, angleMax), 0)) as GameObject).transform;
                    islandTransforms[indexA].parent = islandTransformParent;
                    islandTransforms[indexA].name += "_indexA:" + indexA;
                }
                else
                {
                    Destroy(asset);
                }
            });
    }

    public bool showEnemy;
    private bool lastRun = false;
    /// <summary>
    /// Runs every physics step. It turns the lead warrior's local motion into ship motion, drives
    /// the other crew, eases the camera and checks whether the next leg has begun.
    /// </summary>
    void FixedUpdate()
    {
        if (FightMgr.Instance.activeWarrior)
        {
            Warrior w = FightMgr.Instance.activeWarrior;
            bool nowRun = w.isRun;
            if (nowRun)
            {
                lastRun = true;
            }
            // lastRun keeps the transfer going for one more step after running stops, so the final
            // movement still reaches the ship.
            if (lastRun)
            {
                if (!nowRun)
                {
                    lastRun = false;
                }
                Vector3 currentLocalPos = w.transform.localPosition;
                Vector3 currentLocalEuler = w.transform.localEulerAngles;
                if (currentLocalEuler.y != lastLocalRot.y)
                {
                    // The warrior's yaw change since the locked pose rotates the ship, and the
                    // warrior is turned back.
                    shipTransformParent.eulerAngles += new Vector3(0, currentLocalEuler.y - lastLocalRot.y, 0);
                    w.transform.localEulerAngles = lastLocalRot;
                }
                if (currentLocalPos.x != lastLocalPos.x || currentLocalPos.z != lastLocalPos.z)
                {
                    // The local xz offset is rotated into world space and added to the ship; the
                    // warrior is snapped back and the camera follows.
                    shipTransformParent.position += shipTransformParent.rotation * new Vector3(currentLocalPos.x - lastLocalPos.x, 0, currentLocalPos.z - lastLocalPos.z);
                    w.transform.localPosition = lastLocalPos;
                    cameraController.targetPosition = shipTransformParent.position;
                }
            }

            foreach (Warrior warrior in FightMgr.Instance.listSelfWarriorTeam)
            {
                if (warrior && warrior != w && warrior.animator)
                {
                    warrior.SetMoveSpeed(0);
                    if (nowRun)
                    {
                        // The other crew members are set to speed 0 and ordered to run 10 units
                        // along the leader's facing while it runs, or to stop when it doesn't.
                        warrior.RunTo(warrior.transform.position + w.transform.rotation * Vector3.forward * 10, 0.8f);
                    }
                    else if (!nowRun)
                    {
                        warrior.Stop();
                    }
                }
            }

            float y = shipTransformParent.eulerAngles.y;
            if (cameraController.yAngle != y)
            {
                if (Mathf.Abs(Mathf.DeltaAngle(cameraController.yAngle, y)) > rotateDelayDelta)
                {
                    // Moves the camera a fraction of the gap each step. For example, rotateSpeed
                    // 10 with a 0.02 step gives 0.2, so a 30 degree gap closes by 6 degrees.
                    float next = Time.deltaTime * rotateSpeed;
                    if(next> 1f){
                        next = 1f;
                    }
                    cameraController.yAngle += Mathf.DeltaAngle(cameraController.yAngle, y) * next;
                }
                else
                {
                    cameraController.yAngle = y;
                }
            }
        }

        // The water plane follows the ship even when there is no active warrior.
        waterPlane.position = shipTransformParent.position;
        CheckLoadIslands();
    }

    void Update()
    {
        UpdatePvpTargets();
    }

    /// <summary>
    /// 自动战斗的选择目标
    /// </summary>
    void UpdatePvpTargets()
    {
        // Skips retargeting while any spawn is still loading.
        if (SpawnWarriorNum != SpawnWarriorTotalNum)
        {
            return;
        }
        // A one-shot flag that spawns the enemy ship; its spawns raise the total, so targeting
        // pauses again until they load.
        if (showEnemy)
        {
            showEnemy = false;
            InitEnemyShip();
        }     

        // Returns the first living warrior in slot order, or null when none is alive.
        System.Func<List<Warrior>, Warrior> FindFirstTarget = (List<Warrior> slots) =>
        {
            foreach (var warrior in slots)
            {
                if (warrior != null && !warrior.isDead)
                {
                    return warrior;
                }
            }
            return null;
        };

        System.Action<List<Warrior>,List<Warrior>> AutoPvpHandler = (sourceTeam, targetTeam) =>
        {
            foreach (var warrior in sourceTeam)
            {
                if (warrior != null && !warrior.isDead)
                {
                    var pvp_handler = GetWarriorAutoPvpHanlder(warrior);
                    pvp_handler.target = FindFirstTarget(targetTeam);
                }
            }
        };
      
        // Both sides are retargeted every frame, so a dead target is replaced on the next Update.
        AutoPvpHandler(FightMgr.Instance.listSelfWarriorTeam, FightMgr.Instance.listEnemyWarriorTeam);
        AutoPvpHandler(FightMgr.Instance.listEnemyWarriorTeam, FightMgr.Instance.listSelfWarriorTeam);
    }
}
