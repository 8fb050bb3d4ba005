/*
 * Fires a missile straight along transform.forward at missileSpeed and, on contact, affects every
 * enemy within explosionRadius of the unit it struck. Each hit variant builds its own onHit
 * callback. The fly, back-to-dest, back and forward variants accept only curTarget; the plain and
 * server variants accept any valid enemy except the caster. The callback then applies damage or
 * displacement, spawns the optional explosion effect, links any trap on that effect to this spell
 * and returns destroyOnTrigger. HitTargetInServer plays local effects and sends a hit message
 * without dealing damage. HitTargetFromServer applies the damage the server reports.
 */
using UnityEngine;

public class RangedFixedTrackSpell : RangedSpellBase
{
	public SpellEffectBase additionalEffect;
	public int hurtEffectId;
	/// <summary>
	/// This one value serves both as spellRantrge and as the length of the front rectangle tested
	/// by IsTargetInRange.
	/// </summary>
	public float range = 8;
	public string stateName = "Spell0";
	public string missileName = "missile_01";
	/// <summary>
	/// Radius around the struck unit in which enemies are affected. The warning circle uses the
	/// same radius.
	/// </summary>
	public float explosionRadius = 2;
	public string explosionEffectId = string.Empty;
	/// <summary>
	/// Width of the rectangle in front of the caster that a target must lie within.
	/// </summary>
	public float width = 1;
	
	public override float spellRantrge {
		get {
			return range;
		}
	}
	
	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		// Sets up the formula values of the optional extra effect applied to each enemy in the
		// burst.
		InitSpellEffectFormulaFloat(additionalEffect);
	}
	
	protected override void OnSpellStart ()
	{
		CrossFadeState(stateName);
		if(curTarget != null)
		{
			// The missile travels along transform.forward rather than toward curTarget, so facing
			// the target first matters.
			caster.FaceToImmediate(curTarget.transform.position);
		}
	}
	
	/// <summary>
	/// Keeps the suggested unit if it is a living enemy; otherwise falls back to the nearest enemy.
	/// </summary>
	public override GameUnit SelectTarget (GameUnit tint)
	{
		//选择敌方目标
		if(tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead){
			return tint;
		}
		return caster.FindNearestEnemy();
	}
	
	public override bool IsTargetInRange (GameUnit target)
	{
		if(target == null)
		{
			return false;
		}
		// Range is a width-by-range rectangle test rather than a radius; the defaults are 1 by 8.
		if(TestInFrontRect(target, width, range))
		{
			return true;
		}
		
		return false;
	}
	
	public override void OnShowWarning ()
	{
		if(curTarget != null)
		{
			// The warning circle matches the burst radius.
			ShowCircleWarningAtTarget(explosionRadius, SpellWarningType.Hostile, curTarget);
		}
	}

	protected override void OnHitTargetFly (float time, float distance, float height, float height2 = 0)
	{
		System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
			// Any contact other than curTarget is ignored. If curTarget is null, only a null
			// contact passes, and the burst then centres on the caster.
			if(other != curTarget){
				return false;
			}
			if(other != null)
			{
				if(!GameUnit.IsValidEnemy(caster, other)){
					return false;
				}
			} else {
				other = caster;
			}
			
			// Every enemy in the radius is hit, not only curTarget. This variant does not skip
			// units for which IsTooHigh is true.
			foreach(GameUnit target in caster.FindEnemiesInRadius(other.transform.position, explosionRadius))
			{
				caster.DamageTarget(target, GetStandardDmgAmount(), true, finalDmgRatio);
				if(additionalEffect != null){
					additionalEffect.DoEffect(target, caster);
				}
				target.PlayHurt(hurtEffectId);
				target.PlayHitFly(caster, time, distance, height, height2);
				
				DoEnemyHitInLocalEnd(target);
			}
			//播放爆炸特效
			if(!string.IsNullOrEmpty(explosionEffectId))
			{
				// The callback links any periodic damage or heal trap on the spawned effect to
				// this spell and caster.
				other.specialEffectTarget.CreateEffect(explosionEffectId, delegate(GameObject go) {
					PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
					if(trap != null)
					{
						trap.casterSpell = this;
						trap.caster = caster;
					}
					PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
					if(healTrap != null)
					{
						healTrap.casterSpell = this;
						healTrap.caster = caster;
					}
				});
			}
			OnRangedSpellHitTarget(other);
			// The callback's return value follows destroyOnTrigger; a contact that has passed the
			// checks returns false when the flag is off.
			if(destroyOnTrigger)
				return true;
			return false;
		};
		
		// The missile starts at the default start position with velocity transform.forward ×
		// missileSpeed, and onHit is evaluated on each contact.
		ShootFixedTrackMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, onHit, null);
	}

	protected override void OnHitBackToDest (float v, float time = 0, float stiffTime = 0)
	{
		System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
			if(other != curTarget){
				return false;
			}
			if(other != null)
			{
				if(!GameUnit.IsValidEnemy(caster, other)){
					return false;
				}
			} else {
				other = caster;
			}
			
			foreach(GameUnit target in caster.FindEnemiesInRadius(other.transform.position, explosionRadius))
			{
				// Units for which IsTooHigh is true are left out.
				if(target.IsTooHigh()){
					continue;
				}
				// This variant deals no damage; it only moves enemies with BackToDest.
				target.BackToDest(caster, v, time, stiffTime);
			}
			//播放爆炸特效
			if(!string.IsNullOrEmpty(explosionEffectId))
			{
				other.specialEffectTarget.CreateEffect(explosionEffectId, delegate(GameObject go) {
					PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
					if(trap != null)
					{
						trap.casterSpell = this;
						trap.caster = caster;
					}
					PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
					if(healTrap != null)
					{
						healTrap.casterSpell = this;
						healTrap.caster = caster;
					}
				});
			}
			OnRangedSpellHitTarget(other);
			if(destroyOnTrigger)
				return true;
			return false;
		};
		
		ShootFixedTrackMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, onHit, null);
	}
	
	//击退
	protected override void OnHitBack (float v)
	{
		System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
			if(other != curTarget){
				return false;
			}
			if(other != null)
			{
				if(!GameUnit.IsValidEnemy(caster, other)){
					return false;
				}
			} else {
				other = caster;
			}
			
			foreach(GameUnit target in caster.FindEnemiesInRadius(other.transform.position, explosionRadius))
			{
				if(target.IsTooHigh()){
					continue;
				}
				caster.DamageTarget(target, GetStandardDmgAmount(), true, finalDmgRatio);
				if(additionalEffect != null){
					additionalEffect.DoEffect(target, caster);
				}
				target.PlayHurt(hurtEffectId);
				// Knock back by v after damage, extra effect and hurt playback.
				target.PlayBack(caster, v);
				
				DoEnemyHitInLocalEnd(target);
			}
			//播放爆炸特效
			if(!string.IsNullOrEmpty(explosionEffectId))
			{
				other.specialEffectTarget.CreateEffect(explosionEffectId, delegate(GameObject go) {
					PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
					if(trap != null)
					{
						trap.casterSpell = this;
						trap.caster = caster;
					}
					PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
					if(healTrap != null)
					{
						healTrap.casterSpell = this;
						healTrap.caster = caster;
					}
				});
			}
			OnRangedSpellHitTarget(other);
			if(destroyOnTrigger)
				return true;
			return false;
		};
		
		ShootFixedTrackMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, onHit, null);
	}

	protected override void OnHitForward (float v)
	{
		System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
			if(other != curTarget){
				return false;
			}
			if(other != null)
			{
				if(!GameUnit.IsValidEnemy(caster, other)){
					return false;
				}
			} else {
				other = caster;
			}
			
			foreach(GameUnit target in caster.FindEnemiesInRadius(other.transform.position, explosionRadius))
			{
				if(target.IsTooHigh()){
					continue;
				}
				caster.DamageTarget(target, GetStandardDmgAmount(), true, finalDmgRatio);
				if(additionalEffect != null){
					additionalEffect.DoEffect(target, caster);
				}
				// Here DoEnemyHitInLocalEnd runs before the hurt and forward playback, the reverse
				// of the order in OnHitBack.
				DoEnemyHitInLocalEnd(target);
				target.PlayHurt(hurtEffectId);
				target.PlayForward(caster, v);
			}
			//播放爆炸特效
			if(!string.IsNullOrEmpty(explosionEffectId))
			{
				other.specialEffectTarget.CreateEffect(explosionEffectId, delegate(GameObject go) {
					PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
					if(trap != null)
					{
						trap.casterSpell = this;
						trap.caster = caster;
					}
					PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
					if(healTrap != null)
					{
						healTrap.casterSpell = this;
						healTrap.caster = caster;
					}
				});
			}
			OnRangedSpellHitTarget(other);
			if(destroyOnTrigger)
				return true;
			return false;
		};
		
		ShootFixedTrackMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, onHit, null);
	}
	
	protected override void OnHitTarget ()
	{
		System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
			// The plain hit accepts any valid enemy touched, not only curTarget.
			if(other == caster){
				return false;
			}
			if(other != null)
			{
				if(!GameUnit.IsValidEnemy(caster, other)){
					return false;
				}
			} else {
				other = caster;
			}
			
				foreach(GameUnit target in caster.FindEnemiesInRadius(other.transform.position, explosionRadius))
			{
				if(target.IsTooHigh()){
					continue;
				}
				caster.DamageTarget(target, GetStandardDmgAmount(), true, finalDmgRatio);
				if(additionalEffect != null){
					additionalEffect.DoEffect(target, caster);
				}
				target.PlayHurt(hurtEffectId);
				DoEnemyHitInLocalEnd(target);
			}
			//播放爆炸特效
			if(!string.IsNullOrEmpty(explosionEffectId))
			{
				other.specialEffectTarget.CreateEffect(explosionEffectId, delegate(GameObject go) {
					PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
					if(trap != null)
					{
						trap.casterSpell = this;
						trap.caster = caster;
					}
					PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
					if(healTrap != null)
					{
						healTrap.casterSpell = this;
						healTrap.caster = caster;
					}
				});
			}
			OnRangedSpellHitTarget(other);
			if(destroyOnTrigger)
				return true;
			return false;

		};
		
		ShootFixedTrackMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, onHit, null);
	}
	
	//服务器受到
	public override void HitTargetFromServer (msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		for(int i = 0; i < vecSkillDamage.Length; i++)
		{
			// Server entries whose unit id no longer resolves are skipped.
			GameUnit target = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if(target == null)
			{
				continue;
			}
			target.GetDamageByServer(caster, vecSkillDamage[i].nDamage,vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
			DoEnemyHitInLocalEnd(target);
			if(hitMode == (short)HIT_MODE.FLY)
			{							
				// Server parameters are fixed-point values scaled by 10000; for example, 15000
				// becomes 1.5.
				float v1 = param1 / 10000.0f;
				float v2 = param2 / 10000.0f;
				float sh1 = param3 / 10000.0f;
				float sh = param4 / 10000.0f;
				target.PlayHitFly(caster, v1, v2, sh1, sh);
				// In fly mode, a non-zero hurtEffectId spawns the effect directly on "eff_hurt"
				// instead of going through PlayHurt.
				if(hurtEffectId != 0)
				{
					target.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
				}
			}
			else
			{
				target.PlayHurt(hurtEffectId);
			}
		}
	}
	
	//服务器执行
	//参数int,是为了浮点转换的，客户端通过 除以10000.0f转过来的。
	protected override void HitTargetInServer (short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		System.Func<GameUnit, bool> onHit = delegate(GameUnit other) {
			if(other == caster){
				return false;
			}
			if(other != null)
			{
				if(!GameUnit.IsValidEnemy(caster, other)){
					return false;
				}
			} else {
				other = caster;
			}
			
			GameUnit[] targets = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);;
			
			if(targets.Length > 0){
				
				// tmp_idx is sized for every target, but only the first in_out entries are filled.
				// in_out is sent along with it, so skipped units are left out of the message.
				int in_out = 0; int[] tmp_idx = new int[targets.Length];
				for(int i = 0; i < targets.Length; i++)
				{
					if(targets[i].IsTooHigh()){
						continue;
					}
					// Invisible units get no local effects and are not reported.
					if(targets[i].invisible){
						continue;
					}
					if(additionalEffect != null){
						additionalEffect.DoEffect(targets[i], caster);
					}
					targets[i].PlayHurt(hurtEffectId);
					// hitMode picks a knock-up, a knock-back by param1 / 10000, or no
					// displacement.
					if(hitMode == (short)HIT_MODE.FLY)
					{
						targets[i].PlayHitFly(caster,param1 / 10000.0f, param2 / 10000.0f, param3 / 10000.0f, param4 / 10000.0f);
					}
					else if(hitMode == (short)HIT_MODE.BACK)
					{
						targets[i].PlayBack(caster, param1 / 10000.0f);
					}
					tmp_idx[in_out] = targets[i].pid;
					in_out++;
				}
				// One message per burst carries the caster's pid and position, skillentry, the hit
				// ids and the raw integer parameters.
				msg.MsgSkill msg = new msg.MsgSkill();
				msg.CreateSKillHit(caster.pid, caster.transform.position, skillentry, tmp_idx, in_out, hitMode, param1, param2, param3, param4);
				msg.SendMsg();
			}
			//播放爆炸特效
			if(!string.IsNullOrEmpty(explosionEffectId))
			{
				other.specialEffectTarget.CreateEffect(explosionEffectId, delegate(GameObject go) {
					PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
					if(trap != null)
					{
						trap.casterSpell = this;
						trap.caster = caster;
					}
					PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
					if(healTrap != null)
					{
						healTrap.casterSpell = this;
						healTrap.caster = caster;
					}
				});
			}
			
			OnRangedSpellHitTarget(other);
			if(destroyOnTrigger)
				return true;
			return false;
		};
		
		ShootFixedTrackMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, onHit, null);
	}
}
