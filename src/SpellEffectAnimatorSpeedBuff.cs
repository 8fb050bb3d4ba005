/*
 * Adds a timed buff to the target that changes its animator speed rate for the buff's lifetime and
 * releases that same rate when the buff ends. Unless the effect is independent, a string key built
 * from the source name, the class name and the id stops one source from stacking the buff on one
 * target.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectAnimatorSpeedBuff : SpellEffectBase
{
    public FormulaFloat rate;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    public FormulaFloat lifetime = 10f;

    public SpellEffectAnimatorSpeedBuff()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
        this.rate.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        // A slowing rate (below 1) is not applied to an invisible target that is a valid enemy of
        // the source. Rates of 1 or more still go through.
        if (effectTarget.invisible && (float)this.rate < 1f && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }
        string strID = string.Empty;
        // Independent effects keep an empty key and skip the duplicate check. An id of -1 also
        // skips it.
        if (this.isIndependent)
        {
        }
        else
        {
            strID = effectSource.name + "SpellEffectAnimatorSpeedBuff" + this.id;
            if (this.id != -1 && effectTarget.IsBuffExsit(strID))
            {
                return;
            }
        }
        // A target that passes the super armor check for this clear type gets no buff at all.
        if (effectTarget.GetetSuperArmorEx(this.ClearType))
        {
            return;
        }
        GenericNormalBuff genericNormalBuff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);
        Action<GameUnit, GameUnit> applySpeedup = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangeAnimatorSpeedRate((float)this.rate, (float)this.lifetime);
        };
        Action<GameUnit, GameUnit> releaseSpeedup = delegate (GameUnit effected, GameUnit source)
        {
            effected.ReleaseAnimatorSpeedRate((float)this.rate);
        };
        genericNormalBuff.strID = strID;
        genericNormalBuff.appearEffectId = this.appearEffectId;
        genericNormalBuff.effectId = this.effectId;
        genericNormalBuff.effectId2 = this.effectId2;
        genericNormalBuff.disappearEffectId = this.disappearEffectId;
        genericNormalBuff.ClearType = this.ClearType;
        genericNormalBuff.Init((float)this.lifetime, applySpeedup, releaseSpeedup);
    }
}
