// A spell that Lua shapes.
using System;
using System.Reflection;
using UnityEngine;

public class CalcSpell : NormalSpellBase
{
    public string stateName = "Spell0";
    public FormulaFloat range = 2f;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitFormulaFloat(range);
    }

    public void SetProperty(string name, string value)
    {
        // Only public instance fields can be set. An unknown name is logged and ignored and does
        // not throw.
        FieldInfo field = GetType().GetField(name, BindingFlags.Public | BindingFlags.Instance);
        if (field == null)
        {
            Debug.LogWarning("CalcSpell has no property " + name);
            return;
        }
        if (field.FieldType == typeof(FormulaFloat))
        {
            // A FormulaFloat is built from the text and initialised before it is stored, in the
            // same way Init prepares range.
            FormulaFloat ff = new FormulaFloat(value);
            InitFormulaFloat(ff);
            field.SetValue(this, ff);
        }
        else if (field.FieldType.IsEnum)
        {
            // Enum values are parsed by their names. Enum.Parse throws on a name it does not know.
            field.SetValue(this, Enum.Parse(field.FieldType, value));
        }
        else
        {
            // Uses the invariant culture, so text such as "1.5" parses the same whatever the
            // device locale is.
            field.SetValue(this, Convert.ChangeType(value, field.FieldType, System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public void PlayCast()
    {
        CrossFadeState(stateName);
    }

    // Ends the cast as its end would: the spell is cleaned up and the caster told.
    public void SetOver()
    {
        // Returns at once when the spell is not processing.
        if (!isProcessing)
        {
            return;
        }
        // Stops the coroutines first, so none of them keeps driving the cast after Cleanup runs.
        StopAllCoroutines();
        Cleanup();
        OnSpellFinish();
        if (caster != null && caster.onSpell != null)
        {
            caster.onSpell(this);
        }
    }

    protected override void OnSpellStart()
    {
        PlayCast();
        if (curTarget != null)
        {
            // Turns the caster at once instead of rotating over time, so the cast plays toward the
            // target.
            caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override void OnShowWarning()
    {
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        // Keeps the suggested unit only if it is a living enemy of the caster. Otherwise it
        // searches for the nearest enemy within MAX_SEARCH_TARGET_RANGE.
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        // The range is the FormulaFloat, which SetProperty may have replaced, tested as a sphere
        // overlap around the caster.
        return TestInOverlapSphere(target, range);
    }

    protected override void OnHitTarget()
    {
        // Each hit checks the range again, because the target may have moved during the cast. A
        // target out of range takes nothing.
        if (curTarget != null && IsTargetInRange(curTarget))
        {
            caster.DamageTarget(curTarget, GetStandardDmgAmount(), false, 0);
        }
    }

    protected override void OnHitBackTarget(float v)
    {
        if (curTarget != null && IsTargetInRange(curTarget))
        {
            curTarget.HitBack(caster, v);
        }
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2)
    {
        if (curTarget != null && IsTargetInRange(curTarget))
        {
            caster.DamageTarget(curTarget, GetStandardDmgAmount(), false, 0);
            // Damage is applied before the fly motion starts.
            curTarget.PlayHitFly(caster, time, distance, height, height2);
        }
    }
}
