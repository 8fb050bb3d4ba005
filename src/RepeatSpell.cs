/*
 * Chains sub-spells against successive targets. OnSpellStart gives the sub-spells and end spell
 * this spell's level, registers itself on the caster and starts StartLinkSpell. That coroutine
 * plays the start state to its end, then up to repeatNum times picks a random enemy, optionally
 * spins, and outside multiplayer levels moves the caster next to the enemy. It casts the next
 * sub-spell in turn, waits while that sub-spell is processing, and casts subEndSpell last.
 * OnInterrupt stops the coroutine and interrupts and cleans up every sub-spell. isRepeatSpelling
 * is true while the chain runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
///Spell which combine multi-spell and use multi-times

public class RepeatSpell : NormalSpellBase {
	public SingleTargetSpell[] subSpells;
	
	/// <summary>
	/// With 0, the loop never runs and subEndSpell is cast with selectedTarget still null.
	/// </summary>
	public int repeatNum = 0;
	
	/// <summary>
	/// Last chosen target. SelectSingleUnit passes over it while any other candidate exists.
	/// </summary>
	GameUnit selectedTarget;

	public NormalSpellBase subEndSpell;
	[HideInInspector]
	public bool isRepeatSpelling = false;
	
	public float range = 3;
	public string stateNameStart = string.Empty;
	public string stateNameFailed = string.Empty;
	public string stateNameEnd = string.Empty;
	public bool useRotate = true;
	
	public override float spellRantrge { get { return range; } }
	
	// Use this for initialization
	public override void Init (GameUnit caster) {
		base.Init(caster);
	}
	
	protected override void OnSpellStart () {
		if(subSpells == null || caster == null)
		{
			return;
		}
		
		//设置技能等级
		if (subSpells != null)
		{
			for (int i = 0; i < subSpells.Length; ++i)
			{
				if (subSpells[i] != null)
				{
					subSpells[i].level = this.level;
					subSpells[i].combinSubSpell = true;
				}
			}
			if (subEndSpell != null)
			{
				subEndSpell.level = this.level;
			}
		}
		
		caster.curCombiSpells = this;
		
		//进入引导过程
		StartCoroutine(StartLinkSpell());
		
		//转向敌人
		TowardEnemy(range);
	}
	
	protected override void OnInterrupt ()
	{
		StopAllCoroutines();
		//引导技能都打断
		if (subSpells != null)
		{
			foreach(SingleTargetSpell subSpell in subSpells)
			{
				if(subSpell != null)
				{
					subSpell.Interrupt();
					subSpell.StopAllCoroutines();
					subSpell.Cleanup();
				}
			}
		}
	}
	
	public override bool IsOverOnAnimationChange ()
	{
		return false;
	}
	
	IEnumerator StartLinkSpell()
	{
		isRepeatSpelling = true;
		
		CrossFadeState(stateNameStart);
		selectedTarget = null;
		yield return null;
		Vector3 lastTartetPos = transform.position;
		//循环,直到引导状态结束为止
		while(caster != null && caster.animator != null && caster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
		{
			yield return null;
		}
		
		//先判断一下是否有敌人,如果没有则进入other阶段,直接释放命中技能
		GameUnit selTarget = SelectSingleUnit();
		
		if (selTarget == null) {
			
			CrossFadeState(stateNameFailed);
			while(caster != null && caster.animator != null && caster.animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
				{
					yield return null;
				}
				
				isRepeatSpelling = false;
			
			Cleanup ();
			
			yield break;
		}
		
		int idxSpell = 0;
		
		while (idxSpell < repeatNum) {
			
			//召唤物消失的时候也提前结束技能
			if (subSpells == null) {
				break;
			}
			
			GameUnit target = SelectSingleUnit();
			if (target == null) {
				break;
			}
			
			selectedTarget = target;
			lastTartetPos = selectedTarget.transform.position;

			if(useRotate)
				caster.RotateUnit(UnityEngine.Random.Range(0,360));

            // 多人Level不需要瞬间移动了
            if(!LevelBase.IsMultiPlayerLevel())
			    caster.SetPosition(selectedTarget.transform.position - caster.transform.forward * 1.5f, false);

			// Sub-spells cycle by index modulo length; with 2 sub-spells and repeatNum 5 the order
			// is 0, 1, 0, 1, 0.
			if (subSpells[idxSpell % subSpells.Length] != null)
				subSpells[idxSpell % subSpells.Length].Cast(selectedTarget);
			
			while (subSpells[idxSpell % subSpells.Length] != null && subSpells[idxSpell % subSpells.Length].isProcessing)
			{
				yield return null;
			}
			
			++idxSpell;
		}
		
		//执行最后的技能
		if (subEndSpell != null) {
            // In PK modes, when the caster is not the active warrior, the chain cleans up and
            // hands the end spell to CheckSubEndSkill, without rotating or moving the caster.
            if (ControllerPKBattle.Instance != null || ControllerPK.Instance != null)
            {
                if (caster != FightMgr.Instance.activeWarrior)
                {
                    isRepeatSpelling = false;
                    Cleanup();
                    StartCoroutine(CheckSubEndSkill());
                    yield break;
                }
            }

			if(useRotate)
				caster.RotateUnit(UnityEngine.Random.Range(0,360));
			
			// Uses the position recorded when the last target was chosen.
			caster.SetPosition(lastTartetPos - caster.transform.forward * 1.5f, false);
			
			subEndSpell.Cast(selectedTarget);
			
			while(subEndSpell.isProcessing)
			{
				yield return null;
			}
		}

		isRepeatSpelling = false;
		
		Cleanup ();
		
		yield return null;
	}

    IEnumerator CheckSubEndSkill()
    {
        // Accumulates frame time for up to about 0.6 s. If subEndSpell starts processing before
        // then, it stops; otherwise it casts subEndSpell itself.
        float timeRecord = 0;

        while (true)
        {
            if (subEndSpell.isProcessing)
            {
                yield break;
            }

            yield return null;

            timeRecord += Time.deltaTime;

            if (timeRecord > 0.6f)
            {
                break;
            }
        }

        subEndSpell.Cast(selectedTarget);
        yield return null;
    }
	
	public override GameUnit SelectTarget (GameUnit tint)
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
	
	protected override void OnHitTarget()
	{
		
	}
	
	protected override void OnHitBackTarget(float v)
	{
		
	}
	
	protected override void OnHitTargetFly(float time, float distance, float height, float height2)
	{
		
	}
	
	protected override void OnHitForward(float v) {}
	
	protected override void OnHitBack(float v) {}
	
	/// <summary>
	/// Picks a random living, non-invincible enemy in range other than selectedTarget. If no such
	/// enemy exists, it falls back to selectedTarget while that unit is alive and in range;
	/// otherwise it returns null. For example, with A last picked: if A and B are in range it
	/// returns B; if only A is, it returns A again.
	/// </summary>
	GameUnit SelectSingleUnit()
	{
		List<GameUnit> selectedEnemys = new List<GameUnit>();
		
		GameUnit[] enemys = caster.FindEnemiesInRadius(range);
		
		if(enemys == null || enemys.Length <= 0)
		{
			return null;
		}
		
		for (int i = 0; i < enemys.Length; i++)
		{
			
			if(enemys[i] == null || enemys[i].isDead) continue;
			
			//spell target 不要
			if(enemys[i] == selectedTarget) continue;

			if (enemys[i].IsInvincibleType) continue;
			
			selectedEnemys.Add(enemys[i]);
		}
		
		/*
		 * 如果找到的敌人个数不佳,除上一次选择的人以为没有别的可选 && 这个人活着 && 还在攻击范围内 -> 就还是他,实现连续攻击同一个人
		 */
		if (selectedEnemys.Count <= 0 && selectedTarget!=null && !selectedTarget.isDead && enemys.Contains(selectedTarget))
		{
			return selectedTarget;
		}
		
		if (selectedEnemys.Count <= 0)
		{
			return null;
		}
		
		//随机挑出一个敌人,不重读
		GameUnit selUnit = selectedEnemys[UnityEngine.Random.Range(0, selectedEnemys.Count)];
		
		return selUnit;
	}
}
