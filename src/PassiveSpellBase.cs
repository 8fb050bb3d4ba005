/*
 * Each frame, calls OnApply once when the passive is enabled and its condition passes (a null
 * condition counts as passing), and calls OnUnapply once when either stops holding.
 */
using System;
using UnityEngine;

public abstract class PassiveSpellBase : SpellBase
{
    [NonSerialized, HideInInspector]
    public bool enablePassiveSpell;
    public PassiveSpellConditionBase condition;

    private bool inActive;

    protected abstract void OnApply();
    protected abstract void OnUnapply();

    private void Update()
    {
        if (enablePassiveSpell && (condition == null || condition.Check(caster)))
        {
            if (!inActive)
            {
                OnApply();
                inActive = true;
            }
        }
        else
        {
            if (inActive)
            {
                OnUnapply();
                inActive = false;
            }
        }
    }

    /// <summary>
    /// Invokes the hook directly and leaves untouched the inActive flag that Update relies on.
    /// </summary>
    public void MulOnApply()
    {
        OnApply();
    }

    public void MulOnUnApply()
    {
        OnUnapply();
    }
}
