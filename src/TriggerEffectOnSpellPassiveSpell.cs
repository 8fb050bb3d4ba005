/*
 * Passive that fires its effects each time the caster uses the one spell set in effectSpell,
 * through the caster's onSpell event, while it is applied.
 */
using UnityEngine;

// 类似于 TriggerEffectPassiveSpellBase
// 在某个技能释放后触发
public class TriggerEffectOnSpellPassiveSpell : TriggerEffectPassiveSpellBase
{
    public NormalSpellBase effectSpell;
     
    protected override void OnApply()
	{
		base.OnApply();

        if (caster != null)
        {
            caster.onSpell += OnSpell;
        }
	}
	
	protected override void OnUnapply()
	{
		base.OnUnapply();

		if (caster != null)
        {
            caster.onSpell -= OnSpell;
        }
	}
	    
    public void OnSpell(NormalSpellBase spell)
    {
        // No target is passed, so Enemy effects with zero radius only log a warning, and
        // radius-based enemy effects are centered on the caster.
        if (effectActive && spell == effectSpell)
        {
            TriggerEffect();
        }
    }
}
