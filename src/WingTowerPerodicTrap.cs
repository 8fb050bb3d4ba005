/*
 * This periodic totem applies its listed spell effects to each unit it hits, with the trap dummy
 * as the source. With no dummy assigned, it logs a warning and destroys itself.
 */
using UnityEngine;

public class WingTowerPerodicTrap : PeriodicTotem
{
    public SpellEffectBase[] spellEffects;
    public WingTowerTrapDummy trapDummy;

    protected override void Start()
    {
        base.Start();
        if (trapDummy == null)
        {
            Debug.LogWarning("WingTowerTriggerTrap does not assigned an owner.");
            Destroy(gameObject);
        }

        source = trapDummy;
    }

    protected override void DoEffect(GameUnit unit, bool apply)
    {
        if (spellEffects != null)
        {
            // Only the apply pass does anything. Calls with apply false return without undoing any
            // effect.
            if (apply)
            {
                foreach (SpellEffectBase se in spellEffects)
                {
                    se.DoEffect(unit, source);
                }
            }
        }
    }
}
