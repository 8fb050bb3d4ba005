/*
 * Sets up a PvE scene. Init reserves the scene's loot, then adds and configures a ControllerPvE,
 * then shows the fight panels; this order matters because ShowUI reads the controller. As units
 * spawn, their AutoObjective is registered with the controller. Creatures also get gold and item
 * loot components whose pickup callbacks add to the current LevelPvE's tallies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelPvEScript : LevelScript
{
    public UnityEngine.Transform spawnPoint;
    public float yAngle = 0f;
    public bool isEnableFight = true;      //是否禁用战斗

    [HideInInspector]
    public ControllerPvE controller;

    public bool isUseNewUI;

    public override void Init()
    {
        base.Init();
        // This must come before any creature spawns, since AddLoot draws from the shares it
        // reserves.
        InitSceneLoot();
        controller = InitController();
        ShowUI();
    }

    public override void UnInit()
    {
        HideUI();
        base.UnInit();
    }

    /// <summary>
    /// Requires spawnPoint to be assigned; the expedition flag comes from the Lua function
    /// IsExpeditionFight.
    /// </summary>
    protected virtual ControllerPvE InitController()
    {
        ControllerPvE controllerPve = gameObject.AddComponent<ControllerPvE>();
        controllerPve.spawnPosition = spawnPoint.position;
        controllerPve.spawnRotation = spawnPoint.rotation;
        controllerPve.yAngle = yAngle;
        controllerPve.isEnableFight = isEnableFight;
        controllerPve.bIsExpedition = (bool)LuaSystem.Instance().CacheCall("IsExpeditionFight")[0];
        return controllerPve;
    }

    /// <summary>
    /// The controller is published through a static field of either the expedition panel or the
    /// regular panel before any panel is shown.
    /// </summary>
    public override void ShowUI()
    {
        if (controller.bIsExpedition)
        {
            PvpFightPanel3.controllerPVE = controller;
        }
        else
        {
            PveFightPanel.controller = controller;
        }

        string nguiPrefab = "CJYX2_PveFightPanel";

        // The new UI picks the expedition or regular CJYX2 panel; the old UI always uses
        // PveFightPanel.
        if (isUseNewUI)
        {
            //因为远征新UI这里nguiPrefab会被覆盖掉 所以拎出来判断
            if (controller.bIsExpedition)
            {
                nguiPrefab = "CJYX2_PvpFightPanel";
            }
            else
            {
                nguiPrefab = "CJYX2_PveFightPanel";
            }
        }
        else
        {
            nguiPrefab = "PveFightPanel";
        }

        UIUtility.ShowPanel(nguiPrefab);
        // The bottom panel gets delegates, so it reads the controller state, the active warrior
        // and the auto-objective flag live rather than as copies.
        PveFightBottomPanel.Show(
           () => { return this.controller.enabled; },
            () => { return FightMgr.Instance.activeWarrior; },
            (v) => { FightMgr.autoObjectiveWorking = v; },
            () => { return FightMgr.autoObjectiveWorking; },
             true, true, false
            );

        // AddItemLoot's flying icons aim at a child of this right-top panel.
        if (!isUseNewUI)
        {
            PveFightRightTopPanel.controller = controller;
            UIUtility.ShowPanel("PveFightRightTopPanel");
        }
        UIUtility.ShowPanel("StageBeaconPanel");
    }

    /// <summary>
    /// Hides every panel variant and clears every static controller field, whichever ones ShowUI
    /// chose.
    /// </summary>
    public override void HideUI()
    {
        UIUtility.HidePanel("StageBeaconPanel");
        UIUtility.HidePanel("PveFightPanel");
        UIUtility.HidePanel("CJYX2_PveFightPanel");
        PveFightPanel.controller = null;
        UIUtility.HidePanel("CJYX2_PvpFightPanel");
        PvpFightPanel3.controllerPVE = null;
        UIUtility.HidePanel("PveFightRightTopPanel");
        PveFightRightTopPanel.controller = null;
        UIUtility.HidePanel("PveFightBottomPanel");
    }

    /// <summary>
    /// Any spawned unit with an AutoObjective is registered; only Creatures also receive loot, with
    /// one request each.
    /// </summary>
    public override void OnGameUnitSpawn(GameUnit unit)
    {
        base.OnGameUnitSpawn(unit);

        Creature creature = unit as Creature;
        if (creature != null)
        {
            AutoObjective ao = creature.GetComponent<AutoObjective>();
            if (ao != null)
            {
                controller.AutoObjectiveMgr.Add(ao);
            }
            AddLoot(creature);
        }
        else
        {
            AutoObjective ao = unit.gameObject.GetComponent<AutoObjective>();
            if (ao != null)
            {
                controller.AutoObjectiveMgr.Add(ao);
            }
        }
    }

    /// <summary>
    /// Loaders count as future creatures, so the loot split also covers creatures not yet spawned.
    /// </summary>
    public virtual int GetSceneCreatureCount()
    {
        CreatureLoader[] creatureLoaderObjs = GameObject.FindObjectsOfType<CreatureLoader>();
        Creature[] creatureObjs = GameObject.FindObjectsOfType<Creature>();
        return creatureLoaderObjs.Length + creatureObjs.Length;
    }

    protected void InitSceneLoot()
    {
        LevelPvE curPvE = LevelPvE.current;
        if (curPvE == null)
        {
            return;
        }

        curPvE.ReserveSceneLoot(GetSceneCreatureCount());
    }

    public void AddLoot(Creature creature)
    {
        AddGoldLoot(creature);
        AddItemLoot(creature);
    }

    /// <summary>
    /// A creature given no gold gets no gold loot component.
    /// </summary>
    private void AddGoldLoot(Creature creature)
    {
        LevelPvE curPvE = LevelPvE.current;
        if (curPvE == null)
        {
            return;
        }

        int goldCount = curPvE.RequestGoldLoot(creature);
        if (goldCount <= 0)
        {
            return;
        }

        var goldLoot = creature.gameObject.AddComponent<PveGoldLoot>();
        // The amount is fixed at spawn; curPvE is the level captured then and is not re-read at
        // pickup.
        goldLoot.getGoldAmountFunc = () => { return goldCount; };
        goldLoot.collectedGoldFunc = (goldAmount) =>
        {
            if (curPvE == null)
            {
                return;
            }
            SoundManager.Play2DSound(2009);
            curPvE.collectedGold += goldAmount;
        };
    }

    /// <summary>
    /// A creature given no items gets no item loot component.
    /// </summary>
    public void AddItemLoot(Creature creature)
    {
        LevelPvE curPvE = LevelPvE.current;
        if (curPvE == null)
        {
            return;
        }

        List<RewardTemplate> rewardItems = curPvE.RequestItemLoot(creature);
        if (rewardItems.Count <= 0)
        {
            return;
        }

        var itemLoot = creature.gameObject.AddComponent<PveItemLoot>();
        itemLoot.items = rewardItems;
        itemLoot.collectedItemFunc =
        (go, rewardItem) =>
        {
            if (curPvE == null)
            {
                return;
            }

            Transform target = UIUtility.FindPanelChildTransform("PveFightRightTopPanel", "Target_LootItem");
            if (target != null)
            {
                LuaInterface.LuaTable luaItem = TemplateLuaData.GetItemTemplate(rewardItem.itemEntry);
                // A missing item template aborts the pickup: the item is neither counted nor added
                // to collectedItems.
                if (luaItem == null)
                {
                    Debug.LogWarning("Lua Invalid item for " + rewardItem.itemEntry);
                    return;
                }

                // When a target is found, collectedItemCount rises only when the icon lands;
                // without one it rises at once. Either way, collectedItems gets the item now.
                FlyIconPanel.AddIconFlyFromWorldToTarget(go.transform, target, new TextureEx(luaItem["icon"] as string), () => { curPvE.collectedItemCount++; }, true);
            }
            else
            {
                curPvE.collectedItemCount++;
            }
            curPvE.collectedItems.Add(rewardItem);
        };
    }
}
