/*
 * Casts a spawning spell. It plays stateNameA and, when there is a target, applies EffectOnCaster
 * to the caster and starts a coroutine. For stayTime seconds the coroutine spawns creatureEntry
 * creatures at random points around the target, then plays stateNameB. Each spawned creature has
 * its NormalCreatureAI switched off and gets a ScorpionsEggAI that hatches eggCreateEntry after
 * eggDelayTime seconds. The hit callbacks do nothing, so the spell deals no damage of its own.
 */
using UnityEngine;
using System.Collections;

public class ScorpionsSpawningSpell : NormalSpellBase {
	
	public float range = 2;
	
	public float eggRange=3;
	
	public string stateNameA = "StateName";
	public string stateNameB = "StateName";
	
	public float stayTime = 3;
	
	public SpellEffectBase EffectOnCaster;
	
	public int creatureEntry;
	
	public float spawnInterval = 0.5f;
	
	private float timeRecord = 0;
	
	private int spawmCount = 0;
	
	public int eggDelayTime = 1;
	
	public int eggCreateEntry;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitSpellEffectFormulaFloat(EffectOnCaster);
    }
	protected override void OnSpellStart ()
	{
		CrossFadeState( stateNameA );
		
		timeRecord = 0;
		
		spawmCount = 0;
		
		// Without a target the start animation still plays, but nothing is spawned.
		if(curTarget != null)
		{			
			if(EffectOnCaster != null){
				EffectOnCaster.DoEffect(caster, caster);
			}
			
			StartCoroutine(Spawning());
		}
	}
	
	IEnumerator Spawning()
	{
		while(timeRecord < stayTime){
			// Spawns once per interval boundary, at most once per frame. With spawnInterval 0.5
			// and stayTime 3, spawns fire once time passes 0.5, 1.0, 1.5, 2.0 and 2.5, which makes
			// five eggs.
			if(timeRecord > spawnInterval * (spawmCount + 1)){
				SpawningAroundTarget();
				spawmCount++;
			}
			timeRecord += Time.deltaTime;
			yield return null;
		}
		
		CrossFadeState (stateNameB);
		
		yield return null;
	}
	
	public void SpawningAroundTarget()
	{
		if(curTarget != null)
		{			
			// Offsets are drawn in a square of side 2 × eggRange around the target on the x and z
			// axes; the height stays the target's.
			float x = UnityEngine.Random.Range(-eggRange, eggRange);
			float z = UnityEngine.Random.Range(-eggRange, eggRange);
			
			Vector3 pos = curTarget.transform.position;
			pos.x += x;
			pos.z += z;
			
			CreatureLoader2.LoadCreatureAsync(creatureEntry, pos, transform.rotation, delegate(Creature creature) {
				if (creature == null) return;
				
				GameUnitMessageProxy proxy = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
				proxy.onDeadEvent += () => {
					proxy.ExecuteAfter(() => {
						GameObject.Destroy(creature.gameObject);
					}, creature.deadDisappearTime);
				};
				// Temp fix team
				creature.team = caster.team;
				creature.friendlyHpBar = caster.team == (int)CombatUnitTeams.MainPlayer;
				creature.alwaysHideHpBar = caster.alwaysHideHpBar;
				
				ScorpionsEggAI bornAI = creature.gameObject.AddComponent<ScorpionsEggAI>();
				bornAI.delayTime = eggDelayTime;
				bornAI.creatureEntry = eggCreateEntry;
				
				NormalCreatureAI ai = creature.gameObject.GetComponent<NormalCreatureAI>();
				if (ai != null)
					ai.enabled = false;
				
			}, 0, true);
		}
	}
	
	public override GameUnit SelectTarget(GameUnit tint)
	{
		if(tint != null && GameUnit.IsEnemy(caster,tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}
	
	public override bool IsTargetInRange (GameUnit target)
	{
		return TestInOverlapSphere(target,range);
	}
	
	public override void OnShowWarning(){}
	
	protected override void OnHitTarget ()
	{
		
	}
	
	protected override void OnHitBackTarget(float v)
	{
		
	}
	
	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
	{
		
	}
}
