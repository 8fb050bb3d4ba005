/*
 * Puts a timed buff on the source, not the target, that raises DmgWeakArmor on each non-null
 * normal spell of the source unit handed to the delegates. The raise is either a flat add or a
 * scale by 1 plus a multiplier, and release reverses it. The effect is skipped for a null target,
 * for an invisible valid enemy, or for a target that is already weak.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectDmgAmorWeakBuff : SpellEffectBase
{
    /// <summary>
    /// Chooses additive mode (dmgArmorWeakAdd) or multiplicative mode (dmgArmorWeakMul). Only the
    /// chosen field is used.
    /// </summary>
    public bool isAdd;
    public FormulaFloat dmgArmorWeakAdd;
    public FormulaFloat dmgArmorWeakMul;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    public FormulaFloat lifetime = 10f;

    public SpellEffectDmgAmorWeakBuff()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
        this.dmgArmorWeakAdd.SetContext(context);
        this.dmgArmorWeakMul.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        if (null == effectTarget)
        {
            return;
        }
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }
        if (effectTarget.isWeak)
        {
            return;
        }
        string strBuffID = effectSource.name + "SpellEffectDmgAmorWeakBuff" + this.id;
        // Both the duplicate check and the new buff sit on the source. The result is one buff per
        // source and id, whichever target triggered it.
        if (effectSource.IsBuffExsit(strBuffID))
        {
            return;
        }
        GenericNormalBuff buff = effectSource.AddBuff<GenericNormalBuff>(effectSource);
        Action<GameUnit, GameUnit> acquire = delegate (GameUnit effected, GameUnit source)
        {
            if (this.isAdd)
            {
                for (int i = 0; i < source.normalSpells.Count; i++)
                {
                    if (source.normalSpells[i] != null)
                    {
                        // Additive example: 0.3 plus an add of 0.2 gives 0.5, and release
                        // subtracts 0.2 to return to 0.3.
                        source.normalSpells[i].DmgWeakArmor = (FormulaFloat)((float)source.normalSpells[i].DmgWeakArmor + (float)this.dmgArmorWeakAdd);
                    }
                }
            }
            else
            {
                for (int j = 0; j < source.normalSpells.Count; j++)
                {
                    if (source.normalSpells[j] != null)
                    {
                        // Multiplicative example: 0.4 with a mul of 0.5 becomes 0.4 × 1.5 = 0.6,
                        // and release divides by 1.5 to return 0.4. This requires 1 + mul to be
                        // nonzero.
                        source.normalSpells[j].DmgWeakArmor = (FormulaFloat)((float)source.normalSpells[j].DmgWeakArmor * (1f + (float)this.dmgArmorWeakMul));
                    }
                }
            }
        };
        // The formulas are cast again at release. Acquire and release cancel out only if
        // dmgArmorWeakAdd and dmgArmorWeakMul evaluate to the same value both times.
        Action<GameUnit, GameUnit> release = delegate (GameUnit effected, GameUnit source)
        {
            if (this.isAdd)
            {
                for (int i = 0; i < source.normalSpells.Count; i++)
                {
                    if (source.normalSpells[i] != null)
                    {
                        source.normalSpells[i].DmgWeakArmor = (FormulaFloat)((float)source.normalSpells[i].DmgWeakArmor - (float)this.dmgArmorWeakAdd);
                    }
                }
            }
            else
            {
                for (int j = 0; j < source.normalSpells.Count; j++)
                {
                    if (source.normalSpells[j] != null)
                    {
                        source.normalSpells[j].DmgWeakArmor = (FormulaFloat)((float)source.normalSpells[j].DmgWeakArmor / (1f + (float)this.dmgArmorWeakMul));
                    }
                }
            }
        };

        buff.strID = strBuffID;
        buff.appearEffectId = this.appearEffectId;
        buff.effectId = this.effectId;
        buff.effectId2 = this.effectId2;
        buff.disappearEffectId = this.disappearEffectId;
        buff.ClearType = this.ClearType;
        buff.Init((float)this.lifetime, acquire, release);
    }
}
