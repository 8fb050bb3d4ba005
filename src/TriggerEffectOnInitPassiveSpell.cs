/*
 * Fires the passive's effect once, one second after the fight is unpaused and has an active
 * warrior.
 */
using UnityEngine;
using System.Collections;

public class TriggerEffectOnInitPassiveSpell : TriggerEffectPassiveSpellBase
{    
    protected override void OnApply()
	{
	    StartCoroutine( DoEffect() );
	}

	/// <summary>
	/// No target is passed, so single-target Enemy effects only log a warning, and effectActive is
	/// not consulted. WaitForSeconds counts scaled time.
	/// </summary>
	IEnumerator DoEffect()
    {
        while (FightMgr.pause || FightMgr.Instance.activeWarrior == null) yield return null;        
        yield return new WaitForSeconds(1f);
        TriggerEffect();                
    }
}
