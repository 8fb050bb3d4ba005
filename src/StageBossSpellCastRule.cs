/*
 * Chooses a boss spell from three inspector-assigned pools and maps the pick to its index in
 * caster.normalSpells. While caster.hp / caster.maxHp is below lowHpThreshold, a random ready
 * rageSpells entry that targets the given unit wins outright. Otherwise, or if no rage spell
 * qualifies, ready rangeLimitSpells entries that already have the target in range are pooled with
 * ready normalSpells entries, and one is drawn at random. AllSpellInRange checks normalSpells on
 * every call and rageSpells only below the threshold.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageBossSpellCastRule : SpellCastRuleBase
{
	public NormalSpellBase[] normalSpells;
    public NormalSpellBase[] rangeLimitSpells;
	public NormalSpellBase[] rageSpells;

    /// <summary>
    /// Ratio threshold compared with caster.hp / caster.maxHp in both methods to switch on the rage
    /// pool.
    /// </summary>
    public float lowHpThreshold = 0.2f;

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        List<NormalSpellBase> availableSpells = new List<NormalSpellBase>();

        if (caster.hp / caster.maxHp < lowHpThreshold)
        {
			for(int i=0; i<rageSpells.Length; i++) {
				NormalSpellBase spell = rageSpells [i];
				if (!spell || spell.IsCooling())
					continue;
				GameUnit sel = spell.SelectTarget(target);
				if (sel == null)
					continue;
	            if (sel == target)
	            {
	                availableSpells.Add(spell);
	            }
	        }
	
	        if (availableSpells.Count > 0)
	        {
	            NormalSpellBase s = availableSpells[Random.Range(0, availableSpells.Count)];
	            // List.IndexOf gives -1 when the pick is not also in caster.normalSpells, and
	            // callers read -1 as nothing to cast.
	            return caster.normalSpells.IndexOf(s);
	        }
        }

        // availableSpells is still empty here, because the rage branch returns whenever it found
        // something.
        for (int i = 0; i < rangeLimitSpells.Length; i++)
        {

            NormalSpellBase spell = rangeLimitSpells[i];
            if (!spell || spell.IsCooling())
                continue;

            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;

            if (sel != target)
                continue;

            // Unlike normalSpells below, these spells count only when the target is already within
            // range.
            if (!spell.IsTargetInRange(sel))
                continue;

            availableSpells.Add(spell);
        }

        for (int i = 0; i < normalSpells.Length; i++)
        {

            NormalSpellBase spell = normalSpells[i];
            if (!spell || spell.IsCooling())
                continue;

            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;
			
			if (sel == target)
			{
				availableSpells.Add(spell);
			}
        }

        if (availableSpells.Count > 0)
        {
            NormalSpellBase s = availableSpells[Random.Range(0, availableSpells.Count)];
            return caster.normalSpells.IndexOf(s);
        }

        return -1;
    }

    /// <summary>
    /// Returns false at the first target-matching spell that is out of range, without looking at
    /// cooldown.
    /// </summary>
    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        for (int i = 0; i < normalSpells.Length; i++)
        {
            NormalSpellBase spell = normalSpells[i];
            if (spell == null)
                continue;
            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;
            if (sel != target)
                continue;

            if(!spell || !spell.IsTargetInRange(target))
                return false;
        }
        if (caster.hp / caster.maxHp < lowHpThreshold)
        {
            for (int i = 0; i < rageSpells.Length; i++)
            {
                NormalSpellBase spell = rageSpells[i];
                if (spell == null)
                    continue;
                GameUnit sel = spell.SelectTarget(target);
                if (sel == null)
                    continue;
                if (sel != target)
                    continue;

                if (!spell.IsTargetInRange(target))
                    return false;
            }
        }

        return true;
    }
}
