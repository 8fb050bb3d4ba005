/*
 * A pickup that, after a short arming delay, grants a timed buff shifting one property-mod field.
 * The buff goes to the unit that touches it, or to every self-team warrior in AllWarrior mode, and
 * then the pickup destroys itself and its idle effect. Awake makes it a kinematic trigger body,
 * requests the optional effect asynchronously, and starts Open, which enables the collider after 1
 * s, or 2 s if the effect has not arrived yet. The buff amount is computed once at pickup time.
 */
using UnityEngine;
using System.Collections;

public class ModPropBuffTrap: Doodad
{
	public float lifetime = 5.0f;
	public float healInterval = 0.5f;
	
	public TargetUnitType targetType = TargetUnitType.BothCreatureAndWarrior;
	
	public enum TargetUnitType
	{
		Creature,
		Warrior,
		BothCreatureAndWarrior,
		AllWarrior
	};
    
	public int buffEffectId;
	public PropModField modField;
	public float baseAmount;
	/// <summary>
	/// The added amount is baseAmount + current field value × maxPerc. For example, base 10, a
	/// current value of 200 and maxPerc 0.1 add 30, and exactly 30 is taken away when the buff
	/// ends.
	/// </summary>
	public float maxPerc;
	public string	appearEffectId;
    public string	effectId;
    public string	effectId2;
    public string	disappearEffectId;

	GameObject objBuffEffect;
	#region unity callback
	public override void Awake() 
	{
		// A kinematic, gravity-free rigidbody lets Unity report trigger contacts without physics
		// moving the pickup.
		if (rigidbody == null) 
		{
			Rigidbody rb = gameObject.AddComponent<Rigidbody>();
			rb.isKinematic = true;
			rb.useGravity = false;
		}

		// The collider stays off until Open runs, so nothing can pick the trap up during the
		// arming delay.
		collider.enabled = false;

		if (this.buffEffectId > 0)
		{
			EffectCreator.CreateEffectAt (this.buffEffectId, transform.position, Vector3.zero, (GameObject eff)=>{
				this.objBuffEffect = eff;
			}, null);
		}

		StartCoroutine (Open ());
	}

	private IEnumerator Open()
	{
		yield return new WaitForSeconds (1f);
        
		if (this.buffEffectId > 0 && this.objBuffEffect == null)
		{
			yield return new WaitForSeconds (1f);
		}
        
		collider.enabled = true;
	}

	private void Close()
	{
		collider.enabled = false;
	}

	public override void Start() 
	{
		base.Start();
	}
	#endregion

	public override void OnEnter(GameObject other) 
	{
		var unit = other.GetComponent<GameUnit>();
		if (unit == null) 
		{
			return;
		}
		
		// BothCreatureAndWarrior passes both checks, so any GameUnit is accepted.
		if (this.targetType == TargetUnitType.Creature && !(unit is Creature)) 
		{
			return;
		}
		else if (this.targetType == TargetUnitType.Warrior && !(unit is Warrior)) 
		{
			return;
		}

		if (targetType == TargetUnitType.AllWarrior)
		{
			if (!(unit is Warrior))
			{
				return;
			}

			// Turning the collider off first stops a second unit from collecting the pickup before
			// the destroy takes effect.
			if (collider)
			{
				collider.enabled = false;
			}
            
			for (int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; i++)
			{
				int theIndex = i;

				// Every team member gets its own buff, with the touching unit passed as the
				// source.
				var buff = FightMgr.Instance.listSelfWarriorTeam[theIndex].AddBuff<GenericNormalBuff>(unit);
                
				// The value is computed from each warrior's own field, and modValue1 and modField1
				// are fresh locals each iteration, so each buff's remove delegate subtracts
				// exactly what its apply delegate added.
				float modValue1 = this.baseAmount + FightMgr.Instance.listSelfWarriorTeam[theIndex].GetPropModValue(this.modField) * this.maxPerc;
                
				var modField1 = this.modField;
				
				System.Action<GameUnit, GameUnit> effectApply = delegate(GameUnit effected, GameUnit source) {
					effected.ChangePropModValue(modField1, modValue1, true);		
				};
				
				System.Action<GameUnit, GameUnit> effectRemove = delegate(GameUnit effected, GameUnit source) {
					effected.ChangePropModValue(modField1, -modValue1, false);		
				};
				
				buff.appearEffectId = this.appearEffectId;
				buff.effectId = this.effectId;
				buff.effectId2 = this.effectId2;
				buff.disappearEffectId = this.disappearEffectId;
				buff.Init(this.lifetime, effectApply, effectRemove);
				
			}

			if (this.objBuffEffect != null)
			{
				Destroy (this.objBuffEffect);
				// BuffLoader is told about the pickup only when the idle effect had been created.
				if (BuffLoader.Instance != null)
				{
					BuffLoader.Instance.OnEatBuff();
				}
			}
			Destroy (this.gameObject);
		}
		else
		{
			if (collider)
			{
				collider.enabled = false;
			}
            
			var buff = unit.AddBuff<GenericNormalBuff>(unit);
            
			// Captured once here, so later changes to the unit's field don't change how much the
			// removal subtracts.
			float modValue = this.baseAmount + unit.GetPropModValue(this.modField) * this.maxPerc;
			
			var modField = this.modField;
			
			System.Action<GameUnit, GameUnit> effectApply = delegate(GameUnit effected, GameUnit source) {
				effected.ChangePropModValue(modField, modValue, true);		
			};
			
			System.Action<GameUnit, GameUnit> effectRemove = delegate(GameUnit effected, GameUnit source) {
				effected.ChangePropModValue(modField, -modValue, false);		
			};
			
			buff.appearEffectId = this.appearEffectId;
			buff.effectId = this.effectId;
			buff.effectId2 = this.effectId2;
			buff.disappearEffectId = this.disappearEffectId;
			buff.Init(this.lifetime, effectApply, effectRemove);

			if (this.objBuffEffect != null)
			{
				Destroy (this.objBuffEffect);
				if (BuffLoader.Instance != null)
				{
					BuffLoader.Instance.OnEatBuff();
				}
			}
			Destroy (this.gameObject);
		}
	}
}
