/*
 * Limits spell choice to spells flagged isBasicSpell in the caster's own list, so the returned
 * indexes are positions in caster.normalSpells directly.
 */
using UnityEngine;

public class BasicSpellOnlyRule : SpellCastRuleBase
{
    /// <summary>
    /// Returns the index of the first basic spell that is off cooldown and whose SelectTarget
    /// yields the given target; range is not checked here, and the result is -1 if none qualifies.
    /// </summary>
    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];
            
            // only basic spell
            if (!spell || !spell.isBasicSpell)
                continue;

            if (spell.IsCooling())
                continue;

            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;

            if (spellUnit == target)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Checks only basic spells aimed at the target and ignores cooldown. The result is false at
    /// the first one out of reach, and true when all reach or when the list holds no basic spells.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool allSpellInRange = true;
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];

            // only basic spell
            if (!spell || !spell.isBasicSpell)
                continue;
            
            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;

            if (spellUnit != target)
                continue;

            if (!spell.IsTargetInRange(target))
            {
                allSpellInRange = false;
                break;
            }
        }
        return allSpellInRange;
    }
}
