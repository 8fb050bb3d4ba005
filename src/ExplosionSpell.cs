/*
 * Casts an area blast on enemies. The target is the given unit when it is a living enemy, and
 * otherwise the caster's nearest enemy. The blast reaches every enemy within explosionRadius of
 * that target, or of the caster when there is no target. OnHitTarget applies the hit locally,
 * HitTargetInServer reports the chosen unit ids to the server, and HitTargetFromServer replays the
 * server's damage results. Init prepares the additional effect's formula values, so it runs before
 * any cast.
 */
using UnityEngine;
 

 
public class ExplosionSpell  : NormalSpellBase
{
#region EditTime Config
	public SpellEffectBase additionalEffect;
	public int hurtEffectId; 
    public string stateName = "Spell0";
    public float range = 8f;
	public string missileName = "missile_01";
	public float explosionRadius = 2;
	public string explosionEffectId = string.Empty;
#endregion
    public override float spellRantrge
    {
        get { return range; }
    }
	
	public override void Init(GameUnit caster)
	{
		base.Init (caster);
		InitSpellEffectFormulaFloat(additionalEffect);
	}
	
    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        if (curTarget != null)
        {
            this.caster.FaceToImmediate(curTarget.transform.position);
        }
    }
    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(this.caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return this.caster.FindNearestEnemy();
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, this.range);
    }

    protected override void OnHitBackTarget(float v)
    {
    }
    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }

	
	public override void OnShowWarning ()
	{
		if(curTarget != null)
		{
			// The warning circle uses explosionRadius, the same radius OnHitTarget searches, and
			// is not drawn when there is no target.
			ShowCircleWarningAtTarget(explosionRadius, SpellWarningType.Hostile, curTarget, true);
		}
	}
    protected override void OnHitTarget()
    {
		// Units flagged IsTooHigh are skipped. Each other enemy takes standard damage scaled by
		// finalDmgRatio, then the optional additional effect, then the hurt animation.
		foreach (var target in caster.FindEnemiesInRadius(curTarget != null ? curTarget.transform.position : caster.transform.position, explosionRadius))
		{
			if(target.IsTooHigh())
			{
				continue;
			}
			caster.DamageTarget(target, GetStandardDmgAmount(), true, (float)finalDmgRatio);
			if(additionalEffect != null)
			{
				additionalEffect.DoEffect(target, caster);
			}
            target.PlayHurt(hurtEffectId);
		}
		
		// An empty explosionEffectId means no explosion visual; when it is set, the visual is
		// spawned through the caster's specialEffectTarget.
		if(!string.IsNullOrEmpty(explosionEffectId))
		{
			caster.specialEffectTarget.CreateEffect(explosionEffectId);
		}
    }

    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Entries whose idbeattack no longer resolves to a unit are skipped. In FLY mode the four
        // int params are fixed-point values scaled by 10000, so param1 = 15000 becomes x = 1.5f.
        for (int i = 0; i < vecSkillDamage.Length; ++i)
        {
            GameUnit gameunit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (gameunit == null)
                continue;

            gameunit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            if (hitMode == (short)HIT_MODE.FLY)
            {
                float x = ((float)param1) / 10000.0f;
                float z = ((float)param2) / 10000.0f;
                float yy = ((float)param3) / 10000.0f;
                float fSpeed = ((float)param4) / 10000.0f;

                gameunit.PlayHitFly(caster, x, z, yy, fSpeed);

				// On the fly path the hurt effect is spawned only for a nonzero id, while the
				// other path always passes hurtEffectId to PlayHurt.
				if(hurtEffectId != 0)
				{
					gameunit.specialEffectTarget.CreateEffect(this.hurtEffectId, "eff_hurt");
				}

            }
            else
            {
                gameunit.PlayHurt(hurtEffectId);
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
		GameUnit[] arrUnits = caster.FindEnemiesInRadius(curTarget != null ? curTarget.transform.position : caster.transform.position, explosionRadius);
		if(arrUnits.Length > 0)
		{
            int index = 0;
            // Only the first index slots of arrayTarget are filled, because too-high and invisible
            // units are dropped. With 3 units found and one invisible, index ends at 2 and
            // CreateSKillHit reads 2 ids.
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
    }
}
