/*
 * Scene-side driver for a world stage split into sub-stages. Init assigns teams to the self and
 * enemy towers, asks Lua for the current stage index to pick a spawn point, then starts a
 * coroutine that waits for loading and a fight panel before releasing that stage. Releasing a
 * stage fetches its per-pickup score and time limit from Lua, activates the sub-stage or detaches
 * its children, and refreshes wave progress. When the last creature dies, the sub-stage releases
 * its next wave or Lua is told to move on; PlayNextStage then advances after a three-second
 * countdown. It also applies team buffs and attaches score loot to spawned creatures.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

//联盟世界
public class LevelWorldStageGoScript : LevelPvEScript
{
    public LevelSubStages[] vecStage;

    public GameObject[] vecStageStacle;

    public LevelPvP2Tower[] vecSelfTower;
    public LevelPvP2Tower[] vecEnemyTower;
    public Transform[] vecSpawnPoint;

    /// <summary>
    /// Index into vecStage. After the last teleport it can reach vecStage.Length, and ReleaseStage
    /// then does nothing.
    /// </summary>
    private int curStage = 0;

    /// <summary>
    /// Between-stage countdown. LevelWorldStage.OnTimer skips its timeout check while this timer is
    /// active.
    /// </summary>
    CTimer nextTimer = new CTimer();

    [HideInInspector]
    public Vector3 BorderPos = Vector3.zero;

    [HideInInspector]
    public Vector3 OldBorderPos = Vector3.zero;

    public override int GetSceneCreatureCount()
    {
        // Counts pending loaders and already placed creatures, inactive ones included because of
        // the true flag.
        CreatureLoader[] cLoader = gameObject.GetComponentsInChildren<CreatureLoader>(true);
        Creature[] creatures = gameObject.GetComponentsInChildren<Creature>(true);
        return cLoader.Length + creatures.Length;
    }

    public override void Init()
    {
        if (vecEnemyTower != null)
        {
            int length = vecEnemyTower.Length;
            for (int i = 0; i < length; ++i)
                vecEnemyTower[i].team = (int)CombatUnitTeams.Creature;
        }

        if (vecSelfTower != null)
        {
            int length = vecSelfTower.Length;
            for (int i = 0; i < length; ++i)
                vecSelfTower[i].team = (int)CombatUnitTeams.MainPlayer;
        }

        // Lua returns a double inside a result array. An index beyond vecSpawnPoint keeps the
        // existing spawn point.
        curStage = (int)(double)LuaSystem.Instance().CacheCall("GetCurWorldStageIndex")[0];
        if (curStage < vecSpawnPoint.Length)
        {
            spawnPoint = vecSpawnPoint[curStage];
        }

        InitSceneLoot();
        controller = InitController();
        ShowUI();
        StartCoroutine(Play());
    }

    IEnumerator Play()
    {
        yield return new WaitForSeconds(1.0f);
        // Polls every 0.15 seconds until loading ends and at least one of the two fight panels
        // exists.
        while (LoadingPanel.isLoading || (PveFightRightTopPanel.Instance == null && PveFightPanel.instance == null))
            yield return new WaitForSeconds(0.15f);

        ReleaseStage();

        if (PveFightRightTopPanel.Instance != null)
        {
            PveFightRightTopPanel.Instance.UdpateWaveProgress(curStage, vecStage.Length);
        }

        if (PveFightPanel.instance != null)
        {
            PveFightPanel.instance.UdpateWaveProgress(curStage, vecStage.Length);
        }
    }

    public override void OnGameUnitDead(GameUnit unit)
    {
        base.OnGameUnitDead(unit);
        LuaSystem.Instance().CacheCall("OnGetWorldStageFightScore");
        // Each death asks Lua to update the score. When no creatures remain, a sub-stage with
        // waves left releases its next wave; otherwise Lua receives the current stage index.
        if (FightMgr.CreatureNum == 0)
        {
            if (curSubStage != null && curSubStage.GetCurStage() < curSubStage.vecStage.Length)
            {
                curSubStage.ReleaseStage();
            }
            else
            {
                LuaSystem.Instance().CacheCall("OnNextWorldStage", curStage);
            }
        }
    }

    public CTimer GetNextTimer()
    {
        return nextTimer;
    }

    public void PlayNextStage(int stage)
    {
        StartCoroutine(PlayNext(stage));
    }

    IEnumerator PlayNext(int stage)
    {
        // Three-second wait. The loop also ends early if the timer stops being active.
        nextTimer.StartUp(3f);
        while (nextTimer.IsActive() && !nextTimer.IsTimeOut())
            yield return null;
        nextTimer.Clear();
        curStage = stage;
        ReleaseStage();
    }

    LevelSubStages curSubStage;
    public void ReleaseStage()
    {
        if (LevelWorldStage.current == null) return;
        // An out-of-range curStage leaves everything unchanged, including the score, the sub-stage
        // and the timers.
        if (vecStage.Length > curStage)
        {
            LevelWorldStage.current.averageScore = (float)(double)LuaSystem.Instance().CacheCall("GetCurWorldStageSingleScore", curStage)[0];

            curSubStage = vecStage[curStage];
            // A sub-stage without a LevelPvP2Tower releases its children by unparenting all of
            // them. They are collected first because reparenting while walking GetChild would
            // shift the indexes.
            if (curSubStage != null && curSubStage.GetComponent<LevelPvP2Tower>() == null)
            {
                List<Transform> transformList = new List<Transform>();
                for (int i = 0; i < curSubStage.transform.childCount; ++i)
                {
                    Transform tr = curSubStage.transform.GetChild(i);
                    transformList.Add(tr);
                }
                transformList.ForEach(t => t.parent = null);
            }
            else if (curSubStage != null)
            {
                // A tower sub-stage is simply activated.
                curSubStage.gameObject.SetActive(true);
            }
            OnNextStage();
        }
    }

    public void AddWorldStageBuff(int type, float value)
    {
        // value arrives as a percentage, so 20 becomes 0.2. Type 1 raises damage, 2 raises max HP
        // and heals by the same share, 3 cuts spell cooldowns and 4 heals living warriors. Any
        // other type falls through with MAX_HP_MUL and no heal.
        if (value <= 0) return;
        value /= 100f;
        PropModField field = PropModField.MAX_HP_MUL;
        switch (type)
        {
            case 1:
                field = PropModField.DAMAGE_MUL;
                break;
            case 2:
                field = PropModField.MAX_HP_MUL;
                break;
            case 3:
                foreach (Warrior warrior in FightMgr.Instance.listSelfWarriorTeam)
                {
                    GenericNormalBuff buff = warrior.AddBuff<GenericNormalBuff>(warrior);
                    Action<GameUnit, GameUnit> applyEffect = (effected, source) =>
                    {
                        foreach (var spell in effected.GetComponents<NormalSpellBase>())
                        {
                            // Example: with value 0.2, a 10 s cooldown becomes 8 s, and removal
                            // divides by 0.8 to return it to 10 s.
                            spell.cooldown = spell.cooldown * (1 - value);
                        }
                    };

                    Action<GameUnit, GameUnit> removeEffect = (effected, source) =>
                    {
                        foreach (var spell in effected.GetComponents<NormalSpellBase>())
                        {
                            spell.cooldown = spell.cooldown / (1 - value); ;
                        }
                    };

                    buff.appearEffectId = String.Empty;
                    // A float.MaxValue lifetime keeps the cooldown cut for as long as the buff
                    // stays on the warrior.
                    buff.Init(float.MaxValue, applyEffect, removeEffect);
                }
                return;
            case 4:
                foreach (Warrior warrior in FightMgr.Instance.listSelfWarriorTeam)
                {
                    if (warrior.hp > 0)
                        warrior.hp = warrior.hp + warrior.maxHp * value;
                }
                StartCoroutine(ShowAddHP(value));
                return;
            default:
                break;
        }
        foreach (Warrior warrior in FightMgr.Instance.listSelfWarriorTeam)
        {
            if (warrior.hp <= 0) continue;
            float dHp = 0f;
            if (type == 2) dHp = warrior.maxHp * value;

            // Dead warriors get no mod. For type 2 the heal is computed before the mod is applied,
            // so current HP rises by the chosen share of the pre-buff max HP.
            SpellEffectApplyModPropBuff buff = warrior.gameObject.AddComponent<SpellEffectApplyModPropBuff>();
            buff.lifetime = 999999;
            buff.modField = field;
            buff.value = value;
            buff.appearEffectId = string.Empty;
            buff.id = -1;
            buff.DoEffect(warrior, warrior);

            if (type == 2 && warrior.hp > 0) warrior.hp += dHp;
        }
    }
    CTimer hpAddTime = new CTimer();
    private IEnumerator ShowAddHP(float value)
    {
        // Waits for an unpaused level and for the 0.3 s gap after the previous heal text, so
        // back-to-back heals show staggered.
        while (LevelLoader.Instance.CurLevel.IsPaused || (hpAddTime.IsActive() && !hpAddTime.IsTimeOut()))
            yield return null;
        foreach (Warrior w in FightMgr.Instance.listSelfWarriorTeam)
        {
            if (w.hp <= 0) continue;
            w.hudTarget.hudPanel.AddFloatingText("+" + (int)(w.maxHp * value), (int)GameUnitFloatingTextStyles.Heal);
        }
        hpAddTime.StartUp(0.3f);
    }

    public bool IsLastStage()
    {
        // True on the final index, and also once curStage has moved past the end.
        return curStage >= vecStage.Length - 1;
    }

    public void OnTeleporterGoStart(GameObject ObjSource)
    {
        OldBorderPos = BorderPos;
        BorderPos = ObjSource.transform.position;
    }

    public void OnTeleporterGoFinished(GameObject ObjSource)
    {
        ++curStage;

        // After the last teleport curStage can equal vecStage.Length. The panels still update, but
        // ReleaseStage then does nothing.
        if (curStage <= vecStage.Length)
        {
            if (PveFightRightTopPanel.Instance != null)
            {
                PveFightRightTopPanel.Instance.UdpateWaveProgress(curStage, vecStage.Length);
            }

            if (PveFightPanel.instance != null)
            {
                PveFightPanel.instance.UdpateWaveProgress(curStage, vecStage.Length);
            }
        }

        ReleaseStage();

        // From the last stage on, GameMode.xRightBorder is pushed 100 units past the teleporter's
        // x position.
        if (IsLastStage())
        {
            OldBorderPos = BorderPos;
            BorderPos.x += 100.0f;
            GameMode.xRightBorder = BorderPos.x;
        }

        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnNextGoStage();
        }
    }

    void OnTeleporterCloseDoor(GameObject ObjDoor)
    {
        LastDoor = ObjDoor;
    }

    [HideInInspector]
    public GameObject LastDoor;

    public override void OnGameUnitSpawn(GameUnit unit)
    {
        base.OnGameUnitSpawn(unit);
        Creature creature = unit as Creature;
        // Creatures get score loot. Both creatures and other units carrying an AutoObjective are
        // registered with the controller.
        if (creature != null)
        {
            AutoObjective autoObjective = creature.GetComponent<AutoObjective>();
            if (autoObjective != null)
            {
                controller.AutoObjectiveMgr.Add(autoObjective);
            }
            AddItemLoot(creature);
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

    public void AddItemLoot(Creature creature)
    {
        LevelWorldStage level = LevelWorldStage.current;
        if (level == null) return;
        PveWorldStageLoot loot = creature.gameObject.AddComponent<PveWorldStageLoot>();

        // The delegate reads averageScore each time it is invoked, so it uses the current stage's
        // value rather than the value at spawn. It gives 0 when no world stage is current.
        loot.getAmountFunc = delegate()
        {
            if (LevelWorldStage.current == null)
            {
                return 0;
            }

            return (int)LevelWorldStage.current.averageScore;
        };

        loot.collectedItemFunc = delegate (GameObject go, int amount)
        {
            // Without the item template or the target button, no icon flies and no score is added.
            // Otherwise the score is added when the icon lands.
            LuaTable itemTpl = TemplateLuaData.GetItemTemplate(14206);
            if (itemTpl == null)
            {
                return;
            }

            Transform target = UIUtility.FindPanelChildTransform("CJYX2_PveFightPanel", "BtnBuff");
            if (target != null)
            {
                FlyIconPanel.AddIconFlyFromWorldToTarget(
                    go.transform,
                    target,
                    new TextureEx(itemTpl["icon"] as string, null),
                    delegate ()
                    {
                        if (LevelWorldStage.current != null)
                        {
                            LevelWorldStage.current.OnGetFightScore();
                        }
                    },
                    true, false, 0.6f);
            }
        };
    }

    public void OnNextStage()
    {
        if (PveFightRightTopPanel.Instance != null)
        {
            PveFightRightTopPanel.Instance.UdpateWaveProgress(curStage, vecStage.Length);
        }

        if (PveFightPanel.instance != null)
        {
            PveFightPanel.instance.UdpateWaveProgress(curStage, vecStage.Length);
        }

        if (LevelWorldStage.current != null)
        {
            // A limit of zero or less clears levelTime, so OnTimer never reports a timeout.
            // OnReset then stores the remaining seconds for pause handling.
            LevelWorldStage.current.timeLimit = (int)(double)LuaSystem.Instance().CacheCall("GetCurWorldStageTimeLimit", curStage)[0];
            if (LevelWorldStage.current.timeLimit > 0)
            {
                LevelWorldStage.current.levelTime.StartUp(LevelWorldStage.current.timeLimit);
            }
            else
            {
                LevelWorldStage.current.levelTime.Clear();
            }
            LevelWorldStage.current.OnReset();
        }
        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.OnNextGoStage();
        }

        // From stage 1 on, the matching obstacle is hidden; index 0 is never hidden here.
        if (curStage > 0 && curStage < vecStageStacle.Length)
        {
            if (vecStageStacle[curStage] != null)
                vecStageStacle[curStage].SetActive(false);
        }
    }
}
