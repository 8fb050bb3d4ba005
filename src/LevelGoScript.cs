/*
 * Runs a PvE scene played as consecutive stages joined by teleporters. Init sets tower teams,
 * releases the first stage and creates the controller. In expedition mode it also builds the enemy
 * team from the Terminator's kill targets, then starts the wave display and buff spawning
 * coroutines. Teleporter callbacks advance curStage and move the play-area borders. Creature
 * deaths are counted, and once no creatures remain the current sub-stage is asked to release its
 * next part.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class LevelGoScript : LevelPvEScript
{
	public GameObject[] vecStage;
	public LevelPvP2Tower[] vecSelfTower;
	public LevelPvP2Tower[] vecEnemyTower;
	public bool isGoldRep = false;

	public float buffRefreshIntarval = 10.0f;
	public Transform[] buffPoints;
	public GameObject[] buffDataBases;
	private GameObject[] buffTraps;

	private int curStage = 0;
	[HideInInspector]
	public Vector3 BorderPos = Vector3.zero;
	[HideInInspector]
	public Vector3 OldBorderPos = Vector3.zero;
	[HideInInspector]
	public GameObject LastDoor = null;

	private LevelSubStages curSubStage;

	/// <summary>
	/// Counts loaders and already placed creatures, including inactive children, skipping entries
	/// with no template and those ranked Invincible or Building.
	/// </summary>
	public override int GetSceneCreatureCount()
	{
		CreatureLoader[] lodersCreature = gameObject.GetComponentsInChildren<CreatureLoader>(true);
		Creature[] arrCreature = gameObject.GetComponentsInChildren<Creature>(true);

		int sceneCreaturenum = 0;
		int sceneBossNum = 0;

		for (int i = 0; i < lodersCreature.Length; i++)
		{
			CreatureTemplate tplLoader = TemplateDict<int, CreatureTemplate>.GetTemplate(lodersCreature[i].creatureEntry);
			if (tplLoader == null)
			{
				continue;
			}
			if (tplLoader.rank != (int)Creature_Type.Invincible && tplLoader.rank != (int)Creature_Type.Building)
			{
				sceneCreaturenum += 1;
			}
		}

		for (int i = 0; i < arrCreature.Length; i++)
		{
			CreatureTemplate tplLoader = TemplateDict<int, CreatureTemplate>.GetTemplate(arrCreature[i].creatureEntry);
			if (tplLoader == null)
			{
				continue;
			}
			if (tplLoader.rank != (int)Creature_Type.Invincible && tplLoader.rank != (int)Creature_Type.Building)
			{
				sceneBossNum += 1;
			}
		}

		return sceneCreaturenum + sceneBossNum;
	}

	public override void Init()
	{
		if (vecEnemyTower != null)
		{
			for (int i = 0; i < vecEnemyTower.Length; i++)
			{
				vecEnemyTower[i].team = (int)CombatUnitTeams.Creature;
			}
		}
		if (vecSelfTower != null)
		{
			for (int i = 0; i < vecSelfTower.Length; i++)
			{
				vecSelfTower[i].team = (int)CombatUnitTeams.MainPlayer;
			}
		}


		InitSceneLoot();
		ReleaseStage ();
		controller = InitController();

		if (controller.bIsExpedition)
		{
			CreateExpeditionEnemy();
		}

		ShowUI();
		StartCoroutine(Play());
		StartCoroutine(BuffPointsConroute());
	}

	IEnumerator Play()
	{
		yield return new WaitForSeconds(1);
		if (isUseNewUI)
		{
			if (PveFightPanel.instance != null)
			{
				PveFightPanel.instance.UdpateWaveProgress(0, vecStage.Length);
			}
		}
		else
		{
			if (PveFightRightTopPanel.Instance != null)
			{
				PveFightRightTopPanel.Instance.UdpateWaveProgress(0, vecStage.Length);
			}
		}
	}

	/// <summary>
	/// A stage without a tower component is released by detaching its children to the scene root; a
	/// stage carrying one is activated instead. Indices past the last stage do nothing.
	/// </summary>
	private void ReleaseStage()
	{
		if (vecStage.Length > curStage)
		{
			GameObject o = vecStage[curStage];
			if (o != null)
			{
				curSubStage = o.GetComponent<LevelSubStages>();
			}

			
			if (o == null)
			{
				return;
			}
			if (o.GetComponent<LevelPvP2Tower>() == null)
			{
				// Children are collected first because reparenting during the index loop would
				// shift childCount and skip children.
				List<Transform> list_trans = new List<Transform>();
				for (int i = 0; i < o.transform.childCount; i++)
				{
					Transform trans = o.transform.GetChild(i);
					list_trans.Add(trans);
				}
				list_trans.ForEach(delegate(Transform trans)
				{
					trans.parent = null;
				});
			}
			else
			{
				o.SetActive(true);
			}
		}		
	}

	private int creatureDeadCount = 0;
	public int GetCreatureDeadCount()
	{
		return creatureDeadCount;
	}

	public override void OnGameUnitDead(GameUnit unit)
	{
		base.OnGameUnitDead(unit);

		if (unit is Creature)
		{
			creatureDeadCount++;
		}

		// Checked on every death, so the sub-stage may be asked to release more than once while
		// the count stays at zero.
		if (FightMgr.CreatureNum == 0)
		{
			if (curSubStage != null)
			{
				curSubStage.ReleaseStage();
			}
		}
	}

	public bool IsLastStage()
	{
		// With 3 stages this is true from curStage 2 onward.
		return curStage >= (vecStage.Length - 1);
	}

	public void OnTeleporterGoStart(GameObject ObjSource)
	{
		OldBorderPos = BorderPos;
		BorderPos = ObjSource.transform.position;
		GameMode.xRightBorder = BorderPos.x;
	}

	public void OnTeleporterGoFinished(GameObject ObjSource)
	{
		curStage += 1;

		// Progress is shown only up to curStage equal to the stage count.
		if (curStage <= vecStage.Length)
		{
			if (isUseNewUI)
			{
				if (PveFightPanel.instance != null)
				{
					PveFightPanel.instance.UdpateWaveProgress(curStage, vecStage.Length);
				}
			}
			else
			{
				if (PveFightRightTopPanel.Instance != null)
				{
					PveFightRightTopPanel.Instance.UdpateWaveProgress(curStage, vecStage.Length);
				}
			}

		}

		ReleaseStage ();

		if (IsLastStage())
		{
			OldBorderPos = BorderPos;
			// On the last stage the right border is pushed 100 units past the current border.
			BorderPos.x += 100.0f;
			GameMode.xRightBorder = BorderPos.x;
		}

		if (PveFightBottomPanel.instance != null)
		{
			PveFightBottomPanel.instance.OnNextGoStage();
		}
	}

	private void OnTeleporterCloseDoor(GameObject ObjDoor)
	{
		LastDoor = ObjDoor;
		GameMode.xLeftBorder = LastDoor.transform.position.x;
	}

	/// <summary>
	/// Every interval, each empty buff point gets a random prefab; a point stays filled until its
	/// instance is destroyed. Game over is checked only after each wait.
	/// </summary>
	IEnumerator BuffPointsConroute()
	{
		if (buffPoints.Length <= 0)
		{
			yield break;
		}

		buffTraps = new GameObject[buffPoints.Length];
		while (true)
		{
			for (int i = 0; i < buffPoints.Length; i++)
			{
				// The int overload of Random.Range excludes its upper bound, so idx is always a
				// valid prefab index when prefabs exist.
				int idx = UnityEngine.Random.Range(0, buffDataBases.Length);
				if (buffDataBases[idx] != null && buffTraps[i] == null)
				{
					buffTraps[i] = Instantiate(buffDataBases[idx], buffPoints[i].position, buffPoints[i].rotation) as GameObject;
				}
			}

			yield return new WaitForSeconds(buffRefreshIntarval);

			if (FightMgr.IsGameOver)
			{
				break;
			}
		}
	}

	/// <summary>
	/// Builds a single enemy FightPlayer from the Terminator's kill targets, skipping targets with
	/// no template and those ranked Invincible or Building. The index passed to AddWarriorByOut is
	/// the target's position in KillTargetList, not a running count.
	/// </summary>
	void CreateExpeditionEnemy()
	{
		GameObject objPathPoint = GameObject.Find("Terminator");
		if (objPathPoint == null)
		{
			return;
		}

		Terminator cmpPath = objPathPoint.GetComponent<Terminator>();
		if (cmpPath == null)
		{
			return;
		}
		
		int iMonsterNum = 0;
		List<FightPlayer> team = new List<FightPlayer>();
		FightPlayer player = new FightPlayer();
		team.Add(player);
		for( int i = 0; i < cmpPath.KillTargetList.Length; ++i )
		{
			CreatureTemplate tpl = TemplateDict<int, CreatureTemplate>.GetTemplate(cmpPath.KillTargetList[i].unitEntry);
			if(tpl == null)
			{
				continue;
			}
		
			if(tpl.rank != (int)Creature_Type.Invincible && tpl.rank != (int)Creature_Type.Building)
			{
				player.AddPropertyByOut(tpl.combatPropId);
				player.AddWarriorByOut( i );
				
				iMonsterNum++;
			}
		}
		
		// The enemy team is replaced only when at least one target qualified.
		if(iMonsterNum > 0)
		{
			team[0] = player;

			FightMgr.Instance.listEnemyTeam = team;
			
			for( int i = 0; i < FightMgr.Instance.listEnemyTeam.Count; ++i)
			{
				FightMgr.Instance.listEnemyTeam[i].BuildProperty();
			}
		}
	}
}
