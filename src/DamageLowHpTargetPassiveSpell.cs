using UnityEngine;

public class DamageLowHpTargetPassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat lowHpRate;
  public FormulaFloat extraDamageRate;
  private bool effectActive;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.lowHpRate);
    this.InitFormulaFloat(this.extraDamageRate);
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
    if (!this.effectActive || LevelBase.IsMultiPlayerLevel() || (Object) dmgTargetEventParam.target == (Object) null || 1f * dmgTargetEventParam.target.hp / dmgTargetEventParam.target.maxHp > (float) this.lowHpRate)
      return;
    dmgTargetEventParam.finalDmgAmount = dmgTargetEventParam.finalDmgAmount * (1f + (float) this.extraDamageRate);
  }
}
