/*
 * Adds a timed buff that raises the target's dodge by the dodgeIncrease formula on acquire and
 * calls ReleaseDodge on release. Each source can hold one such buff per id on a target.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectDodgeBuff : SpellEffectBase
{
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    public FormulaFloat dodgeIncrease;
    public FormulaFloat lifetime = 10f;

    public SpellEffectDodgeBuff()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
        this.dodgeIncrease.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        // Skipped for an invisible target that is a valid enemy of the source.
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }
        string text = effectSource.name + "SpellEffectDodgeBuff" + this.id;
        if (effectTarget.IsBuffExsit(text))
        {
            return;
        }
        GenericNormalBuff genericNormalBuff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);
        // Set only by acquire. Release returns early unless acquire ran, so ReleaseDodge is never
        // called for a dodge that was never acquired.
        bool stunApplied = false;
        Action<GameUnit, GameUnit> acquire = delegate (GameUnit effected, GameUnit source)
        {
            stunApplied = true;
            // ReleaseDodge receives no amount; dodgeIncrease is evaluated only here.
            effected.AcquireDodge((float)this.dodgeIncrease);
        };
        Action<GameUnit, GameUnit> release = delegate (GameUnit effected, GameUnit source)
        {
            if (!stunApplied)
            {
                return;
            }
            effected.ReleaseDodge();
        };
        genericNormalBuff.strID = text;
        genericNormalBuff.appearEffectId = this.appearEffectId;
        genericNormalBuff.effectId = this.effectId;
        genericNormalBuff.effectId2 = this.effectId2;
        genericNormalBuff.disappearEffectId = this.disappearEffectId;
        genericNormalBuff.ClearType = this.ClearType;
        genericNormalBuff.Init((float)this.lifetime, acquire, release);
    }
}
