/*
 * One-shot passive that fires its effect on the damage source the first time a hit leaves the
 * caster's hp ratio below hpPerc.
 */
using UnityEngine;

public class TriggerEffectOnGetDmgPassiveSpell : TriggerEffectPassiveSpellBase
{
    public FormulaFloat hpPerc;

    /// <summary>
    /// Set after the first trigger and never cleared, not even by OnUnapply, so later hits below
    /// the threshold do nothing.
    /// </summary>
    private bool hasDone;

    protected override void OnApply()
	{
		base.OnApply();

        if (caster != null)
        {
        	caster.onGetDamage += OnGetDamage;
        }
	}
    
    protected override void OnUnapply()
	{
		base.OnUnapply();

		if (caster != null)
        {
        	caster.onGetDamage -= OnGetDamage;
     	}
	}
    
    protected void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
    	if (!effectActive || hasDone)
    	{
    		return;
    	}

    	// Checked after the hit, on current hp. The chance roll inside TriggerEffect may still
    	// skip the effect, yet hasDone is set anyway.
    	if (caster.hp / caster.maxHp < (float)hpPerc)
    	{
    		TriggerEffect(getDmgEventParam.source);
    		hasDone = true;
    	}
    }
}
