/*
 * Sector attack. On start it turns the caster to the target and plays stateName, and hits land on
 * enemies in a sector of sectorRadius and sectorAngle; range only decides whether a target is
 * close enough to cast. Hits take one of three paths. HitTargetInServer gathers the ids of
 * eligible enemies and sends them in a skill message. HitTargetFromServer applies the damage the
 * server reports. HitTargetInLocal, OnHitTarget and OnHitTargetFly deal standard damage and the
 * additional effect locally.
 */
using UnityEngine;

public class SectorDamageSpell : NormalSpellBase {
	
	public float range = 3;
	
	public string stateName = "StateName";
	
	public int hurtEffectId = 0;
	
	public float sectorAngle = 60;
	
	public float sectorRadius = 6;
	
	public SpellEffectBase additionalEffect;

	public override float spellRantrge { get { return range; } }

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitSpellEffectFormulaFloat(additionalEffect);
    }
	
	protected override void OnSpellStart () {
		
		CrossFadeState( stateName );
		
		//设置方向
		if(curTarget != null) caster.FaceToImmediate(curTarget.transform.position);
	}
	
	public override GameUnit SelectTarget(GameUnit tint)
	{
		if(tint != null && GameUnit.IsEnemy(caster,tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}
	
	public override bool IsTargetInRange (GameUnit target)
	{
		return TestInOverlapSphere(target,range);
	}

	public override void OnShowWarning(){
		ShowSectorWarning(sectorRadius, sectorAngle,SpellWarningType.Hostile);
	}
	
	#region SERVER
	
	public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit target = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			
			if(target == null) continue;
			
			target.GetDamageByServer(caster, vecSkillDamage[i].nDamage, (byte)vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);

			DoEnemyHitInLocalEnd(target);
			
			if(hitMode == (short)HIT_MODE.FLY)
			{
				// The server sends hit-fly values as integers in ten-thousandths, so a param1 of
				// 15000 becomes a time of 1.5.
				float time = (float)param1/10000;
				float distance = (float)param2/10000;
				float height = (float)param3/10000;
				float height2 = (float)param4/10000;
				target.PlayHitFly(caster, time, distance, height, height2);
				// A flying target shows the hurt effect only when an id is set. Ground hits pass
				// the id, zero included, to PlayHurt.
				if(hurtEffectId != 0)
				{
					target.specialEffectTarget.CreateEffect(hurtEffectId,"eff_hurt");
				}
			}
			else 
			{		
				target.PlayHurt(hurtEffectId);
			}
		}
	}
	
	protected override void HitTargetInServer(short hitMode = (short)HIT_MODE.NORMAL, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		GameUnit[] enemys = caster.FindEnemiesInSector(sectorRadius, sectorAngle);
		
		// With no enemies no message is sent. If enemies exist but all are filtered out below, a
		// message is still sent with a count of zero.
		if(enemys.Length <= 0)
		{
			return;
		}

		int cnt = 0;
		
		// Sized for every enemy, but only the first cnt slots are filled. For example, 4 enemies
		// with one invisible give cnt 3, and hit[3] stays 0.
		int[] hit = new int[enemys.Length];
		
		
		for (int i = 0; i < enemys.Length; i++)
		{				
			// Units that are too high are left out unless the hit mode is FLY.
			if(hitMode != (short)HIT_MODE.FLY && enemys[i].IsTooHigh()){
				continue;
			}
			
			if(enemys[i].invisible) continue;
			
			{
				hit[cnt] = enemys[i].pid;
				cnt++;
			}
			
		}
		
		msg.MsgSkill msgSkill = new msg.MsgSkill();
		msgSkill.CreateSKillHit(caster.pid,
		                        caster.transform.position,
		                        skillentry,
		                        hit,
					            cnt,
					            hitMode,
					            param1,
					            param2,
					            param3,
					            param4);
		msgSkill.SendMsg();
	}
	
	protected override void HitTargetInLocal(short hitMode = (short)HIT_MODE.NORMAL, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
	{
		// Unlike the server path, this loop does not skip invisible enemies.
		foreach(GameUnit enemy in caster.FindEnemiesInSector(sectorRadius,sectorAngle))
		{
			if(hitMode != (short)HIT_MODE.FLY && enemy.IsTooHigh()){
				continue;
			}
			
			caster.DamageTarget(enemy, GetStandardDmgAmount());
			
			if (additionalEffect != null){
				additionalEffect.DoEffect(enemy, caster);
			}
			
			if(hitMode == (short)HIT_MODE.FLY)
			{
				enemy.PlayHitFly(caster, param1, param2, param3, param4);
				if(hurtEffectId > 0){
					enemy.specialEffectTarget.CreateMirrorEffect(hurtEffectId,"eff_hurt");
				}
			}
			else
			{
				enemy.PlayHurt(hurtEffectId);
			}
			
			DoEnemyHitInLocalEnd(enemy);
		}
	}
	
	#endregion
	
	protected override void OnHitTarget ()
	{
		foreach(GameUnit u in caster.FindEnemiesInSector(sectorRadius,sectorAngle))
		{
			// Always skips units that are too high, while OnHitTargetFly below hits every unit in
			// the sector.
			if(u.IsTooHigh()) continue;
			
			caster.DamageTarget(u, GetStandardDmgAmount());

			if (additionalEffect != null){
				additionalEffect.DoEffect(u, caster);
			}
			
			u.PlayHurt(hurtEffectId);
		}
	}
	
	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
	{
		foreach(GameUnit u in caster.FindEnemiesInSector(sectorRadius,sectorAngle))
		{
			caster.DamageTarget(u, GetStandardDmgAmount());
			
			if (additionalEffect != null){
				additionalEffect.DoEffect(u, caster);
			}
			u.PlayHitFly(caster, time, distance, height, height2);
		}
	}
	
	protected override void OnHitBackTarget(float v)
	{
		// Knocks back every enemy in the sector without dealing damage.
		foreach(GameUnit m in caster.FindEnemiesInSector(sectorRadius,sectorAngle))
		{
			m.HitBack(caster, v);
		}
	}
}
