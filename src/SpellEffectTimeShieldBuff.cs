/*
 * Puts a TimesShieldBuff holding shieldTimes on a target. There is at most one per target and
 * effect id, whatever the source. UnApplyEffect removes the shield by type.
 */
using UnityEngine;



/// <summary>
/// 次数护盾Buff
/// </summary>
public class SpellEffectTimeShieldBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>
    /// A plain int, not a formula, so SetContext does not bind it.
    /// </summary>
    public int shieldTimes = 0;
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
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        // The key uses the target's name, so casts from different sources share it. For example,
        // target "B" with id 1 gives "BSpellEffectTimeShieldBuff1".
        string strID = effectTarget.name + "SpellEffectTimeShieldBuff" + id;
        // The duplicate check runs before the invisibility check.
        if (effectTarget.IsBuffExsit(strID))
            return;

        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        TimesShieldBuff buff = effectTarget.AddBuff<TimesShieldBuff>(effectSource);
        buff.strID = strID;
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.triggerEffectId = triggerEffectId;
        buff.ClearType = ClearType;
        buff.Init(lifetime, shieldTimes);
    }

    public override void UnApplyEffect(GameUnit effected) {
        // Removes by buff type and passes the unit itself as the argument.
        effected.DelBuff<TimesShieldBuff>(effected);
    }
}
