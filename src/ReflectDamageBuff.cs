/*
 * Reflects part of each positive incoming hit to all enemies within reflectRadius and reduces the
 * hit by reducePerc. Optional callbacks run with the unit and source on apply and unapply. A
 * positive count limits how many hits are handled before the buff flags itself expired.
 */
using UnityEngine;
using System;

public class ReflectDamageBuff : NormalBuff
{
	/// <summary>
	/// -1 means unlimited hits. Any other value is counted down once per handled hit.
	/// </summary>
	public int count = -1;
    public int triggerEffectId;

    public float reflectPerc = 0.1f;
    public float reducePerc = 0.0f;
    public float reflectRadius = 3.0f;

	private bool shieldActive;

    private Action<GameUnit, GameUnit> onApply;
    private Action<GameUnit, GameUnit> onUnapply;

	public void Init(float lifetime, int count = -1, Action<GameUnit, GameUnit> onApply = null, Action<GameUnit, GameUnit> onUnapply = null)
	{
		this.count = count;
        this.onApply = onApply;
        this.onUnapply = onUnapply;

		base.Init(lifetime);
	}

	protected override void OnApply()
	{
		shieldActive = true;

        if (onApply != null)
        {
            onApply(this.effected, this.source);
        }

		if(effected != null)
		{
			effected.onShieldTrigger += OnShieldTrigger;     
		}
	}
	
	protected override void OnUnapply()
	{
		shieldActive = false;

        if (onUnapply != null)
        {
            onUnapply(this.effected, this.source);
        }
		
		if(effected != null)
		{
			effected.onShieldTrigger -= OnShieldTrigger;     
		}
	}

	public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
	{
		if(!shieldActive || expired) return;

        if (eventParam.dmgAmount <= 0.0f) return;

        if (triggerEffectId != 0)
        {
            SpecialEffectTarget specialEffectTarget = this.GetComponent<SpecialEffectTarget>();
            specialEffectTarget.CreateEffect(triggerEffectId);
        }

        // Example: a 200 hit with reflectPerc 0.1 deals 20 to each enemy in range, and reducePerc
        // 0.25 leaves 150 for the unit.
        float reflectDamageAmount = eventParam.dmgAmount * reflectPerc;

        var enemies = effected.FindEnemiesInRadius(reflectRadius);
        foreach (var enemy in enemies)
        {
            // Each reflected hit sits between an acquire and release of the enemy's disable-shield
            // effect, and the pair stays balanced.
            enemy.AcquireDisableShieldEffect();
            effected.DamageTarget(enemy, reflectDamageAmount);
            enemy.ReleaseDisableShieldEffect();
        }

        eventParam.dmgAmount *= Mathf.Clamp01(1.0f - reducePerc);

        // Example: with count 2, the second handled hit brings it to 0 and sets markAsExpired, and
        // Update removes the buff next frame. A count of 0 passed to Init goes negative and never
        // expires this way.
        if(count == -1) return;
        count--;
		if(count == 0)
		{
            markAsExpired = true;
		}

	}
}
