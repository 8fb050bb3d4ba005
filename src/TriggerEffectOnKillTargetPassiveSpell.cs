/*
 * Passive that fires its effect on each unit the caster kills while it is applied, hooked to the
 * caster's onKillTarget event.
 */
using UnityEngine;

public class TriggerEffectOnKillTargetPassiveSpell : TriggerEffectPassiveSpellBase
{
    /// <summary>
    /// When true, kills of anything other than a Warrior are ignored.
    /// </summary>
    private bool checkWarrior = false;

    public void OnKillTarget(GameUnit target)
    {
        if (!effectActive)
        {
            return;
        }

        if (checkWarrior == true &&  !(target is Warrior))
        {
            return;
        }
        TriggerEffect(target);
    } 

    /// <summary>
    /// Sets effectActive itself instead of calling base.OnApply, with the same result as the base
    /// method.
    /// </summary>
    protected override void OnApply()
    {
        effectActive = true;
        if (caster != null)
        {
            caster.onKillTarget += OnKillTarget;
        }
    }

    protected override void OnUnapply()
    {
        effectActive = false;
        if (caster != null)
        {
            caster.onKillTarget -= OnKillTarget;
        }
    }
}
