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
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onPreDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Combine((System.Delegate) caster.onPreDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnPreDamageTarget));
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onPreDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Remove((System.Delegate) caster.onPreDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnPreDamageTarget));
  }

  public void OnPreDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!this.effectActive || (double) dmgTargetEventParam.finalDmgAmount <= 0.0)
      return;
    if (!this.check || this.checkNotWarrior && !(dmgTargetEventParam.target is Warrior))
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) this.dmgPerc;
    if (this.checkWarriorNum && (bool) ((Object) ControllerPvE.Instance))
    {
      int num = 0;
      foreach (Warrior warrior in ControllerPvE.Instance.selfWarriorsList)
      {
        if (warrior.isDead)
          ++num;
      }
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) num * (float) this.dmgWarriorNumRate;
    }
    if (this.checkLowHP)
    {
      float num = this.caster.maxHp - this.caster.hp;
      if (num > this.caster.maxHp * (float) this.maxDmgLowHPRate)
        num = this.caster.maxHp * (float) this.maxDmgLowHPRate;
      dmgTargetEventParam.finalDmgAmount += (float) this.dmgLowHPRate * num;
    }
    if (this.lowHpAdd && this.caster.hp / this.caster.maxHp < (float) this.lowHpRate)
      dmgTargetEventParam.finalDmgAmount *= 1f + (float) this.lowHpAddAttack;
    if (!this.checkHighHp)
      return;
    float num1 = this.caster.hp / this.caster.maxHp;
    dmgTargetEventParam.finalDmgAmount *= 1f + num1 * (float) this.highHpMaxRate;
  }
}
