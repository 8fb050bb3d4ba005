/*
 * Gives a Warrior a chance to revive. DoEffect rolls against probability and marks the warrior
 * isRevive. It then adds a GenericPeriodicBuff with interval 0. Its callback waits for HP to reach
 * 0, then sets HP to 1, reactivates the unit, schedules a delayed heal through a coroutine on this
 * component and aborts the buff. SetContext sets buffName, which DoEffect uses as the fixed key. A
 * target therefore holds at most one revive buff, whatever its source.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 复活buff
/// </summary>
public class SpellEffectReviveBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 5f;
    /// <summary>概率（0--1）</summary>
    public FormulaFloat probability = 0;
    /// <summary>无状态时的恢复血量</summary>
    public FormulaFloat baseAmount = 0;
    /// <summary>伤害系数</summary>
    public FormulaFloat dmgRatio = 0;
    /// <summary>百分血量参数</summary>
    public FormulaFloat maxHpPerc = 0;
    
    /// <summary>特效</summary>
    public string appearEffectId = null;
    /// <summary>特效</summary>
    public string effectId = null;
    /// <summary>特效2</summary>
    public string effectId2 = null;
    /// <summary>特效</summary>
    public string disappearEffectId = null;
    /// <summary>受击特效</summary>
    public int hitEffectId = 0;
    
    
    /// <summary>
    /// 设定数学环境
    /// </summary>
    /// <param name="context"></param>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
        probability.SetContext(context);
        baseAmount.SetContext(context);
        dmgRatio.SetContext(context);
        maxHpPerc.SetContext(context);

        // A fixed name, not per source, so any existing revive buff blocks another.
        buffName = "revive";
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        if (effectTarget.invisible && GameUnit.IsValidEnemy(effectTarget, effectSource))
            return;

        if (effectTarget.IsBuffExsit(buffName))
            return;
        // Unity's float Range includes both ends. With probability 0.3, rolls up to 0.3 pass;
        // probability 1 always passes.
        float f = UnityEngine.Random.Range(0.0f, 1f);
        if (f > probability)
            return;
        // Non-warrior targets get nothing, though the roll has already been made.
        Warrior warrior = effectTarget as Warrior;
        if (warrior == null)
            return;
        warrior.isRevive = true;

        GenericPeriodicBuff buff = effectTarget.AddBuff<GenericPeriodicBuff>(effectSource);
        Action<GameUnit, GameUnit, int> reviveRegistener = (effected, source, index) => {
            // On server type, the first tick only shows the hit effect and aborts the buff,
            // without reviving.
            if (isServerType)
            {
                if (hitEffectId != 0)
                {
                    effectTarget.specialEffectTarget.CreateEffect(hitEffectId, "eff_hurt", null);
                }
                buff.AbortBuff();
                return;
            }
            // While the target is alive, ticks do nothing; the revive waits for HP at or below 0
            // within the lifetime.
            if(effectTarget.hp > 0)
                return;
            effectTarget.hp = 1;

            effectTarget.ReActivate();
            // The heal is computed now: baseAmount plus source damage × dmgRatio plus target maxHp
            // × maxHpPerc. For example, 0 + 0 + 2000 × 0.3 = 600, applied 0.5 s later.
            StartCoroutine(DelayToHeal(0.5f, effectSource, effectTarget, baseAmount + effectSource.damage * dmgRatio + effectTarget.maxHp * maxHpPerc));

            if (hitEffectId != 0) {
                effectTarget.specialEffectTarget.CreateEffect(hitEffectId, "eff_hurt", null);
            }
            // Aborting right after the revive makes it fire at most once per buff.
            buff.AbortBuff();

            if (waitForTrigger != 0) {
                // When waitForTrigger is non-zero, OnBuffTriggerSucc is sent on this GameObject
                // with the buff name.
                gameObject.SendMessage("OnBuffTriggerSucc", buffName);
            }
        };
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.strID = buffName;
        buff.ClearType = ClearType;
        buff.Init(lifetime, 0, reviveRegistener, null, null);
    }

    /// <summary>
    /// Waits the given seconds, then has the captured source heal the target by value.
    /// </summary>
    IEnumerator DelayToHeal(float time, GameUnit source, GameUnit target, float value) {
        yield return new WaitForSeconds(time);

        source.HealTarget(target, value);
    }
}
