/*
 * Adds a timed buff that shifts one property modifier of the target by value while the buff lasts
 * and subtracts the same amount on release. Unless the effect is independent or its id is -1, a
 * per-source, per-id key keeps the buff from stacking.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectApplyModPropBuff : SpellEffectBase
{
    public PropModField modField;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    public FormulaFloat lifetime = 10f;
    public FormulaFloat value = 0f;

    public SpellEffectApplyModPropBuff()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
        this.value.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        // An invisible target that is a valid enemy of the source is skipped. No super armor check
        // is made here.
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }
        string strID = string.Empty;
        if (this.isIndependent)
        {
        }
        else
        {
            strID = effectSource.name + "SpellEffectApplyModPropBuff" + this.id;
            if (this.id != -1 && effectTarget.IsBuffExsit(strID))
            {
                return;
            }
        }
        GenericNormalBuff genericNormalBuff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);
        // value is evaluated once here and captured, so release undoes exactly what acquire added.
        // For example, 0.2 is added and later -0.2 is added.
        float modValue = (float)this.value;
        PropModField modField = this.modField;
        Action<GameUnit, GameUnit> acquire = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangePropModValue(modField, modValue, true);
        };
        Action<GameUnit, GameUnit> release = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangePropModValue(modField, -modValue, false);
        };
        genericNormalBuff.strID = strID;
        genericNormalBuff.appearEffectId = this.appearEffectId;
        genericNormalBuff.effectId = this.effectId;
        genericNormalBuff.effectId2 = this.effectId2;
        genericNormalBuff.disappearEffectId = this.disappearEffectId;
        genericNormalBuff.ClearType = this.ClearType;
        genericNormalBuff.Init((float)this.lifetime, acquire, release);
    }
}
