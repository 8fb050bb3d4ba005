/*
 * Plays an animation while the caster is invisible, and hands off to SpellNext when the caster
 * raises onFireNext. Init subscribes to that event and OnDestroy unsubscribes. Invisibility
 * acquired at spell start is released on interrupt or on finish.
 */
using UnityEngine;
using System.Collections;

public class PassiveChainSpell : NormalSpellBase
{
	public NormalSpellBase SpellNext;
	public string stateName = "StateName";
	public float range = 3f;

	public override float spellRantrge
	{
		get { return range; }
	}

	public override void Init(GameUnit caster)
	{
		base.Init(caster);

		if (caster != null)
		{
			caster.onFireNext += OnFireNext;
		}
	}

	private void OnDestroy()
	{
		if (caster != null)
		{
			caster.onFireNext -= OnFireNext;
		}
	}

	protected override void OnInterrupt()
	{
		caster.ReleaseInvisible();
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
		caster.AcquireInvisible();

		if (SpellNext != null)
		{
			// Gives the chained spell this spell's level before it can be fired.
			SpellNext.level = level;
		}

		if (curTarget != null)
		{
			// Turns the caster to the target at once so the follow-up spell starts facing it.
			caster.FaceToImmediate(curTarget.transform.position);
		}
	}

	protected override void OnSpellFinish()
	{
		caster.ReleaseInvisible();
	}

	public void OnFireNext()
	{
		// Acts only while this spell is processing, so onFireNext raised outside a cast is
		// ignored. It casts SpellNext at the same target, then cleans up this spell.
		if (isProcessing)
		{
			if (SpellNext != null)
			{
				SpellNext.Cast(curTarget);
			}
			Cleanup();
		}
	}

	IEnumerator StartLinkSpell()
	{
		yield return null;
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
		if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{

	}

	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
	{

	}

	public override bool IsTargetInRange(GameUnit target)
	{
		return TestInOverlapSphere(target, range);
	}

	public override void OnShowWarning()
	{
	}

	protected override void OnHitTarget()
	{
	}

	protected override void OnHitBackTarget(float v)
	{
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
	{
	}

	protected override void OnHitForward(float v)
	{

	}

	protected override void OnHitBack(float v)
	{

	}
}
