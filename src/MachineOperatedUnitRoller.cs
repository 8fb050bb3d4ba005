/*
 * A machine-operated unit that can take damage and rolls to targetPoint instead of dropping in.
 * Its Play skips the avatar lift and, after half a second, initialises SpellCastOnApper and runs
 * toward the target. It casts early if an enemy is within 1 unit, or on arrival within 0.8 units,
 * then waits for the delayed destroy. On death it stops all coroutines and casts the spell once
 * more.
 */
using UnityEngine;
using System.Collections;

public class MachineOperatedUnitRoller : MachineOperatedUnit

{
    public override void Play()
    {
        invincible = false;
        StartCoroutine(PlayConroute());
    }

    private IEnumerator PlayConroute()
    {
        yield return StartCoroutine(this.SkillCastForRoller());
        yield return StartCoroutine(DelayDestory());
    }

    private IEnumerator SkillCastForRoller()
    {
        yield return new WaitForSeconds(0.5f);
        if (this.SpellCastOnApper != null)
        {
            this.SpellCastOnApper.Init(this);
            if (this.targetPoint != null)
            {
                this.RunTo(this.targetPoint.position, 0.8f, false);
            }
            // When targetPoint is null the loop is skipped and the spell is cast at once.
            while (this.targetPoint != null && (base.transform.position - this.targetPoint.position).magnitude > 0.8f)
            {
                // While the fight is paused, the unit is stopped every frame, and the run order is
                // issued again afterwards.
                while (FightMgr.pause)
                {
                    this.Stop();
                    yield return null;
                }
                if (this.targetPoint != null)
                {
                    this.RunTo(this.targetPoint.position, 0.8f, false);
                }
                var vecTarget = this.FindEnemiesInRadius(base.transform.position, 1f);
                if (vecTarget.Length > 0)
                {

                    if (this.SpellCastOnApper != null)
                    {
                        this.SpellCastOnApper.Cast(this);
                    }
                    // yield break ends only this coroutine; PlayConroute still goes on to
                    // DelayDestory, and the cast after the loop is skipped.
                    yield break;
                }
                yield return null;
            }
            if (this.SpellCastOnApper != null)
            {
                this.SpellCastOnApper.Cast(this);
            }
        }
    }

    protected override void OnDead()
    {
        StopAllCoroutines();
        if (this.SpellCastOnApper != null)
        {
            this.SpellCastOnApper.Cast(this);
        }
    }
}
