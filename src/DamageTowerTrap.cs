/*
 * A trap zone that removes each live creature entering it. The creature deals a fixed share of the
 * linked tower's max HP to that tower, is removed from the fight manager, is reported dead to the
 * level, and is destroyed.
 */
using UnityEngine;

public class DamageTowerTrap : Doodad
{
    public LevelPvP2Tower tower;
    public float damageRate = 0.1f;

    public override void Start()
    {
        base.Start();

        //編輯器拖拉上去後無法準確取得tower的prefab,只能啟動後取得
        if (tower != null)
        {
            tower.AcquireInvisible();
        }
    }

    public override void OnEnter(GameObject other)
    {
        Creature creature = other.GetComponent<Creature>();
        if (creature == null || creature.isDead)
        {
            return;
        }

        // Once the tower is dead, the trap does nothing, and creatures are no longer removed.
        if (tower != null && tower.isDead)
        {
            return;
        }

        if (tower != null)
        {
            // With damageRate 0.1 and a tower of 5000 max HP, each creature deals 500 as pure
            // damage.
            float maxDmg = tower.maxHp * damageRate;
            tower.GetDamageByResult(creature, maxDmg, HitResult.Pure);
        }

        // The creature is removed from the fight manager only if it is registered there under its
        // pid.
        if (FightMgr.Instance.GetUnit(creature.pid) != null){
            FightMgr.Instance.DelUnit(creature.pid);
        }
                
        LevelScript.ReportGameUnitDead(creature);
        GameObject.Destroy(creature.gameObject);
    }
}
