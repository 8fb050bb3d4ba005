/*
 * A damage event that, when fired, casts the assigned spell on the active warrior. DamageTarget
 * applies damage from this object's DamageObject to a unit. It reports the hit through the
 * caster's onDamageTarget callback. When the unit dies, it also reports the kill through
 * onKillTarget and an OnKillTarget message.
 */
using UnityEngine;

public class DamageRangedExplosion : DamageEventBase
{
    public int   hurtEffectId;
    public SpellBase spellbase;
	
	protected GameUnit caster;
    public SpellEffectBase additionalEffect;

    public float explosionRadius = 2f;

    public string explosionEffectId = string.Empty;

    public int nDmg = 100;

    public override void Awake()
    {
        base.Awake();

        // The DamageObject component is stored as the GameUnit used as the damage source; it is
        // null if the object has none.
        caster = gameObject.GetComponent<DamageObject>();
    }

    public override void OnFire()
    {
        if (spellbase != null)
        {
            (spellbase as NormalSpellBase).Cast(FightMgr.Instance.activeWarrior);
        }
    }

    public void DamageTarget(GameUnit target, float value)
    {
        HitResult hitResult;
        target.GetDamage(caster, value, out hitResult);

        DamageTargetEventParam dmgtarget = new DamageTargetEventParam();
        dmgtarget.target = target;
        // finalDmg is read only after GetDamage has returned for this hit.
        dmgtarget.finalDmgAmount = target.finalDmg;
        dmgtarget.hitResult = hitResult;
        if (caster.onDamageTarget != null)
        {
            caster.onDamageTarget(dmgtarget);
        }

        // Kill reporting happens only when this hit leaves the target dead.
        if (target.isDead)
        {
            if (caster.onKillTarget != null)
            {
                caster.onKillTarget(target);
            }

            // SendMessage goes to the components on this object, not on the target.
            // DontRequireReceiver keeps it quiet when none of them handles OnKillTarget.
            SendMessage("OnKillTarget", target, SendMessageOptions.DontRequireReceiver);
        }
    }
}
