/*
 * Adds capped bonus damage at most once per cd seconds. A final-damage event that arrives while
 * the CTimer is idle or expired, and passes the extraDamageRate roll, restarts the timer. It then
 * adds the smaller of extraDamageHpRate of the target's max HP and maxDamageRate of the caster's
 * binding damage.
 */
using UnityEngine;

public class ExtraPureDamagePassiveSpell : MultiLevelPassiveSpell
{
  private bool effectActive;
  private CTimer timerExtraDamage;
  public FormulaFloat cd;
  public FormulaFloat extraDamageRate;
  public FormulaFloat extraDamageHpRate;
  public FormulaFloat maxDamageRate;

  /// <summary>
  /// Defaults: a 10-second cooldown, a 10% chance and 40% for both rates.
  /// </summary>
  public ExtraPureDamagePassiveSpell()
  {
    this.timerExtraDamage = new CTimer();
    this.cd = (FormulaFloat) 10f;
    this.extraDamageRate = (FormulaFloat) 0.1f;
    this.extraDamageHpRate = (FormulaFloat) 0.4f;
    this.maxDamageRate = (FormulaFloat) 0.4f;
  }

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.cd);
    this.InitFormulaFloat(this.extraDamageRate);
    this.InitFormulaFloat(this.extraDamageHpRate);
    this.InitFormulaFloat(this.maxDamageRate);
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
    // A running timer returns before the roll, so rolls happen only off cooldown, and the timer
    // restarts only when a roll succeeds.
    if (!this.effectActive || this.timerExtraDamage.IsActive() && !this.timerExtraDamage.IsTimeOut() || Random.Range(0.0f, 1f) > (float) this.extraDamageRate)
      return;
    this.timerExtraDamage.StartUp((float) this.cd);
    float hpDamage = dmgTargetEventParam.target.maxHp * (float) this.extraDamageHpRate;
    float damageCap = this.caster.GetBindingDamage() * (float) this.maxDamageRate;
    // With target maxHp 5000 × 0.4 = 2000 and binding damage 1000 × 0.4 = 400, 400 is added.
    float extraDamage = hpDamage <= damageCap ? hpDamage : damageCap;
    dmgTargetEventParam.finalDmgAmount += extraDamage;
  }
}
