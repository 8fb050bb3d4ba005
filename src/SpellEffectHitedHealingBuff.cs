/*
 * Adds a HitedHealBuff named "hitedhealing" to the target and hands it the evaluated lifetime,
 * baseAmount, dmgRatio, maxHpPerc and healRate; the healing itself is done by that buff. Only
 * invisible enemies are skipped. SetContext must run first to bind the formulas and set buffName.
 */
using UnityEngine;
using Mathos.Parser;
public class SpellEffectHitedHealingBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
    public int hitEffectId = 0;
	public FormulaFloat lifetime = 5f;

	public FormulaFloat baseAmount = 0;

	public FormulaFloat dmgRatio = 0;

    public FormulaFloat maxHpPerc = 0;

    public FormulaFloat healRate = 0;
	
	public SpellEffectHitedHealingBuff()
	{
		
	}
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
		
		baseAmount.SetContext (context);

		dmgRatio.SetContext (context);

        maxHpPerc.SetContext(context);


        healRate.SetContext(context);

        buffName = "hitedhealing";
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}	
		
		HitedHealBuff ret = effectTarget.AddBuff<HitedHealBuff>(effectSource);
        ret.appearEffectId = this.appearEffectId;
        ret.effectId = this.effectId;
        ret.effectId2 = this.effectId2;
        ret.disappearEffectId = this.disappearEffectId;
		ret.strID = buffName;
		ret.ClearType = this.ClearType;
        // Each formula is cast to float once here, so the buff keeps these numbers and sees no
        // later change in the parser context.
        ret.Init((float)lifetime, (float)baseAmount, (float)dmgRatio, (float)maxHpPerc, (float)healRate);
	}
}
