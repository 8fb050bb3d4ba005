/*
 * Gives the GameUnit on this same GameObject a sourceless MagicShieldBuff when the component
 * starts, by way of Reset. DoEffect is empty, so the shield comes only from Start or from a direct
 * Reset call.
 */
using UnityEngine;
using Mathos.Parser;
public class SpellEffectMagicShieldBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public int triggerEffectId;
	public FormulaFloat lifetime = 10;
	
	public SpellEffectMagicShieldBuff()
	{
	}
	void Start(){
		Reset();
	}
	public void Reset(){
		// Reset needs a GameUnit on this GameObject; GetComponent yields null without one.
		GameUnit target = this.gameObject.GetComponent<GameUnit>();
		MagicShieldBuff buff = target.AddBuff<MagicShieldBuff>(null);

      
        buff.appearEffectId = this.appearEffectId;
        buff.effectId = this.effectId;
        buff.effectId2 = this.effectId2;
        buff.disappearEffectId = this.disappearEffectId;
		buff.triggerEffectId = this.triggerEffectId;
		// lifetime is cast here, so the formula's context must be usable before Start runs.
		buff.Init ((float)this.lifetime);
		
	}
	#region implemented abstract members of SpellEffectBase
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
	}
	#endregion
}
