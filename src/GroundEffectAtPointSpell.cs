/*
 * Spawns a ground effect at preset level points on each hit, grouping the hits into waves by time.
 * OnSpellStart looks up the LevelPoints component once and caches it. HitTargetInLocal then walks
 * its groupPoints, choosing the group by wave count and the point by the hit's order within the
 * wave. The spawned object's periodic damage or heal trap is given this spell and its caster. No
 * direct damage or server message is produced here.
 */
using UnityEngine; 

public class GroundEffectAtPointSpell : NormalSpellBase
{
	#region EditTime Config
    public string stateName = "StateName";
    public float range = 2f;
	public int groundEffectId;

    public float waveInterval = 0.5f;
    /// <summary>
    /// waveTimes starts at -1, so the first wave's increment brings it to group 0.
    /// </summary>
    private int waveTimes = -1;
    private int waveIndex;
    private float lastwaveTime;
    private LevelPoints points = null;
	#endregion
    public override float spellRantrge
    {
        get { return range; }
    }

	public override void Init (GameUnit caster)
	{
		base.Init (caster);
	}
	
    protected override void OnSpellStart()
    {
        if (points == null)
        {
            points = LevelScript.Instance.gameObject.GetComponent<LevelPoints>();
        }
        // Without LevelPoints the error is logged and the animation never starts.
        if (points == null)
        {
            Debug.LogError("can not find LevelPoints in levelscript");
            return;
        }
        this.CrossFadeState(this.stateName);
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(this.caster, tint) && !tint.isDead)
        {
            return tint;
        }
        return this.caster.FindNearestEnemy();
    }


    public override bool IsTargetInRange(GameUnit target)
    {
        return TestInOverlapSphere(target, this.range);
    }

	
	public override void OnShowWarning ()
	{
	}

    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        
        // waveIndex counts hits within a wave and resets when the gap since the previous hit
        // exceeds waveInterval. lastwaveTime is updated on every hit, so the gap is measured from
        // hit to hit. With an interval of 0.5, hits at 10.0, 10.2, 10.3 and 11.0 seconds use
        // points (0,0), (0,1), (0,2) and then (1,0).
        this.waveIndex++;
        if (Time.time - lastwaveTime > this.waveInterval)
        {
            this.waveTimes++;
            this.waveIndex = 0;
        }
        this.lastwaveTime = Time.time;

        // Any missing or too-short part of the point configuration logs an error and skips the
        // spawn for that hit.
        if (points == null || points.groupPoints == null || waveTimes >= points.groupPoints.Length
            || points.groupPoints[waveTimes].points == null || waveIndex >= points.groupPoints[waveTimes].points.Length || points.groupPoints[waveTimes].points[waveIndex] == null)
        {
            
            Debug.LogError("points Config Error");
            return ;
        }

        Vector3 roundPos = points.groupPoints[waveTimes].points[waveIndex].position;

        if (this.groundEffectId != 0)
        {
            EffectCreator.CreateEffectAt(this.groundEffectId, roundPos, Vector3.zero,
                (go)=> {
                    // Both trap types are checked, so a prefab carrying either one, or both, gets
                    // wired to this spell and caster.
                    PeriodicAreaDamageTrap pt = go.GetComponent<PeriodicAreaDamageTrap>();
                    if (pt != null)
                    {
                        pt.casterSpell = this;
                        pt.caster = this.caster;
                    }

                    PeriodicAreaHealTrap hpt = go.GetComponent<PeriodicAreaHealTrap>();
                    if (hpt != null)
                    {
                        hpt.casterSpell = this;
                        hpt.caster = this.caster;
                    }
                });
        }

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
}
