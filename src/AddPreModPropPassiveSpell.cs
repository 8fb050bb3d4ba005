/*
 * Gives the caster a stat modifier that grows with lost HP and refreshes whenever the caster takes
 * damage. Each OnGetDamage first removes the amount stored in lastValue and then adds the new one,
 * so amounts never stack. OnUnapply takes off the last amount and zeroes it.
 */
using UnityEngine;

public class AddPreModPropPassiveSpell : MultiLevelPassiveSpell
{
  private bool checkLowHp;
  private bool effectActive;
  public PropModField modField;
  public FormulaFloat value;
  private FormulaFloat lastValue;

  public AddPreModPropPassiveSpell()
  {
    this.checkLowHp = true;
    this.value = (FormulaFloat) 0.0f;
    this.lastValue = (FormulaFloat) 0.0f;
  }

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.value);
    this.InitFormulaFloat(this.lastValue);
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    if (this.caster == null)
      return;
    this.caster.onGetDamage += this.OnGetDamage;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    GameUnit caster = this.caster;
    caster.onGetDamage -= this.OnGetDamage;
    caster.ChangePropModValue(this.modField, -(float) this.lastValue, false);
    this.lastValue = (FormulaFloat) 0.0f;
  }

  public void OnGetDamage(GetDamageEventParam dmgTargetEventParam)
  {
    // checkLowHp is private and set true in the constructor, so in practice only effectActive
    // gates this.
    if (!this.effectActive || !this.checkLowHp)
      return;
    bool reCalculate = false;
    this.caster.ChangePropModValue(this.modField, -(float) this.lastValue, reCalculate);
    float lostHpRate = (this.caster.maxHp - this.caster.hp) / this.caster.maxHp;
    // With maxHp 1000, hp 250 and value 0.4, the modifier is 0.75 × 0.4 = 0.3.
    float lowValue = lostHpRate * (float) this.value;
    this.caster.ChangePropModValue(this.modField, lowValue, reCalculate);
    this.lastValue = (FormulaFloat) lowValue;
  }
}
