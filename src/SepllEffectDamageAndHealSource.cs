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
        float num = hp - effected.hp;
        if (num > 0f && source != null)
        {
            source.HealTarget(source, num * (float)this.healRatio);
            if (!string.IsNullOrEmpty(this.healEffectId))
            {
                source.specialEffectTarget.CreateEffect(this.healEffectId, null);
            }
        }
    }
}
