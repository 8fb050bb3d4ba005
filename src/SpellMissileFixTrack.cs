/*
 * A stationary timed explosive: once launched it does not move. It explodes either when the hit
 * callback accepts a unit or when minLifetime, 2 seconds by default, runs out. An explosion spawns
 * an optional effect and damages every enemy of the caster within explosionRadius by the spell's
 * standard damage amount. Removal destroys the parent object when there is one, so a carrier
 * parent goes with it.
 */
using System;
using UnityEngine;

public class SpellMissileFixTrack : MonoBehaviour
{
	private bool launched;
	public float minLifetime = 2f;
	public int explosionEffectId = 0;
	public float explosionRadius = 2f;
	private float destroyDelay;

	private bool destroyed;
	private string targetBp = "eff_hurt";
	private Func<GameUnit> targetRefGetter;
	private Func<GameUnit, bool> onTriggered;

	private GameUnit caster;
	private NormalSpellBase spellLink;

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

	public void Launch(GameUnit caster, NormalSpellBase spell, GameUnit target, string targetBp, Func<GameUnit, bool> onTriggered)
	{
		this.caster = caster;
		this.spellLink = spell;
		this.target = target;
		this.targetBp = targetBp;
		this.onTriggered = onTriggered;
		this.launched = true;
	}
	
	private void Update()
	{
		if(!this.launched)
		{
			return;
		}
		// This flag is set by a trigger hit that has already exploded, so this path removes the
		// object without exploding a second time.
		if(this.destroyed)
		{
			this.gameObject.SetActive(false);
			if(transform.parent != null)
			{
				UnityEngine.Object.Destroy(transform.parent.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
			return;
		}
		this.minLifetime -= Time.deltaTime;

		if(minLifetime < 0)
		{
			Explosion();

			this.gameObject.SetActive(false);
			if(transform.parent != null)
			{
				UnityEngine.Object.Destroy(transform.parent.gameObject);
			}
			else
			{
				UnityEngine.Object.Destroy(this.gameObject);
			}
		}

	}

	/// <summary>
	/// Uses caster and spellLink from Launch. It is reached only after Launch has run, through
	/// Update's launched check or through a non-null onTriggered.
	/// </summary>
	void Explosion()
	{
		// An id of 0 or below skips the visual effect but still applies the damage.
		if(explosionEffectId > 0)
		{
			EffectCreator.CreateEffectAt(explosionEffectId, transform.position, Vector3.zero, null, null);
		}

		GameUnit[] units = caster.FindEnemiesInRadius(transform.position, explosionRadius);
		foreach(GameUnit unit in units)
		{
			caster.DamageTarget(unit, spellLink.GetStandardDmgAmount(), false, 0f);
			unit.PlayHurt(0);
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
			if(result)
			{
				this.destroyDelay = this.minLifetime;
				this.destroyed = true;
				Explosion();
			}
		}
	}
}
