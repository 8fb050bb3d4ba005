/*
 * Adds a timed disorient buff to the target, shows a localized floating text when it takes hold,
 * and releases the disorient when the buff ends. A target that already holds this source's buff,
 * or that passes the super armor check for the clear type, is skipped.
 */
using System;
using Mathos.Parser;
using UnityEngine;

public class SpellEffectDisorientBuff : SpellEffectBase
{
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    public FormulaFloat lifetime = 10f;

    public SpellEffectDisorientBuff()
    {
    }

    public override void SetContext(MathParser context)
    {
        this.lifetime.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource)
    {
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
        {
            return;
        }
        string text = effectSource.name + "SpellEffectDisorientBuff" + this.id;
        if (effectTarget.IsBuffExsit(text))
        {
            return;
        }
        if (effectTarget.GetetSuperArmorEx(this.ClearType))
        {
            return;
        }
        GenericNormalBuff genericNormalBuff = effectTarget.AddBuff<GenericNormalBuff>(effectSource);
        // Records whether acquire actually disoriented the unit, so release only undoes a
        // disorient that was applied.
        bool effectApplied = false;
        Action<GameUnit, GameUnit> acquire = delegate (GameUnit effected, GameUnit source)
        {
            // A unit in ultimate speed is immune unless this effect is flagged as ultimate. In
            // that case the flag stays false and release does nothing.
            if (effected.inUltimateSpeed && !this.isEffectUltimate)
            {
                return;
            }
            effectApplied = true;
            effected.AcquireDisorient();
            HudTarget hudTarget = effected.hudTarget;
            // The text is shown only when the unit has both a HUD target and a HUD panel.
            if (hudTarget != null && hudTarget.hudPanel != null)
            {
                hudTarget.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Disorient"), (int)GameUnitFloatingTextStyles.Disorient);
            }
        };
        Action<GameUnit, GameUnit> release = delegate (GameUnit effected, GameUnit source)
        {
            if (!effectApplied)
            {
                return;
            }
            effected.ReleaseDisorient();
        };
        genericNormalBuff.strID = text;
        genericNormalBuff.appearEffectId = this.appearEffectId;
        genericNormalBuff.effectId = this.effectId;
        genericNormalBuff.effectId2 = this.effectId2;
        genericNormalBuff.disappearEffectId = this.disappearEffectId;
        genericNormalBuff.ClearType = this.ClearType;
        genericNormalBuff.Init((float)this.lifetime, acquire, release);
    }
}
