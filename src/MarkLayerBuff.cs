/*
 * Stacking mark whose layer count multiplies both its damage reduction and its reflected damage.
 * Init subscribes to onShieldTrigger and onThornsTrigger, and OnDestroy unsubscribes them, so the
 * subscription lasts as long as the component. Each layer picks its visual from effectIds, and
 * both handlers are ignored on multiplayer levels.
 */
using UnityEngine;

public sealed class MarkLayerBuff : NormalBuff
{
	public string markName = string.Empty;

	public string[] effectIds;
	public int curMarkLayer;

	public float reduceDmg;
	public float thornsAmount;

	public void Init(float leftTime, string markName, string[] effectIds, float reduceDmg, float thornsAmount)
	{
        lifetime = leftTime;
        this.markName = markName;
        this.effectIds = effectIds;
        this.reduceDmg = reduceDmg;
        this.thornsAmount = thornsAmount;
        curMarkLayer = 1;
        // effectId has to be set before Init(leftTime), because Init calls StartSpecialEffect,
        // which reads it. effectIds must therefore have at least one entry.
        effectId = this.effectIds[curMarkLayer - 1];
        Init(leftTime);
        if (effected != null)
        {
            effected.onShieldTrigger += OnShieldTrigger;
            effected.onThornsTrigger += OnThornsTrigger;
        }
	}

    void OnDestroy()
    {
        if (effected != null)
        {
            effected.onShieldTrigger -= OnShieldTrigger;
            effected.onThornsTrigger -= OnThornsTrigger;
        }
    }

    /// <summary>
    /// Adds a layer, swaps the looping visual for effectIds[layer-1], and restarts the timer. The
    /// array needs at least as many entries as the new layer, or the index is out of range.
    /// FinishSpecialEffect also plays any disappear effect at every step.
    /// </summary>
    public void ToNextMarkLayer()
    {
        curMarkLayer++;
        FinishSpecialEffect();
        effectId = effectIds[curMarkLayer - 1];
        StartSpecialEffect();
        ResetLeftTime();
    }

	public void OnThornsTrigger(ThornsEventParam eventParam)
	{
		if(expired) return;

        if (LevelBase.IsMultiPlayerLevel())
        {
            return;
        }

		if(thornsAmount <= 0) return;
		
		if(eventParam.dmgAmount > 0.0f && !eventParam.source.invisible)
		{
            // Example: 100 damage, thornsAmount 0.1 and 3 layers send 100 × 0.1 × 3 = 30 pure
            // damage back to a visible attacker.
            eventParam.source.GetDamageByResult(effected, eventParam.dmgAmount * thornsAmount * curMarkLayer, HitResult.Pure);
		}
	}

	public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
	{
		if(expired) return;
        if (LevelBase.IsMultiPlayerLevel())
        {
            return;
        }
		// Example: reduceDmg 0.1 with 3 layers multiplies the hit by 0.7, so 100 becomes 70.
		eventParam.dmgAmount *= 1.0f - reduceDmg * curMarkLayer;
	}
}
