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
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onKillTarget = (System.Action<GameUnit>) System.Delegate.Combine((System.Delegate) caster.onKillTarget, (System.Delegate) new System.Action<GameUnit>(this.OnKillTarget));
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onKillTarget = (System.Action<GameUnit>) System.Delegate.Remove((System.Delegate) caster.onKillTarget, (System.Delegate) new System.Action<GameUnit>(this.OnKillTarget));
  }

  public void OnKillTarget(GameUnit target)
  {
    if (!this.effectActive)
      return;
    Warrior caster = this.caster as Warrior;
    if ((Object) caster == (Object) null || (Object) caster.spellFilter == (Object) null || ((Object) caster.spellFilter.ultimateSpell == (Object) null || (double) Random.Range(0.0f, 1f) > (double) (float) this.chance))
      return;
    for (int index = 0; (double) index < (double) (float) this.amount; ++index)
      GameUnit.DropRagePoint(target, this.caster);
  }
}
