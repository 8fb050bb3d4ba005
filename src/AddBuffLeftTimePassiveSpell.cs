using System.Collections;
using UnityEngine;

public class AddBuffLeftTimePassiveSpell : MultiLevelPassiveSpell
{
  public SpellEffectStunBuff stunBuff;
  public float addTime;

  protected override void OnApply()
  {
    this.StartCoroutine(this.AddLeftTime());
  }

  protected override void OnUnapply()
  {
  }

  private IEnumerator AddLeftTime()
  {
    while (FightMgr.pause || (Object) FightMgr.Instance.activeWarrior == (Object) null)
      yield return (object) null;
    yield return (object) new WaitForSeconds(1f);
    SpellEffectStunBuff spellEffectStunBuff = this.stunBuff;
    spellEffectStunBuff.lifetime = (FormulaFloat) ((float) spellEffectStunBuff.lifetime + this.addTime);
    yield return (object) null;
  }
}
