/*
 * Picks a spell by gathering each ready entry of caster.normalSpells whose SelectTarget returns
 * the given target, then choosing one of those indices at random, with -1 when none qualifies.
 * AllSpellInRange checks the same target-matching spells, ignoring cooldown, and returns false at
 * the first one whose target is out of range.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomCastRule : SpellCastRuleBase
{
    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        List<int> availableSpells = new List<int>();

        // 尝试所有技能并列出能命中目标的技能
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];
            if (!spell || spell.IsCooling())
                continue;
            GameUnit sel = spell.SelectTarget(target);
            if (sel == null)
                continue;
            if (sel == target)
            {
                availableSpells.Add(i);
            }
        }

        if (availableSpells.Count == 0)
            return -1;

        // Random.Range with int arguments excludes the upper bound, so three candidates give 0, 1
        // or 2.
        int selectIndex = Random.Range(0, availableSpells.Count);
        return availableSpells[selectIndex];
    }

    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        bool ret = true;

        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase spell = caster.normalSpells[i];
            if (spell == null)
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
