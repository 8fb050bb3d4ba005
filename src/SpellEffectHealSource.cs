/*
 * Heals the source, not the target, by a flat base plus a ratio of the target's finalDmg plus a
 * share of the target's max hp.
 */
using Mathos.Parser;
using UnityEngine;

public class SpellEffectHealSource : SpellEffectBase
{
    public FormulaFloat baseAmount;
    public FormulaFloat dmgRatio;
    public FormulaFloat maxHpPerc;

    public SpellEffectHealSource()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.baseAmount.SetContext(context);
        this.dmgRatio.SetContext(context);
        this.maxHpPerc.SetContext(context);
    }

    public override void DoEffect(GameUnit effected, GameUnit source)
    {
        // Nothing happens when the target is an invisible valid enemy of the source.
        if (effected.invisible && GameUnit.IsValidEnemy(effected, source))
        {
            return;
        }
        source.HealTarget(source, (float)this.baseAmount + effected.finalDmg * (float)this.dmgRatio + effected.maxHp * (float)this.maxHpPerc);
    }
}
