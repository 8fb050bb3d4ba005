/*
 * Gives a target super armor. There is one buff per source name and effect id. Apply takes super
 * armor with clearBuffType and isImmuneHitState, and undo releases it with clearBuffType. Both
 * lambdas read the fields when they run, so a clearBuffType changed in between would release a
 * different type than was taken.
 */
using System;

/// <summary>
/// 霸体
/// </summary>
public class SpellEffectSuperArmor : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>不受硬直</summary>
    public bool isImmuneHitState = false;
    /// <summary>清除Buff类型</summary>
    public EnableClearType clearBuffType = EnableClearType.DeBuff;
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

    /// <summary>
    /// Unlike the other effects, there is no invisibility check, so invisible targets are covered
    /// too.
    /// </summary>
    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {

        string strID = effectSource.name + "SpellEffectSuperArmor" + id;
        if (effectTarget.IsBuffExsit(strID))
            return;

        GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);
        Action<GameUnit, GameUnit> effect = (effected, source) => {
            effected.AcquireSuperArmor(clearBuffType, isImmuneHitState);
        };
        // There is no applied flag here: undo always calls ReleaseSuperArmor.
        Action<GameUnit, GameUnit> undoEffect = (effecte, source) => {
            effecte.ReleaseSuperArmor(clearBuffType);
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
