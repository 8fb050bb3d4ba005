/*
 * Defines three sealed buffs whose behaviour comes from delegates passed to Init rather than from
 * subclassing. They are a plain timed buff, one that expires on the first damage taken, and a
 * periodic one that calls its effect delegate on each tick. Each only stores the delegates and
 * invokes them from the base class's apply, unapply and DoEffect hooks. Init must therefore run
 * before the buff is applied for those hooks to do anything.
 */
using System;
using UnityEngine;

public sealed class GenericNormalBuff : NormalBuff
{
    Action<GameUnit, GameUnit> onApply;
    Action<GameUnit, GameUnit> onUnapply;

    public void Init(float lifetime, Action<GameUnit, GameUnit> onApply, Action<GameUnit, GameUnit> onUnapply)
    {
        this.onApply = onApply;
        this.onUnapply = onUnapply;
        Init(lifetime);
    }

    protected override void OnApply()
    {
        // Both hooks are skipped when effected is null.
        if (onApply != null && effected != null)
            onApply(effected, source);
    }

    protected override void OnUnapply()
    {
        if (onUnapply != null && effected != null)
            onUnapply(effected, source);
    }
}

public sealed class GenericSingleBuff : NormalBuff
{
    Action<GameUnit, GameUnit> onApply;
    Action<GameUnit, GameUnit> onUnapply;

    public void Init(float lifetime, Action<GameUnit, GameUnit> onApply, Action<GameUnit, GameUnit> onUnapply)
    {
        this.onApply = onApply;
        this.onUnapply = onUnapply;
        Init(lifetime);
    }

    protected override void OnApply()
    {
        // Unlike GenericNormalBuff, the delegates here run even when effected is null.
        if (onApply != null)
            onApply(effected, source);
        if (effected != null)
        {
            effected.onGetDamage += OnGetDamage;
        }
    }

    protected override void OnUnapply()
    {
        if (onUnapply != null)
            onUnapply(effected, source);
        if (effected != null)
        {
            effected.onGetDamage -= OnGetDamage;
        }
    }

    protected void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
        // Any damage event, even one of zero, ends the buff by flagging it expired for the base
        // class.
        markAsExpired = true;
    }
}

public sealed class GenericPeriodicBuff : PeriodicBuff
{
    Action<GameUnit, GameUnit> onApply;
    Action<GameUnit, GameUnit> onUnapply;
    Action<GameUnit, GameUnit, int> doEffectFunc;

    protected override void DoEffect()
    {
        if (doEffectFunc != null)
            doEffectFunc(effected, source, effectIndex);
    }

    protected override void OnApply()
    {
        if (onApply != null)
            onApply(effected, source);
    }

    protected override void OnUnapply()
    {
        if (onUnapply != null)
            onUnapply(effected, source);
    }

    public void Init(float lifetime, float interval, Action<GameUnit, GameUnit, int> doEffectFunc, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
    {
        this.doEffectFunc = doEffectFunc;
        this.onApply = onApply;
        this.onUnapply = onUnapply;
        Init(lifetime, interval);
    }

    /// <summary>
    /// Runs the tick effect immediately with the current effectIndex, outside the periodic
    /// schedule.
    /// </summary>
    public void TriggerNow()
    {
        DoEffect();
    }
}
