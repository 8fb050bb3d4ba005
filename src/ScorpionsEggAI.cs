/*
 * Drives an egg creature. On start it plays Appear. Each frame it either dies, when its hp is at
 * or below zero, or, once delayTime seconds have passed, spawns the creatureEntry creature in its
 * place with the egg's team and hp-bar settings and then dies. Dying plays Dead and destroys the
 * egg two seconds later, and isInDestroy lets only one of these outcomes happen, and only once.
 */
using UnityEngine;
using System.Collections;

public class ScorpionsEggAI : MonoBehaviour
{

	private Creature creSelf;
	public int creatureEntry;
	private float timeRecord;
	private bool isInDestroy = false;
	public float delayTime = 3f;

	// Use this for initialization
	void Start ()
	{
		creSelf = GetComponent<Creature> ();
		creSelf.animator.CrossFade("Appear",0f,0);
        timeRecord = 0f;
        isInDestroy = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( isInDestroy )
		{
			return ;
		}
		
		if(creSelf.hp <= 0f)
		{
			isInDestroy = true;
			StartCoroutine(InDestory());
			creSelf.PlayAnimation("Dead");
			return ;
		}
		
		timeRecord += Time.deltaTime;
		if(timeRecord > delayTime)
		{
			CreatureLoader2.LoadCreatureAsync(creatureEntry,transform.position,transform.rotation,(creature) =>
				{
				    if (creature == null) return;
				    var mbProxy = NGUITools.AddMissingComponent<GameUnitMessageProxy>(creature.gameObject);
				    mbProxy.onDeadEvent += () =>
				    {
				        // The hatched creature is destroyed deadDisappearTime after its dead event
				        // fires.
				        mbProxy.ExecuteAfter(() => { Destroy(creature.gameObject); }, creature.deadDisappearTime);
				    };
				    creature.team = creSelf.team;
				    creature.friendlyHpBar = creSelf.team == (int)CombatUnitTeams.MainPlayer;
					creature.alwaysHideHpBar = creSelf.alwaysHideHpBar;
				}
				,0,true
			);
			isInDestroy = true;
			StartCoroutine(InDestory());
			creSelf.PlayAnimation("Dead");
		}
	}
	
	IEnumerator InDestory()
	{
		yield return new WaitForSeconds(2f);
		Destroy(gameObject);
	}
}
