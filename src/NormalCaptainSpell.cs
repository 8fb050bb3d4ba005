/*
 * Plays the animation state named by stateName when the spell starts and does nothing else. It
 * targets the given living enemy, or else the nearest enemy. The range test is a sphere overlap,
 * with an extra centre-distance check for boss and elite targets. Every hit, warning and cast hook
 * is an empty override.
 */
using UnityEngine;

public class NormalCaptainSpell : NormalSpellBase
{
	public CaptainSpellType spellType;
	public float range = 8f;
	public string stateName = "Spell0";

	public override float spellRantrge
	{
		get	{ return range; }
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
	}
	
	public override void OnShowWarning()
	{
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
		if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}

	public override bool IsTargetInRange(GameUnit target)
	{
		if (target.IsBoss || target.IsElite)
		{
			// A boss or elite target counts as in range when its centre is closer than range minus
			// RANGE_FIX. Any other target, or a boss or elite outside that distance, goes to the
			// overlap-sphere test.
			if (Vector3.Distance(target.transform.position, caster.transform.position) < range - RANGE_FIX)
			{
				return true;
			}
		}
		return TestInOverlapSphere(target, range);
	}

	protected override void OnHitBackTarget(float v)
	{
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float heigh2 = 0)
	{
	}

	public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{

	}

	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
	{

	}

	protected override void OnHitTarget()
	{

	}

	public virtual void CastImmdiate()
	{

	}

	public virtual void CastToTarget(GameUnit target)
	{

	}

	public virtual void CastAtPosition(Vector3 position)
	{

	}
}
