/*
 * While applied, scales every heal the unit receives by 1 plus healPercent: a 100 heal with
 * healPercent 0.2 becomes 120, and a negative value shrinks heals.
 */
using UnityEngine;


public class GetHealBuff : NormalBuff
{
  public FormulaFloat healPercent = 0; // 加持后，受到的治疗的增加效果

  protected override void OnApply()
  {
    base.OnApply();
    if (effected != null)
    {
      effected.onGetHeal += OnGetHeal;
    }
  }

  protected override void OnUnapply()
  {
    base.OnUnapply();
    if (effected != null)
    {
      effected.onGetHeal -= OnGetHeal;
    }
  }

  protected void OnGetHeal(GetHealEventParam getHealEventParam)
  {
    getHealEventParam.healAmount = getHealEventParam.healAmount * (1f + (float)healPercent);
  }
}
