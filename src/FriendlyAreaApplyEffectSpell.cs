/*
 * Applies the configured effects to every friendly unit in an area, after picking a friendly
 * target the same way as the single-target spell. Locally, OnHitTarget applies the effects
 * directly. In server mode, HitTargetInServer sends the ids of eligible friends, and
 * HitTargetFromServer applies the same effects to each unit the server names. No damage is dealt
 * on any of these paths.
 */
using UnityEngine; 

public class FriendlyAreaApplyEffectSpell : NormalSpellBase
{
	#region EditTime Config
    public string stateName = "StateName";
	public SpellEffectBase[] spellEffects;
	public int spellEffectId;
	public float range = 3;
	public float applyEffectRadius = 10;
	public int hitEffectId;
	#endregion

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		
		InitSpellEffectFormulaFloat(spellEffects);
	}
	
    protected override void OnSpellStart()
    {
        CrossFadeState(this.stateName);
        if (curTarget != null && curTarget != caster)
        {
            this.caster.FaceToImmediate(curTarget.transform.position);
        }
        // A zero spellEffectId means no cast visual on the caster.
        if (spellEffectId != 0)
        {
            this.caster.specialEffectTarget.CreateEffect(this.spellEffectId);
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsFriend(this.caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return this.caster.FindNearesetFriend();
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, this.range);
    }

    public override void OnShowWarning()
    {
        if (curTarget != null)
        {
            // The warning is drawn at the target with applyEffectRadius (default 10), while the
            // range check for casting uses the smaller range field (default 3).
            ShowCircleWarningAtTarget(this.applyEffectRadius, SpellWarningType.Friendly, curTarget, true);
        }
    }

    protected override void OnHitTarget()
    {
		// Every friend returned for applyEffectRadius gets all spellEffects in order plus the
		// optional hit visual. This local path applies no height or visibility filter.
		foreach (var target in caster.FindFriendsInRadius(this.applyEffectRadius))
        {
			if (spellEffects != null && spellEffects.Length > 0)
			{
				foreach (var item in spellEffects)
				{
					item.DoEffect(target, caster);
				}
			}
			if(hitEffectId != 0)
			{
				target.specialEffectTarget.CreateEffect(hitEffectId);
			}
        }
    }


    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        for (int i = 0; i < vecSkillDamage.Length; ++i)
        {
            GameUnit gameunit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            // Units that the server names but the client cannot resolve are skipped.
            if (gameunit == null)
                continue;

			if (spellEffects != null && spellEffects.Length > 0)
			{
				foreach (var item in spellEffects)
				{
					item.DoEffect(gameunit, caster);
				}
			}
			if(hitEffectId != 0)
			{
				gameunit.specialEffectTarget.CreateEffect(hitEffectId);
			}
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        GameUnit[] arrUnits = caster.FindFriendsInRadius(this.applyEffectRadius);
        if (arrUnits.Length <= 0)
        {
            return;
        }
            

        // Only the first index slots are filled, because too-high and invisible friends are left
        // out. The message is still sent if that leaves zero ids; the early return above covers
        // only an empty search.
        int index = 0;
        int[] arrayTarget = new int[arrUnits.Length];
        for (int i = 0; i < arrUnits.Length; ++i)
        {
            if (arrUnits[i].IsTooHigh())
            {
                continue;
            }

            if (arrUnits[i].invisible)
            {
                continue;
            }

            arrayTarget[index] = arrUnits[i].pid;
            index++;
        }

        msg.MsgSkill log = new msg.MsgSkill();
        log.CreateSKillHit(this.caster.pid, caster.transform.position, this.skillentry, arrayTarget, index, hitMode, param1, param2, param3, param4 );
        log.SendMsg();
    }

    protected override void OnHitBackTarget(float v)
    {

    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {

    }
}
