/*
 * Silences a target. There is one buff per source name and effect id. It is a GenericNormalBuff
 * with apply and undo callbacks. Apply may interrupt the current spell, then takes a silence on
 * the unit and shows floating text. Undo releases the silence only if apply ran, so each
 * ReleaseSilence matches an AcquireSilence.
 */
using System;

/// <summary>
/// 沉默buff
/// </summary>
public class SpellEffectSilenceBuff : SpellEffectBase {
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
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        string strID = effectSource.name + "SpellEffectSilenceBuff" + id;
        if (effectTarget.IsBuffExsit(strID))
            return;
        
        GenericNormalBuff buff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);

        bool silenceApplied = false;
        Action<GameUnit, GameUnit> effect = (effected, source) => {
            // Only the interrupt is gated: a unit in ultimate speed keeps casting unless
            // isEffectUltimate, but it is still silenced.
            if (!effected.inUltimateSpeed || isEffectUltimate)
                effected.InterruptCurrentSpell();
            // This is a per-cast local captured by both lambdas, so each buff tracks its own
            // apply.
            silenceApplied = true;
            effected.AcquireSilence();
            HudTarget hud = effected.hudTarget;
            // Floating text needs both a HUD target and its panel; without them, the silence still
            // applies.
            if (hud != null && hud.hudPanel != null) {
                hud.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Silence"), 39);
            }
        };
        Action<GameUnit, GameUnit> undoEffect = (effecte, source) => {
            if (!silenceApplied)
                return;
            effecte.ReleaseSilence();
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
