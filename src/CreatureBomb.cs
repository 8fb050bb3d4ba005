/*
 * A creature that goes off once. The first warrior to enter its trigger, or the first shield
 * trigger, casts SpellCast from it, switches it to eTeam and starts a coroutine that removes it
 * after deaddelay seconds. isCalled is shared by both paths, so only one of them ever fires.
 * Knockback calls are ignored.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

public class CreatureBomb : Creature
{
    public NormalSpellBase SpellCast;
    /// <summary>
    /// Latch shared by OnEnterTrigger and OnShieldTrigger, so the spell and the removal coroutine
    /// start at most once.
    /// </summary>
    private bool isCalled = false;
    public CombatUnitTeams eTeam = CombatUnitTeams.Undefined;
    public float deaddelay = 3.0f;

    protected override void Start()
    {
        base.Start();
        canRotate = false;
        navAgent.avoidancePriority = 40;
        // The unit counts as a Creature until it goes off; only then does eTeam replace this.
        team = (int)CombatUnitTeams.Creature;
        alwaysHideHpBar = true;

        // Unsubscribed in OnDestroy so the handler is not left attached.
        this.onShieldTrigger += OnShieldTrigger;
    }

    public override void OnEnterTrigger(Warrior warrior)
    {
        if (isCalled)
            return;
        isCalled = true;
        if (SpellCast != null)
        {
            SpellCast.Cast(this);
        }

        team = (int)eTeam;
        StartCoroutine(DelayDestory());
    }

    protected override void OnDestroy()
    {
        this.onShieldTrigger -= OnShieldTrigger;
        base.OnDestroy();
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }

    public override void PlayHurt(int hurtEffectId)
    {
        if (hurtEffectId != 0)
        {
            specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
        }
    }

    public void OnShieldTrigger(ShieldTriggerEventParam eventParam)
    {
        // Zeroed before the latch check, so every shield trigger absorbs all damage, including
        // those after detonation.
        eventParam.dmgAmount = 0f;

        //already bomb
        if (isCalled)
            return;

        isCalled = true;

        if (SpellCast != null)
        {
            SpellCast.Cast(this);
        }

        team = (int)eTeam;
        StartCoroutine(DelayDestory());

    }


    public IEnumerator DelayDestory()
    {

        yield return new WaitForSeconds(deaddelay);
        // A unit that died during the wait is not reported or destroyed a second time here.
        if (isDead)
            yield break;

        if (!this.IsInvincibleType && !IsBuilding)
            LevelScript.ReportGameUnitDead(this);
        DestroyObject(this.gameObject);
    }

}
