/*
 * Scales the caster's outgoing damage while applied. OnApply subscribes OnPreDamageTarget to the
 * caster's pre-damage event, OnUnapply removes it, and effectActive also gates the handler. Each
 * enabled bonus then works on finalDmgAmount in turn, so the multiplied bonuses compound with one
 * another and with the flat lost-HP bonus added in the middle.
 */
using UnityEngine;

public class AddDamagePassiveSpell : MultiLevelPassiveSpell
{
  public FormulaFloat dmgPerc;
  public bool checkNotWarrior;
  public bool checkLowHP;
  public float checkLowHPPerc;
  public FormulaFloat dmgLowHPRate;
  public bool checkWarriorNum;
  public FormulaFloat dmgWarriorNumRate;
  private bool effectActive;
  public bool check;
  public FormulaFloat maxDmgLowHPRate;
  public bool lowHpAdd;
  public FormulaFloat lowHpRate;
  public FormulaFloat lowHpAddAttack;
  public bool checkHighHp;
  public FormulaFloat highHpMaxRate;

  /// <summary>
  /// Defaults: check is on, lost HP counts up to 5% of max HP, and the other rates start at zero.
  /// </summary>
  public AddDamagePassiveSpell()
  {
    this.check = true;
    this.maxDmgLowHPRate = (FormulaFloat) 0.05f;
    this.lowHpRate = (FormulaFloat) 0.0f;
    this.lowHpAddAttack = (FormulaFloat) 0.0f;
    this.highHpMaxRate = (FormulaFloat) 0.0f;
  }

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.dmgPerc);
    this.InitFormulaFloat(this.dmgLowHPRate);
    this.InitFormulaFloat(this.maxDmgLowHPRate);
    this.InitFormulaFloat(this.lowHpRate);
    this.InitFormulaFloat(this.lowHpAddAttack);
    this.InitFormulaFloat(this.highHpMaxRate);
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
    // The flat percentage applies when check is off, or when checkNotWarrior is set and the target
    // isn't a Warrior. With check on and checkNotWarrior off it is skipped. With dmgPerc 0.2, 100
    // damage becomes 120.
    if (!this.check || this.checkNotWarrior && !(dmgTargetEventParam.target is Warrior))
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) this.dmgPerc;
    if (this.checkWarriorNum && (bool) ControllerPvE.Instance)
    {
      int deadWarriorCount = 0;
      foreach (Warrior warrior in ControllerPvE.Instance.selfWarriorsList)
      {
        if (warrior.isDead)
          ++deadWarriorCount;
      }
      // Every dead warrior on the own side adds dmgWarriorNumRate to the multiplier, so 2 dead at
      // 0.1 turns 100 into 120.
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) deadWarriorCount * (float) this.dmgWarriorNumRate;
    }
    if (this.checkLowHP)
    {
      float lostHp = this.caster.maxHp - this.caster.hp;
      // Lost HP is capped at maxDmgLowHPRate of max HP. With maxHp 1000, hp 600 and cap 0.05, 50
      // counts instead of 400, and dmgLowHPRate × 50 is added.
      if (lostHp > this.caster.maxHp * (float) this.maxDmgLowHPRate)
        lostHp = this.caster.maxHp * (float) this.maxDmgLowHPRate;
      dmgTargetEventParam.finalDmgAmount += (float) this.dmgLowHPRate * lostHp;
    }
    // Applies only while the caster's HP fraction is under lowHpRate, so the default of 0 never
    // triggers it.
    if (this.lowHpAdd && this.caster.hp / this.caster.maxHp < (float) this.lowHpRate)
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) this.lowHpAddAttack;
    if (!this.checkHighHp)
      return;
    float hpRate = this.caster.hp / this.caster.maxHp;
    // Grows with remaining HP: with highHpMaxRate 0.3, full HP gives ×1.3 and half HP gives ×1.15.
    dmgTargetEventParam.finalDmgAmount *= 1f + hpRate * (float) this.highHpMaxRate;
  }
}
