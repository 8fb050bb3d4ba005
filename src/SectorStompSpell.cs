/*
 * Stomp. On start it turns the caster to the target and plays stateName. On hit, each enemy in the
 * sector of stompRadius and sectorAngle that has an enabled navigation agent is moved up against
 * the caster, plays its hurt reaction and receives every spell effect. The local hit deals no
 * standard damage. In server mode the same enemies are reported by id, and the server's reply
 * supplies the damage.
 */
using UnityEngine;

public class SectorStompSpell : NormalSpellBase
{
	public float range = 3;
	
	public SpellEffectBase[] spellEffects = null;

	public string stateName = "StateName";

	public int hurtEffectId = 0;

	public FormulaFloat sectorAngle = 60.0f;

	public FormulaFloat stompRadius = 10.0f;

	public override float spellRantrge { get { return range; } }
	
	public override void Init(GameUnit caster) {
		base.Init(caster);
		InitFormulaFloat(stompRadius);
		InitSpellEffectFormulaFloat(spellEffects);
	}

	protected override void OnSpellStart ()
	{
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
		// The warning shows a full circle of stompRadius, although hits are limited to the sector.
		ShowCircleWarning(stompRadius,SpellWarningType.Hostile);
	}

	protected override void OnHitTarget ()
	{
		foreach(GameUnit u in caster.FindEnemiesInSector(stompRadius, sectorAngle)){
			if(u.navAgent == null || !u.navAgent.enabled) continue;//击飞、冰封状态下，放技能点中这些怪的时候角色不会报错
			
			// Places the enemy on the line from the caster, at the sum of both controller radii:
			// radii 0.5 and 0.4 put it 0.9 from the caster's position. An enemy standing exactly
			// on the caster gets a zero direction and is warped onto the caster.
			Vector3 dir = u.transform.position - transform.position;
			dir.Normalize();
			u.navAgent.Warp(transform.position + dir*(caster.characterController.radius + u.characterController.radius));
			u.PlayHurt(hurtEffectId);
			// A null or empty effect list leaves only the pull and the hurt reaction.
			if(spellEffects != null && spellEffects.Length > 0)
			{
				foreach (SpellEffectBase spellEffect in spellEffects) {
					spellEffect.DoEffect(u, caster);
				}
			}
		}
	}
	
	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
	{
		
	}
	
	protected override void OnHitBackTarget(float v)
	{
		
	}

	#region SERVER

	public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit target = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			
			if(target == null) continue;
			
			target.GetDamageByServer(caster, vecSkillDamage[i].nDamage, (byte)vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
			
			if(hitMode == (short)HIT_MODE.FLY)
			{
				// Values arrive in ten-thousandths, so 5000 becomes 0.5. Unlike the local hit,
				// this path applies the server's damage and no spell effects.
				float time = (float)param1/10000;
				float distance = (float)param2/10000;
				float height = (float)param3/10000;
				float height2 = (float)param4/10000;
				target.PlayHitFly(caster, time, distance, height, height2);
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
		GameUnit[] enemys = caster.FindEnemiesInSector(stompRadius, sectorAngle);
		if(enemys.Length <= 0)
		{
			return;
		}
		
		int cnt = 0;
		
		int[] hit = new int[enemys.Length];
		
		
		for (int i = 0; i < enemys.Length; i++)
		{
			// Uses the same agent check as the local hit, so the server is told only of enemies
			// the stomp could move.
			if( enemys[i].navAgent == null || !enemys[i].navAgent.enabled  ) continue;
			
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
	#endregion
}
