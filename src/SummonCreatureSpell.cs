/*
 * Summons one creature for each entry in creatureEntries, each at a random point on a radius-2
 * circle around the current target, or around this object when there is no target. Creatures load
 * asynchronously. Once loaded, each one joins the caster's team, copies its HP bar settings and
 * destroys itself deadDisappearTime after dying.
 */
using UnityEngine;

public class SummonCreatureSpell : NormalSpellBase
{
    public int[] creatureEntries;

    public string stateName = "StateName";

    [HideInInspector]
    public FormulaFloat creatureLifetime = (FormulaFloat)8f;

    public float range = 5.0f;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitFormulaFloat(creatureLifetime);
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        // Facing is skipped when the caster is its own target.
        if (curTarget != null && curTarget != caster)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        else
        {
            return caster.FindNearestEnemy();
        }
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
    }

    protected override void OnHitTarget()
    {
        Vector3 position = curTarget != null ? curTarget.transform.position : transform.position;
        foreach (var id in creatureEntries)
        {
            // Picks a random angle in [0, 2π); an angle of 0 places the creature 2 units along +x
            // from the centre.
            float random = Random.Range(0f, 6.2831855f);
            Vector3 pos = position + new Vector3(Mathf.Cos(random) * 2f, 0f, Mathf.Sin(random) * 2f);
            CreatureLoader2.LoadCreatureAsync(id, pos, transform.rotation, delegate (Creature creature)
            {
                // The callback runs when loading finishes, and null results are ignored.
                if (creature == null) return;
                GameUnitMessageProxy genericHandler = creature.gameObject.AddMissingComponent<GameUnitMessageProxy>();
                // The GameObject is destroyed deadDisappearTime after the death event, through the
                // proxy's delayed call.
                genericHandler.onDeadEvent += delegate
                {
                    genericHandler.ExecuteAfter(delegate
                    {
                        GameObject.Destroy(creature.gameObject);
                    }, creature.deadDisappearTime);
                };

                creature.team = caster.team;
                // Only summons of the MainPlayer team get a friendly HP bar.
                creature.friendlyHpBar = caster.team == (int)CombatUnitTeams.MainPlayer;
                creature.alwaysHideHpBar = caster.alwaysHideHpBar;
            });
        }
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
    }
}
