/*
 * A stationary damageable unit with no facing, knockback or hurt effects. Start changes an
 * Undefined team to Creature, reports the spawn, and hooks the proxy's dead event so the object is
 * destroyed 3 seconds after death. OnDead also invokes onDestroy. Combat stats come from a
 * template found by combatPropId; if the lookup fails, default data with unlimited hp is used.
 * OnHostileSpell records which non-invincible source last damaged it, within a 3 second window.
 */
using UnityEngine;
using System;

public class DamageObject: GameUnit
{
    public int combatPropId;
    public Action onDestroy;
    public float lastGetDmgTime = 0;
    /// <summary>
    /// Holds the getter from MakeSafeRef rather than the unit itself; lastGetDmgFrom reads and
    /// writes through it.
    /// </summary>
    private Func<GameUnit> lastGetDmgFromGetter;

    public override int team
    {
        get
        {
            return _team;
        }
        set
        {
            _team = value;
            // Every team except Creature gets the friendly hp bar.
            friendlyHpBar = value != (int)CombatUnitTeams.Creature;
        }
    }

    public bool destroyed
    {
        get { return isDead; }
    }

    public GameUnit lastGetDmgFrom
    {
        get
        {
            return lastGetDmgFromGetter == null ? null : lastGetDmgFromGetter();
        }
        set
        {
            // Assigning null clears the getter, so the property then reads back null.
            lastGetDmgFromGetter = value == null ? null : value.MakeSafeRef();
        }
    }

    protected override void Start()
    {
        base.Start();
        // Priority 0 is the most important in Unity's avoidance, and with avoidance off this agent
        // does not steer around others.
        navAgent.avoidancePriority = 0;
        navAgent.obstacleAvoidanceType = UnityEngine.ObstacleAvoidanceType.NoObstacleAvoidance;
        autoHideHpBar = true;
        alwaysHideHpBar = false;
        if (team == (int)CombatUnitTeams.Undefined)
        {
            team = (int)CombatUnitTeams.Creature;
        }

        LevelScript.ReportGameUnitSpawn(this);

        //Destroy self when dead
        GameUnitMessageProxy genericHandler = NGUITools.AddMissingComponent<GameUnitMessageProxy>(gameObject);
        // The 3 second delay runs on the proxy component once its dead event fires.
        genericHandler.onDeadEvent += () =>
        {
            genericHandler.ExecuteAfter(()=>
            {
                Destroy(gameObject);
            }, 3.0f);
        };
    }

    public void ResetBuildingCombatProperties(int combatPropId)
    {
        this.combatPropId = combatPropId;
        ResetCombatProperties();
    }

    protected override void ResetCombatProperties()
    {
        CreatureCombatPropTemplate template = null;
        try
        {
            template = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(combatPropId);
        }
        catch (Exception e)
        {
            Debug.LogWarning(e);
        }
        if (template != null)
        {
            GameUnitCombatData combatData = new GameUnitCombatData();
            combatData.hp = template.maxHp;
            combatData.maxHp = template.maxHp;
            combatData.damage = template.damage;
            combatData.armor = template.armor;
            combatData.crit = template.crit;
            combatData.dodge = template.dodge;
            combatData.critDmgRatio = template.critDmgRatio;
            combatData.StormDefence = template.StormDefence;
            combatData.StrategyDefence = template.StrategyDefence;
            combatData.NaturalDefence = template.NaturalDefence;
            combatData.CareerDefDec = template.CareerDefDec;
            BindCombatData(combatData);
        }
        else
        {
            var combatData = GameUnitCombatData.GetDefault();
            if (combatData != null)
            {
                // Without a template, float.MaxValue hp leaves the object effectively unkillable.
                combatData.maxHp = float.MaxValue;
                combatData.hp = combatData.maxHp;
            }
            BindCombatData(combatData);
        }
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }

    public override void PlayHurt(int hurtEffectId)
    {
    }

    public override void FaceTo(Vector3 targetPos)
    {
    }

    public override void FaceToImmediate(Vector3 targetPos)
    {
    }

    protected override void OnDead()
    {
        base.OnDead();

        if (onDestroy != null)
        {
            onDestroy();
        }
    }

    protected virtual void OnHostileSpell(GameUnit source)
    {
        if(!source.invincible)
        {
            // A new source replaces the recorded one only when none is recorded or the last hit is
            // over 3 seconds old. For example, A hits at t=10 and is recorded; B at t=12 is
            // ignored; B at t=13.5 replaces A.
            if(lastGetDmgFrom == null || Time.time - lastGetDmgTime > 3.0f)
            {
                lastGetDmgFrom = source;
            }
            // Only hits from the recorded source refresh the timer.
            if(source == lastGetDmgFrom)
            {
                lastGetDmgTime = Time.time;
            }
        }
    }
}
