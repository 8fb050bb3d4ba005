/*
 * A pickup that heals a linked tower. Awake gives the object a kinematic, gravity-free rigidbody,
 * disables its collider, requests the pickup effect, and starts Open. Open enables the collider
 * after one second, or after two if the effect has not arrived yet. The first warrior to enter
 * uses up the pickup. The tower gets a periodic buff that heals a random share of its max HP on
 * each tick. Then the pickup effect is destroyed, BuffLoader is notified, and the pickup object is
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HealTowerBuff : Doodad
{
    public LevelPvP2Tower tower;

    public float lifetime = 5f;
    public float healInterval = 0.5f;
    public float minHealRate = 0.01f;
    public float maxHealRate = 0.1f;
    public int buffEffectId;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;

    private GameObject objBuffEffect;

    public override void Awake()
    {
        // Trigger events need a rigidbody on one side, so one is added when missing; being
        // kinematic and gravity-free, it stays in place.
        if (this.rigidbody == null)
        {
            Rigidbody body = gameObject.AddComponent<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
        }

        this.collider.enabled = false;

        if (buffEffectId > 0)
        {
            // The callback sets objBuffEffect, which Open and OnEnter check, so both handle it
            // still being null.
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

        // At most one extra second is waited; after that the collider opens whether or not the
        // effect exists.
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
        GameUnit warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        {
            return;
        }

        // The collider is disabled first so that a second entry cannot use the pickup before the
        // object is destroyed.
        if (this.collider)
        {
            this.collider.enabled = false;
        }

        GenericPeriodicBuff buff = tower.AddBuff<GenericPeriodicBuff>(warrior);
        Action<GameUnit, GameUnit, int> periodic = (effected, source, index) =>
        {
            // A tick heals nothing once the tower is dead.
            if (!tower.isDead)
            {
                // The float Random.Range includes both ends. With the defaults, each tick heals 1%
                // to 10% of max HP, for example 50 to 500 on a 5000 HP tower, truncated to an int.
                float rate = UnityEngine.Random.Range(minHealRate, maxHealRate);
                int healAmount = (int)(tower.maxHp * rate);
                tower.HealTarget(tower, healAmount);
            }
        };

        buff.appearEffectId = this.appearEffectId;
        buff.effectId = this.effectId;
        buff.effectId2 = this.effectId2;
        buff.disappearEffectId = this.disappearEffectId;

        buff.Init(lifetime, healInterval, periodic, null, null);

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
