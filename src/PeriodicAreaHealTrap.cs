// The healing ground of a spell effect.
using UnityEngine;

public class PeriodicAreaHealTrap : MonoBehaviour
{
    public float radius = 2f;
    public float interval = 0.5f;
    public float duration = 3f;
    public float healRate = 0.2f;

    [HideInInspector] public GameUnit caster;
    [HideInInspector] public NormalSpellBase casterSpell;

    float elapsed;
    float tickTimer;

    void Update()
    {
        if (caster == null || casterSpell == null || FightMgr.pause)
        {
            return;
        }
        elapsed += Time.deltaTime;
        tickTimer += Time.deltaTime;
        if (elapsed > duration)
        {
            enabled = false;
            return;
        }
        if (tickTimer < interval)
        {
            return;
        }
        // Leftover time carries into the next tick, and at most one heal tick runs per frame.
        tickTimer -= interval;
        float amount = casterSpell.GetStandardDmgAmount() * healRate;
        // Heals living friends of the caster within radius by healRate of the spell's standard
        // damage amount, so 0.2 of 200 heals 40.
        foreach (GameUnit u in FightMgr.Instance.FindUnitsInRadius(transform.position, radius, u => !u.isDead && GameUnit.IsFriend(caster, u)))
        {
            caster.HealTarget(u, amount);
        }
    }
}
