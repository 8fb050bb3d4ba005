/*
 * With probability rate per final-damage event, heals the caster by healRatio of that damage if
 * any spell in checkSpell is processing. The break stops after the first match, so each event
 * heals at most once.
 */
using UnityEngine;

public class GetHealOnPreDamagePassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat healRatio;
  public NormalSpellBase[] checkSpell;
  private float lastDamage;
  private bool effectActive;
	public FormulaFloat	rate;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.healRatio);
		InitFormulaFloat(rate);
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    if (this.caster == null)
      return;
    this.caster.onFinalDamageTarget += this.OnFinalDamageTarget;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    this.caster.onFinalDamageTarget -= this.OnFinalDamageTarget;
  }

  public void OnFinalDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
	  if (!this.effectActive) return;
	  if (Random.Range(0f,1f) > (float) rate) return;
    // Stored on every event that passes the roll, even when no spell matches.
    this.lastDamage = dmgTargetEventParam.finalDmgAmount;
    int index = 0;
    while (index < this.checkSpell.Length)
    {
      if (this.checkSpell[index].isProcessing)
      {
        // With healRatio 0.2, a 500 damage hit heals 100.
        this.caster.HealTarget(this.caster, (float) this.healRatio * this.lastDamage);
        break;
      }
      ++index;
    }
  }
}
