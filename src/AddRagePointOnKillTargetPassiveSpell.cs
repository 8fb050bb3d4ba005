/*
 * When the caster kills a target, it may, with probability chance, drop amount rage points from
 * the victim to the caster. This works only for Warrior casters with an ultimate spell. The
 * onKillTarget subscription follows apply and unapply.
 */
using UnityEngine;

public class AddRagePointOnKillTargetPassiveSpell : MultiLevelPassiveSpell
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
    this.caster.onKillTarget += this.OnKillTarget;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    this.caster.onKillTarget -= this.OnKillTarget;
  }

  public void OnKillTarget(GameUnit target)
  {
    if (!this.effectActive)
      return;
    Warrior caster = this.caster as Warrior;
    // The chance is rolled only after the caster has passed the Warrior and ultimate-spell checks.
    if (caster == null || caster.spellFilter == null || (caster.spellFilter.ultimateSpell == null || Random.Range(0.0f, 1f) > (float) this.chance))
      return;
    // For positive amounts the loop runs amount rounded up times.
    for (int index = 0; (double) index < (double) (float) this.amount; ++index)
      GameUnit.DropRagePoint(target, this.caster);
  }
}
