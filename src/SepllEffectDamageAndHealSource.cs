/*
 * Deals the inherited damage formula, then heals the source by healRatio times the hit points the
 * target actually lost, optionally showing a heal effect on the source.
 */
using Mathos.Parser;
using UnityEngine;

public class SepllEffectDamageAndHealSource : SpellEffectDamage
{
    public FormulaFloat healRatio;
    public string healEffectId;

    public SepllEffectDamageAndHealSource()
    {
    }

    public override void SetContext(MathParser context)
    {
        base.SetContext(context);
        this.healRatio.SetContext(context);
    }

    public override void DoEffect(GameUnit effected, GameUnit source)
    {
        float hp = effected.hp;
        base.DoEffect(effected, source);
        // Example: 500 hp before and 380 after with healRatio 0.5 heals the source by 60. If the
        // target loses nothing, the source is not healed.
        float damageDealt = hp - effected.hp;
        if (damageDealt > 0f && source != null)
        {
            source.HealTarget(source, damageDealt * (float)this.healRatio);
            if (!string.IsNullOrEmpty(this.healEffectId))
            {
                source.specialEffectTarget.CreateEffect(this.healEffectId, null);
            }
        }
    }
}
