/*
 * Picks spells at random from a normal set, switching to a rage set once the caster's hp ratio
 * drops below lowHpThreshold. When hp is low the rage set is tried first; only if none of its
 * spells is ready and aimed at the target does the choice fall back to the normal set, so the two
 * sets are never mixed in one draw. AllSpellInRange applies the same threshold, so rage spells are
 * range-checked only while they could be chosen.
 */
using UnityEngine;
using System.Collections.Generic;

public class RageWhenLowHpSpellCastRule : SpellCastRuleBase
{
    public NormalSpellBase[] normalSpells;
    public NormalSpellBase[] rageSpells;
    /// <summary>
    /// A fraction of maxHp. With 0.2, a caster at 15% health is enraged and one at exactly 20% is
    /// not, since the test is strictly less-than.
    /// </summary>
    public float lowHpThreshold = 0.2f;

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        List<NormalSpellBase> inRandChanceSpell = new List<NormalSpellBase>();

        // 低血量狂暴
        if ((caster.hp / caster.maxHp) < lowHpThreshold)
        {
            for (int i = 0; i < rageSpells.Length; i++)
            {
                NormalSpellBase spell = rageSpells[i];
                if (!spell || spell.IsCooling())
                    continue;

                GameUnit spellUnit = spell.SelectTarget(target);
                if (spellUnit == null)
                    continue;

                if (spellUnit == target)
                {
                    inRandChanceSpell.Add(spell);
                }
            }
            // Returns only when a rage spell qualified; otherwise the list is still empty and the
            // normal pass below starts clean.
            if (inRandChanceSpell.Count > 0)
            {
                NormalSpellBase spell1 = inRandChanceSpell[UnityEngine.Random.Range(0, inRandChanceSpell.Count)];
                return caster.normalSpells.IndexOf(spell1);
            }
        }

        // Runs both when hp is above the threshold and when the rage pass found nothing.
        for (int i = 0; i < normalSpells.Length; i++)
        {
            NormalSpellBase spell = normalSpells[i];
            if (!spell || spell.IsCooling())
                continue;

            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;

            if (spellUnit == target)
            {
                inRandChanceSpell.Add(spell);
            }
        }
        if (inRandChanceSpell.Count > 0)
        {
            NormalSpellBase spell1 = inRandChanceSpell[UnityEngine.Random.Range(0, inRandChanceSpell.Count)];
            return caster.normalSpells.IndexOf(spell1);
        }
        return -1;
    }

    /// <summary>
    /// Normal spells are checked first, regardless of hp, and the first one aimed at the target but
    /// out of reach returns false. Cooldown is ignored throughout.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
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
                return false;
            }
        }
        // Uses the same strict ratio test as SelectSpell, so both methods agree on which set is in
        // play.
        if ((caster.hp / caster.maxHp) < lowHpThreshold)
        {
            for (int i = 0; i < rageSpells.Length; i++)
            {
                NormalSpellBase spell = rageSpells[i];
                if (spell == null)
                    continue;

                GameUnit spellUnit = spell.SelectTarget(target);
                if (spellUnit == null)
                    continue;

                if (spellUnit != target)
                    continue;

                if (!spell.IsTargetInRange(target))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
