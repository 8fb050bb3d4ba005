/*
 * A lobbed projectile. Launch picks a ground point under the target, or fRange ahead of the
 * caster, builds a three-point arc through a raised midpoint and hands movement to iTween. Update
 * only tilts the nose and checks for arrival. Coming within 0.2 of the ground point calls the
 * callback once with the missile's transform, after which the object is removed.
 */
using System;
using UnityEngine;

public class SpellParabolicMissile : MonoBehaviour
{
	private bool launched;
	private float speed;
	private Vector3 startPosition;
	private float maxDist = 20;
	private float minLifetime;
	private float destroyDelay;
	private bool destroyed;
	private Func<GameUnit> targetRefGetter;
	private Func<Transform, bool> onTriggered;
	private float tAccumalteTime = 0f;
	private float fVeticalSpeed;
	private int nMoveStage = 0;
	private Vector3 vTargetPosition = Vector3.zero;
	private float StartAngle = 0f;
	private Vector3 center = Vector3.zero;
	private float tTotalTime = 0;
	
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
	
	public void SetMaxDist(float fMaxDist)
	{
		maxDist = fMaxDist;
	}
	
	public void Launch(float speed, GameUnit caster, GameUnit target, float fRange, Func<Transform, bool> onTriggered)
	{
		this.speed = speed;
		this.target = target;
		this.onTriggered = onTriggered;
		this.startPosition = this.transform.position;

		Vector3 vAngle = this.transform.localEulerAngles;
		// Unity reports pitch in the range 0 to 360. Values above 270 are shifted so an upward
		// tilt becomes negative; for example, 330 becomes -30.
		if(vAngle.x > 270)
			vAngle.x -= 360;
		this.StartAngle = vAngle.x;
		if(target != null)
		{
			vTargetPosition = target.transform.position;
		}
		else
		{
			vTargetPosition = this.transform.position + caster.transform.forward * fRange;
		}
		
		
		Ray ray = new Ray(vTargetPosition, Vector3.down);
		
		RaycastHit hit;
		// Drops the aim point onto the first Floor hit up to 500 units below it; without a hit,
		// the point stays where it is.
		if(Physics.Raycast(ray, out hit, 500, (1 << LayerMask.NameToLayer("Floor"))))
		{
			vTargetPosition = hit.point;
		}

		// The arc height is the vertical speed times half the straight-line flight time, minus 4
		// times that half-time squared. Example: speed 10 and pitch -30 give a vertical speed of
		// 5, and a 10-unit distance gives a half-time of 0.5, so the height is 2.5 - 1 = 1.5. Long
		// shots can make the height negative and put the midpoint below the line.
		fVeticalSpeed = speed * Mathf.Sin(Mathf.Deg2Rad * Mathf.Abs(this.StartAngle));

		float fVecDis =  Vector3.Distance(this.startPosition, vTargetPosition);
		tTotalTime = fVecDis / speed;
		
		float ts = fVecDis / speed / 2;
		float fAccelation = fVeticalSpeed * ts - 4 * ts * ts;
		center = this.transform.position + (vTargetPosition - this.transform.position) / 2 + Vector3.up * fAccelation;
										
		Vector3[] keyPoint = new Vector3[]{ startPosition,  center, vTargetPosition};
		// The path always takes 1.5 seconds with easeOutQuint, whatever the speed or distance.
		iTween.MoveTo(gameObject,
		              iTween.Hash("path", keyPoint, "time", 1.5f , "easetype", iTween.EaseType.easeOutQuint, "looptype", iTween.LoopType.none,
		            		  "movetopath", false, "isdestroy", true));

		this.launched = true;
	}
	
	private void Update()
	{
		if(!this.launched)
		{
			return;
		}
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

		// For the first 0.2 seconds the pitch eases from the launch angle to level, then toward 45
		// degrees nose-down. Lerp clamps its factor, so with speed 10 each phase finishes 0.1
		// seconds after it starts.
		if(tAccumalteTime < 0.2f)
		{
			Vector3 vAngle = this.transform.localEulerAngles;
			float fAngle = Mathf.Lerp(this.StartAngle, 0, (tAccumalteTime + Time.deltaTime) * speed);
			vAngle.x = fAngle;
			this.transform.localEulerAngles = vAngle;
		}
		else
		{
			Vector3 vAngle = this.transform.localEulerAngles;
			float fAngle = Mathf.Lerp(0, 45, (tAccumalteTime  + Time.deltaTime - 0.2f) * speed);
			vAngle.x = fAngle;
			this.transform.localEulerAngles = vAngle;
		}
		tAccumalteTime += Time.deltaTime;

		// The destroyed check makes the callback fire only once. Because minLifetime only counts
		// down from zero here, the copied delay is negative and removal follows on the next frame.
		if((this.transform.position - vTargetPosition).magnitude < 0.2f && !destroyed)
		{
			if(this.onTriggered != null)
			{
				this.onTriggered(this.transform);
			}

			this.destroyDelay = this.minLifetime;
			this.destroyed = true;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
	}

	private void OnTriggerStay(Collider other)
	{

	}
}
