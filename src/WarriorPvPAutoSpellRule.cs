/*
 * Picks which of the caster's normal spells to cast and returns its index in caster.normalSpells,
 * or -1 when none fits. With a spell filter it tries the ultimate first and then the filter's slot
 * spells. Otherwise it falls back to basic spells that select the given unit directly.
 * AllSpellInRange separately reports whether the ready spells aimed at the target can reach it.
 */
using System;
using System.Collections.Generic;

public class WarriorPvPAutoSpellRule : SpellCastRuleBase
{
    /// <summary>
    /// When true, the rule never auto-casts the filter's ultimate.
    /// </summary>
    public bool manualUltimateSpell;

    public WarriorPvPAutoSpellRule()
    {
    }

    public override int SelectSpell(GameUnit caster, GameUnit target)
    {
        SpellFilter filter = caster.spellFilter;
        if (filter != null)
        {
            // The ultimate needs full rage, no unit in ultimate speed anywhere, and no cooldown.
            // Choosing it resets rage to 0 here, before the cast.
            if (!this.manualUltimateSpell && filter.ultimateSpell != null && caster.ragePoint >= GameUnit.MAX_RAGE_POINT && !GameUnit.anyUnitInUltimateSpeed && !filter.ultimateSpell.IsCooling())
            {
                caster.ragePoint = 0;
                int ultimateIndex = caster.normalSpells.IndexOf(filter.ultimateSpell);
                return ultimateIndex;
            }
            List<NormalSpellBase> slotSpells = new List<NormalSpellBase>();
            if (filter.slot0 != null)
            {
                slotSpells.Add(filter.slot0);
            }
            if (filter.slot1 != null)
            {
                slotSpells.Add(filter.slot1);
            }
            if (filter.slot2 != null)
            {
                slotSpells.Add(filter.slot2);
            }
            // Heal spells are dropped unless some unit in the caster's team is below 0.6 health,
            // and control spells unless one is below 0.8. Both checks are skipped when there is no
            // ControllerPvP3 instance.
            if (ControllerPvP3.Instance != null && !ControllerPvP3.Instance.AnyUnitInTeamHealthBelow(caster, 0.6f))
            {
                slotSpells.RemoveAll((NormalSpellBase s) => s.normalSpellType == NormalSpellType.Heal);
            }
            if (ControllerPvP3.Instance != null && !ControllerPvP3.Instance.AnyUnitInTeamHealthBelow(caster, 0.8f))
            {
                slotSpells.RemoveAll((NormalSpellBase s) => s.normalSpellType == NormalSpellType.Control);
            }
            // Walks the slots backwards, so slot2 wins over slot1 and slot0 when several are ready
            // and find a target.
            for (int i = slotSpells.Count - 1; i >= 0; i--)
            {
                NormalSpellBase normalSpellBase = slotSpells[i];
                if (normalSpellBase && !normalSpellBase.IsCooling())
                {
                    GameUnit gameUnit = normalSpellBase.SelectTarget(target);
                    if (!(gameUnit == null))
                    {
                        int result = caster.normalSpells.IndexOf(normalSpellBase);
                        return result;
                    }
                }
            }
        }
        return this.SelectSpellFallback(caster, target);
    }

    private int SelectSpellFallback(GameUnit caster, GameUnit target)
    {
        // Only basic spells count here, and only when SelectTarget returns exactly the given
        // target. The first such spell in list order wins.
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase normalSpellBase = caster.normalSpells[i];
            if (normalSpellBase && !normalSpellBase.IsCooling())
            {
                if (!normalSpellBase.isBasicSpell)
                {
                    continue;
                }
                GameUnit gameUnit = normalSpellBase.SelectTarget(target);
                if (!(gameUnit == null))
                {
                    if (gameUnit == target)
                    {
                        return i;
                    }
                }
            }
        }
        return -1;
    }

    public override bool AllSpellInRange(GameUnit caster, GameUnit target)
    {
        // Stops at the first ready spell that selects the target but is out of range. Returns true
        // when there is no such spell, including when no spell is ready.
        bool allInRange = true;
        for (int i = 0; i < caster.normalSpells.Count; i++)
        {
            NormalSpellBase normalSpellBase = caster.normalSpells[i];
            if (normalSpellBase && !normalSpellBase.IsCooling())
            {
                GameUnit gameUnit = normalSpellBase.SelectTarget(target);
                if (!(gameUnit == null))
                {
                    if (gameUnit == target)
                    {
                        if (!normalSpellBase.IsTargetInRange(target))
                        {
                            allInRange = false;
                            break;
                        }
                    }
                }
            }
        }
        return allInRange;
    }

}
