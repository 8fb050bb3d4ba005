/*
 * While applied, runs effect on the caster each time a Warrior caster's triggerDodge fires, as
 * long as dodgeCondition is unset or passes. Casters that aren't Warriors get no subscription.
 */
using UnityEngine;

public class DodgeSpellBuffPassiveSpell : MultiLevelPassiveSpell
{
  private bool effectActive;
  public SpellEffectBase effect;
  public PassiveSpellConditionBase dodgeCondition;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    Warrior caster = this.caster as Warrior;
    if (caster == null)
      return;
    caster.triggerDodge += new System.Action(this.TriggerDodge);
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    Warrior caster = this.caster as Warrior;
    if (caster == null)
      return;
    // Removing a newly built delegate works because delegate equality compares target and method.
    caster.triggerDodge -= new System.Action(this.TriggerDodge);
  }

  public void TriggerDodge()
  {
    if (!this.effectActive || this.effect == null)
      return;
    if (this.dodgeCondition != null && !this.dodgeCondition.Check(this.caster))
      return;
    this.effect.DoEffect(this.caster, this.caster);
  }
}
