/*
 * Spawns a creature in place of a placeholder object in a level, and separately spawns creatures
 * the server asks for. In play mode Start waits out any delay and any CreaturePreLoader batch,
 * then CreateNow either takes a pooled creature from the preloader or builds a new one
 * asynchronously through CreatureLoader2. In both cases OnCreateSucc copies the placeholder's
 * inspector settings, patrol path, trajectory and trigger onto the creature, registers it with
 * FightMgr where the mode requires, and records bosses. The placeholder destroys itself once a
 * creature is handed back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CreatureLoader : MonoBehaviour {
	public int creatureEntry;
	public float lootWeight;
	
	public int autoObjectivePri;
	public AutoObjectiveTypes autoObjectiveType;
	public bool ExclusiveDrop;
	/// <summary>
	/// Only values above zero override the AI's radius; the default -1 leaves the prefab's value,
	/// or 6 for a pooled creature.
	/// </summary>
	public float agroRadius = -1;
	public bool IsCallAppearState;
	public BORN_TYPE bornType = BORN_TYPE.Idle;
	public bool isLoadWeapon = true;
    public int pid = 0;
	public int bossPriority = 0;
	/// <summary>
	/// Negative means never spawn, zero spawns at once, positive waits that many seconds first.
	/// </summary>
	public float createDelay = 0;
    public CombatUnitTeams eTeam = CombatUnitTeams.Creature;

	public float moveRange = 0.0f;

	[HideInInspector] 
	public static int preCreatureId = - 100;
	IEnumerator Start()
	{
		// The component also runs in edit mode, so spawning is limited to play mode.
		if (Application.isPlaying)
		{
			if (createDelay < 0)
			{
				yield break;
			}
			else if(createDelay > 0){
				yield return new WaitForSeconds(createDelay);
			}

			if(CreaturePreLoader.Instance != null)
			{
				// Pooled creatures only exist once the preloader's batch has finished, so waiting
				// on isLoading lets CreateNow reuse one.
				while(CreaturePreLoader.Instance.isLoading)
				{
					yield return null;
				}
			}

			// The callback only fires when a creature was produced; if loading fails, the
			// placeholder stays in the scene.
			CreateNow(delegate(Creature creature) {
				Destroy(gameObject);
			});
		}
	}

	/// <summary>
	/// 从服务器发下来的生成怪物的数据给指定的creature
	/// </summary>
	public static void LoadCreatureFromServer(int creatureEntry, Vector3 vPos, Quaternion rot, long id, int idCombatantProp, float argAgroRadius) 
    {
		// Server-requested creatures load with bossPriority 0 and with weapons.
		CreatureLoader2.LoadCreatureAsync(creatureEntry, vPos, rot, (Creature cre) => {
            if (cre == null)
            {
                return;
            }

            // 要是玩家已经进入主城了，则不加载怪物
            if (Scene.IsInCity())
            {
                GameObject.Destroy(cre.gameObject);
                return;
            }

            GameUnitMessageProxy gameUnitMessageProxyScript = NGUITools.AddMissingComponent<GameUnitMessageProxy>(cre.gameObject);
            // On death the creature is destroyed after its deadDisappearTime rather than returned
            // to a pool.
            gameUnitMessageProxyScript.onDeadEvent += delegate() {
                gameUnitMessageProxyScript.ExecuteAfter(() => 
                {
                    GameObject.Destroy(cre.gameObject);
                }, cre.deadDisappearTime);
            };

			CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
			cre.creatureID	= id;
			// pid is the server id narrowed to int; only a positive pid is registered with
			// FightMgr below.
			cre.pid = (int)id;
			cre.templateData = template;
			// Zero or negative keeps the combatPropId that BuildCreature copied from the template.
			if (idCombatantProp > 0)
			{
				cre.combatPropId = idCombatantProp;
			}
            if (cre.pid > 0)
            {
                FightMgr.Instance.AddUnit(cre.pid, cre, true);
            }

            // 这里如果加载的是世界BOSS就记录一下，以便本次战斗结束后取消BOSS的“准备接受战斗状态”
            if (Scene.entry == Scene.WBOSS_ID)
            {
                LevelWorldBossScript.worldBoss = cre;
            }

            // 这里如果加载的是公会boss就记录一下，以便本次战斗结束后取消BOSS的“准备接受战斗状态”
            if (LevelScript.Instance is LevelClubStageScript)
            {
                LevelClubStageScript.clubBoss = cre;
            }

			NormalCreatureAI normalCreatureAI = cre.gameObject.GetComponent<NormalCreatureAI>();
			if (normalCreatureAI != null && argAgroRadius > 0)
			{
				normalCreatureAI.agroRadius = argAgroRadius;
			}

			// Ranks from Elite to Boss inclusive count as bosses: the first fills FightMgr.boss,
			// every later one overwrites FightMgr.boss2.
			if (template.rank >= (int)Creature_Type.Elite && template.rank <= (int)Creature_Type.Boss )
			{
                if (FightMgr.boss == null)
                {
                    FightMgr.boss = cre;
                }
                else
                {
                    FightMgr.boss2 = cre;
                }
			}

            // Invincible and Building ranks are never reported as spawned units.
            if (template.rank == (int)Creature_Type.Invincible || template.rank == (int)Creature_Type.Building)
            {

            }
            else
            {
			    LevelScript.ReportGameUnitSpawn(cre);
            }
		},0,true);
	}

    // 生成怪物成功后
    private void OnCreateSucc(Creature cre,bool isPreLoad = false)
    {

        // Runs for both newly built and pooled creatures; isPreLoad is true only when the creature
        // came from CreaturePreLoader.
        cre.lootWeight = lootWeight;
        cre.ExclusiveDrop = ExclusiveDrop;

		CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);

		// Both ids come from the inspector pid, so a pid of 0 keeps the creature out of FightMgr
		// in the expedition and multiplayer branches below.
		cre.creatureID = pid;
		cre.pid = pid;
		cre.templateData = template;
		cre.team = (int)eTeam;
        // In an expedition a positive pid registers the unit here; the multiplayer check below is
        // independent and can register it as well.
        if (LevelSelector.CurLevelSript != null && LevelSelector.CurLevelSript is LevelGoScript)
		{
			LevelGoScript levelgo = (LevelGoScript)LevelSelector.CurLevelSript;
			if(levelgo != null && levelgo.controller != null && levelgo.controller.bIsExpedition && cre.pid > 0)
			{
				FightMgr.Instance.AddUnit(cre.pid, cre, false);
			}
		}
        if(LevelBase.IsMultiPlayerLevel() && cre.pid > 0)
        {
            FightMgr.Instance.AddUnit(cre.pid, cre, false);
		} 
		else if (Scene.entry == Scene.TDBATTLE_ID) 
		{
            // Outside multiplayer levels this scene ignores the inspector pid and takes the next
            // negative id from preCreatureId.
            cre.pid = preCreatureId;
            FightMgr.Instance.AddUnit(cre.pid, cre, false);
            preCreatureId--;
		}
        NormalCreatureAI normalCreatureAI = cre.gameObject.GetComponent<NormalCreatureAI>();
        if (normalCreatureAI != null)
        {
            // Inspector radius wins; a pooled creature without one gets 6; otherwise the AI keeps
            // its own value.
            if (agroRadius > 0)
                normalCreatureAI.agroRadius = agroRadius;
            else if (isPreLoad)
                normalCreatureAI.agroRadius = 6;     //Particular Dungeon怪物预加载的时候设置怪物的索敌范围

            normalCreatureAI.IsTDCreature = autoObjectiveType == AutoObjectiveTypes.Move;
            normalCreatureAI.IsTDWCreature = autoObjectiveType == AutoObjectiveTypes.KillWarrior;
			normalCreatureAI.BornType = bornType;
			// Call-appear forces the Appear born type whatever bornType is set to.
			if(IsCallAppearState)
			{
				normalCreatureAI.IsCallAppearStateOnStart = IsCallAppearState;
				normalCreatureAI.BornType = BORN_TYPE.Appear;
			}
			else
			{
				// The Scene born type plays the "Scene" clip with root motion off, so the clip
				// does not move the creature's transform.
				if(normalCreatureAI.BornType == BORN_TYPE.Scene)
				{
					cre.PlayAnimation("Scene");
					cre.applyRootMotion = false;
				}
				else
				{
					if(cre.isDead)
						cre.PlayAnimation("Idle");
				}
			}
        }

        PatrolPath patrol = gameObject.GetComponent<PatrolPath>();
        if (patrol != null)
        {
            // Each waypoint is instantiated as a child of the creature at the placeholder
            // waypoint's world position, so the copies are destroyed along with the creature.
            PatrolPath newPatrol = NGUITools.AddMissingComponent<PatrolPath>(cre.gameObject);
            newPatrol.pathColor = patrol.pathColor;
            newPatrol.patrolType = patrol.patrolType;
            newPatrol.points = new PatrolPathPoint[patrol.points.Length];
            for (int i = 0; i < patrol.points.Length; ++i)
            {
                GameObject patrolPathObj = (GameObject)(Object.Instantiate(patrol.points[i].pathObj.gameObject) as GameObject);
                patrolPathObj.name = patrol.points[i].pathObj.name;
                patrolPathObj.transform.parent = cre.transform;
                patrolPathObj.transform.position = patrol.points[i].pathObj.position;
                PatrolPathPoint ppp = new PatrolPathPoint();
                ppp.action = patrol.points[i].action;
                ppp.actionParam = patrol.points[i].actionParam;
                ppp.pathObj = patrolPathObj.transform;
                newPatrol.points[i] = ppp;
            }
            normalCreatureAI.patrolPath = newPatrol;
        }
        TrajectoryAI ta = gameObject.GetComponent<TrajectoryAI>();
        if (ta != null)
        {
            // The placeholder's trajectory settings are copied field by field onto a TrajectoryAI
            // added to the creature.
            TrajectoryAI newTs = cre.gameObject.AddComponent<TrajectoryAI>();
            newTs.missileName = ta.missileName;
            newTs.targetName = ta.targetName;
            newTs.orignOffset = ta.orignOffset;
            newTs.targetOffset = ta.targetOffset;
            newTs.trajectoryNum = ta.trajectoryNum;
            newTs.lineoffset = ta.lineoffset;
        }
        UnitTrigger trigger = gameObject.GetComponent<UnitTrigger>();
        if (trigger != null)
        {
            //触发器放在模型上
            UnitTrigger newTrigger = NGUITools.AddMissingComponent<UnitTrigger>(cre.avatarNode.gameObject);
            newTrigger.range = trigger.range;
            newTrigger.unit = cre;
            newTrigger.CreatTrigger();
        }

        if (template.rank >= (int)Creature_Type.Elite && template.rank <= (int)Creature_Type.Boss)
        {
            // 设置FightMgr.boss，这个东西用于Boss血条。记录个boss和次级boss
            if (FightMgr.boss == null)
            {
                FightMgr.boss = cre;
            }
            else
            {
                FightMgr.boss2 = cre;
            }
        }

        if (template.rank == (int)Creature_Type.Invincible || template.rank == (int)Creature_Type.Building)
        {

        }
        else
        {
			LevelScript.ReportGameUnitSpawn(cre);
        }
    }


    public void CreateNow(System.Action<Creature> onLoaded = null)
    {
		// A pooled creature is only used if the preloader holds one with this entry; otherwise
		// this falls through to an asynchronous load.
		if (CreaturePreLoader.Instance != null)
		{
			Creature cre = CreaturePreLoader.Instance.Spawn(creatureEntry,transform.position,transform.rotation);
			if(cre != null)
            {
                // Settings are applied and onLoaded is invoked before ReActivate and the Reset
                // message.
                OnCreateSucc(cre,true);
				if(onLoaded != null)
					onLoaded(cre);
                cre.ReActivate();
                // DontRequireReceiver avoids an error when no component handles Reset.
                cre.gameObject.SendMessage("Reset",SendMessageOptions.DontRequireReceiver);
                // A pooled creature's death handler, registered by the preloader, returns it to
                // the pool, so no destroy-on-death handler is added on this path.
                return;
			}
		}
        LoadCreatureAsync(creatureEntry, transform.position, transform.rotation, (Creature cre) =>
            {
                // A failed load returns without invoking onLoaded.
                if (cre == null)
                {
                    return;
                }

                OnCreateSucc(cre);

                GameUnitMessageProxy gameUnitMessageProxyScript = NGUITools.AddMissingComponent<GameUnitMessageProxy>(cre.gameObject);
                gameUnitMessageProxyScript.onDeadEvent += delegate() {
                    gameUnitMessageProxyScript.ExecuteAfter(() => 
                    {
                        GameObject.Destroy(cre.gameObject);
                    }, cre.deadDisappearTime);
                };

                if (onLoaded != null)
				{
					onLoaded(cre);
				}
            });
    }
       
    /// <summary>
    /// Both instance overloads forward this placeholder's bossPriority to CreatureLoader2.
    /// </summary>
    public void LoadCreatureAsync(int entry, Transform t, System.Action<Creature> OnLoaded)
	{
        LoadCreatureAsync(entry, t.position, t.rotation, OnLoaded);
	}

	public void LoadCreatureAsync(int entry, Vector3 position, Quaternion rotation, System.Action<Creature> OnLoaded)
	{
        CreatureLoader2.LoadCreatureAsync(entry, position, rotation, OnLoaded, bossPriority);
    }
}
