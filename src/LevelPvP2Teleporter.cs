/*
 * Turns the object into a trigger pad that moves a Warrior to a paired endpoint pad. Both pads
 * then share a cooldown, during which the availability effect is hidden.
 */
using UnityEngine;
using System.Collections;

public class LevelPvP2Teleporter : MonoBehaviour
{
	public GameObject availableEffectGo = null;
	
    [HideInInspector]
    public LevelPvP2Teleporter endpoint = null;
    [HideInInspector]
    public float cd = 30.0f;
    private float cdCountdown = 0f;

    protected void Start()
    {
        // Adds a 1.5 radius sphere when the object has no collider, and marks whichever collider
        // it has as a trigger.
        if (collider == null)
        {
            SphereCollider colider = gameObject.AddComponent<SphereCollider>();
            colider.radius = 1.5f;
        }
        collider.isTrigger = true;

        // Unity sends trigger events only when a rigidbody is involved, so a kinematic one without
        // gravity is added to keep the pad in place.
        if (rigidbody == null)
        {
            Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
            rigidbody.isKinematic = true;
            rigidbody.useGravity = false;
        }

        TypeExtention.SetLayerRecursively(gameObject, LayerMask.NameToLayer("Doodad"));
    }

    protected void OnTriggerEnter(Collider other)
    {
        TryTeleport(other);
    }

    /// <summary>
    /// Handling Stay as well as Enter lets a warrior standing on the pad when the cooldown ends be
    /// teleported without stepping off first.
    /// </summary>
    protected void OnTriggerStay(Collider other)
    {
        TryTeleport(other);
    }

    bool TryTeleport(Collider other)
    {
        if (cdCountdown > 0) return false;

        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null) return false;
        // Both pads start cooling down, so the destination cannot send the warrior straight back.
        StartCoroutine(Cooldown(cd));
        endpoint.StartCoroutine(endpoint.Cooldown(cd));
        // The controller's destination is set to the arrival point before the warp, and Stop then
        // halts any further movement.
        warrior.GetWarriorController().SetDestPoint(endpoint.transform.position, false);
        warrior.navAgent.Warp(endpoint.transform.position);
        warrior.Stop();
        return true;
    }
	
	IEnumerator Cooldown (float time)
	{
		// The countdown starts from the cd field, which TryTeleport also passes in as the
		// argument.
		cdCountdown = cd;
		
		OnCooldownStart();
		while (cdCountdown > 0)
		{
			cdCountdown -= Time.deltaTime;
			yield return null;
		}
		OnCooldownEnd();
	}
	
	void OnCooldownStart ()
	{
		if (availableEffectGo != null) availableEffectGo.SetActive(false);
	}
	
	void OnCooldownEnd ()
	{
		if (availableEffectGo != null) availableEffectGo.SetActive(true);
	}
}
