/*
 * After a set delay, this loads a boss creature asynchronously and turns it into a treasure-stage
 * boss that drops gold. The loaded creature loses its normal AI. It gains a waypoint-following
 * boss AI and an auto-objective registered with the PvE controller, and it removes a share of the
 * stage's remaining scene gold. Each damage event then pays out gold in proportion to the damage
 * dealt relative to max HP, crediting the current treasure stage. The boss object is destroyed
 * after its death disappear time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelGoldStageBossSpawner : MonoBehaviour {

    public float spawnDelay;
    public int bossEntry;
    public LevelGoldStageBossWaypoint bossWaypointHead;
    public LevelGoldStageBossGoldConfig[] goldConfig;
    /// <summary>
    /// This is the fraction of the scene gold left at spawn time that is removed from the scene
    /// pool when the boss appears. With 1000 left, 0.7 removes 700.
    /// </summary>
    public float goldPerc = 0.7f;

    private int autoObjectivePri;
    private AutoObjectiveTypes autoObjectiveType;

    /// <summary>
    /// Unity runs Start as a coroutine here, so the boss load begins only after spawnDelay seconds.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(spawnDelay);

        CreatureLoader2.LoadCreatureAsync(bossEntry, transform, delegate(Creature boss)
            {
                // A null creature from the loader ends setup, and no boss is added.
                if (boss == null) return;
                NormalCreatureAI tmpNCAI = boss.GetComponent<NormalCreatureAI>();
                if (tmpNCAI != null)
                {
                    // Removes the default AI component before the boss AI below is added, so the
                    // creature carries only LevelGoldStageBossAI.
                    Destroy(tmpNCAI);
                    tmpNCAI = null;
                }

                // The boss AI starts from the head of the waypoint chain set in the inspector.
                LevelGoldStageBossAI bossBoss = boss.gameObject.AddMissingComponent <LevelGoldStageBossAI>();
                bossBoss.waypoint = bossWaypointHead;

                AutoObjective autoObj = boss.gameObject.AddMissingComponent<AutoObjective>();
                autoObj.priority = autoObjectivePri;
                autoObj.objectiveType = autoObjectiveType;

                LevelPvEScript lpvee = LevelScript.Instance as LevelPvEScript;
                // Registers the objective with the PvE level controller's auto-objective manager.
                lpvee.controller.AutoObjectiveMgr.Add(autoObj);

                BossGoldLoot bgl = boss.gameObject.AddComponent<BossGoldLoot>();
                GameUnitMessageProxy bossMsgProxy = boss.gameObject.AddComponent<GameUnitMessageProxy>();

                // This is read before StealSceneGold below, so the amount removed is goldPerc of
                // what was left before the boss took its share.
                int sceneGold = LevelTreasureStage.current.GetSceneGold();
                int reservedGoldForBoss = (int)(sceneGold * goldPerc);

                HudTarget htarget = boss.hudTarget;
                // Payouts scale from the stage's template reward gold, not from the amount removed
                // from the scene.
                int reserveGold = LevelTreasureStage.current.rewardGold;

                boss.lootWeight = -1f;
                lpvee.AddItemLoot(boss);
                LevelTreasureStage.current.StealSceneGold(reservedGoldForBoss);

                bossMsgProxy.onGetDamageEvent += delegate(GetDamageEventParam param)
                {
                    // Payout is the damage fraction of max HP times reserveGold. With reserveGold
                    // 1000, maxHp 5000 and a hit of 250, lootAmount is 50. Integer truncation can
                    // turn small hits into 0, which the next check raises to 1, so every hit pays
                    // something.
                    int lootAmount = (int)(reserveGold * param.dmgAmount / boss.maxHp);

                    if (lootAmount <= 0)
                        lootAmount = 1;

                    reservedGoldForBoss -= lootAmount;

                    // This is replaced on every hit, so it returns the amount of the most recent
                    // hit.
                    bgl.getGoldAmountFunc = () => lootAmount;
                    // The collect callback shows floating text and plays a sound. When a treasure
                    // stage is current, it also adds the amount to both the collected and killed
                    // gold totals.
                    bgl.collectedGoldFunc = delegate(int goldAmount)
                    {
                        if (htarget != null)
                            htarget.hudPanel.AddFloatingText("+" + goldAmount.ToString(), (int)GameUnitFloatingTextStyles.Gold);

                        SoundManager.Play2DSound(55);

                        if (LevelTreasureStage.current != null)
                        {
                            LevelTreasureStage.current.collectedGold += goldAmount;
                            LevelTreasureStage.current.KilledGold += goldAmount;
                        }
                    };

                    // Credits the hit's gold at once, through the same callback stored on
                    // BossGoldLoot.
                    if (lootAmount > 0)
                        bgl.collectedGoldFunc(lootAmount);
                };

                bossMsgProxy.onDeadEvent += delegate()
                {
                    // Waits boss.deadDisappearTime before destroying the object, so the corpse
                    // stays until then.
                    bossMsgProxy.ExecuteAfter(delegate()
                    {
                        Destroy(boss.gameObject);
                    }, boss.deadDisappearTime);
                };
            }, true);
    }
}
