// A combo.
using System.Collections;
using UnityEngine;

public class CombinationSpell : NormalSpellBase
{
    public NormalSpellBase[] vecSpells;
    public float range = 3f;
    private NormalSpellBase curSubSpell;

    public override float spellRantrge
    {
        get { return range; }
    }

    protected override void OnSpellStart()
    {
        // Each sub spell gets the combo's level and is flagged as a sub spell before the chain
        // starts.
        foreach (NormalSpellBase spell in vecSpells)
        {
            if (spell != null)
            {
                spell.level = level;
                spell.combinSubSpell = true;
            }
        }

        // The caster points to this combo while it runs.
        caster.curCombiSpells = this;

        StartCoroutine(StartLinkSpell());
        TowardEnemy(range);
    }

    protected override void OnInterrupt()
    {
        // Stops the chain first, so sub spells after the current one are never cast.
        StopAllCoroutines();
        if (curSubSpell != null)
        {
            curSubSpell.Interrupt();
            curSubSpell.StopAllCoroutines();
            curSubSpell.Cleanup();
        }
    }

    public override bool IsOverOnAnimationChange()
    {
        return false;
    }

    IEnumerator StartLinkSpell()
    {
        // Sub spells are cast in array order at the combo's target, each waiting until it stops
        // processing; null entries are skipped, and Cleanup ends the combo after the last.
        foreach (NormalSpellBase spell in vecSpells)
        {
            if (spell == null)
            {
                continue;
            }
            curSubSpell = spell;
            spell.Cast(curTarget);
            while (spell.isProcessing)
            {
                yield return null;
            }
        }
        curSubSpell = null;

        Cleanup();
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        // Keeps the given target while it is a living enemy; otherwise the nearest enemy within
        // MAX_SEARCH_TARGET_RANGE, which may be null.
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        // The same range serves as spellRantrge and as the distance TowardEnemy uses.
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

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
    }
}
