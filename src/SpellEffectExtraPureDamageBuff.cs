/*
 * Arms the source for an extra pure-damage hit: it writes probability, dmgRatio and a cap of
 * binding damage times selfRatio onto effectSource, then hangs a GenericPeriodicBuff named by
 * buffName on the target. Its callback aborts the buff and reports OnBuffTriggerSucc or
 * OnBuffTriggerFail through SendMessage, depending on the source's extraDamageRet.
 */
using UnityEngine;
using System;
using Mathos.Parser;
public class SpellEffectExtraPureDamageBuff : SpellEffectBase
{
    [Header("血量百分比")]
	public float dmgRatio = 0;
    [Header("面板百分比")]
    public float selfRatio = 0;
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
	public int hitEffectId = 0;
	
	public FormulaFloat lifetime = 5f;

    public FormulaFloat probability = 0;

    public FormulaFloat baseAmount = 0;
	
	public SpellEffectExtraPureDamageBuff()
	{
		
	}
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);

        probability.SetContext(context);

		baseAmount.SetContext (context);

        // buffName is both the duplicate key and the SendMessage argument, so SetContext must run
        // before DoEffect.
        buffName = "extraDamage";
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}	

        if (effectTarget.IsBuffExsit(buffName))
            return;
		
		
        // Cleared before each arming so the later success check reads only the result of this
        // round.
        effectSource.extraDamageRet = false;
        effectSource.extraDamageProbability = (float)probability;
		effectSource.isExtraDamage = true;
        effectSource.extraDamagePure = dmgRatio;
        // e.g. binding damage 200 with selfRatio 0.5 caps the extra damage at 100.
        effectSource.maxExtraDamage = effectSource.GetBindingDamage() * selfRatio;
		
		GenericPeriodicBuff ret = effectTarget.AddBuff<GenericPeriodicBuff>(effectSource);
		Action<GameUnit, GameUnit, int> dmgFeedbackAction = (effected, source, index) => {
			// Does nothing while the source still has isExtraDamage set; abort and report happen
			// only after the source clears it.
			if(source.isExtraDamage)
				return;

			if(hitEffectId != 0){
				effectTarget.specialEffectTarget.CreateEffect(hitEffectId, "eff_hurt", null);
			}

			ret.AbortBuff();
			if(source.extraDamageRet){
				gameObject.SendMessage ("OnBuffTriggerSucc",buffName);
			}else{
				gameObject.SendMessage ("OnBuffTriggerFail",buffName);
			}
		};
        ret.appearEffectId = this.appearEffectId;
        ret.effectId = this.effectId;
        ret.effectId2 = this.effectId2;
        ret.disappearEffectId = this.disappearEffectId;
		ret.strID = buffName;
		ret.ClearType = this.ClearType;
		ret.Init((float)this.lifetime, 0, dmgFeedbackAction, null, null) ;                      
	}
}
