/*
 * Picks a spell through the caster's spellFilter. A full rage bar with a ready ultimate fires the
 * ultimate and empties the bar. Otherwise a ready slot0 to slot2 spell that yields any target is
 * drawn at random. With no filter or no candidate, it falls back to the first basic spell in
 * caster.normalSpells that targets the given unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class WarriorAutoAllSpellRule : SpellCastRuleBase
{

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        if (!caster)
            return -1;

        SpellFilter filter = caster.spellFilter;
        List<NormalSpellBase> availableSpell = new List<NormalSpellBase>();
        if (filter != null)
        {
            if (filter.ultimateSpell != null && caster.ragePoint >= GameUnit.MAX_RAGE_POINT && !filter.ultimateSpell.IsCooling())
            {
                // Rage is spent at selection time, so the next call will not pick the ultimate
                // again until ragePoint refills to MAX_RAGE_POINT.
                caster.ragePoint = 0;
                return caster.normalSpells.IndexOf(filter.ultimateSpell);
            }

            NormalSpellBase[] arrSpell = new NormalSpellBase[]
            {
				filter.slot0,
                filter.slot1,
                filter.slot2
            };
            foreach (NormalSpellBase spell in arrSpell)
            {
                if (!spell || spell.IsCooling())
                    continue;

                GameUnit sel = spell.SelectTarget(target);
                if (sel == null)
                    continue;

                // Slot spells are accepted whatever unit SelectTarget returns, not only the given
                // target.
                availableSpell.Add(spell);
            }

            if (availableSpell.Count > 0)
                return caster.normalSpells.IndexOf(availableSpell[Random.Range(0, availableSpell.Count)]);
        }

        return SelectSpellFallback(caster, target);
    }

    /// <summary>
    /// Returns the lowest index whose spell is ready, basic and targets exactly the given unit, or
    /// -1.
    /// </summary>
    private int SelectSpellFallback(GameUnit caster, GameUnit target)
    {
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];
            if (!spell || spell.IsCooling())
                continue;
            
            if (!spell.isBasicSpell)
                continue;

            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;

            if (sel == target)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Skips spells on cooldown and stops at the first target-matching one that is out of range.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool ret = true;

        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];
            if (!spell || spell.IsCooling())
                continue;
            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;
            if (sel != target)
                continue;

            if (!spell.IsTargetInRange(target))
            {
                ret = false;
                break;
            }
        }

        return ret;
    }
}
