/*
 * Controls a neutral mob through a WarriorController. Every 0.2 seconds it chases the nearest
 * enemy within autoAttackRadius. Pulled more than backHomeDistance from its spawn, it walks back,
 * invincible until it arrives. When hit it alerts nearby friends through SendMessage and turns on
 * the attacker. It shuts down once the level reports finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPvP2NeutralMobAI : MonoBehaviour
{
	private WarriorController warriorController;

	private GameUnit gameunit;

	private float updateTimer = 0f;

	private Vector3 spawnPosition;

	private Vector3 spawnForward;

	private bool backHomeState = false;

	private float lastGetDmgFromTargetTime = 0f;

	private float backHomeDistance = 12f;

	private float callHelpRadius = 5f;

	public float autoAttackRadius = 5f;

	private void Awake()
	{
		// Adds a WarriorController if missing; spawn position and facing are kept as the leash
		// anchor.
		warriorController = NGUITools.AddMissingComponent<WarriorController>(base.gameObject);
		gameunit = base.gameObject.GetComponent<GameUnit>();
		if (gameunit == null)
		{
			base.enabled = false;
		}
		else
		{
			this.spawnPosition = base.transform.position;
			this.spawnForward = base.transform.forward;
		}
	}

	private void Update()
	{
		if ((LevelScript.Instance as LevelPvP2Script).finish)
		{
			gameunit.InterruptCurrentSpell();
			gameunit.Stop();
			((Behaviour)warriorController).enabled = false;
			base.enabled = false;
			return;
		}
		if (warriorController.inSpellState && gameunit.isSpellProcessing)
		{
			// No decisions while a spell is underway.
			return;
		}
		updateTimer -= Time.deltaTime;
		if (updateTimer > 0f)
		{
			return;
		}
		updateTimer = 0.2f;
		if (backHomeState)
		{
			// While returning, the home destination is re-issued every tick, overriding any
			// redirect from OnHostileSpell; invincibility ends on arrival.
			if (gameunit.CheckPosition(this.spawnPosition))
			{
				backHomeState = false;
				gameunit.invincible = false;
				gameunit.FaceTo(base.transform.position + this.spawnForward);
			}
			else
			{
				warriorController.SetDestPoint(this.spawnPosition, false);
			}
			return;
		}
		GameUnit target = warriorController.target;
		if (target == null)
		{
			SetAutoObjective();
			return;
		}
		Vector3 vector = base.transform.position - this.spawnPosition;
		// Example: 13 units from spawn exceeds 12, so the mob heads home.
		if (vector.magnitude > backHomeDistance)
		{
			backHomeState = true;
			gameunit.invincible = true;
		}
		else if ((target.transform.position - gameunit.transform.position).magnitude > autoAttackRadius && Time.time - lastGetDmgFromTargetTime > 5f)
		{
			// A distant target is kept while it has damaged the mob within 5 seconds.
			SetAutoObjective();
		}
	}

	private void SetAutoObjective()
	{
		GameUnit gameUnit = gameunit.FindNearestEnemy(autoAttackRadius);
		if (gameUnit != null)
		{
			warriorController.SetDestPoint(gameUnit.transform.position, false);
		}
		else if (!gameunit.CheckPosition(spawnPosition))
		{
			// With no enemy nearby, a mob away from spawn goes home.
			gameunit.invincible = true;
			backHomeState = true;
		}
	}

	private void OnHostileSpell(GameUnit source)
	{
		// Returning mobs do not call for help.
		if (!backHomeState)
		{
			CallHelp(source);
		}
		if (warriorController.target == null)
		{
			warriorController.SetDestPoint(source.transform.position, false);
			lastGetDmgFromTargetTime = Time.time;
		}
		else if (warriorController.target != source)
		{
			if (!(warriorController.target is Creature) && source is Creature)
			{
				warriorController.SetDestPoint(source.transform.position, false);
				lastGetDmgFromTargetTime = Time.time;
			}
		}
		else
		{
			lastGetDmgFromTargetTime = Time.time;
		}
	}

	private void CallHelp(GameUnit target)
	{
		GameUnit[] list = gameunit.FindFriendsInRadius(callHelpRadius);
		foreach (GameUnit item in list)
		{
			// DontRequireReceiver lets friends without a HandleCallingHelp method ignore the
			// message.
			item.SendMessage("HandleCallingHelp", target, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void HandleCallingHelp(GameUnit target)
	{
		// Only idle mobs answer, and only against a valid enemy.
		if (warriorController.target == null && GameUnit.IsValidEnemy(gameunit, target))
		{
			warriorController.SetDestPoint(target.transform.position, false);
		}
	}
}
