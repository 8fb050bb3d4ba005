/*
 * A single reward pickup. After Drop it waits delay, arcs to a random floor point nearby, snaps to
 * the floor and arms itself. Once landed it spins and picks itself up after 1 to 2 seconds, or
 * sooner when clicked or touched by a Warrior. Pick passes the GameObject and reward to
 * collectedItemFunc and destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
///   Pve蛋池里掉落的道具(场景段落)
/// </summary>
/// 
public class PveItemLootItem : Doodad
{
    public RewardTemplate rewardItem;
    public float delay = 0f;
    public System.Action<GameObject, RewardTemplate> collectedItemFunc;

    bool dropped = false;
    float autoPickTimer = 0f;
    float autoPickTime = 0f;

    public override void Awake()
    {
        // Each item gets its own auto-pickup wait of 1 to 2 seconds.
        autoPickTime = UnityEngine.Random.Range(1f, 2f);
        if (rigidbody == null)
        {
            Rigidbody r= gameObject.AddComponent<Rigidbody>();
            r.isKinematic = true;
            r.useGravity = false;
        }
    }

    void Update()
    {
        // Nothing happens before landing; OnDroppedEnd sets dropped.
        if (!dropped)
            return;

        transform.Rotate(new Vector3(0f, 90f * Time.deltaTime, 0f));

        autoPickTimer += Time.deltaTime;

        // Auto-pickup goes through OnClick, the same path as a player click.
        if (autoPickTimer > autoPickTime)
        { 
            OnClick();
            autoPickTimer = 0f;
        }
    }


    public void Drop()
    {      
        Vector3 destPos = FindTheRadomPos();
        StartCoroutine(Dropping(destPos));
    }

    IEnumerator Dropping(Vector3 destPos)
    {
        yield return new WaitForSeconds(delay);
        // g is 40, so with 0.8 s vy is 16 and the peak is 3.2 units at 0.4 s.
        yield return StartCoroutine(MoveToGround(destPos, 40f, 0.8f));
        collider.enabled = true;
    }

    Vector3 FindTheRadomPos()
    {
        NavMeshHit toNavHitInfo;
        Ray ray = new Ray();
        for (int i = 0; i < 10; i++)
        {
            float x = UnityEngine.Random.Range(-3f, 3f);
            float z = UnityEngine.Random.Range(-3f, 3f);
            ray.origin = this.transform.position + new Vector3(x, 10f, z);
            ray.direction = -Vector3.up;
            RaycastHit hitInfo;
            int floorAppendMask = 1 << LayerMask.NameToLayer("Floor");
            if (Physics.Raycast(ray, out hitInfo, 50f, floorAppendMask))
            {
                if (NavMesh.SamplePosition(hitInfo.point, out toNavHitInfo, 5, -1))
                {
                    return toNavHitInfo.position + Vector3.up * 0.01f;
                }
            }
        }
        // If all 10 tries miss, the item lands back where it started and only hops in place.
        return this.transform.position;
    }

    IEnumerator MoveToGround(Vector3 destPos, float g, float totalTime)
    {
        Vector3 startPos = this.transform.position;
        float runTime = 0f;
        float vx = (destPos.x - startPos.x) / totalTime;
        float vz = (destPos.z - startPos.z) / totalTime;
        // vy = g*totalTime/2 returns the height to its start at totalTime.
        float vy = g * totalTime / 2;
        while (true)
        {
            if (totalTime <= runTime)
            {
                OnDroppedEnd();
                break;
            }
            Vector3 dest = startPos;
            runTime += Time.deltaTime;
            dest.x += runTime * vx;
            dest.z += runTime * vz;
            dest.y += (vy * runTime - 0.5f * g * runTime * runTime);
            this.transform.position = dest;
            yield return null;
        }
    }

    void OnDroppedEnd()
    {
        Ray ray = new Ray();
        ray.origin = this.transform.position + Vector3.up * 2f;
        ray.direction = -Vector3.up;
        RaycastHit hitInfo;
        int floorAppendMask = 1 << LayerMask.NameToLayer("Floor");
        if (Physics.Raycast(ray, out hitInfo, 50f, floorAppendMask))
        {
            this.transform.position = hitInfo.point + Vector3.up * 0.01f;
        }
        // Enables the spin and the auto-pickup timer in Update.
        dropped = true;
    }



    /// <summary>
    /// collectedItemFunc is optional here; the object is destroyed either way.
    /// </summary>
    public void Pick()
    {   
        if (collectedItemFunc != null)
        {
            collectedItemFunc(gameObject, rewardItem);
        }

        UnityEngine.Object.Destroy(gameObject);
    }

    public override void OnClick()
    {
        Pick();
    }

    public override void OnEnter(GameObject other)
    {
        // Only objects carrying a Warrior component cause a pickup.
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
            return;

        Pick();
    }


}
