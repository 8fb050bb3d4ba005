/*
 * Spell rule for a friendly boss. It starts every configured spell on its full cooldown, then
 * prefers ultimates over normal spells, picking at random within whichever group has a ready
 * spell. A spell qualifies whenever SelectTarget finds any unit, not only the given target.
 * AllSpellInRange always reports true, so range never blocks a choice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendBossSpellCastRule : SpellCastRuleBase
{
    public NormalSpellBase[] normalSpells;
    public NormalSpellBase[] ultimateSpells;

    /// <summary>
    /// Unity runs an IEnumerator Start as a coroutine, so the cooldowns are set one frame after the
    /// component starts rather than at once; null entries in either array are skipped.
    /// </summary>
    public IEnumerator Start()
    {
        yield return null;

        foreach (NormalSpellBase spell in normalSpells)
        {
            if (spell)
                spell.SetCooldown(spell.cooldown);
        }

        foreach (NormalSpellBase spell in ultimateSpells)
        {
            if (spell)
                spell.SetCooldown(spell.cooldown);
        }
    }

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        List<NormalSpellBase> inRandChanceSpells = new List<NormalSpellBase>();

        foreach (NormalSpellBase spell in ultimateSpells)
        {
            if (!spell || spell.IsCooling())
                continue;
            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;
            inRandChanceSpells.Add(spell);
        }
        // Any ready ultimate is chosen at random, so normal spells are considered only when every
        // ultimate is cooling or finds no target.
        if (inRandChanceSpells.Count > 0)
        {
            return caster.normalSpells.IndexOf(inRandChanceSpells[Random.Range(0, inRandChanceSpells.Count)]);
        }

        // The list is empty at this point, since any entry would have returned above.
        inRandChanceSpells.Clear();
        foreach (NormalSpellBase spell in normalSpells)
        {
            if (!spell || spell.IsCooling())
                continue;
            GameUnit spellUnit = spell.SelectTarget(target);
            if (spellUnit == null)
                continue;
            inRandChanceSpells.Add(spell);
        }
        if (inRandChanceSpells.Count > 0)
        {
            // If the picked spell is absent from caster.normalSpells, IndexOf returns -1, the same
            // as no choice.
            return caster.normalSpells.IndexOf(inRandChanceSpells[Random.Range(0, inRandChanceSpells.Count)]);
        }

        return -1;
    }

    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        return true;
    }
}
