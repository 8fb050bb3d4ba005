/*
 * Applies one of spellEffects to a warrior as a pet buff, chosen by a star level looked up in Lua.
 * In multiplayer levels, TryBuffInServer applies the first effect to the warrior the pet follows.
 * Otherwise OnSpellStart picks the target and either applies the buff at once (waitResult) or
 * plays the state and leaves the buff to HitTargetInLocal. The success and failure handlers set
 * the normal or the failure cooldown.
 */
using UnityEngine;

public class PetBuffSpell : NormalSpellBase
{
	[Header("效果")]
	public SpellEffectBase[] spellEffects;
	[Header("结果触发")]
	public bool waitResult = false;

	public string stateName = string.Empty;

	//失败冷却时间
	[Header("失败冷却")]
	public float cooldown1 = 1f;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(spellEffects);
	}

	protected override void OnSpellStart()
	{
		if (LevelBase.IsMultiPlayerLevel())
		{
			TryBuffInServer();
			return;
		}
		if (!(LevelScript.Instance is LevelWorldStageGoScript || LevelScript.Instance is LevelTournamentScript)
			&& GameMode.fightMode == Fight_Mode.PVP)
		{
			// In PVP outside those two level types, the active warrior is the target. Otherwise
			// the own team and then the enemy team are searched for pid equal to customPara3; with
			// no match, curTarget keeps its previous value.
			curTarget = FightMgr.Instance.activeWarrior;
		}
		else
		{
			bool found = false;
			foreach (var war in FightMgr.Instance.listSelfWarriorTeam)
			{
				if (war.pid == customPara3)
				{
					curTarget = war;
					found = true;
					break;
				}
			}
			if (!found)
			{
				foreach (var war in FightMgr.Instance.listEnemyWarriorTeam)
				{
					if (war.pid == customPara3)
					{
						curTarget = war;
						break;
					}
				}
			}
		}

		if (!string.IsNullOrEmpty(stateName) && curTarget != null)
		{
			// Lua maps customPara2 to a star string, which int.Parse turns into a 1-based index,
			// so "2" selects spellEffects[1]. A non-numeric string makes int.Parse throw.
			string starLevel = (string)LuaSystem.Instance().CacheCall("Template.GetFxqSkillIndexByStar",
				 new object[] { customPara2 })[0];
			var starNo = int.Parse(starLevel);
			// Nothing happens if the target already carries that buff or the star number exceeds
			// the effect count.
			if (curTarget != null && spellEffects != null && starNo <= spellEffects.Length 
				&& !curTarget.IsBuffExsit(spellEffects[starNo - 1].GetBuffName()))
			{
				if (waitResult)
					spellEffects[starNo - 1].DoEffect(curTarget, curTarget);
				else
					CrossFadeState(stateName);
			}
		}
	}

	/// <summary>
	/// 战斗服开始尝试Buff
	/// </summary>
	public void TryBuffInServer()
	{
		if (!string.IsNullOrEmpty(stateName))
		{
			CrossFadeState(stateName);
		}
		FollowPetAIInBattle followPet = gameObject.GetComponentInChildren<FollowPetAIInBattle>();
		if (followPet == null)
			return;
		// The buff target is the warrior the pet's follow component is attached to; a non-Warrior
		// parent stops here.
		Warrior target = followPet.targetParent as Warrior;
		if(target == null)
			return;

		if(spellEffects[0] == null)
			return;

		spellEffects[0].isServerType = true;
		spellEffects[0].DoEffect(target, target);
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
		return caster;
	}

	public override bool IsTargetInRange(GameUnit target)
	{
		return false;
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

	protected void OnDead()
	{
	}

	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
	{
		if (LevelBase.IsMultiPlayerLevel())
			return;
		// With waitResult, the effect was already applied in OnSpellStart.
		if (waitResult)
		{
			return;
		}
		string starLevel = (string)LuaSystem.Instance().CacheCall("Template.GetFxqSkillIndexByStar",
				 new object[] { customPara2 })[0];
		var starNo = int.Parse(starLevel);
		if (curTarget != null && spellEffects != null && starNo <= spellEffects.Length
			&& !curTarget.IsBuffExsit(spellEffects[starNo - 1].GetBuffName()))
		{
			spellEffects[starNo - 1].DoEffect(curTarget, curTarget);
		}
	}

	protected virtual void OnSpellFinish()
	{
	}

	private void OnBuffTriggerSucc(object name)
	{
		if (waitResult)
		{
			if (!string.IsNullOrEmpty(stateName))
			{
				CrossFadeState(stateName);
			}
		}
		foreach (var e in spellEffects)
		{
			// The cooldown is set only when the buff name matches one of this spell's effects;
			// failure uses cooldown1 instead.
			if (string.Compare(e.GetBuffName(), (string)name) == 0)
			{
				SetCooldown(cooldown);
				break;
			}
		}
	}

	private void OnBuffTriggerFail(object name)
	{
		foreach (var e in spellEffects)
		{
			if (string.Compare(e.GetBuffName(), (string)name) == 0)
			{
				SetCooldown(cooldown1);
				break;
			}
		}
	}
}
