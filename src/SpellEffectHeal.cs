/*
 * Heals the target by a flat base plus a ratio of the source's damage plus a share of the target's
 * max hp, skipping invisible valid enemies.
 */
using Mathos.Parser;
using UnityEngine;

public class SpellEffectHeal : SpellEffectBase
{
    public FormulaFloat baseAmount;
    public FormulaFloat dmgRatio;
    public FormulaFloat maxHpPerc;

    public SpellEffectHeal()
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
        if (effected.invisible && GameUnit.IsValidEnemy(effected, source))
        {
            return;
        }
        // Example: 100 + 200 × 0.5 + 2000 × 0.01 = 220.
        source.HealTarget(effected, (float)this.baseAmount + source.damage * (float)this.dmgRatio + effected.maxHp * (float)this.maxHpPerc);
    }
}
