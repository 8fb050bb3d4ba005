/*
 * Puts a ShieldBuff on the target worth baseAmount plus the source's maxHp × factor, lasting
 * lifetime seconds. The duplicate key depends on isIndependent. Independent shields add the source
 * spell's skillentry, so shields from different spells on the same source coexist. Otherwise there
 * is one per source name and id. An id of -1 turns the duplicate check off.
 */
using UnityEngine;
using System;



/// <summary>
/// 护盾buff
/// </summary>
public class SpellEffectShieldBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>基础护盾量</summary>
    public FormulaFloat baseAmount = 0;
    /// <summary>护盾系数（放我身上的HP系数）</summary>
    public FormulaFloat factor = 1f;

    /// <summary>特效</summary>
    public string appearEffectId = null;
    /// <summary>特效</summary>
    public string effectId = null;
    /// <summary>特效2</summary>
    public string effectId2 = null;
    /// <summary>特效</summary>
    public string disappearEffectId = null;
    /// <summary>触发原逻辑时出现的特效</summary>
    public int triggerEffectId = 0;
    
    /// <summary>
    /// 设定数学环境
    /// </summary>
    /// <param name="context"></param>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
        baseAmount.SetContext(context);
        factor.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        string strID = String.Empty;
        // When independent and sourceSpell is null, strID stays empty and no duplicate check runs.
        if (isIndependent) {
            if (sourceSpell != null) {
                strID = sourceSpell.skillentry + "_" + effectSource.name + "SpellEffectShieldBuff" + id;
                // Adds the spell entry to the key, for example
                // "<skillentry>_ASpellEffectShieldBuff2".
                if (id != -1 && effectTarget.IsBuffExsit(strID))
                    return;
            }
        } else {
            strID = effectSource.name + "SpellEffectShieldBuff" + id;
            if (id != -1 && effectTarget.IsBuffExsit(strID))
                return;
        }
        // Uses the source's max HP, not the target's: base 100 with a source maxHp of 1000 and
        // factor 0.2 gives 300.
        float shieldValue = baseAmount + effectSource.maxHp * factor;

        ShieldBuff shieldBuff = effectTarget.AddBuff<ShieldBuff>(effectSource);
        shieldBuff.appearEffectId = appearEffectId;
        shieldBuff.effectId = effectId;
        shieldBuff.effectId2 = effectId2;
        shieldBuff.disappearEffectId = disappearEffectId;
        shieldBuff.ClearType = ClearType;
        shieldBuff.triggerEffectId = triggerEffectId;
        shieldBuff.strID = strID;
        shieldBuff.Init(lifetime, shieldValue);
    }
}
