/*
 * A damage event that casts its spell on the active warrior when fired. If no spell is assigned,
 * it takes the spell from its own object. The DamageObject on the same object is stored as caster.
 */
using UnityEngine;

public class DamageSpellCast : DamageEventBase
{
    public SpellBase spellbase;

    protected GameUnit caster;
    public SpellEffectBase additionalEffect;

    public override void Awake()
    {
        base.Awake();

        caster = gameObject.GetComponent<DamageObject>();

        if (spellbase == null)
        {
            spellbase = gameObject.GetComponent<SpellBase>();
        }
    }

    public override void OnFire()
    {
        if (spellbase != null)
        {
            (spellbase as NormalSpellBase).Cast(FightMgr.Instance.activeWarrior);
        }
    }
}
