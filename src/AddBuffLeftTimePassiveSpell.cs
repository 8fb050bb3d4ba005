/*
 * Lengthens a stun buff once per apply. A coroutine waits until the fight is unpaused and a
 * warrior is active, waits one more second, then adds addTime to the buff's lifetime. OnUnapply
 * leaves the added time in place.
 */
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
    while (FightMgr.pause || FightMgr.Instance.activeWarrior == null)
      yield return null;
    yield return new WaitForSeconds(1f);
    this.stunBuff.lifetime = (FormulaFloat) ((float) this.stunBuff.lifetime + this.addTime);
    yield return null;
  }
}
