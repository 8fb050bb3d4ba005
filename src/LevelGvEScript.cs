/*
 * Scene-side script for GvE levels. Init first reserves this scene's loot share from
 * LevelGvE.current, based on a count of creatures plus creature loaders. It then adds and
 * configures a ControllerGvE and shows the fight panels. Each spawned creature registers its
 * AutoObjective with the controller and asks the level for gold. That gold is attached as a
 * PveGoldLoot component whose collect callback adds to collectedGold. UnInit hides the panels
 * before the base teardown runs.
 */
using UnityEngine;

public class LevelGvEScript : LevelScript 
{
    public Transform spawnPoint;
    public float yAngle;
    [HideInInspector]
    public ControllerGvE controller;

    //  是否使用新的ui界面  
    //  内容一样 只是界面变更了
    public bool isUseNewUI = false; 

    public bool isFailedToWin = false;

    public override void Init()
    {
        base.Init();
        // RequestGoldLoot divides the scene totals set here, so this reservation has to come
        // before spawning creatures request their loot.
        InitSceneLoot();
        controller =  InitController();

        ShowUI();
    }

    public override void UnInit()
    {
        HideUI();
        base.UnInit();
    }

    /// <summary>
    /// Overridable; the default copies the spawn point's position and rotation into a new
    /// ControllerGvE and links it back to this script.
    /// </summary>
    protected virtual ControllerGvE InitController()
    {
        ControllerGvE controller = gameObject.AddComponent<ControllerGvE>();
        controller.spawnPosition = spawnPoint.position;
        controller.spawnRotation = spawnPoint.rotation;
        controller.levelScript = this;
        controller.isFailedToWin = isFailedToWin;

        return controller;
    }

    public override void ShowUI()
    {

        // The controller is handed to PveFightPanel before either panel variant opens.
        PveFightPanel.SetControllerGvE(controller);

        if (isUseNewUI)
        {
            UIUtility.ShowPanel("CJYX2_PveFightPanel");
        }
        else
        {
        UIUtility.ShowPanel("PveFightPanel");
        }


        // The bottom panel works through callbacks: one reports whether the controller is enabled,
        // one returns the active warrior, and two set and read the global auto-objective flag.
        PveFightBottomPanel.Show
            (
                () => { return controller.enabled;},
				() => { return FightMgr.Instance.activeWarrior; },
                (v) => { FightMgr.autoObjectiveWorking = v; },
				() => { return FightMgr.autoObjectiveWorking; },
                true, true, false
            );

        // The right-top panel opens only with the old UI, yet HideUI hides it in both cases.
        if (!isUseNewUI)
        {
        UIUtility.ShowPanel("PveFightRightTopPanel");
        }

        UIUtility.ShowPanel("StageBeaconPanel");
    }

    public override void HideUI()
    {
        UIUtility.HidePanel("StageBeaconPanel");

        if (isUseNewUI)
        {
            UIUtility.HidePanel("CJYX2_PveFightPanel");
        }
        else
        {
             UIUtility.HidePanel("PveFightPanel");
        }

        UIUtility.HidePanel("PveFightBottomPanel");
        UIUtility.HidePanel("PveFightRightTopPanel");

    }

    public override void OnGameUnitSpawn(GameUnit unit)
    {
        base.OnGameUnitSpawn(unit);

        Creature creature = unit as Creature;
        if (creature != null)
        {
            AutoObjective autoObjective = creature.GetComponent<AutoObjective>();
            if (autoObjective != null)
            {
                controller.AutoObjectiveMgr.Add(autoObjective);
            }

            AddLoot(creature);
        }
        else
        {
            AutoObjective autoObjective = unit.gameObject.GetComponent<AutoObjective>();
            if (autoObjective != null)
            {
                controller.AutoObjectiveMgr.Add(autoObjective);
            }
        }
    }

    public virtual int GetSceneCreatureCount()
    {
        // Counts creatures still waiting to load plus those already present, so the loot is split
        // across all of them.
        CreatureLoader[] creatureLoaders = FindObjectsOfType<CreatureLoader>();
        Creature[] creatures = FindObjectsOfType<Creature>();
        return creatureLoaders.Length + creatures.Length;
    }

    protected void InitSceneLoot()
    {
        LevelGvE curGvE = LevelGvE.current;
        if (curGvE == null)
            return;

        curGvE.ReserveSceneLoot(GetSceneCreatureCount());
    }

    public void AddLoot(Creature creature)
    {
        AddGoldLoot(creature);
        AddItemLoot(creature);
    }

    private void AddGoldLoot(Creature creature)
    {
        LevelGvE curGvE = LevelGvE.current;
        if (curGvE == null)
            return;

        int goldCount = curGvE.RequestGoldLoot(creature);
        // A creature granted no gold gets no loot component.
        if (goldCount <= 0)
            return;

        PveGoldLoot goldLoot = creature.gameObject.AddComponent<PveGoldLoot>();
        // The amount is fixed when the creature spawns, so later changes to the level's gold pool
        // do not alter it.
        goldLoot.getGoldAmountFunc = () =>
        {
            int ret = goldCount;
            return ret;
        };

        goldLoot.collectedGoldFunc = (goldAmount) =>
        {
            if (curGvE == null) { return; }
            SoundManager.Play2DSound(2009);

            // Gold is credited to the level object captured when the creature spawned.
            curGvE.collectedGold += goldAmount;
        };
    }

    // 通用掉落
    public void AddItemLoot(Creature creature)
    {
    }
}
