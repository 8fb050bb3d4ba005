/*
 * Scatters a defeated boss's gold as up to 16 coin objects in three rings: one coin in place, five
 * near and ten far. All coins start from the hurt point, and the two outer rings share one random
 * rotation. Each coin flies through a list of bounce segments, snapping to the navigation mesh
 * height whenever it falls below it. After landing it turns on its trigger, so a hero who touches
 * it credits its amount through the given callback and sees floating text.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class BossGoldLoot : MonoBehaviour {

    const int circleNum0 = 1;
    const int circleNum1 = 5;
    const int circleNum2 = 10;
    /// <summary>
    /// This equals the 1 + 5 + 10 coins that the three rings throw.
    /// </summary>
    public const int TOTAL_GOLD_COUNT = 16; // 总的金币掉落数，生成过程中会加上误差

    public Func<int> getGoldAmountFunc;
    public Action<int> collectedGoldFunc;

    SpecialEffectTarget speTarget;

    public bool lootOnDead = true;

    /// <summary>
    /// Each config is a list of bounce segments run in order. A segment launches the coin at hSpeed
    /// along its angle and vSpeed upward, then removes vAcc of vertical speed per second until the
    /// coin lands.
    /// </summary>
    BossGoldLootItemAnimData[] inPlaceConfig = new BossGoldLootItemAnimData[]
        {
            new BossGoldLootItemAnimData(){
                // With no hSpeed, the in-place coin only bounces up and down: its first hop rises
                // 9.378² / (2 × 35.542) ≈ 1.24 units in about 0.26 s.
                vSpeed = 9.378f, vAcc = 35.542f
            },
            new BossGoldLootItemAnimData(){
                vSpeed = 7.62f, vAcc = 32.657f
            },
            new BossGoldLootItemAnimData(){
                vSpeed = 4.635f, vAcc = 28.74f
            },
        };
    BossGoldLootItemAnimData[] nearConfig = new BossGoldLootItemAnimData[]
        {
            new BossGoldLootItemAnimData(){
                hSpeed = 2f, 
                vSpeed = 9.378f, vAcc = 46.89f
            },
            new BossGoldLootItemAnimData(){
                hSpeed = 0.2744f, 
                vSpeed = 7.62f, vAcc = 32.657f
            },
            new BossGoldLootItemAnimData(){
                hSpeed = 0.03f, 
                vSpeed = 4.635f, vAcc = 34.76f
            },
        };
    BossGoldLootItemAnimData[] farConfig = new BossGoldLootItemAnimData[]
        {
            new BossGoldLootItemAnimData(){
                hSpeed = 3f, 
                vSpeed = 12f, vAcc = 42.0f
            },
            new BossGoldLootItemAnimData(){
                hSpeed = 1f, 
                vSpeed = 9.986f, vAcc = 42.0f
            },
            new BossGoldLootItemAnimData(){
                hSpeed = 0.11f, 
                vSpeed = 5.27f, vAcc = 28.74f
            },
        };

    public void OnDead() {
    }

    /// <summary>
    /// Nothing is thrown unless this object has a SpecialEffectTarget, both callbacks are set and
    /// the reported total is positive.
    /// </summary>
    public void LootNow() {
        // 金币爆炸
        speTarget = GetComponent<SpecialEffectTarget>();
        if (speTarget == null) {
            return;
        }

        if (getGoldAmountFunc != null && collectedGoldFunc != null) {
            var totalAmount = getGoldAmountFunc();
            if (totalAmount <= 0) {
                return;
            }
            
            // Coins start 1.5 units above the pivot, or at the eff_hurt child when it exists.
            Vector3 startPos = transform.position + Vector3.up * 1.5f;
            var hurtBone = transform.Find("eff_hurt");
            if (hurtBone != null) {
                startPos = hurtBone.position;
            }

            var count = TOTAL_GOLD_COUNT;
            Func<BossGoldLootItemAnimData[], float, bool> PlaceCircle = 
                (animCfg, yAngle) => {
                    int goldAmount = 0;
                    if (count == 1) {
                        goldAmount = totalAmount;
                    } else {
                        // Each share is the remaining total divided by count, times a random
                        // factor of 0.6–1.4, truncated; with a total of 160 and count 16 that is 6
                        // to 14. Shares are taken from what is left, and a share that truncates to
                        // 0 throws no coin and leaves the total unchanged.
                        goldAmount = (int)(1.0f * totalAmount / count * UnityEngine.Random.Range(0.6f, 1.4f));
                    }
                    count--;
                    if (goldAmount > 0) {
                        ThrowGold(startPos, goldAmount, animCfg, yAngle);
                        totalAmount -= goldAmount;
                        return true;
                    }
                    return false;
                };

            // One random offset turns both outer rings together, so each kill gives a different
            // pattern that stays evenly spaced.
            var yAngleBias = UnityEngine.Random.Range(0f, Mathf.PI * 2f);

            // in place
            PlaceCircle(inPlaceConfig, 0);   

            // near
            for (int i=0; i<circleNum1; i++) {
                // Near coins are 72 degrees apart.
                float yAngle = Mathf.PI * 2 / circleNum1 * i;
                yAngle += yAngleBias;
                PlaceCircle(nearConfig, yAngle);
            }

            // far
            for (int i=0; i<circleNum2; i++) {
                // Far coins are PI/5, or 36 degrees, apart, so the ten of them cover the full
                // circle.
                float yAngle = Mathf.PI / 5 * i;
                yAngle += yAngleBias;
                PlaceCircle(farConfig, yAngle);
            }


        }
    }

    void ThrowGold(Vector3 startPos,
                   int amount, 
                   BossGoldLootItemAnimData[] animCfg, 
                   float yAngle) {
        GameObject GoldGo = new GameObject("Gold");
        var script = GoldGo.AddComponent<BossGoldLootItem>();
        GoldGo.transform.position = startPos;
        GoldGo.transform.rotation = Quaternion.Euler(new Vector3(0, UnityEngine.Random.Range(0, 180), 0));

        // The ring angle gets up to ±15 degrees of jitter, converted to radians; the direction of
        // flight comes only from this value.
        script.yAngleInRad = yAngle + UnityEngine.Random.Range(-15f, 15f) / 180f * Mathf.PI;
        script.amount = amount;
        script.animData = animCfg;
        script.collectedGoldFunc = collectedGoldFunc;
        script.animData = animCfg;
        // Delays of 0 to 0.1 s stagger the launches.
        script.delay = UnityEngine.Random.Range(0, 0.1f);

        // The trigger starts disabled, and the coin enables it only after its last bounce, so gold
        // cannot be picked up in mid-air.
        var c = script.gameObject.AddComponent<SphereCollider>();
        c.enabled = false;
        c.isTrigger = true;
        script.gameObject.layer = LayerMask.NameToLayer("Doodad");
        c.center = new Vector3(0, 0.5f, 0);
        c.radius = 1.2f;

        script.Fly();

        EffectCreator.CreateEffectAt(
            21500701, 
            startPos,
            Vector3.zero, 
            eff => {
                TransformEx.AttachTo(eff.transform, GoldGo.transform);
                eff.transform.localPosition = new Vector3(0, 0.3f, 0);
            }, 
            null);
        
    }

}

[Serializable]
public class BossGoldLootItemAnimData {
    public float hSpeed;
    public float vSpeed;
    public float vAcc;

    /// <summary>
    /// Horizontal velocity points along yAngleInRad in the XZ plane: angle 0 moves along +X, and
    /// PI/2 moves along +Z.
    /// </summary>
    public Vector3 GetVelocity(float yAngleInRad) {
        return new Vector3(
            Mathf.Cos(yAngleInRad) * hSpeed, 
            vSpeed, 
            Mathf.Sin(yAngleInRad) * hSpeed);
    }
}

public class BossGoldLootItem : Doodad {
    public int amount = 0;
    public float yAngleInRad = 0;
    public float delay = 0;
    public BossGoldLootItemAnimData[] animData = new BossGoldLootItemAnimData[0];
    public Action<int> collectedGoldFunc;

    /// <summary>
    /// A kinematic Rigidbody without gravity lets the trigger report contacts while script code
    /// moves the coin.
    /// </summary>
    public override void Awake() {
        if (rigidbody == null) {
            var rigidBody = gameObject.AddComponent<Rigidbody>();
            rigidBody.isKinematic = true;
            rigidBody.useGravity = false;
        }
    }

    void Update() {
        transform.Rotate(new Vector3(0, 360f * Time.deltaTime, 0));
    }

    public void Fly() {
        StartCoroutine (Flying ());
    }

    /// <summary>
    /// Segments run strictly one after another, and the collider is enabled only once all of them
    /// have finished.
    /// </summary>
    public IEnumerator Flying() {
        yield return new WaitForSeconds(delay);

        foreach (var animDataEntry in animData) {
            yield return StartCoroutine(FlyingSegement(animDataEntry));
        }

        collider.enabled = true;

        yield break;
    }

    IEnumerator FlyingSegement(BossGoldLootItemAnimData animDataEntry) {
        var velocity = animDataEntry.GetVelocity(yAngleInRad);
        while (true) {
            // 先把速度更新了
            transform.position += velocity * Time.deltaTime;
            // The position moves with the old velocity before gravity is applied, a simple
            // per-frame Euler step.
            velocity.y -= animDataEntry.vAcc * Time.deltaTime;
            NavMeshHit hit;

            // 碰撞处理
            if (NavMesh.SamplePosition(transform.position, out hit, 10.0f, NavMesh.AllAreas)) {
                // Landing is judged by height alone, against the nearest navmesh point within 10
                // units. Once the coin drops below that point, it is lifted onto it and the
                // segment ends, which starts the next bounce.
                Vector3 pos = transform.position;
                if (pos.y < hit.position.y) {
                    pos.y = hit.position.y;
                    transform.position = pos;
                    break;
                } else {
                    transform.position = pos;
                }

                yield return null;            
            } else {
                // With no navmesh within 10 units, the segment ends at once, wherever the coin is.
                break;
            }
        }
    }

    /// <summary>
    /// Only objects with a Warrior component collect the coin; anything else leaves it in place.
    /// </summary>
    public override void OnEnter(GameObject other) {
        var unit = other.GetComponent<Warrior>();
        if (unit == null) {
            return;
        }

        if (collectedGoldFunc != null) {
            collectedGoldFunc(amount);

            // 加字动画
            var hud = unit.hudTarget;
            if (hud != null) {
                hud.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Gold);
            }
        }

        // The coin is destroyed once a Warrior touches it, even when no callback is set.
        Destroy(gameObject);
    }
}
