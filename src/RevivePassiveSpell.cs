/*
 * Gives the caster, when it is a Warrior, a chance to come back after death outside multiplayer
 * and world-boss levels. checkRevive is hooked to the caster's checkRevive event; it rolls against
 * reviveRate, starts the cd timer and sets isRevive and isWaitRevive. OnDead then runs ReviveUnit
 * only if that roll marked a revive as pending.
 */
using System;
using UnityEngine;
using System.Collections;
public class RevivePassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public FormulaFloat cd = 10f;
	public FormulaFloat reviveRate = 0.1f;
	public FormulaFloat reviveHpRate = 0.4f;
	private CTimer timerRevive = new CTimer ();
	private bool effectActive = false;
	private bool isWaitRevive = false;

	/* Methods */
	public RevivePassiveSpell ()
	{
	}

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
		this.InitFormulaFloat (this.cd);
		this.InitFormulaFloat (this.reviveRate);
		this.InitFormulaFloat (this.reviveHpRate);
	}

	protected override void OnApply ()
	{
		this.effectActive = true;
		if ((LevelBase.IsMultiPlayerLevel ())
		    || (LevelWorldBoss.current != null)) {
			return;
		}
		this.caster.checkRevive += this.checkRevive;
	}

	protected override void OnUnapply ()
	{
		this.effectActive = false;
		// Removing a handler that was never added, as when OnApply returned early, leaves the
		// event unchanged.
		this.caster.checkRevive -= this.checkRevive;
	}

	public void OnDead ()
	{
		Warrior Wrr = this.caster as Warrior;
		if (Wrr == null) {
			return;
		}
		if (!this.isWaitRevive) {
			return;
		}
		if ((LevelBase.IsMultiPlayerLevel ())
		    || (LevelWorldBoss.current != null)) {
			return;
		}

		base.StartCoroutine (this.ReviveUnit (Wrr));
	}

	private IEnumerator ReviveUnit (Warrior wrr)
	{
		wrr.hp = 1;
		wrr.StartInvincibleWithoutEffect (1);
		yield return new WaitForSeconds (0.5f);
		// With reviveHpRate 0.4 and maxHp 1000, the unit returns with 400 hp after half a second
		// at 1 hp.
		wrr.hp = (this.reviveHpRate) * wrr.maxHp;
		yield return new WaitForSeconds (1f);
		wrr.ReActivate ();
		wrr.animator.CrossFade ("Idle", 0f, 0);
		LevelPveWarriorAI ai = wrr.GetComponent<LevelPveWarriorAI> ();
		if (ai != null) {
			ai.ReStart ();
		}
	}

	public void checkRevive ()
	{
		// This flag is cleared first so that a failed check never leaves an earlier pending revive
		// in place.
		this.isWaitRevive = false;
		if (!this.effectActive) {
			return;
		}
		// A running, unexpired timer means the cd since the last revive has not yet passed.
		if ((this.timerRevive.IsActive ())
		    && (!this.timerRevive.IsTimeOut ())) {
			return;
		}
		if (UnityEngine.Random.Range (0f, 1f) > this.reviveRate) {
			return;
		}
		Warrior Wrr = this.caster as Warrior;
		if (Wrr == null) {
			return;
		}
		this.timerRevive.StartUp (cd);
		Wrr.isRevive = true;
		this.isWaitRevive = true;
	}
}
