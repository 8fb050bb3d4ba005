/*
 * When the caster's final damage lands, may run every entry of spellEffects. This needs the rate
 * roll to pass and the caster's current normal spell to be one of spells. The effects go on the
 * target, or on the caster when isToEnemy is false. Nothing happens in multiplayer levels or when
 * either array is null or empty.
 */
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
    if (this.caster == null)
      return;
    this.caster.onFinalDamageTarget += this.OnFinalDamageTarget;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    this.caster.onFinalDamageTarget -= this.OnFinalDamageTarget;
  }

  public void OnFinalDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!this.effectActive || LevelBase.IsMultiPlayerLevel())
      return;
    if (this.spellEffects == null || this.spellEffects.Length <= 0)
      return;
    if (this.spells == null || this.spells.Length <= 0)
      return;
		// A roll above rate skips, so rate 0.3 passes on about 30% of hits.
		if (Random.Range(0f,1f) > (float) rate)
			return;
    bool spellMatched = false;
    // Null entries are skipped, and the first entry equal to caster.curNormalSpells ends the
    // search.
    for (int index = 0; index < this.spells.Length; ++index)
    {
      if (!(this.spells[index] == null) && this.spells[index] == this.caster.curNormalSpells)
      {
        spellMatched = true;
        break;
      }
    }
    if (!spellMatched)
      return;
    for (int index = 0; index < this.spellEffects.Length; ++index)
    {
      // Every effect gets the caster as its source, and null entries are skipped.
      if (!(this.spellEffects[index] == null))
        this.spellEffects[index].DoEffect(!this.isToEnemy ? this.caster : dmgTargetEventParam.target, this.caster);
    }
  }
}
