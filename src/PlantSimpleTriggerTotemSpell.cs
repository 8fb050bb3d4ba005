/*
 * On hit, plants a SimpleTriggerTotem 1.5 units in front of the caster, shifted sideways at random
 * by up to one unit. It copies the inherited totem settings plus its own trigger delay and trigger
 * effects into the new totem.
 */
using UnityEngine;

public class PlantSimpleTriggerTotemSpell : TotemSpellBase
{
	public SpellEffectBase[] spellEffectsOnTrigger;
	public float triggerDeley = 1f;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
		InitSpellEffectFormulaFloat(spellEffectsOnTrigger);
	}

    public override void OnShowWarning()
    {
    }

    protected override void OnHitTarget()
    {
        Vector3 position = caster.transform.position + caster.transform.forward * 1.5f + caster.transform.right * Random.Range(-1f, 1f);
        var totem = TotemUtility.CreateTotem<SimpleTriggerTotem>(totemEffectId, position);
        totem.source = caster;
        // The lifetime FormulaFloat, prepared in TotemSpellBase.Init, is cast to a plain float for
        // the totem.
        totem.lifetime = (float)lifetime;
	    totem.radius = radius;
	    totem.triggerDeley = triggerDeley;
        totem.totemTarget = targetType;
		totem.spellEffects = spellEffectsOnTrigger;
    }
}
