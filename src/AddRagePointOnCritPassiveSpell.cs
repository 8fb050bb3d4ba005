/*
 * While applied, each critical hit that does damage may, with probability chance, drop rage points
 * from the target to the caster. This works only for a Warrior caster with an ultimate spell in
 * its spell filter. The handler is subscribed on apply and removed on unapply.
 */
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
    if (this.caster == null)
      return;
    this.caster.onDamageTarget += this.OnDamageTarget;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    this.caster.onDamageTarget -= this.OnDamageTarget;
  }

  public void OnDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    // Every non-crit result, dodges included, returns here before the roll.
    if (!this.effectActive || dmgTargetEventParam.hitResult != HitResult.Crit || (dmgTargetEventParam.finalDmgAmount <= 0f || Random.Range(0.0f, 1f) > (float) this.chance))
      return;
    Warrior caster = this.caster as Warrior;
    if (caster == null || caster.spellFilter == null || caster.spellFilter.ultimateSpell == null)
      return;
    // For positive amounts the loop runs amount rounded up times: 1.2 drops two points.
    for (int index = 0; (double) index < (double) (float) this.amount; ++index)
      GameUnit.DropRagePoint(dmgTargetEventParam.target, this.caster);
  }
}
