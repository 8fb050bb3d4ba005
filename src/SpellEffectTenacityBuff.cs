/*
 * Raises a target's tenacityRate for lifetime seconds and lowers it again on undo. The duplicate
 * key follows the same rules as the shield effect: the spell entry is added when independent, and
 * an id of -1 turns the check off. Super armor of the matching ClearType blocks the buff. There is
 * no invisibility check.
 */
using System;

/// <summary>
/// 顽强buff
/// </summary>
public class SpellEffectTenacityBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>攻击增幅</summary>
    public FormulaFloat tenacityRate;
    /// <summary>特效</summary>
    public string appearEffectId = null;
    /// <summary>特效</summary>
    public string effectId = null;
    /// <summary>特效2</summary>
    public string effectId2 = null;
    /// <summary>特效</summary>
    public string disappearEffectId = null;

    /// <summary>
    /// A field of this component, not a per-cast local. It is shared by every buff this effect
    /// creates: once any apply has run, each undo subtracts.
    /// </summary>
    private bool isEffect;

    /// <summary>
    /// 设定数学环境
    /// </summary>
    /// <param name="context"></param>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
        tenacityRate.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        string strID = string.Empty;
        if (isIndependent) {
            if (sourceSpell != null) {
                // Independent buffs include the spell entry, so buffs from different spells on one
                // source coexist.
                strID = sourceSpell.skillentry + "_" + effectSource.name + "SpellEffectTenacityBuff" + id;
                if (id != -1 && effectTarget.IsBuffExsit(strID))
                    return;
            }
        } else {
            strID = effectSource.name + "SpellEffectTenacityBuff" + id;
            if (id != -1 && effectTarget.IsBuffExsit(strID))
                return;
        }

        // A true result from the target's super armor for this ClearType blocks the buff.
        if (effectTarget.GetetSuperArmorEx(ClearType))
            return;
        GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);

        Action<GameUnit, GameUnit> effect = (effected, source) => {
            isEffect = true;
            // Adds the current formula value; for example, a rate of 0.2 raises the target's
            // tenacityRate by 0.2 until undo subtracts it.
            effected.tenacityRate += tenacityRate;
        };
        Action<GameUnit, GameUnit> undoEffect = (effecte, source) => {
            if(isEffect)
                effecte.tenacityRate -= tenacityRate;
        };

        buff.strID = strID;
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.ClearType = ClearType;
        buff.Init(lifetime, effect, undoEffect);
    }
}
