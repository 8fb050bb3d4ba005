/// <summary>
/// Puts a SuckBloodBuff on the target with lifetime, baseAmount and DmgPerc, skipping invisible
/// enemies. There is no duplicate key, so each passing cast calls AddBuff. The three values are
/// formulas bound in SetContext.
/// </summary>
public class SpellEffectSuckBloodBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 5f;
    /// <summary>基础值</summary>
    public FormulaFloat baseAmount = 0f;
    /// <summary>百分比</summary>
    public FormulaFloat DmgPerc = 1f;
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
    public override void SetContext(Mathos.Parser.MathParser context)
    {
        lifetime.SetContext(context);
        baseAmount.SetContext(context);
        DmgPerc.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        SuckBloodBuff buff = effectTarget.AddBuff<SuckBloodBuff>(effectSource);
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.ClearType = ClearType;
        // The life-steal amounts go to the buff as formula values; how they are used is up to
        // SuckBloodBuff.
        buff.Init(lifetime, baseAmount, DmgPerc, null, null);
    }
}
