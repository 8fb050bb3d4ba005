/*
 * Spell rule split into phases, each holding its own list of spells. SetPhase picks which list
 * SelectSpell draws from, and phaseIndex starts at 0.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Serializable so each phase's spell array can be edited in the Unity inspector.
/// </summary>
[System.Serializable]
public class FriendBossSpellCastPhase
{
    public NormalSpellBase[] spells;
}

public class FriendBossSpellCastRule2 : SpellCastRuleBase
{
    public FriendBossSpellCastPhase[] phases;

    private int phaseIndex = 0;

    /// <summary>
    /// Out-of-range phases are clamped: with three phases, SetPhase(5) selects 2 and SetPhase(-1)
    /// selects 0. With no phases the call does nothing.
    /// </summary>
    public void SetPhase(int phase)
    {
        if ((phases != null) && (phases.Length > 0))
        {
            phaseIndex = Mathf.Clamp(phase, 0, phases.Length - 1);
        }
    }

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        List<NormalSpellBase> inRandChanceSpells = new List<NormalSpellBase>();

        if ((phases == null) || (phases.Length == 0))
            return -1;
        FriendBossSpellCastPhase curPhase = phases[phaseIndex];
        // Any ready spell whose SelectTarget finds some unit qualifies, and one is drawn at
        // random. Range is never checked, since AllSpellInRange always returns true.
        foreach (NormalSpellBase spell in curPhase.spells)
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
            return caster.normalSpells.IndexOf(inRandChanceSpells[Random.Range(0, inRandChanceSpells.Count)]);
        }

        return -1;
    }

    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        return true;
    }
}
