/*
 * An event that puts a periodic heal buff on warriors when fired. With isToAllHero set, every
 * non-null warrior in the PvE controller's own list gets one; otherwise only the active warrior
 * does. Each tick heals the target by baseAmount plus maxHpPerc of its max HP. The buff also gets
 * the configured lifetime, interval and effect ids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrapHealingBuff : DamageEventBase
{
    public float baseAmount;
    public float maxHpPerc;
    public float lifetime = 5f;
    public float healInterval = 0.5f;
    public bool isToAllHero;

    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;

    protected GameUnit caster;

    public override void Awake()
    {
        base.Awake();

        // The DamageObject on this object is stored as caster; the heals below use each target as
        // its own healer.
        caster = gameObject.GetComponent<DamageObject>();
    }

    public override void OnFire()
    {
        if (isToAllHero)
        {
            List<Warrior> Wlist = ControllerPvE.Instance.selfWarriorsList;
            // Null entries in the list are skipped, so only live references get a buff.
            for (int i = 0; i < Wlist.Count; i++)
            {
                if(Wlist[i] != null){  
                    // effectTarget is declared inside the loop body, so each lambda captures its
                    // own warrior.
                    GameUnit effectTarget = Wlist[i];

                    GenericPeriodicBuff buff = effectTarget.AddBuff<GenericPeriodicBuff>(effectTarget);
                    Action<GameUnit, GameUnit, int> periodic = (effected, source, index) =>
                    {
                        // With baseAmount 30 and maxHpPerc 0.01, a warrior with 1500 max HP gains
                        // 45 per tick.
                        effectTarget.HealTarget(effectTarget, baseAmount + effectTarget.maxHp * maxHpPerc);
                    };

                    buff.appearEffectId = this.appearEffectId;
                    buff.effectId = this.effectId;
                    buff.effectId2 = this.effectId2;
                    buff.disappearEffectId = this.disappearEffectId;

                    buff.Init(lifetime, healInterval, periodic, null, null);
                }
            }
        }
        else
        {
            // Without isToAllHero the buff goes only to the active warrior.
            GameUnit effectTarget = FightMgr.Instance.activeWarrior;

            GenericPeriodicBuff buff = effectTarget.AddBuff<GenericPeriodicBuff>(effectTarget);
            Action<GameUnit, GameUnit, int> periodic = (effected, source, index) =>
            {
                effectTarget.HealTarget(effectTarget, baseAmount + effectTarget.maxHp * maxHpPerc);
            };

            buff.appearEffectId = this.appearEffectId;
            buff.effectId = this.effectId;
            buff.effectId2 = this.effectId2;
            buff.disappearEffectId = this.disappearEffectId;

            buff.Init(lifetime, healInterval, periodic, null, null);
        }
    }
}
