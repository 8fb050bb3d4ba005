/*
 * Boosts the caster's damage before it lands and keeps per-target hit counts in two dictionaries.
 * On each positive hit both counts for that target go up. The first condition that holds (low
 * target HP, hit count reached, or stunned, frozen or entangled target) then applies dmgPerc. A
 * separate count can force a critical hit every checkAttackTimesCritCount hits. OnUnapply doesn't
 * clear the counts.
 */
using System.Collections.Generic;
using UnityEngine;

public class AddPreDamagePassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat dmgPerc;
  public bool checkLowHP;
  public float checkLowHPPerc;
  public bool checkSpellTimes;
  public int checkSpellTimesCount;
  public bool checkStun;
  public bool checkAttackTimesCrit;
  public NormalSpellBase checkAttackSpell;
  public int checkAttackTimesCritCount;
  private bool effectActive;
  public bool check;
  private Dictionary<GameUnit, int> checkAttackTimesNowCount;
  private Dictionary<GameUnit, int> checkSpellTimesNowCount;

  public AddPreDamagePassiveSpell()
  {
    this.check = true;
    this.checkAttackTimesNowCount = new Dictionary<GameUnit, int>();
    this.checkSpellTimesNowCount = new Dictionary<GameUnit, int>();
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    if (this.caster == null)
      return;
    this.caster.onPreDamageTarget += this.OnPreDamageTarget;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    this.caster.onPreDamageTarget -= this.OnPreDamageTarget;
  }

  public void OnPreDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!this.effectActive || dmgTargetEventParam.finalDmgAmount <= 0f)
      return;
    GameUnit target = dmgTargetEventParam.target;
    if (target == null)
      return;
    // Counting comes before the checks, so the hit that reaches the threshold counts itself: with
    // checkSpellTimesCount 3, the third hit on a target qualifies.
    if (this.checkSpellTimesNowCount.ContainsKey(target))
      this.checkSpellTimesNowCount[target] = this.checkSpellTimesNowCount[target] + 1;
    else
      this.checkSpellTimesNowCount[target] = 1;
    if (this.checkAttackTimesNowCount.ContainsKey(target))
      this.checkAttackTimesNowCount[target] = this.checkAttackTimesNowCount[target] + 1;
    else
      this.checkAttackTimesNowCount[target] = 1;
    bool applyDmgPerc = false;
    // With check off the bonus always applies. Otherwise only the first condition that holds runs,
    // so a hit that qualifies by low HP leaves the spell count unreset.
    if (!this.check)
    {
      applyDmgPerc = true;
    }
    else
    {
      if (this.checkLowHP && dmgTargetEventParam.target.hp / dmgTargetEventParam.target.maxHp < this.checkLowHPPerc)
        applyDmgPerc = true;
      else if (this.checkSpellTimes && dmgTargetEventParam.target != null && (this.checkSpellTimesNowCount.ContainsKey(dmgTargetEventParam.target) && this.checkSpellTimesNowCount[dmgTargetEventParam.target] >= this.checkSpellTimesCount))
      {
        applyDmgPerc = true;
        // Resetting to zero makes the bonus fire on every checkSpellTimesCount-th hit on that
        // target.
        this.checkSpellTimesNowCount[dmgTargetEventParam.target] = 0;
      }
      else if (this.checkStun && (dmgTargetEventParam.target.stun || dmgTargetEventParam.target.frozen || dmgTargetEventParam.target.entangling))
        applyDmgPerc = true;
    }
    if (applyDmgPerc)
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) this.dmgPerc;
    // With a count of 4 every fourth hit on a target becomes a crit and the count restarts. A
    // count of 0 or less makes every hit crit, since the count is at least 1 here.
    if (!this.checkAttackTimesCrit || this.checkAttackTimesCritCount > this.checkAttackTimesNowCount[target])
      return;
    this.checkAttackTimesNowCount[target] = 0;
    dmgTargetEventParam.hitResult = HitResult.Crit;
  }
}
