/*
 * Runs a guard or tower-defence PvE level in timed waves. Init sets tower teams, adds
 * SlowMotionOnDead to own towers and releases the first stage. In TD mode it also switches the
 * camera and opens a minimap of living creatures. Play shows wave progress and then runs
 * WaveState, which releases stages on a timer until all are out or CallTDFinish is called. Deaths
 * drive the rest: cleared waves release the next stage, or finish TD mode, and a fallen self tower
 * ends the game.
 */
using UnityEngine;
using System.Collections;

public class LevelGuardScript : LevelPvEScript
{
	public GameObject[] vecStage;
	public LevelPvP2Tower[] vecSelfTower;
	public LevelPvP2Tower[] vecEnemyTower;
	public bool isTDStage = false;
	public Transform[] spawnTDPoints;
	public LookTargetCamera cmpLookTargetCamera1;
	public Transform midPos;
	public float fFollowRange = 4;
	public float mapRadius = 22;
	public float RefreshMonsterInterval = 5.0f;
	public float CrystalDeadAniTime = 3;
	public float delayMonsterInterval = 0;
	public bool showGold = true;
	public bool isGoldRep = false;
	public bool isTimeOutWin = false;

	private int curStage = 0;

	public override int GetSceneCreatureCount()
	{
		CreatureLoader[] lodersCreature = gameObject.GetComponentsInChildren<CreatureLoader>(true);
		Creature[] arrCreature = gameObject.GetComponentsInChildren<Creature>(true);

		return lodersCreature.Length + arrCreature.Length;
	}

	override public void Init()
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
				// Each own tower gets a SlowMotionOnDead component if it lacks one, configured
				// with a vibration key.
				SlowMotionOnDead script = NGUITools.AddMissingComponent<SlowMotionOnDead>(vecSelfTower[i].gameObject);
				script.vibrate = "vibrate_09";
			}
		}

		InitSceneLoot();
		ReleaseStage ();
		controller = InitController();
		if (isTDStage)
		{
			GameMode.pveMOBAView = PVEMOBA_VIEW.VIEW2;
			controller.cameraController = cmpLookTargetCamera1;
			isCallFinish = false;
			// The minimap callback returns null without a FightMgr, otherwise the positions of
			// every living creature.
			MiniMapPanel.Show(midPos.position, mapRadius, true, () => {
				if (FightMgr.Instance == null) return null;
				System.Collections.Generic.Dictionary<long, GameUnit> dictUnit = FightMgr.Instance.GetFightUnits();
				System.Collections.Generic.List<Vector3> list = new System.Collections.Generic.List<Vector3>();
				foreach (GameUnit unit in dictUnit.Values)
				{
					if (unit != null && !unit.isDead && unit is Creature)
					{
						list.Add(unit.transform.position);
					}
				}
				return list.ToArray();
			}, null);
		}
		ShowUI();
		StartCoroutine(Play());
	}

	protected override ControllerPvE InitController()
	{
		ControllerPvE cmpController = gameObject.AddComponent<ControllerPvE>();
		cmpController.spawnPosition = spawnPoint == null ? Vector3.zero : spawnPoint.position;
		cmpController.spawnRotation = spawnPoint == null ? Quaternion.identity : spawnPoint.rotation;
		// TD spawn points go to the controller alongside the single spawn point, which defaults to
		// origin and identity rotation when unset.
		cmpController.spawnPositions = spawnTDPoints;
		cmpController.yAngle = yAngle;
		cmpController.isEnableFight = isEnableFight;

		return cmpController;
	}

	public override void OnGameUnitSpawn(GameUnit unit)
	{
		base.OnGameUnitSpawn(unit);

		if(vecSelfTower != null && vecSelfTower.Length > 0 && unit is Creature)
		{
			NormalCreatureAI ai = unit.gameObject.GetComponent<NormalCreatureAI>();
			// Spawned creatures target the first self tower.
			if (ai != null) ai.curChasingTarget = vecSelfTower[0];
		}
	}
	
	int creatureDeadCount = 0;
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
			if (isTDStage)
			{
				if (FightMgr.Instance != null && FightMgr.Instance.GetUnit(unit.pid) != null)
				{
					// In TD mode dead creatures are removed from FightMgr if still registered.
					FightMgr.Instance.DelUnit(unit.pid);
				}
			}
		}

		if (FightMgr.CreatureNum == 0)
		{
			if (!isTDStage)
			{
				ReleaseStage();
			}
			else if (curStage == vecStage.Length && !isCallFinish)
			{
				CallTDFinish(true);				
			}
		}

		if (vecSelfTower != null)
		{
			for (int i = 0; i < vecSelfTower.Length; i++)
			{
				if (vecSelfTower[i] == unit && ControllerPvE.Instance != null)
				{
					ControllerPvE.Instance.OnGameOver(false, CrystalDeadAniTime);
				}
			}
		}
	}

	bool firstRelease = true;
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

		yield return StartCoroutine (WaveState());
		yield return new WaitForSeconds(1);
	}

	/// <summary>
	/// With a positive delayMonsterInterval the first call, made from Init, is swallowed, so the
	/// first wave comes from WaveState after the delay. The release time and curStage advance even
	/// when no stage remains.
	/// </summary>
	private void ReleaseStage()
	{
		if (delayMonsterInterval > 0 && firstRelease)
		{
			firstRelease = false;
			return;
		}
		if (vecStage.Length > curStage)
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


			GameObject o = vecStage[curStage];
			System.Collections.Generic.List<Transform> list_trans = new System.Collections.Generic.List<Transform>();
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

		fLastReleaseTime = Time.time;
		curStage += 1;

		if (isTDStage)
		{
			LuaSystem.Instance().CacheCall("OnNextTDStage", new object[] { curStage });
		}
	}

	float fLastReleaseTime = 0;
	IEnumerator WaveState()
	{
		if (delayMonsterInterval > 0) {
			yield return new WaitForSeconds(delayMonsterInterval);
		}

		while (curStage < vecStage.Length)
		{
			// A stage is released only after RefreshMonsterInterval plus 3 seconds since the last
			// release: an interval of 5 means 8 seconds. Any release from a cleared board also
			// restarts this wait.
			if (Time.time - fLastReleaseTime < RefreshMonsterInterval+3)
			{
				yield return null;
				continue;
			}

			if (!isCallFinish)
				ReleaseStage ();
			else
				break;
		}
	}

	public bool IsLastStage()
	{
		return curStage >= (vecStage.Length - 1);
	}

	public static bool IsInTDStage()
	{
		if (LevelScript.Instance == null) return false;
		LevelGuardScript script = LevelScript.Instance as LevelGuardScript;
		return script != null && script.isTDStage;
	}

	bool isCallFinish = false;
	/// <summary>
	/// Setting isCallFinish stops WaveState and keeps the death handler from reporting the finish a
	/// second time.
	/// </summary>
	public void CallTDFinish(bool isSucc = false)
	{
		FightMgr.pause = true;
		isCallFinish = true;
		LuaSystem.Instance().CacheCall("OnQuitTDStage", new object[] { isSucc });
	}
}
