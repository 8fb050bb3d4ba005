/*
 * An invincible GameUnit that appears, casts SpellCastOnApper and then removes itself. Start sets
 * no avoidance, hides the HP bar and defaults an Undefined team to Creature, then calls Play. Play
 * raises the avatar 1000 units and runs a chain: after half a second and any fight pause the spell
 * is cast, the avatar is lowered back, and DelayDestory destroys the object after deaddelay
 * seconds unless it is already dead. Combat stats come from a CreatureCombatPropTemplate, or from
 * defaults with maximal HP.
 */
using UnityEngine;
using System.Collections;


public class MachineOperatedUnit : GameUnit
{
    public bool ignorePause;
    [HideInInspector]
    public Transform targetPoint;
    public int combatPropId;
    [HideInInspector]
    public CreatureTemplate templateData;
    [System.NonSerialized]
    [HideInInspector]
    public int creatureEntry = -1;
    public float deaddelay = 2.0f;

    public System.Action onDestroy;
    public NormalSpellBase SpellCastOnApper;

    public override int team
    {
        get
        {
            return this._team;
        }
        set
        {
            this._team = value;
            // The HP bar is marked friendly exactly when the team is the Creature team.
            this.friendlyHpBar = (value == (int)CombatUnitTeams.Creature);
        }
    }

    public bool destroyed
    {
        get
        {
            return this.isDead;
        }
    }

    public override bool isMirrored
    {
        get
        {
            return false;
        }
    }

    protected override void Start()
    {
        base.Start();
        this.navAgent.avoidancePriority = 0;
        this.navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
        base.autoHideHpBar = true;
        this.alwaysHideHpBar = true;
        base.invincible = true;
        // Only an Undefined team is replaced, so a team set before Start is kept.
        if (base.team == (int)CombatUnitTeams.Undefined)
        {
            base.team = (int)CombatUnitTeams.Creature;
        }
        this.Play();
    }

    public override int job
    {
        get
        {
            if (this.templateData != null)
            {
                return this.templateData.job;
            }
            return 0;
        }
    }

    public virtual void Play()
    {
        // Hides the avatar by raising its local y by 1000 and resets x and z to 0;
        // SkillCastForDropStone subtracts the same 1000, so the two offsets must stay matched.
        base.avatarNode.localPosition = new Vector3(0f, base.avatarNode.localPosition.y + 1000f, 0f);
        base.StartCoroutine(this.PlayConroute());
    }

    private IEnumerator PlayConroute()
    {
        // Each step is awaited, so the deaddelay countdown starts only after the cast and after
        // the avatar comes back.
        yield return StartCoroutine(this.SkillCastForDropStone());
        yield return StartCoroutine(DelayDestory());
    }
    /// <summary>
    /// luo shi
    /// </summary>
    /// <returns></returns>
    private IEnumerator SkillCastForDropStone()
    {
        yield return new WaitForSeconds(0.5f);
        // Holds here while FightMgr.pause is set, unless ignorePause is true.
        while (!ignorePause &&FightMgr.pause)
        {
            yield return null;
        }
        if (this.SpellCastOnApper != null)
        {
            this.SpellCastOnApper.Cast(this);
        }
        yield return new WaitForSeconds(0.1f);
        // The avatar comes back 0.1 seconds after the spell is cast.
        base.avatarNode.localPosition = new Vector3(0f, base.avatarNode.localPosition.y - 1000f, 0f);
    }

    public IEnumerator DelayDestory()
    {
        yield return new WaitForSeconds(this.deaddelay);
        // A unit that is already dead is not destroyed here.
        if (this.isDead)
        {
            yield break;
        }
        UnityEngine.Object.DestroyObject(base.gameObject);
    }

    public void ResetBuildingCombatProperties(int combatPropId)
    {
        this.combatPropId = combatPropId;
        this.ResetCombatProperties();
    }


    protected override void ResetCombatProperties()
    {
        CreatureCombatPropTemplate creatureCombatPropTemplate = null;
        try
        {
            // A lookup exception is logged as a warning and handled the same way as a missing
            // template.
            creatureCombatPropTemplate = TemplateDict<int, CreatureCombatPropTemplate>.GetTemplate(this.combatPropId);
        }
        catch (System.Exception e)
        {
            Debug.LogWarning(e);
        }
        if (creatureCombatPropTemplate != null)
        {
            // HP starts full, at the template's maxHp.
            this.BindCombatData(new GameUnitCombatData
            {
                hp = creatureCombatPropTemplate.maxHp,
                maxHp = creatureCombatPropTemplate.maxHp,
                damage = creatureCombatPropTemplate.damage,
                armor = creatureCombatPropTemplate.armor,
                crit = creatureCombatPropTemplate.crit,
                dodge = creatureCombatPropTemplate.dodge,
                critDmgRatio = creatureCombatPropTemplate.critDmgRatio,
                StormDefence = creatureCombatPropTemplate.StormDefence,
                StrategyDefence = creatureCombatPropTemplate.StrategyDefence,
                NaturalDefence = creatureCombatPropTemplate.NaturalDefence,
                CareerDefDec = creatureCombatPropTemplate.CareerDefDec
            });
        }
        else
        {
            GameUnitCombatData defaultCombatData = GameUnitCombatData.GetDefault();
            if (defaultCombatData != null)
            {
                // When defaults exist, HP and max HP are set to float.MaxValue, so damage barely
                // reduces them.
                defaultCombatData.maxHp = float.MaxValue;
                defaultCombatData.hp = defaultCombatData.maxHp;
            }
            this.BindCombatData(defaultCombatData);
        }
    }

    /// <summary>
    /// These empty overrides turn off the HUD, knockback, hurt effects and facing changes for this
    /// unit.
    /// </summary>
    protected override void CreateHud()
    {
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

    public override bool IsBuilding
    {
        get
        {
            // Both rank checks dereference templateData, so it must be assigned before IsBuilding
            // or IsInvincibleType is read.
            return this.templateData.rank == (int)Creature_Type.Building;
        }
    }


    public override bool IsInvincibleType
    {
        get
        {
            return this.templateData.rank == (int)Creature_Type.Invincible;
        }
    }

    [ContextMenu("PlaySkill")]
    public void PlaySkill()
    {
        if (SpellCastOnApper != null)
        {
            // Any current spell is interrupted before the appearance spell is cast again.
            InterruptCurrentSpell();
            SpellCastOnApper.Cast(this);
        }
    }
}
