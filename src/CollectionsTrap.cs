/*
 * A collectible that counts warrior pickups in a static counter shared by every instance and
 * reports the new count to BuffLoader. Awake requests a visual effect asynchronously and keeps the
 * collider off until Open enables it after a delay. The first qualifying unit to touch the trap
 * sends the effect flying to the UI and destroys the trap.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CollectionsTrap : Doodad
{
    public int buffEffectId;
    GameObject objBuffEffect;
    /// <summary>
    /// Shared by all traps, so the count persists until Clean resets it to zero.
    /// </summary>
    public static int collectNum;

    public bool isOnlyWarrior;

    public override void Awake()
    {
        if (rigidbody == null)
        {
            var rb = gameObject.AddComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.useGravity = false;
        }


        collider.enabled = false;

        if (buffEffectId > 0)
        {
            // The effect arrives through the callback. A null result leaves objBuffEffect unset.
            EffectCreator.CreateEffectAt(buffEffectId, transform.position, Vector3.zero, (obj) =>
            {
                if (obj == null)
                {
                    return;
                }
                objBuffEffect = obj;
            });
        }

        StartCoroutine(Open());
    }

    private IEnumerator Open()
    {
        //开门时间
        yield return new WaitForSeconds(1f);

        // If the effect is still missing after the first second, waits one more second and then
        // opens regardless.
        if (buffEffectId > 0 && objBuffEffect == null)
        {
            yield return new WaitForSeconds(1f);
        }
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

    public override void OnEnter(GameObject other)
    {
        GameUnit unit = other.GetComponent<GameUnit>();

        if (unit == null)
            return;

        // With isOnlyWarrior set, other units are ignored. Otherwise any GameUnit closes the trap,
        // but only warriors raise the count.
        if (isOnlyWarrior && !(unit is Warrior))
        {
            return;
        }

        if (collider)
        {
            collider.enabled = false;
        }

        // Without a BuffLoader nothing is counted, but the trap is still destroyed.
        if (BuffLoader.Instance != null)
        {
            if (objBuffEffect != null)
            {
                FlyingObjectToUI flyPos = objBuffEffect.AddComponent<FlyingObjectToUI>();
                flyPos.flyTime = 1f;
            }

            if (unit is Warrior)
            {
                collectNum++;
                BuffLoader.Instance.OnEnterBuff(collectNum);
            }
        }


		DestroyObject(gameObject);
    }

    public static void Clean()
    {
        collectNum = 0;
    }
}
