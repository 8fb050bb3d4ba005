/*
 * A combo on one target. Each cast plays the next state in subSpellConfig, wrapping round, and the
 * combo starts over after more than 1.5 seconds without a cast. Only the current target is hit,
 * and only while it is inside a 90-degree sector of radius range; the hurt effect comes from the
 * step played last. Server mode sends at most that target's id and applies the damage the server
 * replies with.
 */
using UnityEngine;

public class SeqStatesAttackSpell : NormalSpellBase {
	#region constant define in important for clone data
	
	[System.Serializable]
	public class SubSpellConfig{
		public string stateName;
		public int hurEffectId;
	}
	
	#endregion
	
	//配置技能状态名称
	public SubSpellConfig[] subSpellConfig = new SubSpellConfig[3]{
				new SubSpellConfig(){stateName = "Spell0_0"},
				new SubSpellConfig(){stateName = "Spell0_1"},
				new SubSpellConfig(){stateName = "Spell0_2"},
			};
	//技能伤害范围
	public float range = 2;

	/// <summary>
	/// -1 means no step has played yet. The hit callbacks index subSpellConfig with this value, so
	/// they rely on OnSpellStart having run first.
	/// </summary>
	int index = -1;

	float customLastTime = 0;

	protected override void OnSpellStart () {

		//考虑到状态切换比较频繁，采用这种机制手动得到技能状态序列
		//距上次使用技能超过1.5秒重置技能播放
		if(Time.time - customLastTime > 1.5f) index = -1;
		// Casts less than 1.5 s apart step the index -1, 0, 1, 2, 0. An empty subSpellConfig
		// throws here on the modulo by zero.
		index = (index + 1) % subSpellConfig.Length;

		CrossFadeState( subSpellConfig[index].stateName );

		//设置方向
		if(curTarget != null) caster.FaceToImmediate(curTarget.transform.position);

		// Stamped after the state change, so the 1.5 s gap is measured from the start of one cast
		// to the start of the next.
		customLastTime = Time.time;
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

	public override void OnShowWarning(){}
	
	protected override void OnHitTarget ()
	{
		foreach(GameUnit u in caster.FindEnemiesInSector(range, 90)){
			// An enemy in the sector that is not curTarget is ignored, and a curTarget outside the
			// sector is not hit.
			if(u == curTarget) {
				caster.DamageTarget(u, GetStandardDmgAmount());
				u.PlayHurt(subSpellConfig[index].hurEffectId);
			}
		}
	}
	
	protected override void OnHitTargetFly(float time, float distance, float height, float height2)
	{
		foreach(GameUnit u in caster.FindEnemiesInSector(range, 90)){
			if(u == curTarget)
			{
				caster.DamageTarget(u, GetStandardDmgAmount());
				u.PlayHitFly(caster,time,distance,height, height2);
			}
		}
	}
	
	protected override void OnHitBackTarget(float v)
	{
		foreach(GameUnit u in caster.FindEnemiesInSector(range, 90)){
			if(u == curTarget){
				u.HitBack(caster,v);
			}
		}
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
				float time = (float)param1/10000;
				float distance = (float)param2/10000;
				float height = (float)param3/10000;
				float height2 = (float)param4/10000;
				target.PlayHitFly(caster, time, distance, height, height2);
			}
			else
			{
				// Ground hits use the hurt effect of whichever step is current when the reply
				// arrives.
				target.PlayHurt(subSpellConfig[index].hurEffectId);
			}
		}
	}
	
	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		GameUnit[] enemys = caster.FindEnemiesInSector(range, 90);
		if(enemys.Length <= 0)
		{
			return;
		}
		
		int cnt = 0;
		
		int[] hit = new int[enemys.Length];
		
		
		for (int i = 0; i < enemys.Length; i++)
		{
			if(enemys[i].invisible) continue;
			
			// Only curTarget can be listed, so every id sent belongs to it.
			if (enemys[i] == curTarget)
			{
				{
					hit[cnt] = enemys[i].pid;
					cnt++;
				}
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
