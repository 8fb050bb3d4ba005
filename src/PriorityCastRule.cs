/*
 * Spell rule in which the order of the spells array sets priority, independent of the order of the
 * caster's own list.
 */
using UnityEngine;

public class PriorityCastRule : SpellCastRuleBase
{
    public NormalSpellBase[] spells;

    /// <summary>
    /// Walks spells in array order and returns the first that is off cooldown and aimed at the
    /// target, as its position in caster.normalSpells. For example, with spells = [B, A], caster
    /// list [A, B] and both ready, B wins and 1 is returned.
    /// </summary>
    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        for (int i = 0; i < spells.Length; i++)
        {
            NormalSpellBase spell = spells[i];
            if (!spell || spell.IsCooling())
                continue;

            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;
            
            if (spellUnit == target)
            {
                return caster.normalSpells.IndexOf(spell);   //the spell index
            }
        }
        return -1;
    }

    /// <summary>
    /// Only spells from the priority array that aim at the target are range-checked. Cooldown is
    /// ignored, and an empty or fully skipped array gives true.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool allSpellInRange = true;
        for (int i = 0; i < spells.Length; i++)
        {
            NormalSpellBase spell = spells[i];

            if (spell == null)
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
