/*
 * Lowers effectSpell's cooldown by reduceTime while applied and adds it back on unapply. When the
 * caster is FightMgr's active warrior and the spell is flagged isEsSpell, dodgeCd is set to the
 * new cooldown each time so the two stay equal.
 */
using UnityEngine;

public class ReduceSpellCoolDownPassiveSpell : MultiLevelPassiveSpell
{
	/* Fields */
	public NormalSpellBase effectSpell;
	public FormulaFloat reduceTime;

	/* Methods */
	public ReduceSpellCoolDownPassiveSpell ()
	{
	}

	protected override void OnApply ()
	{
		this.ReduceSpellCoolDown ();
	}

	protected override void OnUnapply ()
	{
		if (this.effectSpell != null) {
			this.effectSpell.cooldown += this.reduceTime;
			if (this.caster == FightMgr.Instance.activeWarrior
			    && this.effectSpell.isEsSpell) {
				FightMgr.Instance.activeWarrior.dodgeCd = this.effectSpell.cooldown;
			}
		}
	}

	private void ReduceSpellCoolDown ()
	{
		if (this.effectSpell != null) {
			this.effectSpell.cooldown -= this.reduceTime;
			if (this.caster == FightMgr.Instance.activeWarrior
			    && this.effectSpell.isEsSpell) {
				FightMgr.Instance.activeWarrior.dodgeCd = this.effectSpell.cooldown;
			}
		}
	}
}
