/// <summary>
/// 反弹伤害buff
/// </summary>
public class SpellEffectReflectDamageBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>次数</summary>
    [UnityEngine.HideInInspector]
    public FormulaFloat reflectCount = -1;
    /// <summary>减伤百分比</summary>
    public FormulaFloat reducePerc = 0f;
    /// <summary>反弹百分比</summary>
    public FormulaFloat reflectPerc = 0.1f;
    /// <summary>反弹半径</summary>
    public float reflectRadius = 3f;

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
        // reflectRadius is a plain float, so it is not bound to the parser.
        lifetime.SetContext(context);
        reflectCount.SetContext(context);
        reducePerc.SetContext(context);
        reflectPerc.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        // There is no ignoreInvisible option here; invisible enemies are always skipped.
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        // No existence check uses this key. It is only stored on the buff, so DelCasterEffect can
        // remove it by name.
        string strID = effectSource.name + "SpellEffectReflectDamageBuff" + id;

        
        ReflectDamageBuff buff = effectTarget.AddBuff<ReflectDamageBuff>(effectSource);
        buff.strID = strID;
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.triggerEffectId = triggerEffectId;
        buff.reducePerc = reducePerc;
        buff.reflectPerc = reflectPerc;
        buff.reflectRadius = reflectRadius;
        buff.ClearType = ClearType;
        // The count is evaluated to float, then truncated to int: 2.7 becomes 2, and the default
        // -1 passes -1.
        buff.Init(lifetime, (int)(float)reflectCount, null, null);
    }

    public void DelCasterEffect(GameUnit effectTarget)
    {
        // The key is built from the target's own name. It only matches a buff whose source name
        // equals the target's, as with a self-cast.
        string strID = effectTarget.name + "SpellEffectReflectDamageBuff" + id;
        effectTarget.DelBuff(strID);
    }
}
