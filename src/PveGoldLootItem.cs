/// <summary>
/// 所有掉金币的地方都在用。。。
/// </summary>
public class PveGoldLootItem : Doodad
{
    /// <summary>
    /// Gold value credited through collectedGoldFunc and carried by the FlyingGold visual.
    /// </summary>
    public int amount;
    public float yAngleInRad = 0f;
    /// <summary>
    /// Must be set before Drop, because it is invoked after landing.
    /// </summary>
    public System.Action<int> collectedGoldFunc;

    bool dropped = false;
    float autoPickTimer = 0f;

    public float delay = 0f;
    float autoPickTime = 0f;

    public override void Awake()
    {
        autoPickTime = UnityEngine.Random.Range(1f, 2f);
        // Adds a kinematic rigidbody without gravity when none exists, so the collider takes part
        // in trigger events while position stays script-driven.
        if (rigidbody == null)
        {
            var r = gameObject.AddComponent<UnityEngine.Rigidbody>();
            r.isKinematic = true;
            r.useGravity = false;
        }
    }

    void Update()
    {

        // Spins a full turn per second around Y from the moment it exists, including during the
        // fall.
        transform.Rotate(new UnityEngine.Vector3(0f, 360f * UnityEngine.Time.deltaTime, 0f));
    }




    public void Drop()
    {      
        // The landing point is chosen now; the arc starts after delay.
        var destPos = FindTheRadomPos();
        StartCoroutine(Dropping(destPos));
    }

    System.Collections.IEnumerator Dropping(UnityEngine.Vector3 destPos)
    {
        yield return new UnityEngine.WaitForSeconds(delay);

        yield return StartCoroutine(MoveToGround(destPos, 20f, 0.8f));

        // The collider is switched on only after the arc ends.
        collider.enabled = true;
        
    }

    /// <summary>
    /// Tries up to 10 random points within ±3 units on X and Z. Each try casts down from 10 units
    /// above onto the Floor layer and snaps the hit to the nearest NavMesh point within 5 units,
    /// raised 0.01 to sit just above the surface.
    /// </summary>
    UnityEngine.Vector3 FindTheRadomPos()
    {
        UnityEngine.NavMeshHit toNavHitInfo;
        UnityEngine.Ray ray = new UnityEngine.Ray();
        for (int i = 0; i < 10; i++)
        {
            float x = UnityEngine.Random.Range(-3f, 3f);
            float z = UnityEngine.Random.Range(-3f, 3f);
            ray.origin = this.transform.position + new UnityEngine.Vector3(x, 10f, z);
            ray.direction = -UnityEngine.Vector3.up;
            UnityEngine.RaycastHit hitInfo;
            int floorAppendMask = 1 << UnityEngine.LayerMask.NameToLayer("Floor");
            if (UnityEngine.Physics.Raycast(ray, out hitInfo, 50f, floorAppendMask))
            {
                if (UnityEngine.NavMesh.SamplePosition(hitInfo.point, out toNavHitInfo, 5, -1))
                {
                    return toNavHitInfo.position + UnityEngine.Vector3.up * 0.01f;
                }
            }
        }
        // If all 10 tries fail, it falls back to a random offset at the current height.
        return this.transform.position + new UnityEngine.Vector3(UnityEngine.Random.Range(-3f, 3f), 0f, UnityEngine.Random.Range(-3f, 3f));
    }

    /// <summary>
    /// Ballistic arc: the horizontal speed covers the distance in totalTime, and vy = g*totalTime/2
    /// brings the height back to its start at totalTime. With g 20 and 0.8 s, vy is 8 and the peak
    /// is 1.6 units at 0.4 s.
    /// </summary>
    System.Collections.IEnumerator MoveToGround(UnityEngine.Vector3 destPos, float g, float totalTime)
    {
        UnityEngine.Vector3 startPos = this.transform.position;
        float runTime = 0f;
        float vx = (destPos.x - startPos.x) / totalTime;
        float vz = (destPos.z - startPos.z) / totalTime;
        float vy = g * totalTime / 2;
        while (true)
        {
            if (totalTime <= runTime)
            {
                OnDroppedEnd();
                break;
            }
            UnityEngine.Vector3 dest = startPos;
            // Time is advanced before the position is applied, so the last step can pass totalTime
            // slightly; OnDroppedEnd then snaps the object to the floor.
            runTime += UnityEngine.Time.deltaTime;
            dest.x += runTime * vx;
            dest.z += runTime * vz;
            dest.y += vy * runTime - 0.5f * g * runTime * runTime;
            this.transform.position = dest;
            yield return null;
        }


        // The gold rests on the ground for half a second before it is credited.
        yield return new UnityEngine.WaitForSeconds(0.5f);

        // The amount is credited here; the flying gold that follows is only visual.
        collectedGoldFunc(amount);

        bool isGoldRep = false;
        // Only a LevelGuardScript level can set isGoldRep; every other level takes the effect
        // path.
        if (LevelScript.Instance is LevelGuardScript)
        {
            var script = LevelScript.Instance as LevelGuardScript;
            isGoldRep = script.isGoldRep;
        }

        if (!isGoldRep)
        {
            // Spawns effect 10002103, attaches FlyingGold to it and destroys this loot object at
            // once. flyTime grows by 0.1 s per unit of distance, so 6 units gives 1.0 s.
            EffectCreator.CreateEffectAt(10002103, this.transform.position, UnityEngine.Vector3.zero, (go => 
            {
                if (go != null)
                {
                    FlyingGold gold = go.AddComponent<FlyingGold>();
                    gold.target = FightMgr.Instance.activeWarrior;
                    gold.targetBp = "eff_hurt";
                    gold.flyTime = 0.4f + UnityEngine.Vector3.Distance(go.transform.position, FightMgr.Instance.activeWarrior.transform.position) * 0.1f;
                    gold.amount = amount;
                }


            }), null);

            UnityEngine.Object.Destroy(gameObject);
        }
        else
        {
            // In guard levels this object itself flies to the active warrior and is not destroyed
            // here.
            FlyingGold gold = gameObject.AddComponent<FlyingGold>();
            gold.target = FightMgr.Instance.activeWarrior;
            gold.targetBp = "eff_hurt";
            gold.flyTime = 0.4f + UnityEngine.Vector3.Distance(this.transform.position, FightMgr.Instance.activeWarrior.transform.position) * 0.1f;
            gold.amount = amount;
        }
    }

    /// <summary>
    /// Casts down from 2 units above to settle exactly on the Floor; if nothing is hit, the arc's
    /// end position is kept.
    /// </summary>
    void OnDroppedEnd()
    {
        UnityEngine.Ray ray = new UnityEngine.Ray();
        ray.origin = this.transform.position + UnityEngine.Vector3.up * 2f;
        ray.direction = -UnityEngine.Vector3.up;
        UnityEngine.RaycastHit hitInfo;
        int floorAppendMask = 1 << UnityEngine.LayerMask.NameToLayer("Floor");
        if (UnityEngine.Physics.Raycast(ray, out hitInfo, 50f, floorAppendMask))
        {
            this.transform.position = hitInfo.point + UnityEngine.Vector3.up * 0.01f;
        }
        dropped = true;
    }
}
