/*
 * A healing pickup for units. Awake gives it a kinematic, gravity-free rigidbody so it receives
 * trigger events, disables its collider, requests the pickup effect, and starts Open. Open enables
 * the collider after one second, or after two if the effect has not arrived. On entry, targetType
 * decides who may take the pickup. AllWarrior gives a periodic heal buff to every warrior in the
 * fight manager's own team list, while the other types heal only the unit that entered. In both
 * cases the collider is disabled, the pickup effect is destroyed with a BuffLoader notice, and the
 * pickup object is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HpBuffTrap : Doodad
{
    /// <summary>
    /// Each tick heals baseAmount + maxHpPerc * max HP. For example, 50 and 0.02 on 2000 max HP
    /// heal 90.
    /// </summary>
    public float baseAmount;
    public float maxHpPerc;
    public float lifetime = 5f;
    public float healInterval = 0.5f;
    public int buffEffectId;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    private GameObject objBuffEffect;
    public ModPropBuffTrap.TargetUnitType targetType = ModPropBuffTrap.TargetUnitType.BothCreatureAndWarrior;//是否只对warrior

    public override void Awake()
    {
        if (this.rigidbody == null)
        {
            Rigidbody body = gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
        }

        this.collider.enabled = false;

        if (buffEffectId > 0)
        {
            EffectCreator.CreateEffectAt(buffEffectId, transform.position, Vector3.zero, (GameObject eff) =>
                {
                    if (eff == null)
                        return;
                    
                    objBuffEffect = eff;
                }, null);
        }

        StartCoroutine(Open());
    }

    IEnumerator Open()
    {
        yield return new WaitForSeconds(1f);

        // At most one extra second is waited for the pickup effect before the collider opens.
        if (buffEffectId > 0 && objBuffEffect == null)
        {
            yield return new WaitForSeconds(1f);
        }

        this.collider.enabled = true;
    }

    void Close()
    {
        this.collider.enabled = false;
    }

    public override void Start()
    {
        base.Start();
    }

    public override void OnEnter(GameObject other)
    {
        GameUnit effectTarget = other.GetComponent<GameUnit>();
        if (effectTarget == null)
        {
            return;
        }

        // The Creature and Warrior types reject other kinds of unit. BothCreatureAndWarrior passes
        // any GameUnit, as does any type not tested here.
        if (targetType == ModPropBuffTrap.TargetUnitType.Creature && effectTarget is Creature == false)
        { return; }

        if (targetType == ModPropBuffTrap.TargetUnitType.Warrior && effectTarget is Warrior == false)
        { return; }

        // A warrior has to enter to trigger AllWarrior, but then the whole team list is healed,
        // not just the warrior that entered.
        if (targetType == ModPropBuffTrap.TargetUnitType.AllWarrior)
        {
            if (effectTarget is Warrior == false)
                return;
            // The collider is disabled before the buffs are added, so a second entry cannot use
            // the pickup again.
            if (this.collider)
            {
                this.collider.enabled = false;
            }
            for (int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; i++)
            {
                // val copies i so each lambda captures its own index. A captured for-loop variable
                // is shared, so each lambda would read its final value, the list count.
                int val = i;
                GenericPeriodicBuff buff = FightMgr.Instance.listSelfWarriorTeam[val].AddBuff<GenericPeriodicBuff>(FightMgr.Instance.listSelfWarriorTeam[val]);

                Action<GameUnit, GameUnit, int> periodic = (effected, source, index) =>
                { 
                    // The list entry and its max HP are read again on every tick, so the heal
                    // follows any change to that entry.
                    effected.HealTarget(FightMgr.Instance.listSelfWarriorTeam[val], baseAmount + FightMgr.Instance.listSelfWarriorTeam[val].maxHp * maxHpPerc);
                };

                buff.appearEffectId = this.appearEffectId;
                buff.effectId = this.effectId;
                buff.effectId2 = this.effectId2;
                buff.disappearEffectId = this.disappearEffectId;
                buff.Init(lifetime, healInterval, periodic, null, null);
            }

            if (objBuffEffect != null)
            {
                GameObject.DestroyObject(objBuffEffect);

                if (BuffLoader.Instance != null)
                {
                    BuffLoader.Instance.OnEatBuff();
                }
            }

            GameObject.DestroyObject(this.gameObject);
            // Returning here stops the single-target path below from also running.
            return;
        }

        if (this.collider)
        {
            this.collider.enabled = false;
        }
        GenericPeriodicBuff buff1 = effectTarget.AddBuff<GenericPeriodicBuff>(effectTarget);

        Action<GameUnit, GameUnit, int> periodic1 = (effected, source, index) =>
        {   
            // The lambda captures effectTarget, so every tick heals the unit that entered, using
            // its current max HP.
            effectTarget.HealTarget(effectTarget, baseAmount + effectTarget.maxHp * maxHpPerc);
        };

        buff1.appearEffectId = this.appearEffectId;
        buff1.effectId = this.effectId;
        buff1.effectId2 = this.effectId2;
        buff1.disappearEffectId = this.disappearEffectId;

        buff1.Init(lifetime, healInterval, periodic1, null, null);

        if (objBuffEffect != null)
        {
            GameObject.DestroyObject(objBuffEffect);

            if (BuffLoader.Instance != null)
            {
                BuffLoader.Instance.OnEatBuff();
            }
        }

        GameObject.DestroyObject(this.gameObject);
    }
}
