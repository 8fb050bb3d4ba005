/*
 * Runs a periodic buff that carries a stack counter. Each tick hands the buff itself to the effect
 * delegate so it can read layer, markName and maxLayer, and the layer methods raise the stack.
 */
using System;
using UnityEngine;

public sealed class LayerPeriodicBuff : PeriodicBuff
{
    Action<GameUnit, GameUnit> onApply;
    Action<GameUnit, GameUnit> onUnapply;
    Action<GameUnit, GameUnit, LayerPeriodicBuff> doEffectFunc;
    public int layer;
    public string markName;
    public int maxLayer;

    protected override void DoEffect()
    {
        if (doEffectFunc != null)
            doEffectFunc(effected, source, this);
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

    public void Init(float lifetime, float interval, string markName, int maxLayer, Action<GameUnit, GameUnit, LayerPeriodicBuff> doEffectFunc, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
    {
        this.doEffectFunc = doEffectFunc;
        this.onApply = onApply;
        this.onUnapply = onUnapply;
        this.markName = markName;
        this.maxLayer = maxLayer;
        // Every Init restarts the stack at one layer.
        this.layer = 1;
        Init(lifetime, interval);
    }

    /// <summary>
    /// 移到下一层
    /// </summary>
    public void ToNextLayer()
    {
        // Not capped at maxLayer; callers compare against it themselves.
        this.layer++;
    }

    public void ToNextLayerWithFreshTime()
    {
        this.layer++;
        // Also restarts the buff's remaining time through the base class.
        ResetLeftTime();
    }
}
