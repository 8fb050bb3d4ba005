/*
 * Hands the spell's start, per-round hit and finish to Lua functions through LuaSystem, passing
 * skillentry each time. On its own it never selects a target and never reports one as in range.
 */
using UnityEngine;
 
public class GuaJiLuaSpell : NormalSpellBase
{
    protected override void OnSpellStart()
    {
	    LuaSystem.Instance().CacheCall("StageManager.OnSpellStart", skillentry);
    }

    /// <summary>
    /// Exposes the protected CrossFadeState publicly, so code outside the class can play a named
    /// state.
    /// </summary>
    public void CallCrossFade(string stateName)
    {
        CrossFadeState(stateName);
    }
 

    public override void OnShowWarning()
    {
		

         
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        return null;
    }

	 

    public override bool IsTargetInRange(GameUnit target)
    {
        return false;
    }

    protected override void OnHitTarget()
    {
	}

    protected override void OnHitBackTarget(float v)
    {
		 

    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {


    }
	
	protected override void HitTargetInRound ()
	{
        LuaSystem.Instance().CacheCall("StageManager.HitTargetInRound", skillentry);
	}
	
	protected override void OnSpellFinish ()
	{
        LuaSystem.Instance().CacheCall("StageManager.OnSpellFinish", skillentry);
	}

}
