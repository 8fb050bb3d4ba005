/*
 * Stacks a named mark on the target. An existing MarkLayerBuff with markName advances one layer up
 * to maxMarkLayer and fires rewardBuff on reaching superLayer; otherwise a new buff is made with
 * lifetime, effectIds, reduceDmg and thornsAmount.
 */
using UnityEngine;
using Mathos.Parser;
public class SpellEffectMarkBuff : SpellEffectBase
{
	public string[] effectIds;
	public string markName = string.Empty;
	public FormulaFloat maxMarkLayer;
	public FormulaFloat reduceDmg;
	public FormulaFloat thornsAmount;
	public FormulaFloat superLayer;
	public FormulaFloat lifetime = 10;
	public SpellEffectBase rewardBuff;
	
	public SpellEffectMarkBuff()
	{
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
		maxMarkLayer.SetContext (context);
		reduceDmg.SetContext (context);
		thornsAmount.SetContext (context);
		superLayer.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		MarkLayerBuff buff = effectTarget.GetLayerBuffByMarkName (markName);
		if (buff != null) {
			// e.g. max 5, super 3: reaching layer 3 fires rewardBuff once; at layer 5 later hits
			// only reset the timer when superLayer is 0 or less.
			if (buff.curMarkLayer < (float)maxMarkLayer) {
				buff.ToNextMarkLayer ();
				if(buff.curMarkLayer == (float)superLayer && rewardBuff != null)
					rewardBuff.DoEffect(effectTarget, effectSource);
			} else if((float)superLayer <= 0f)
				buff.ResetLeftTime ();
		} else {
			buff = effectTarget.AddBuff<MarkLayerBuff>(effectSource);
			// maxMarkLayer and superLayer are not passed in; this effect enforces them on later
			// calls.
			buff.Init ((float)this.lifetime, markName, effectIds, (float)this.reduceDmg, (float)this.thornsAmount);
			buff.ClearType = this.ClearType;
		}
	}
	#endregion
}
