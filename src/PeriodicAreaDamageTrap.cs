// The damaging ground of a spell effect.
using UnityEngine;

public class PeriodicAreaDamageTrap : MonoBehaviour
{
    public float radius = 2f;
    public float interval = 0.5f;
    public float duration = 3f;
    public float damageRate = 0.2f;
    public int hurtEffectId;

    [HideInInspector] public GameUnit caster;
    [HideInInspector] public NormalSpellBase casterSpell;

    bool byServer;
    short hitMode;
    int[] hitParams = new int[4];
    float elapsed;
    float tickTimer;

    public void SetSeverType(short hitMode, int param1, int param2, int param3, int param4)
    {
        byServer = true;
        this.hitMode = hitMode;
        hitParams = new int[] { param1, param2, param3, param4 };
    }

    void Update()
    {
        // While caster or spell is missing, or the fight is paused, neither timer advances, so a
        // pause lengthens the trap's life.
        if (caster == null || casterSpell == null || FightMgr.pause)
        {
            return;
        }
        elapsed += Time.deltaTime;
        tickTimer += Time.deltaTime;
        // Past duration the component only disables itself; the GameObject is not destroyed here.
        if (elapsed > duration)
        {
            enabled = false;
            return;
        }
        if (tickTimer < interval)
        {
            return;
        }
        // Subtracting interval keeps leftover time: a 0.6 s frame with interval 0.5 leaves 0.1
        // toward the next tick, and at most one tick runs per frame.
        tickTimer -= interval;
        GameUnit[] enemies = caster.FindEnemiesInRadius(transform.position, radius);
        // Once SetSeverType has been called, the client only reports the pids hit and deals no
        // damage itself; units too high or invisible are left out of the report.
        if (byServer)
        {
            // hits is sized for every enemy found, and hitCount tells how many leading entries are
            // filled.
            int[] hits = new int[enemies.Length];
            int hitCount = 0;
            foreach (GameUnit u in enemies)
            {
                if (!u.IsTooHigh() && !u.invisible)
                {
                    hits[hitCount++] = u.pid;
                }
            }
            if (hitCount > 0)
            {
                msg.MsgSkill msgSkill = new msg.MsgSkill();
                msgSkill.CreateSKillHit(caster.pid, caster.transform.position, casterSpell.skillentry, hits, hitCount, hitMode, hitParams[0], hitParams[1], hitParams[2], hitParams[3]);
                msgSkill.SendMsg();
            }
            return;
        }
        // Local damage is a fraction of the spell's standard amount, e.g. 200 × 0.2 = 40 per tick,
        // dealt to every enemy found.
        float amount = casterSpell.GetStandardDmgAmount() * damageRate;
        foreach (GameUnit u in enemies)
        {
            caster.DamageTarget(u, amount);
            u.PlayHurt(hurtEffectId);
        }
    }
}
