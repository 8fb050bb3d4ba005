/*
 * A pickup that hops to a random nearby floor point and heals when the player's active warrior
 * touches it. Awake turns its collider off and starts the drop. The collider comes back on only
 * after the arc ends and the trap snaps to the floor. On contact it adds a GenericPeriodicBuff
 * whose tick callback heals the active warrior, every living teammate, or a LevelPvP2Tower, and
 * then it destroys itself.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BuffTrap : Doodad
{
    public float baseAmount;
    public float maxHpPerc;
    public bool isToAllHero;
    public float lifetime = 5f;
    public float healInterval = 0.5f;
    public float minHealRate = 0.01f;
    public float maxHealRate = 0.1f;
    public string appearEffectId;
    public string effectId;
    public string effectId2;
    public string disappearEffectId;
    bool dropped;
    public bool effectOnTower;
    LevelPvP2Tower tower;

    /// <summary>
    /// Unity sends trigger messages only when one side has a Rigidbody, so a kinematic one without
    /// gravity is added if none exists. The tower is looked up only once, here.
    /// </summary>
    public override void Awake()
    {
        if (rigidbody == null)
        {
            var rb = gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
        }
        if (effectOnTower)
        {
            tower = FindObjectOfType<LevelPvP2Tower>();
        }
        // Kept off while falling so the trap cannot be collected in mid-air.
        collider.enabled = false;
        Drop();
    }

    public void Drop()
    {
        Vector3 destPos = FindTheRadomPos();
        StartCoroutine(Dropping(destPos));
    }

    IEnumerator Dropping(Vector3 destPos)
    {
        yield return StartCoroutine(MoveToGround(destPos, 40, 0.8f));
        collider.enabled = true;
    }

    /// <summary>
    /// Tries up to 10 random offsets within ±3 on x and z. Each try casts down from 10 units above
    /// onto the Floor layer, up to 50 units, then snaps the hit to the nav mesh within 5 units. The
    /// first success is raised 0.01 so it sits just above the floor. If all ten tries fail, the
    /// trap keeps its current position.
    /// </summary>
    Vector3 FindTheRadomPos()
    {
        NavMeshHit hit;
        for (int i = 0; i < 10; i++)
        {
            float x = UnityEngine.Random.Range(-3f, 3f);
            float z = UnityEngine.Random.Range(-3f, 3f);
            Ray ray = new Ray();
            ray.origin = transform.position + new Vector3(x, 10, z);
            ray.direction = -Vector3.up;
            RaycastHit rayHit;
            int mask = 1 << LayerMask.NameToLayer("Floor");
            if (Physics.Raycast(ray, out rayHit, 50, mask))
            {
                if (NavMesh.SamplePosition(rayHit.point, out hit, 5, NavMesh.AllAreas))
                {
                    return hit.position + Vector3.up * 0.01f;
                }
            }
        }
        return transform.position;
    }

    /// <summary>
    /// Moves along a parabola. x and z advance linearly toward destPos. y starts upward at vy =
    /// g*totalTime/2, which brings it back to the start height at totalTime. With g 40 and 0.8 s,
    /// vy is 16 and the peak at 0.4 s is 3.2 above the start. The y of destPos is not used, so
    /// OnDroppedEnd sets the final height.
    /// </summary>
    IEnumerator MoveToGround(Vector3 destPos, float g, float totalTime)
    {
        Vector3 startPos = transform.position;

        float runTime = 0;
        float vx = (destPos.x - startPos.x) / totalTime;
        float vz = (destPos.z - startPos.z) / totalTime;
        float vy = g * totalTime / 2;

        while (true)
        {
            // The check comes before advancing, so the last drawn frame can pass totalTime
            // slightly. OnDroppedEnd then sets the resting position.
            if (totalTime <= runTime)
            {
                OnDroppedEnd();
                yield break;
            }

            Vector3 dest = startPos;
            runTime += Time.deltaTime;
            dest.x += runTime * vx;
            dest.z += runTime * vz;

            dest.y += vy * runTime - 0.5f * g * runTime * runTime;

            transform.position = dest;

            yield return null;
        }

    }

    /// <summary>
    /// Casts from 2 units above down onto the Floor layer and places the trap 0.01 above the hit.
    /// Without a hit, the arc's end position stays.
    /// </summary>
    void OnDroppedEnd()
    {
        Ray ray = new Ray();
        ray.origin = transform.position + Vector3.up * 2;
        ray.direction = -Vector3.up;
        RaycastHit rayHit;
        int mask = 1 << LayerMask.NameToLayer("Floor");
        if (Physics.Raycast(ray, out rayHit, 50, mask))
        {
            transform.position = rayHit.point + Vector3.up * 0.01f;
        }
        dropped = true;
    }

    private IEnumerator Open()
    {        //开门时间
        yield return new WaitForSeconds(1f);
        collider.enabled = true;
    }

    void Close()
    {
        collider.enabled = false;
    }

    public override void Start()
    {
        base.Start();
    }

    /// <summary>
    /// Only the active warrior collects the trap; other units and other warriors pass through.
    /// </summary>
    public override void OnEnter(GameObject other)
    {
        Warrior warrior = other.GetComponent<Warrior>();

        if (warrior == null)
            return;

        if (FightMgr.Instance.activeWarrior != warrior)
            return;

        // Turned off at once so further contacts cannot apply the buff again before the destroy
        // takes effect.
        if (collider)
        {
            collider.enabled = false;
        }

        // In tower mode the tower is healed instead of any warrior, and FixTower does its own
        // destroy.
        if (effectOnTower)
        {
            FixTower();
            return;
        }

        if (isToAllHero)
        {
            // Each non-null, living warrior in the self list gets its own buff. effectTarget is
            // declared inside the loop, so each callback heals its own warrior.
            List<Warrior> allTeamates = ControllerPvE.Instance.selfWarriorsList;
            for (int i = 0; i < allTeamates.Count; i++)
            {
                if (allTeamates[i] != null && !allTeamates[i].isDead)
                {
                    GameUnit effectTarget = allTeamates[i];
                    GenericPeriodicBuff buff = effectTarget.AddBuff<GenericPeriodicBuff>(effectTarget);
                    System.Action<GameUnit, GameUnit, int> callback = (effected, source, index) =>
                    {
                        // Each tick heals baseAmount plus maxHpPerc of max HP, read at tick time.
                        // For example, base 50, maxHp 2000 and maxHpPerc 0.05 give 150.
                        effectTarget.HealTarget(effectTarget, baseAmount + effectTarget.maxHp * maxHpPerc);
                    };
                    buff.appearEffectId = appearEffectId;
                    buff.effectId = effectId;
                    buff.effectId2 = effectId2;
                    buff.disappearEffectId = disappearEffectId;
                    buff.Init(lifetime, healInterval, callback);
                }
            }
        }
        else
        {
            // Without isToAllHero, only the warrior that touched the trap is buffed.
            GameUnit effectTarget = FightMgr.Instance.activeWarrior;
            GenericPeriodicBuff buff = effectTarget.AddBuff<GenericPeriodicBuff>(effectTarget);
            System.Action<GameUnit, GameUnit, int> callback = (effected, source, index) =>
            {
                effectTarget.HealTarget(effectTarget, baseAmount + effectTarget.maxHp * maxHpPerc);
            };
            buff.appearEffectId = appearEffectId;
            buff.effectId = effectId;
            buff.effectId2 = effectId2;
            buff.disappearEffectId = disappearEffectId;
            buff.Init(lifetime, healInterval, callback);
        }


		DestroyObject(gameObject);
    }

    /// <summary>
    /// Adds the buff to the tower, with the active warrior as the source. If no tower was found in
    /// Awake, it only logs and returns, and the object stays with its collider off.
    /// </summary>
    public void FixTower()
    {
        var effectTarget = FightMgr.Instance.activeWarrior;

        if (tower == null)
        {
            Debug.LogWarning("Can not find tower");
            return;
        }

        GenericPeriodicBuff buff = tower.AddBuff<GenericPeriodicBuff>(effectTarget);
        System.Action<GameUnit, GameUnit, int> callback = (effected, source, index) =>
        {
            if (!tower.isDead)
            {
                // A new rate between minHealRate and maxHealRate is drawn each tick. For example,
                // maxHp 5000 at rate 0.04 heals 200, and the int cast drops any fraction.
                float healRate = UnityEngine.Random.Range(minHealRate, maxHealRate);
                int healTotal = (int)(tower.maxHp * healRate);
                tower.HealTarget(tower, healTotal);
            }
        };
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.Init(lifetime, healInterval, callback);

		DestroyObject(gameObject);
    }
}
