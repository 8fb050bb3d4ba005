/*
 * Once applied outside multiplayer and world-boss levels, runs up to two coroutines around the
 * affected unit. One heals nearby non-building friends and the other damages nearby visible
 * non-building enemies, each on its own interval. It also cuts incoming damage through the unit's
 * shield-trigger event. All three stop once OnUnapply clears effectActive or the base class
 * reports the buff expired.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 光环buff，瞬间生效，随时间周期触发链内多种效果：
/// 1.伤害减免
/// 2.治疗
/// 3.攻击
/// </summary>
public class HaloBuff : NormalBuff
{
    bool effectActive = false;
    float HealBaseAmount = 10;
    float HealHpPrec = 0.05f;
    float HealInterval = 1;
    float ReducePrec = 0.1f;
    float dmgBaseAmount = 10;
    float dmgRatio = 1;
    float finalDmgRatio = 1;
    float dmgInterval = 1;
    float range = 5;

    public void Init(float leftTime, float HealBaseAmount, float HealHpPrec, float HealInterval, float ReducePrec, float dmgBaseAmount, float dmgRatio, float finalDmgRatio, float dmgInterval, float range)
    {
        lifetime = leftTime;
        this.HealBaseAmount = HealBaseAmount;
        this.HealHpPrec = HealHpPrec;
        this.HealInterval = HealInterval;
        this.ReducePrec = ReducePrec;
        this.dmgBaseAmount = dmgBaseAmount;
        this.dmgRatio = dmgRatio;
        this.finalDmgRatio = finalDmgRatio;
        this.dmgInterval = dmgInterval;
        this.range = range;
        Init(leftTime);
    }

    protected override void OnApply()
    {
        effectActive = true;
        // In these levels the buff stays active but does nothing: no coroutine starts and no
        // shield handler is added.
        if (LevelBase.IsMultiPlayerLevel() || LevelWorldBoss.current != null)
            return;
        // Healing starts when either the flat or the max-HP part is positive and an interval is
        // set; damage needs a positive final ratio and interval.
        if (HealBaseAmount > 0 || HealHpPrec > 0)
        {
            if (HealInterval > 0) //类似于 Blessed Aura 的Buff，对友方治疗
                StartCoroutine(HealCoroutine());
        }
        if (finalDmgRatio > 0 && dmgInterval > 0) // 类似于 killing intent Buff，由MINION 对敌方牌面造成伤害
        {
            StartCoroutine(DamageCoroutine());
        }
        if (effected != null)
        {
            //detect damage transform event
            effected.onShieldTrigger += OnShieldTrigger;
        }
    }

    protected override void OnUnapply()
    {
        if (!effectActive)
            return;
        if (effected != null)
        {
            //remove damage transform event
            effected.onShieldTrigger -= OnShieldTrigger;
        }
        effectActive = false;
    }

    public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
    {
        if (LevelBase.IsMultiPlayerLevel() || LevelWorldBoss.current != null)
            return;
        if (!effectActive)
            return;
        if (expired)
            return;
        if (eventParam.dmgAmount <= 0 || ReducePrec <= 0)
            return;

        // Clamp01 keeps the multiplier in 0..1: ReducePrec 0.1 lets 90 of 100 damage through, and
        // 1 or more blocks it all.
        eventParam.dmgAmount *= Mathf.Clamp01(1f - ReducePrec);
    }

    private IEnumerator HealCoroutine()
    {
        // Waits at least one frame before the first pulse and again on each loop, then checks the
        // flags before acting, so an unapplied or expired buff stops at its next wake-up.
        yield return null;
        while (true)
        {
            yield return null;
            if (!effectActive || expired)
                yield break;
            var units = effected.FindFriendsInRadius(range);
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null || units[i].IsBuilding)
                    continue;
                // Base 10 plus 5% of a 2000 max HP heals 110 per pulse.
                var healAmount = HealBaseAmount + units[i].maxHp * HealHpPrec;
                units[i].GetHeal(effected, healAmount);
            }
            yield return new WaitForSeconds(HealInterval);
        }
    }

    private IEnumerator DamageCoroutine()
    {
        yield return null;
        while (true)
        {
            yield return null;
            if (!effectActive || expired)
                yield break;
            var units = effected.FindEnemiesInRadius(range);
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null || units[i].IsBuilding || units[i].invisible)
                    continue;
                // 攻击非建筑类的敌人，且不攻击隐形生命体  //有些敌方单位处于隐身状态，以天行者的试炼为例，对方的红色牌面处于隐身状态
                var dmgAmount = dmgBaseAmount + effected.damage * dmgRatio;
                HitResult result;
                // Damage is base plus the caster's damage stat times dmgRatio, such as 10 + 300
                // times 1 = 310, passed along with finalDmgRatio.
                units[i].GetDamage(effected, dmgAmount, out result, true, finalDmgRatio, false);
            }
            yield return new WaitForSeconds(dmgInterval);
        }
    }
}
