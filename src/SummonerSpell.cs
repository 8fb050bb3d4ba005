/*
 * Summoning spell that keeps at most maxExistSummoneds living summons at once. OnSpellStart
 * refuses the cast, clearing EnableStartEndEffect and skipping the animation, when HP is below the
 * hpRateConsume fraction or the cap is reached; otherwise it may charge the HP cost.
 * HitTargetInLocal and HitTargetInServer share the same placement logic: each loads a Summoned
 * asynchronously, parents it to the caster and records it. When this component is destroyed, every
 * recorded summon that still exists is destroyed with it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SummonerSpell : NormalSpellBase
{
    /// <summary>
    /// Entries are never removed, so dead or destroyed summons stay in the list and are skipped
    /// when counting.
    /// </summary>
    List<GameUnit> summoneds = new List<GameUnit>();

    public int creatureEntry;
    /// <summary>
    /// Fraction of maxHp the caster needs in order to cast; outside multiplayer and world-boss
    /// levels it is also spent on each cast.
    /// </summary>
    public float hpRateConsume = 0.0f;

    public string stateName = string.Empty;

    public float range = 3.0f;
    public float forwardDistance = 2f;

    public int maxExistSummoneds = 2;

    public override float spellRantrge
    {
        get { return range; }
    }

    protected override void OnSpellStart()
    {
        // For example, hpRateConsume 0.4 with hp 300 of 1000 gives 0.3, so the cast is refused.
        if (caster.hp / caster.maxHp < hpRateConsume)
        {
            EnableStartEndEffect = false;
            return;
        }

        int exist = 0;
        for (int i = 0; i < summoneds.Count; i++)
        {
            if (summoneds[i] != null && !summoneds[i].isDead)
            {
                exist++;
            }
        }

        if (exist >= maxExistSummoneds)
        {
            EnableStartEndEffect = false;
            return;
        }

		// HP is only charged in single-player levels with no world boss; at maxHp 1000 and a rate
		// of 0.2 the cast costs 200.
		if(!LevelBase.IsMultiPlayerLevel() && LevelWorldBoss.current == null && hpRateConsume > 0)
		{
			caster.hp -= caster.maxHp * hpRateConsume;
		}

        CrossFadeState(stateName);
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        else
        {
            return caster.FindNearestEnemy();
        }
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

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
    {
    }

    protected override void OnHitForward(float v)
    {
    }

    protected override void OnHitBack(float v)
    {
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        var pos = caster.transform.position + caster.transform.forward * forwardDistance;
        NavMeshHit sampledPosition;
        Ray ray = new Ray();
        // Casts down from 5 units above the spawn point, reaching up to 50 units and hitting only
        // the Floor layer.
        ray.origin = pos + new Vector3(0f, 5f, 0f);
        ray.direction = -Vector3.up;
        RaycastHit raycastHit;
        int layerMask = 1 << LayerMask.NameToLayer("Floor");
        // If floor is found but no NavMesh lies within 5 units of it, the summon goes to a random
        // spot within one unit on x and z around the caster; a raycast miss keeps the forward
        // point.
        if (Physics.Raycast(ray, out raycastHit, 50f, layerMask) && !NavMesh.SamplePosition(raycastHit.point, out sampledPosition, 5f, NavMesh.AllAreas))
        {
            pos = caster.transform.position + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
        }

        // The summon counts toward the cap only once this callback has added it.
        CreatureLoader2.LoadSummonedAsync(creatureEntry, pos, Quaternion.LookRotation(caster.transform.forward), delegate (Summoned creature)
        {
            if (creature == null) return;
            creature.parent = caster;
            summoneds.Add(creature);
        });
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        var pos = caster.transform.position + caster.transform.forward * forwardDistance;
        NavMeshHit sampledPosition;
        Ray ray = new Ray();
        ray.origin = pos + new Vector3(0f, 5f, 0f);
        ray.direction = -Vector3.up;
        RaycastHit raycastHit;
        int layerMask = 1 << LayerMask.NameToLayer("Floor");
        if (Physics.Raycast(ray, out raycastHit, 50f, layerMask) && !NavMesh.SamplePosition(raycastHit.point, out sampledPosition, 5f, NavMesh.AllAreas))
        {
            pos = caster.transform.position + new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
        }
        CreatureLoader2.LoadSummonedAsync(creatureEntry, pos, Quaternion.LookRotation(caster.transform.forward), delegate (Summoned creature)
        {
            if (creature == null) return;
            creature.parent = caster;
            summoneds.Add(creature);
        });
    }

    void OnDestroy()
    {
        for (int i = 0; i < summoneds.Count; i++)
        {
            if (summoneds[i] != null)
            {
                summoneds[i].StopAllCoroutines();
                GameObject.Destroy(summoneds[i].gameObject);
            }
        }
    }
}
