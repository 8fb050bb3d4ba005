/*
 * Outside multiplayer and world-boss levels, each damage the unit takes while applied gives it a
 * chance of healRate to heal itself. The heal is baseAmount plus its own damage stat times
 * dmgRatio plus maxHp times maxHpPerc.
 */
using System;
using UnityEngine;

/// <summary>
/// 受击击回血
/// </summary>
public class HitedHealBuff : NormalBuff
{
    float baseAmount;
    float dmgRatio;
    float maxHpPerc;
    float healRate;

    protected override void OnApply()
    {
        base.OnApply();
        if (effected != null)
        {
            effected.onGetDamage += OnGetDamage;
        }
    }

    protected override void OnUnapply()
    {
        base.OnUnapply();
        if (effected != null)
        {
            effected.onGetDamage -= OnGetDamage;
        }
    }

    public void Init(float leftTime, float baseAmount, float dmgRatio, float maxHpPerc, float healRate)
    {
        this.lifetime = leftTime;
        this.baseAmount = baseAmount;
        this.dmgRatio = dmgRatio;
        this.maxHpPerc = maxHpPerc;
        this.healRate = healRate;
    }

    public void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
        if (LevelBase.IsMultiPlayerLevel() || LevelWorldBoss.current != null)
            return;
        if (UnityEngine.Random.Range(0.0f, 1.0f) > healRate)
            return;

        // The amount ignores the size of the hit: base 50, plus damage 200 times 0.5, plus max HP
        // 3000 times 0.02, heals 210.
        effected.HealTarget(effected, baseAmount + effected.damage * dmgRatio + effected.maxHp * maxHpPerc);
    }
}
