/*
 * A two-stage homing missile driven by the missleFly coroutine that Launch starts. One Launch
 * overload takes a TrackTargetSpell for unit hits, with a hit callback and a no-target callback.
 * The other takes explicit values with a ground callback. Whichever callback is set decides both
 * the flight branch and how OnTriggerEnter reacts. Enemies in a rectangle in front of the caster
 * are scanned once at launch, and one of them is picked at random as the first target.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrackMissile : MonoBehaviour
{
	private float initSpeed = 1f;
	private float speedAcceleration;
	private float angleAcceleration;
	private Vector3 casterForward;
	private float maxExistTime = 10f;
	private bool destroyed;
	private string targetBp = "eff_hurt";
	private float anglePower = 1.8f;
	private float angleAdd = 0f;
	private float maxDistance = 3f;

	private Func<GameUnit> targetRefGetter;
	private Func<GameUnit, bool> onTriggered;
	private Action<Vector3> onTriggerGround;

	private GameUnit caster = null;

	private float width = 0;
	private float length = 0;

	private Action<Vector3> triggerNone;

	private TrackTargetSpell parentSpell = null;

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
	
	/// <summary>
	/// Unit-hit mode: width, length, speeds and maxDistance come from the parent spell, which is
	/// also told about each target chosen.
	/// </summary>
	public void Launch(GameUnit caster, TrackTargetSpell parentSpell, float angleAcceleration, float anglePower, Func<GameUnit, bool> onTriggered, Action<Vector3> triggerNone)
	{
		this.parentSpell = parentSpell;
		this.caster = caster;
		this.width = parentSpell.width;
		this.length = parentSpell.length;
		this.initSpeed = parentSpell.initSpeed;

		this.onTriggered = onTriggered;
		this.triggerNone = triggerNone;
		this.speedAcceleration = parentSpell.speedAcceleration;
		this.angleAcceleration = angleAcceleration;

		this.anglePower = anglePower;
		this.maxDistance = parentSpell.maxDistance;
		this.StartCoroutine(this.missleFly());
	}

	/// <summary>
	/// Ground-hit mode: there is no parent spell or unit callback, so the flight heads for a
	/// position and only a Floor contact ends it early.
	/// </summary>
	public void Launch(GameUnit caster, float width, float length, float initSpeed,float speedAcceleration, float angleAcceleration,
	                   float anglePower, float maxDistance, Action<Vector3> onTriggerGround)
	{
		this.caster = caster;
		this.width = width;
		this.length = length;
		this.initSpeed = initSpeed;
		this.onTriggerGround = onTriggerGround;
		this.speedAcceleration = speedAcceleration;
		this.angleAcceleration = angleAcceleration;

		this.anglePower = anglePower;
		this.maxDistance = maxDistance;
		this.StartCoroutine(this.missleFly());
	}
	
	/// <summary>
	/// The miss fly.
	/// 第一阶段是水平飞行一小段距离，第二阶段是转向然后飞行。
	/// </summary>
	/// <returns>The miss fly.</returns>
	IEnumerator missleFly()
	{
		//空中锁定
		GameUnit[] units = this.caster.FindEnemiesInFrontRect(this.width, this.length, null);


		Vector3 caster_pos = this.caster.transform.position;
		float yValue = caster_pos.y;
		
		float stage1Timer = 0f;

		Vector3 startPos = this.transform.position;
		Vector3 startForward = this.transform.forward;

		// Default ground-mode destination, one unit ahead of the caster at the caster's height,
		// used when the scan found nobody.
		Vector3 destPos = this.caster.transform.position + this.caster.transform.forward.normalized;
		destPos.y = this.caster.transform.position.y;

		int team = caster.team;

		//初始一小段向前飞行
		while(true)
		{
			yield return null;
			stage1Timer += Time.deltaTime * initSpeed;
			this.transform.position += this.transform.forward * Time.deltaTime * initSpeed;

			// Stage one ends when the missile is farther than maxDistance from its start, however
			// long that takes.
			if((this.transform.position - startPos).magnitude > maxDistance)
			{
				break;
			}
		}

		// If the caster died or was removed during stage one, the flight ends with no callback.
		if(this.caster == null || this.caster.isDead)
		{
			UnityEngine.Object.Destroy(this.gameObject);
			yield break;
		}

		Vector3 lastSpeed = this.transform.forward * initSpeed;
		lastSpeed.y = 0;

		Quaternion rot = this.transform.rotation;
		
		float stage2Timer = 0f;

		//飞向第一个目标
		if(this.onTriggered != null)
		{
			GameUnit destUnit = null;
			Transform destTransform = null;
			if(units != null && units.Length > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, units.Length);
				destUnit = units[randomIndex];
			}

			if(this.parentSpell != null)
				this.parentSpell.ResetCurTarget(destUnit);

			if(destUnit != null)
			{
				// Aims at a child named target_point if the unit has one, and otherwise at its
				// root.
				destTransform = destUnit.transform.FindRecursively("target_point") ?? destUnit.transform;
			}

			//转向并飞向目标
			while(true)
			{
				yield return null;
				// A missing or dead target triggers a fresh search within length of the missile,
				// at the caster's launch height and against the caster's team. This search also
				// runs on the first frame when the initial scan found nobody. If it fails,
				// triggerNone gets the current position and the missile is destroyed.
				if(destUnit == null || destUnit.isDead)
				{
					Vector3 nextPos = this.transform.position;
					nextPos.y = yValue;
					GameUnit[] nextunits = FightMgr.Instance.FindEnemiesInRadius(nextPos, this.length, team, null);
					if(nextunits.Length > 0)
					{
						destUnit = nextunits[UnityEngine.Random.Range(0, nextunits.Length)];
					}

					if(this.parentSpell != null)
						this.parentSpell.ResetCurTarget(destUnit);

					if(destUnit == null || destUnit.isDead)
					{
						if(this.triggerNone != null)
						{
							this.triggerNone(this.transform.position);
						}
						UnityEngine.Object.Destroy(this.gameObject);
						yield break;
					}

					destTransform = destUnit.transform.FindRecursively("target_point") ?? destUnit.transform;
				}

				stage2Timer += Time.deltaTime;
				// The heading blends from the launch direction toward the target by stage2Timer
				// raised to anglePower, times angleAcceleration, with Lerp clamping the factor at
				// 1. Example: anglePower 1.8 and angleAcceleration 2 give a factor of about 0.57
				// after 0.5 seconds and full lock-on by about 0.68 seconds.
				this.transform.forward = Vector3.Lerp(startForward.normalized, (destTransform.position - this.transform.position).normalized,
				                                      Mathf.Pow(stage2Timer, anglePower) * this.angleAcceleration);

				// Speed grows linearly from initSpeed, adding speedAcceleration for each second of
				// stage two.
				this.transform.position += this.transform.forward * Time.deltaTime * (initSpeed + speedAcceleration * stage2Timer);	//缓慢加速

				// Stage two lasts at most maxExistTime (10 seconds); the missile is then destroyed
				// without any callback.
				if(stage2Timer > maxExistTime)
				{
					UnityEngine.Object.Destroy(this.gameObject);
					yield break;
				}
			}
		}
		else if(this.onTriggerGround != null)
		{
			if(units != null && units.Length > 0)
			{
				int randomIndex = UnityEngine.Random.Range(0, units.Length);
				if(units[randomIndex] != null)
					destPos = units[randomIndex].transform.position;
			}

			//转向并飞向目标
			while(true)
			{
				yield return null;
				stage2Timer += Time.deltaTime;
				this.transform.forward = Vector3.Lerp(startForward.normalized, (destPos - this.transform.position).normalized,
				                                      Mathf.Pow(stage2Timer, anglePower) * this.angleAcceleration);
				
				this.transform.position += this.transform.forward * Time.deltaTime * (initSpeed + speedAcceleration * stage2Timer);	//缓慢加速
				
				if(stage2Timer > maxExistTime)
				{
					UnityEngine.Object.Destroy(this.gameObject);
					yield break;
				}
			}
		}
		yield return null;
	}
	
	private void OnTriggerEnter(Collider other)
	{
		if(this.destroyed)
		{
			return;
		}


		// In unit mode, a contact that is not a GameUnit is ignored, and a callback that returns
		// false lets the missile fly on.
		if(this.onTriggered != null)
		{
			GameUnit unit = other.gameObject.GetComponent<GameUnit>();
			if(unit == null)
			{
				return;
			}
			
			if(this.onTriggered != null)
			{
				bool result = this.onTriggered(unit);
				
				if(result)
				{
					this.destroyed = true;
					// Deactivating the object also stops the missleFly coroutine at once.
					this.gameObject.SetActive(false);
					UnityEngine.Object.Destroy(this.gameObject);
				}
			}
		}
		else if(this.onTriggerGround != null)
		{
			// Ground mode reacts only to the Floor layer, and reports the impact position before
			// the missile is removed.
			if(other.gameObject.layer == LayerMask.NameToLayer("Floor"))
			{
				this.onTriggerGround(this.transform.position);
				
				this.destroyed = true;
				this.gameObject.SetActive(false);
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}
	}
}
