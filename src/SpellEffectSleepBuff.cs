/*
 * Puts a SleepBuff on a target for lifetime seconds, skipping invisible enemies. There is no
 * duplicate key, so every cast that passes the check calls AddBuff.
 */
using UnityEngine;

/// <summary>
/// 睡眠buff
/// </summary>
public class SpellEffectSleepBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>特效</summary>
    public string appearEffectId = null;
    /// <summary>特效</summary>
    public string effectId = null;
    /// <summary>特效2</summary>
    public string effectId2 = null;
    /// <summary>特效</summary>
    public string disappearEffectId = null;

    /// <summary>
    /// 设定数学环境
    /// </summary>
    /// <param name="context"></param>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        // Invisible enemies are always skipped; there is no option to ignore invisibility here.
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        SleepBuff buff = effectTarget.AddBuff<SleepBuff>(effectSource);

        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.ClearType = ClearType;
        // Only the lifetime is passed; the sleep behaviour itself belongs to SleepBuff.
        buff.Init(lifetime);
    }
}
