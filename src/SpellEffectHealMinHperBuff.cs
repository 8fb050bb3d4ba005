/*
 * Heals, over time, the living friend with the lowest HP fraction near the given target. DoEffect
 * scans FindFriendsInRadius(999) and retargets, then adds a GenericPeriodicBuff named "healing"
 * whose tick heals baseAmount plus source damage times dmgRatio plus target maxHp times maxHpPerc.
 * The heal is skipped on server-type instances, but the hit effect still plays.
 */
using UnityEngine;
using System;
using Mathos.Parser;
public class SpellEffectHealMinHperBuff : SpellEffectBase
{
	public string appearEffectId;
	public string effectId;
	public string effectId2;
	public string disappearEffectId;
    public int hitEffectId = 0;
	public FormulaFloat lifetime = 5f;

    public FormulaFloat healInterval = 0.5f;
	
	public FormulaFloat baseAmount = 0;

	public FormulaFloat dmgRatio = 0;

    public FormulaFloat maxHpPerc = 0;
	
	public SpellEffectHealMinHperBuff()
	{
		
	}
	public override void SetContext (MathParser context)
	{
		lifetime.SetContext (context);

		healInterval.SetContext (context);

		baseAmount.SetContext (context);

        dmgRatio.SetContext(context);

        maxHpPerc.SetContext(context);


        // Fixes buffName, later used as the buff's strID, so SetContext must precede DoEffect.
        buffName = "healing";
	}
	public override void DoEffect (GameUnit effectTarget, GameUnit effectSource)
	{
		if (effectTarget.invisible) {
			if (GameUnit.IsValidEnemy (effectTarget, effectSource))
				return;
		}	
		
		
		GameUnit[] us = effectTarget.FindFriendsInRadius (999f);
		for (int i = 0; i < us.Length; i++) {
			if(us[i] == null||us[i].isDead)
				continue;
			// e.g. target at 50/100 and friend at 30/100: 0.5 > 0.3, so the friend becomes
			// effectTarget and the friends after it are compared against it.
			if(effectTarget.hp/effectTarget.maxHp > us[i].hp/us[i].maxHp){
				effectTarget = us[i];
			}
		}
		
		GenericPeriodicBuff ret = effectTarget.AddBuff<GenericPeriodicBuff>(effectSource);
		Action<GameUnit, GameUnit, int> healAction = (effected, source, index) => {
			if(!isServerType){
            // With baseAmount 20, damage 100, dmgRatio 0.5, maxHp 1000 and maxHpPerc 0.02, each
            // tick heals 20 + 50 + 20 = 90.
            effectSource.HealTarget(effectTarget, (float)baseAmount + effectSource.damage*(float)dmgRatio + effectTarget.maxHp*(float)maxHpPerc);
			}
            if (hitEffectId != 0)
            {
                effectTarget.specialEffectTarget.CreateEffect(hitEffectId, "eff_hurt", null);
            }
		};
		
        ret.appearEffectId = this.appearEffectId;
        ret.effectId = this.effectId;
        ret.effectId2 = this.effectId2;
        ret.disappearEffectId = this.disappearEffectId;
		ret.strID = buffName;
		ret.ClearType = this.ClearType;
		ret.Init((float)lifetime, (float)healInterval, healAction, null, null) ;                      
	}
}
