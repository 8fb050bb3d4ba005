/*
 * Fallback spell rule that scans the caster's own spell list in order. GetDefault builds one
 * shared instance on a new GameObject the first time it is asked for, and again if Unity's null
 * check reports that object destroyed.
 */
using UnityEngine;

public class DefaultSpellCastRule : SpellCastRuleBase
{
    private static DefaultSpellCastRule _Instance;

    public static DefaultSpellCastRule GetDefault()
    {
        if (_Instance == null)
        {
            GameObject obj = new GameObject("DefaultSpellCastRule");
            _Instance = obj.AddComponent<DefaultSpellCastRule>();
        }

        return _Instance;
    }

    /// <summary>
    /// First fit: list order sets priority, so index 0 wins whenever it is off cooldown and aimed
    /// at the target. Range is left to AllSpellInRange, and the result is -1 when nothing
    /// qualifies.
    /// </summary>
    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];
            if (!spell || spell.IsCooling())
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
    /// Ignores cooldown, so a spell that is cooling still counts. Only spells aimed at the target
    /// are range-checked, and an empty list yields true.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool allSpellInRange = true;
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];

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
