/*
 * Picks a spell for an allied unit from its spellFilter slots. While a ControllerPvP3 instance
 * exists, heal spells are dropped when AnyUnitInTeamHealthBelow(caster, 0.6f) is false, and
 * control spells when the 0.8 check is false. The last ready slot that yields any target is used;
 * otherwise it falls back to the first ready basic spell that targets the given unit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WarriorFriendBossAutoSpellRule : SpellCastRuleBase
{

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        SpellFilter filter = caster.spellFilter;
        if (filter != null)
        {
            List<NormalSpellBase> availableSpell = new List<NormalSpellBase>();
			// Slots are added here without a cooldown check; cooldown is checked in the loop
			// below, after the type filters.
			if (filter.slot0 != null)
			{
				availableSpell.Add(filter.slot0);
			}
			if(filter.slot1 != null)
			{
				availableSpell.Add(filter.slot1);
			}
			if(filter.slot2 != null)
			{
				availableSpell.Add(filter.slot2);
			}

            // Without a ControllerPvP3 instance neither filter applies, so heal and control spells
            // stay eligible.
            if(ControllerPvP3.Instance != null && !ControllerPvP3.Instance.AnyUnitInTeamHealthBelow(caster, 0.6f))
            {
                availableSpell.RemoveAll(s => s.normalSpellType == NormalSpellType.Heal);
            }

            if (ControllerPvP3.Instance != null && !ControllerPvP3.Instance.AnyUnitInTeamHealthBelow(caster, 0.8f))
            {
                availableSpell.RemoveAll(s => s.normalSpellType == NormalSpellType.Control);
            }

            // Walks backwards, so with all three slots ready and targeting something, slot2 is
            // returned.
            for (int i = availableSpell.Count - 1; i >= 0; i--)
            {
                NormalSpellBase spell = availableSpell[i];
                if (!spell || spell.IsCooling())
                    continue;

                GameUnit sel = spell.SelectTarget(target);
                if (sel == null)
                    continue;

                return caster.normalSpells.IndexOf(spell);
            }
        }


        // If no specified spells could fire, fallback to basic spell
        return SelectSpellFallback(caster, target);
    }
    /// <summary>
    /// Returns the lowest index whose spell is ready, basic and gets exactly the given unit from
    /// SelectTarget, or -1.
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
    /// Skips spells on cooldown and returns false at the first target-matching one that is out of
    /// range.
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
