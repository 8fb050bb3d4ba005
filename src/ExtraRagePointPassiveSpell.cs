/*
 * Each apply adds extraRagePoint to the caster's rage, rounded and clamped to 0..5, and unapply
 * removes nothing. For example, 6.7 rounds to 7 and clamps to 5.
 */
using UnityEngine;

public class ExtraRagePointPassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat extraRagePoint;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.extraRagePoint);
  }

  protected override void OnApply()
  {
    int ragePointGain = Mathf.Clamp(Mathf.RoundToInt((float) this.extraRagePoint), 0, 5);
    this.caster.ragePoint += ragePointGain;
  }

  protected override void OnUnapply()
  {
  }
}
