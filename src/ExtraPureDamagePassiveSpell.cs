using UnityEngine;

public class ExtraPureDamagePassiveSpell : MultiLevelPassiveSpell
{
  private bool effectActive;
  private CTimer timerExtraDamage;
  public FormulaFloat cd;
  public FormulaFloat extraDamageRate;
  public FormulaFloat extraDamageHpRate;
  public FormulaFloat maxDamageRate;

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
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onFinalDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Combine((System.Delegate) caster.onFinalDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnFinalDamageTarget));
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onFinalDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Remove((System.Delegate) caster.onFinalDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnFinalDamageTarget));
  }

  public void OnFinalDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!this.effectActive || this.timerExtraDamage.IsActive() && !this.timerExtraDamage.IsTimeOut() || (double) Random.Range(0.0f, 1f) > (double) (float) this.extraDamageRate)
      return;
    this.timerExtraDamage.StartUp((float) this.cd);
    float num1 = dmgTargetEventParam.target.maxHp * (float) this.extraDamageHpRate;
    float num2 = this.caster.GetBindingDamage() * (float) this.maxDamageRate;
    float num3 = (double) num1 <= (double) num2 ? num1 : num2;
    dmgTargetEventParam.finalDmgAmount += num3;
  }
}
