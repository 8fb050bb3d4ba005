/*
 * Cancels whole hits. While applied it hooks the unit's shield-trigger event, sets any positive
 * damage to 0, shows the immune floating text and spawns triggerEffectId if one is set. It then
 * counts down count and marks itself expired when count reaches 0.
 */
using System;
using UnityEngine;

/**
 * 免疫指定次数伤害固定值的效果，免疫气泡
 */
public class ImmuneToDamageShieldBuff : NormalBuff
{
    public int count = 1; //有多少次需要免疫的伤害
    public int triggerEffectId = 0;
    bool shieldActive = false;

    Action<GameUnit, GameUnit> onApply;
    Action<GameUnit, GameUnit> onUnapply;

    /// <summary>
    /// The default count of -1 makes the shield unlimited, overriding the field's initial 1.
    /// </summary>
    public void Init(float lifetime, int count = -1, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
    {
        this.count = count;
        this.onApply = onApply;
        this.onUnapply = onUnapply;
        base.Init(lifetime);
    }

    protected override void OnApply()
    {
        shieldActive = true;
        if (onApply != null)
            onApply(effected, source);

        if (effected != null)
        {
            //detect damage transform event
            effected.onShieldTrigger += OnShieldTrigger;
        }
    }

    protected override void OnUnapply()
    {
        shieldActive = false;
        if (onUnapply != null)
            onUnapply(effected, source);

        if (effected != null)
        {
            //remove damage transform event
            effected.onShieldTrigger -= OnShieldTrigger;
        }
    }

    public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
    {
        if (!shieldActive)
            return;
        if (expired)
            return;
        if (eventParam.dmgAmount <= 0)
            return;

        if (triggerEffectId != 0)
        {
            var set = base.GetComponent<SpecialEffectTarget>();
            set.CreateEffect(triggerEffectId);
        }

        eventParam.dmgAmount = 0;

        {
            HudTarget ht = effected.hudTarget;
            if (null != ht)
                ht.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Immune"), (int)GameUnitFloatingTextStyles.Immune);
        }

        // With count 2, the second blocked hit expires the buff; a count of 0 becomes -1 on the
        // first hit and from then on never expires this way.
        if (count == -1)
            return;
        count--;
        if (count == 0)
            markAsExpired = true;
    }
}
