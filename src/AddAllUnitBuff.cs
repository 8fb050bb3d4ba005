/*
 * Applies a configured spell effect once to units around the player's active warrior, as soon as
 * the fight is unpaused, a warrior is active and loading has finished. The Start coroutine checks
 * those conditions each frame, then gathers units, filters them by TargeType and calls DoEffect
 * with the warrior as the source.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AddAllUnitBuff : MonoBehaviour
{
    public AllUnitType TargeType;
    public SpellEffectBase effect;

    IEnumerator Start()
    {
        // Start runs as a coroutine so it can wait here before searching for any units.
        while (FightMgr.pause || FightMgr.Instance.activeWarrior == null || LoadingPanel.isLoading)
        {
            yield return null;
        }

        Warrior wrr = FightMgr.Instance.activeWarrior;

        if (wrr == null)
        {
            Debug.LogWarning("FightMgr.Instance.activeWarrior is null, AddAllUnitBuff failed !");
            yield break;
        }

        if (effect == null)
        {
            Debug.LogWarning("effect is null, AddAllUnitBuff failed !");
            yield break;
        }

        // Collects units within radius 999 of the warrior. Each branch below keeps only creatures,
        // only warriors, or every non-null unit.
        GameUnit[] units = wrr.FindUnitsInRadius(999);
        if (TargeType == AllUnitType.AllCreature)
        {
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] is Creature)
                    effect.DoEffect(units[i], wrr);
            }
        }

        if (TargeType == AllUnitType.AllWarrior)
        {
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] is Warrior)
                    effect.DoEffect(units[i], wrr);
            }
        }

        if (TargeType == AllUnitType.BothWarriorAndCreature)
        {
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] != null)                    effect.DoEffect(units[i], wrr);
            }
        }

    }

}
