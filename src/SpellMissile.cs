/*
 * A homing projectile. Awake turns the object into a kinematic trigger on the Missile layer, and
 * Launch records speed, target, aim bone and hit callback. Update steers toward the target, or
 * flies straight once the target is gone. Trigger contacts with units call the callback, which
 * returns true to end the missile; the object is removed after its destroy delay, or once it is
 * farther than maxDist from its launch point.
 */
using System;
using UnityEngine;

public class SpellMissile : MonoBehaviour
{
	private bool launched;

	private float speed;

	private string targetBp = "eff_hurt";

	private Vector3 startPosition;

	private float maxDist = 20;

	private float minLifetime;

	private float destroyDelay;

	private bool destroyed;

	private Func<GameUnit> targetRefGetter;

	private Func<GameUnit, bool> onTriggered;

	private CTimer tCheckStayInterval = new CTimer();

	/// <summary>
	/// The target is kept only as the getter returned by MakeSafeRef and is re-evaluated on every
	/// read; assigning null clears the getter.
	/// </summary>
	private GameUnit target
	{
		get
		{
			if(this.targetRefGetter == null)
			{
				return null;
			}
			return this.targetRefGetter();
		}
		set
		{
			this.targetRefGetter = ((value == null) ? null : value.MakeSafeRef());
		}
	}

	private void Awake()
	{

		Collider coll = this.GetComponent<Collider>();
		if(coll == null)
		{
			Debug.LogWarning("Missile do not attached a collider!");
			coll = this.gameObject.AddComponent<BoxCollider>();
		}
		// Trigger events need a trigger collider and a rigidbody; making the rigidbody kinematic
		// and gravity-free keeps physics from moving the missile, so only Update positions it.
		coll.isTrigger = true;
		Rigidbody rb = this.GetComponent<Rigidbody>();
		if(rb == null)
		{
			rb = this.gameObject.AddComponent<Rigidbody>();
		}
		rb.useGravity = false;
		rb.isKinematic = true;
		gameObject.layer = LayerMask.NameToLayer("Missile");
	}

	public void SetMaxDist(float fMaxDist)
	{
		maxDist = fMaxDist;
	}

	public void Launch(float speed, GameUnit target, string targetBp, Func<GameUnit, bool> onTriggered)
	{
		this.speed = speed;
		this.target = target;
		this.targetBp = targetBp;
		this.onTriggered = onTriggered;
		this.startPosition = this.transform.position;
		this.launched = true;
	}

	private void Update()
	{
		if(!this.launched)
		{
			return;
		}
		// After a hit the missile keeps moving until destroyDelay runs out. minLifetime only
		// counts down from zero in this class, so the copied delay is already negative and removal
		// comes on the next frame.
		if(this.destroyed)
		{
			this.destroyDelay -= Time.deltaTime;
			if(this.destroyDelay < 0f)
			{
				this.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
		this.minLifetime -= Time.deltaTime;
		GameUnit unit = this.target;
		if(unit != null && !unit.isDead)
		{
			// The missile aims at the child named targetBp, or at the unit's root if there is
			// none. Each step is capped at the distance to the unit's root, so a single frame
			// cannot carry the missile past it.
			Transform dest = unit.transform.FindRecursively(this.targetBp);
			if(dest == null)
			{
				dest = unit.transform;
			}
			Vector3 dir = dest.position - this.transform.position;
			Quaternion rot = Quaternion.LookRotation(dir);
			this.transform.rotation = rot;
			this.transform.position += this.transform.forward * Mathf.Min(this.speed * Time.deltaTime,
				(unit.transform.position - this.transform.position).magnitude);
		}
		else
		{
			this.transform.position += this.transform.forward * this.speed * Time.deltaTime;
		}
		if((this.transform.position - this.startPosition).magnitude > maxDist)
		{
			this.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(this.gameObject);
		}
		
	}

	private void OnTriggerEnter(Collider other)
	{
		if(destroyed)
		{
			return;
		}
		GameUnit unit = other.GetComponent<GameUnit>();
		if(unit == null)
		{
			return;
		}
		if(this.onTriggered != null)
		{
			bool result = this.onTriggered(unit);
			// Arms the timer that OnTriggerStay polls before it re-runs the callback on units
			// still overlapping the missile.
			tCheckStayInterval.StartUp(1f);
			if(result)
			{
				this.destroyDelay = this.minLifetime;
				this.destroyed = true;
			}
		}
	}

	private void OnTriggerStay(Collider other)
	{
		if(destroyed)
		{
			return;
		}
		if (tCheckStayInterval.IsActive() && tCheckStayInterval.ToNextTime())
		{
			GameUnit unit = other.GetComponent<GameUnit>();
			if(unit == null)
			{
				return;
			}
			if(this.onTriggered != null)
			{
				bool result = this.onTriggered(unit);
				if(result)
				{
					this.destroyDelay = this.minLifetime;
					this.destroyed = true;
				}
			}
		}
		
	}

}
