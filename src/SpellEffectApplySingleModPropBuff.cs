/*
 * Adds a timed GenericSingleBuff that shifts one property modifier of the target by the _value
 * amount and subtracts it again on release.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectApplySingleModPropBuff : SpellEffectBase
{
    public PropModField modField;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    public FormulaFloat lifetime = 10f;
    public FormulaFloat value = 0f;
    /// <summary>
    /// _value is hidden from the inspector and is the amount DoEffect applies.
    /// </summary>
    [HideInInspector]
    public FormulaFloat _value = 0f;

    public SpellEffectApplySingleModPropBuff()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
        this.value.SetContext(context);
        this._value.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }
        // The key has no isIndependent or id -1 exemption, so a second cast from the same source
        // and id does nothing while this buff is present.
        string text = effectSource.name + "SpellEffectApplySingleModPropBuff" + this.id;
        if (effectTarget.IsBuffExsit(text))
        {
            return;
        }
        GenericSingleBuff genericSingleBuff = effectTarget.AddBuff<GenericSingleBuff>(effectSource);
        // The amount is captured once, so release subtracts exactly what acquire added, for
        // example +5 and then -5.
        float modValue = (float)this._value;
        PropModField modField = this.modField;
        Action<GameUnit, GameUnit> acquire = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangePropModValue(modField, modValue, false);
        };
        Action<GameUnit, GameUnit> release = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangePropModValue(modField, -modValue, false);
        };
        genericSingleBuff.strID = text;
        genericSingleBuff.appearEffectId = this.appearEffectId;
        genericSingleBuff.effectId = this.effectId;
        genericSingleBuff.effectId2 = this.effectId2;
        genericSingleBuff.disappearEffectId = this.disappearEffectId;
        genericSingleBuff.ClearType = this.ClearType;
        genericSingleBuff.Init((float)this.lifetime, acquire, release);
    }
}
