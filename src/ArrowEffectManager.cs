/*
 * Shows direction arrows centred on the active warrior. A task arrow, loaded from an effect
 * template, points toward a scene object chosen by the player's camp, and a list of enemy
 * positions switches enemy-arrow objects on and off. Start publishes the static Instance, finds
 * the task position and starts the asynchronous load of the task effect. Update then re-places and
 * re-aims the task arrow each frame, hiding it while the player's world-battle card has no crystal
 * or the battle's send count has reached maxTaskTimes. OnDestroy destroys the spawned effect
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArrowEffectManager : MonoBehaviour {

    /// <summary>
    /// Set in Start, so it stays null until a Start has run and then holds the most recently
    /// started manager.
    /// </summary>
    public static ArrowEffectManager Instance = null;
    private List<Vector3> enemyList = null;
    private GameObject objTaskEff = null;

    /// <summary>
    /// Vector3.zero doubles as "no task position found". UpdateTaskArrow does nothing while it
    /// stays zero.
    /// </summary>
    private Vector3 posTask = Vector3.zero;
    private int taskEffectId = 21600704;
    private int enemyEffectId = 21600703;
    private int mySendTimes = 0;
    /// <summary>
    /// Upper bound on how many enemy arrows are shown or aimed, whatever the length of the list.
    /// </summary>
    private int maxEnemy = 10;
    private int maxTaskTimes = 5;

    List<GameObject> objEnemiesEff = new List<GameObject>();
    private float sendTimer = 0;
    // Use this for initialization
    void Start () 
    {
        Instance = this;
        GetTaskPos();

        EffectTemplate templateEff = TemplateDict<int, EffectTemplate>.GetTemplate(taskEffectId);
        if (templateEff != null)
        {
            // The asset arrives in a callback, so objTaskEff stays null until loading finishes,
            // and UpdateTaskArrow skips until then.
            AssetLoader.LoadBy(gameObject, templateEff.assetPath, delegate (Object asset)
            {
                if (asset == null)
                    return;

                objTaskEff = Instantiate(asset, posTask, Quaternion.identity) as GameObject;

                // When a warrior is already active, the instance is parked at the origin and
                // hidden. UpdateTaskArrow shows and places it on the next frame that passes its
                // checks.
                if (FightMgr.Instance.activeWarrior != null)
                {
                    objTaskEff.transform.position = Vector3.zero;
                    objTaskEff.transform.rotation = Quaternion.identity;
                    objTaskEff.SetActive(false);
                }
            },
            GameAsset.AssetLoadPriority.Middle, null, true);
        }
    }

    /// <summary>
    /// Keeps a reference to the caller's list rather than a copy, so ClearList empties that same
    /// list. It then refreshes which arrows are active.
    /// </summary>
    public void SetList(List<Vector3> list)
    {
        enemyList = list;
        UpdateEnemyArrowVisible();
    }

    public void ClearList()
    {
        if (enemyList != null)
        {
            enemyList.Clear();
        }
    }

    // Update is called once per frame
    void Update () 
    {
        UpdateTaskArrow();
       
    }

    private void UpdateEnemyArrowVisible()
    {
        if (enemyList == null || objEnemiesEff == null)
            return ;

        // Example: with maxEnemy 10 and 4 positions, arrows 0-3 are shown and 4-9 hidden. With 12
        // positions, arrows 0-9 are all shown. Indexes past objEnemiesEff.Count are skipped.
        if (enemyList.Count >= maxEnemy)
        {
            for (int i = 0; i < maxEnemy; i++)
            {
                if (i < objEnemiesEff.Count && objEnemiesEff[i] != null)
                {
                    objEnemiesEff[i].SetActive(true);
                }
            }
        }
        else
        {
            for (int i = 0; i < enemyList.Count; i++)
            {
                if (i < objEnemiesEff.Count && objEnemiesEff[i] != null)
                {
                    objEnemiesEff[i].SetActive(true);
                }
            }
            for (int i = enemyList.Count; i < maxEnemy; i++)
            {
                if (i < objEnemiesEff.Count && objEnemiesEff[i] != null)
                {
                    objEnemiesEff[i].SetActive(false);
                }
            }
        }
    }

    private void UpdateEnemiesArrow()
    {
        if (enemyList == null || objEnemiesEff == null)
            return;

        // Clamps to maxEnemy. Each arrow is placed on the warrior and turned to face its matching
        // enemy position.
        int nCount = enemyList.Count < maxEnemy ? enemyList.Count : maxEnemy;
        for (int i = 0; i < nCount; i++)
        {
            if (i < objEnemiesEff.Count && objEnemiesEff[i] != null)
            {
                objEnemiesEff[i].transform.position = FightMgr.Instance.activeWarrior.transform.position;
                Vector3 pos = enemyList[i] - FightMgr.Instance.activeWarrior.transform.position;
                objEnemiesEff[i].transform.rotation = Quaternion.LookRotation(pos);
            }
        }
    }

    private void UpdateTaskArrow()
    { 
        if (posTask == Vector3.zero || objTaskEff == null || ControllerPKBattle.Instance.isInMimeWar)
            return;
        if (FightMgr.Instance.activeWarrior == null 
            || FightMgr.Instance.activeWarrior.warriorCard == null 
            || FightMgr.Instance.activeWarrior.warriorCard.player == null 
            || FightMgr.Instance.activeWarrior.warriorCard.player.worldBattleCard == null)
            return;

        // No crystal, or a send count of at least maxTaskTimes (5), hides the arrow. Otherwise
        // SetActive is called only when the active state actually has to change.
        if (FightMgr.Instance.activeWarrior.warriorCard.player.worldBattleCard.crystal == 0
            || ControllerPKBattle.Instance.sendTimes >= maxTaskTimes)
        {
            if (objTaskEff.activeSelf)
            {
                objTaskEff.SetActive(false);
            }
            return;
        }
        else
        {
            if (!objTaskEff.activeSelf)
            {
                objTaskEff.SetActive(true);
            }
        }

        // The arrow sits on the warrior and faces along the direction from the warrior to the task
        // point.
        Vector3 pos = posTask - FightMgr.Instance.activeWarrior.transform.position;
        objTaskEff.transform.position = FightMgr.Instance.activeWarrior.transform.position;
        objTaskEff.transform.rotation = Quaternion.LookRotation(pos);

    }

    private void GetTaskPos()
    {
        if (FightMgr.Instance.activeWarrior == null
            || FightMgr.Instance.activeWarrior.warriorCard == null
            || FightMgr.Instance.activeWarrior.warriorCard.player == null
            || FightMgr.Instance.activeWarrior.warriorCard.player.worldBattleCard == null)
            return;

        // Camp 1 picks one named scene object and any other camp picks the other. If the object is
        // missing, posTask stays zero and the task arrow never appears.
        int camp = FightMgr.Instance.activeWarrior.warriorCard.player.worldBattleCard.camp;
        string name = (camp == 1) ? "33333" : "44444";

        GameObject obj = GameObject.Find(name);
        if (obj == null)
            return;

        posTask = obj.transform.position;

    }

    private void UpdateSendTimes()
    {
        // Every 0.5 seconds of accumulated frame time, copies the panel's sendNum. The timer is
        // reset to zero rather than reduced by 0.5, so leftover time is dropped.
        sendTimer += Time.deltaTime;
        if (sendTimer >= 0.5f)
        {
            sendTimer = 0;
            if (WorldBattleFightInfoPanel.Instance != null)
            {
                mySendTimes = WorldBattleFightInfoPanel.Instance.sendNum;
            }
        }
    }

    void OnDestroy()
    {
        // The effect objects were instantiated without a parent, so they are destroyed explicitly
        // here.
        if (objTaskEff != null)
        {
            Destroy(objTaskEff);
        }
        if (objEnemiesEff != null)
        {
            for (int i = 0; i < objEnemiesEff.Count; i++)
            {
                Destroy(objEnemiesEff[i]);
            }
        }
    }
}
