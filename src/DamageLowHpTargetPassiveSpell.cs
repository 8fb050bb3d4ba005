/*
 * Outside multiplayer levels, raises the caster's final damage against targets at or below
 * lowHpRate of their max HP. The handler is subscribed on apply and removed on unapply.
 */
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
    // Only a fraction above lowHpRate returns, so a target exactly at the threshold qualifies.
    // With lowHpRate 0.3 and extraDamageRate 0.5, a target at 30% takes 150 instead of 100.
    if (!this.effectActive || LevelBase.IsMultiPlayerLevel() || dmgTargetEventParam.target == null || 1f * dmgTargetEventParam.target.hp / dmgTargetEventParam.target.maxHp > (float) this.lowHpRate)
      return;
    dmgTargetEventParam.finalDmgAmount = dmgTargetEventParam.finalDmgAmount * (1f + (float) this.extraDamageRate);
  }
}
