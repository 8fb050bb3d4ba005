/*
 * Raises positive gold gains by goldPerc while applied. OnApply only sets the flag, so OnGetGold
 * takes effect only when something else calls it. The result is truncated to int: goldPerc 0.25
 * turns 10 gold into 12.
 */
using UnityEngine;

public class AddOnGetGoldPassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat goldPerc;
  private bool effectActive;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.goldPerc);
  }

  protected override void OnApply()
  {
    this.effectActive = true;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
  }

  public void OnGetGold(GetGoldEventParam goldEventParam)
  {
    if (!this.effectActive || goldEventParam.gold <= 0)
      return;
    goldEventParam.gold = (int) ((1f + (float) this.goldPerc) * goldEventParam.gold);
  }
}
