/*
 * Picks which of the caster's spells this boss uses on a target. It prefers a range-limited spell
 * that can reach now; otherwise it picks at random among ready normal spells aimed at that target.
 * SelectSpell returns a position in caster.normalSpells, so every spell in the two inspector
 * arrays must also be in that list, or IndexOf yields -1, the same value that means no spell.
 * AllSpellInRange looks only at normalSpells.
 */
using UnityEngine;
using System.Collections.Generic;

public class BOSS407CastRule : SpellCastRuleBase
{
    public NormalSpellBase[] normalSpells;
    public NormalSpellBase[] rangeLimitSpells;

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        List<NormalSpellBase> inRangeSpells = new List<NormalSpellBase>();
        for (int i = 0; i < rangeLimitSpells.Length; i++)
        {
            NormalSpellBase spell = rangeLimitSpells[i];
            if (!spell || spell.IsCooling())
                continue;

            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;

            // A FriendlyAreaApplyEffectSpell may pick a unit other than the target, and its range
            // is then checked against that unit; any other spell must be aimed at the target
            // itself.
            if (!(spell is FriendlyAreaApplyEffectSpell) && spellUnit != target)  
                continue;

            if (spell.IsTargetInRange(spellUnit))  
            {
                inRangeSpells.Add(spell);
            }
        }
        // The first qualifying range-limited spell in array order wins; there is no random pick in
        // this stage.
        if (inRangeSpells.Count > 0)
        {
            NormalSpellBase spell1 = inRangeSpells[0];
            return caster.normalSpells.IndexOf(spell1);
        }
        // inRangeSpells is empty here, because a non-empty list returned above. This pass checks
        // cooldown and target but not range.
        for (int i = 0; i < normalSpells.Length; i++)
        {
            NormalSpellBase spell = normalSpells[i];
            if (!spell || spell.IsCooling())
                continue;

            GameUnit target1 = spell.SelectTarget(target);
            if (target1 == null)
                continue;

            if (target1 == target)            
            {
                inRangeSpells.Add(spell);
            }
        }
        if (inRangeSpells.Count > 0)
        {
            NormalSpellBase spell1 = inRangeSpells[UnityEngine.Random.Range(0, inRangeSpells.Count)];
            return caster.normalSpells.IndexOf(spell1);
        }
        return -1;
    }

    /// <summary>
    /// Returns true when every non-null normal spell aimed at the target can reach it. Spells aimed
    /// elsewhere are skipped, cooldown is ignored, and an empty array gives true; rangeLimitSpells
    /// are not checked.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool allSpellInRange = true;
        for (int i = 0; i < normalSpells.Length; i++)
        {
            NormalSpellBase spell = normalSpells[i];
            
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
