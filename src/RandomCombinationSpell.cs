/*
 * Runs subSpells repeatedly as a combo. Each round casts it, waits until it stops processing, and
 * continues with probability rate, for at most maxLoopTimes rounds, then cleans up. During the
 * combo, the caster's curCombiSpells points at this spell. An interrupt stops the loop and
 * interrupts and cleans up the running sub spell.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RandomCombinationSpell : NormalSpellBase
{
    public NormalSpellBase subSpells;
    private NormalSpellBase curSubSpell;
    public float range = 3f;
    public float rate = 0.5f;
    public float maxLoopTimes = 5f;

    public override float spellRantrge
    {
        get { return range; }
    }

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
    }

    protected override void OnSpellStart()
    {
        if (subSpells != null)
        {
            subSpells.level = level;
            // Marks the sub spell as part of a combo and gives it this spell's level.
            subSpells.combinSubSpell = true;
        }

        caster.curCombiSpells = this;

        StartCoroutine(StartLinkSpell());
        TowardEnemy(range);
    }

    protected override void OnInterrupt()
    {
        StopAllCoroutines();
        if (curSubSpell != null)
        {
            curSubSpell.Interrupt();
            curSubSpell.StopAllCoroutines();
            curSubSpell.Cleanup();
        }
    }

    /// <summary>
    /// Returns false so an animation change does not by itself end this spell.
    /// </summary>
    public override bool IsOverOnAnimationChange()
    {
        return false;
    }

    IEnumerator StartLinkSpell()
    {
        // With maxLoopTimes 5, at most rounds 0 to 4 run; the first round always runs when
        // maxLoopTimes is positive.
        for (int idxSpell = 0; idxSpell < maxLoopTimes; idxSpell++)
        {
            if (caster is Warrior)
            {
                subSpells.Cast(curTarget);
            }
            else
            {
                // A caster that is not a Warrior aims the sub spell at the active warrior instead
                // of curTarget.
                subSpells.Cast(FightMgr.Instance.activeWarrior);
            }
            curSubSpell = subSpells;
            while (subSpells.isProcessing)
                yield return null;
            // A roll above rate ends the combo. With rate 0.5, each further round has about a 50%
            // chance, so all 5 rounds run about 1 time in 16.
            if (Random.Range(0f, 1f) > rate)
                break;
        }

        Cleanup();

        yield return null;
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
    }

    protected override void OnHitTarget()
    {
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }

    protected override void OnHitForward(float v)
    {

    }

    protected override void OnHitBack(float v)
    {

    }


}
