/*
 * Passive that fires its set of per-entry effects whenever the caster uses any spell listed in
 * effectSpell. isSpellStart chooses which caster event counts: onSpellMulStart when true, onSpell
 * when false. Both handlers are subscribed, and the one not chosen returns at once.
 */
using UnityEngine;

// 类似于 TriggerEffectPassiveSpellBase
// 在某个技能释放后触发，但是可以多个技能触发同一个效果，并且可以左右不同的效果
public class TriggerEffectOnMulSpellPassiveSpell : TriggerEffectPassiveMulSpellBase
{
    public NormalSpellBase[] effectSpell;
    public bool isSpellStart = false;
    
    protected override void OnApply()
	{
		base.OnApply();

        if (caster != null)
        {
            caster.onSpell += OnSpell;
            caster.onSpellMulStart += OnSpellMulStart;
        }
	}
	
	protected override void OnUnapply()
	{
		base.OnUnapply();

		if (caster != null)
        {
            caster.onSpell -= OnSpell;
            caster.onSpellMulStart -= OnSpellMulStart;
        }
	}
	    
    public void OnSpell(NormalSpellBase spell)
    {
        if (isSpellStart)
        {
            return;
        }

        // A spell listed twice in effectSpell matches twice and triggers the effects twice in one
        // event.
        for (var eIdx = 0; eIdx < effectSpell.Length; eIdx++)
        {
            if (effectActive && spell == effectSpell[eIdx])
            {
                TriggerEffect();
            }
        }
    }

    public void OnSpellMulStart(NormalSpellBase spell)
    {
        if (!isSpellStart)
        {
            return;
        }

        // Matches the same way as OnSpell. No target is passed, so Enemy entries with radius 0
        // only log a warning.
        for (var eIdx = 0; eIdx < effectSpell.Length; eIdx++)
        {
            if (effectActive && spell == effectSpell[eIdx])
            {
                TriggerEffect();
            }
        }
    }
}
