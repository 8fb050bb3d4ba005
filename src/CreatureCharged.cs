/*
 * Start sets the team from eTeam and then waits delayTime seconds. After the wait the unit casts
 * SpellCast on itself and removes itself spellingTime seconds later. With the defaults, the cast
 * comes at 3 s and removal at about 3.1 s. If SpellCast is null, nothing is cast and this code
 * never removes the unit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//冲锋怪
public class CreatureCharged:Creature
{
    public NormalSpellBase SpellCast;
    public CombatUnitTeams eTeam = CombatUnitTeams.Undefined;
    public float delayTime = 3.0f;
    public float spellingTime = 0.1f;

    protected override void Start()
    {
        base.Start();

        team = (int)(eTeam);

        StartCoroutine(StartDoSpell());
    }

    IEnumerator StartDoSpell()
    {
        yield return new WaitForSeconds(delayTime);
        DoSpell();
    }
    
    protected void DoSpell()
    {
        if (SpellCast != null)
        {
            SpellCast.Cast(this);
            ExecuteAfter(()=>
            {
                DestorySelf();
            }, spellingTime);
        }
    }

    public void DestorySelf()
    {
        // A unit that is already dead is not reported or destroyed again.
        if (isDead)
            return;

        if (!IsInvincibleType && !IsBuilding)
            LevelScript.ReportGameUnitDead(this);
        DestroyObject(this.gameObject);
    }
}
