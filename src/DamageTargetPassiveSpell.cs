using UnityEngine;

public class DamageTargetPassiveSpell : MultiLevelPassiveSpell
{
	public FormulaFloat	rate;
  public SpellEffectBase[] spellEffects;
  public NormalSpellBase[] spells;
  private bool effectActive;
	public bool isToEnemy = true;

  public override void Init(GameUnit caster)
  {
    base.Init(caster);
    this.InitFormulaFloat(this.rate);
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onFinalDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Combine((System.Delegate) caster.onFinalDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnFinalDamageTarget));
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if ((Object) this.caster == (Object) null)
      return;
    GameUnit caster = this.caster;
    caster.onFinalDamageTarget = (System.Action<DamageTargetEventParam>) System.Delegate.Remove((System.Delegate) caster.onFinalDamageTarget, (System.Delegate) new System.Action<DamageTargetEventParam>(this.OnFinalDamageTarget));
  }

  public void OnFinalDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!this.effectActive || LevelBase.IsMultiPlayerLevel())
      return;
    if (this.spellEffects == null || this.spellEffects.Length <= 0)
      return;
    if (this.spells == null || this.spells.Length <= 0)
      return;
		if (Random.Range(0f,1f) > (float) rate)
			return;
    bool flag = false;
    for (int index = 0; index < this.spells.Length; ++index)
    {
      if (!((Object) this.spells[index] == (Object) null) && (Object) this.spells[index] == (Object) this.caster.curNormalSpells)
      {
        flag = true;
        break;
      }
    }
    if (!flag)
      return;
    for (int index = 0; index < this.spellEffects.Length; ++index)
    {
      if (!((Object) this.spellEffects[index] == (Object) null))
        this.spellEffects[index].DoEffect(!this.isToEnemy ? this.caster : dmgTargetEventParam.target, this.caster);
    }
  }
}
