/*
 * Adds a GetHealBuff to the target that carries healPercent and lifetime. It uses a per-source key
 * unless the effect is independent or its id is -1.
 */
using Mathos.Parser;
using UnityEngine;

public class SpellEffectHealRate : SpellEffectBase
{
    public FormulaFloat healPercent = 0f;
    public FormulaFloat lifetime = 0f;

    public SpellEffectHealRate()
    {
    }

    /// <summary>
    /// Empty, whereas the other effects pass the context on to their formula fields.
    /// </summary>
    public override void SetContext(MathParser context)
    {
    }

    public override void DoEffect(GameUnit effected, GameUnit source)
    {
        if (effected.invisible && GameUnit.IsValidEnemy(effected, source))
        {
            return;
        }
        string str = string.Empty;
        if (this.isIndependent)
        {
        }
        else
        {
            str = source.name + "SpellEffectHealRate" + this.id;
            if (this.id != -1 && effected.IsBuffExsit(str))
            {
                return;
            }
        }
        GetHealBuff getHealBuff = effected.AddBuff<GetHealBuff>(source);
        getHealBuff.strID = str;
        // The formula itself is handed to the buff, not an evaluated number.
        getHealBuff.healPercent = this.healPercent;
        getHealBuff.ClearType = this.ClearType;
        getHealBuff.Init((float)this.lifetime);
    }
}
