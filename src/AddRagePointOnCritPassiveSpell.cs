using UnityEngine;

public class AddRagePointOnCritPassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat chance;
  public FormulaFloat amount;
  public string hitEffect;
  private bool effectActive;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.chance);
    this.InitFormulaFloat(this.amount);
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Combine((System.Delegate) caster.onDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnDamageTarget));
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Remove((System.Delegate) caster.onDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnDamageTarget));
  }

  public void OnDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!this.effectActive || dmgTargetEventParam.hitResult != HitResult.Crit || ((double) dmgTargetEventParam.finalDmgAmount <= 0.0 || (double) Random.Range(0.0f, 1f) > (double) (float) this.chance))
      return;
    Warrior caster = this.caster as Warrior;
    if ((Object) caster == (Object) null || (Object) caster.spellFilter == (Object) null || (Object) caster.spellFilter.ultimateSpell == (Object) null)
      return;
    for (int index = 0; (double) index < (double) (float) this.amount; ++index)
      GameUnit.DropRagePoint(dmgTargetEventParam.target, this.caster);
  }
}
