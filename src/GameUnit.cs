// A unit of the battle.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The base of every battle unit. Base stats live in bindingData and buff modifiers in propMods,
/// merged by Prop on each read; damage runs TakeDamage then ApplyDamage with event hooks in
/// between; statuses are reference counts so overlapping buffs each release their own; movement is
/// delegated to an IMovementController picked in Start; knock reactions run as one coroutine at a
/// time.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(CharacterController))]
public class GameUnit : MonoBehaviour
{
    /// <summary>
    /// Whether the unit rides curMount.
    /// </summary>
    public enum MountStatus
    {
        Unmounted,
        Mounted,
    }

    /// <summary>
    /// Animator speed is multiplied by this when an ultimate spell starts and divided by it when
    /// the speed ends.
    /// </summary>
    public const float ULTIMATE_SPEED = 2f;
    /// <summary>
    /// ragePoint is clamped to 0..5.
    /// </summary>
    public const int MAX_RAGE_POINT = 5;
    /// <summary>
    /// A floating unit more than 1 above the ground it was knocked from counts as too high for
    /// FindEnemiesInRadiusJudgeHigh.
    /// </summary>
    const float TOO_HIGH = 1f;
    /// <summary>
    /// Seconds a weak unit takes to refill weak armor from empty to full.
    /// </summary>
    const float WEAK_RECOVER_TIME = 10f;
    /// <summary>
    /// MoveFarAway lifts the unit by this much.
    /// </summary>
    static readonly Vector3 FAR_AWAY = new Vector3(0f, 1000f, 0f);

    /// <summary>
    /// Shared by all units: OnSkillStart adds one and EndUltimateSpeed removes one, each guarded by
    /// inUltimateSpeed so a unit is counted at most once.
    /// </summary>
    static int unitsInUltimateSpeed;
    public static bool anyUnitInUltimateSpeed
    {
        get { return unitsInUltimateSpeed > 0; }
    }

    // --- identity ---
    int _pid;
    public virtual int pid
    {
        get { return _pid; }
        set { _pid = value; }
    }
    [NonSerialized]
    public long creatureID;
    public string unitName;
    public float mass;
    public Transform avatarNode;
    [NonSerialized]
    public SkinnedMeshRenderer SkinnedMeshRender;
    [NonSerialized]
    public bool isControlled;

    /// <summary>
    /// Serialized, default Undefined; IsEnemy compares this value.
    /// </summary>
    [SerializeField]
    protected int _team = (int)CombatUnitTeams.Undefined;
    public virtual int team
    {
        get { return _team; }
        set { _team = value; }
    }

    bool _isMirrored;
    public virtual bool isMirrored
    {
        get { return _isMirrored; }
        set { _isMirrored = value; }
    }

    /// <summary>
    /// Defaults a subclass may override: job 0, level 1, and not a building, invincible type, boss
    /// or elite.
    /// </summary>
    public virtual int job
    {
        get { return 0; }
    }
    public virtual int Level
    {
        get { return 1; }
    }
    public virtual bool IsBuilding
    {
        get { return false; }
    }
    public virtual bool IsInvincibleType
    {
        get { return false; }
    }
    public virtual bool IsBoss
    {
        get { return false; }
    }
    public virtual bool IsElite
    {
        get { return false; }
    }
    public virtual bool IsSelf()
    {
        return false;
    }

    // --- components ---
    [NonSerialized]
    public NavMeshAgent navAgent;
    /// <summary>
    /// Awake fills navAgent, specialEffectTarget and soundSource, adding the last two when missing;
    /// Start sets eventEmitter when it hooks the model's emitter.
    /// </summary>
    [NonSerialized]
    public SpecialEffectTarget specialEffectTarget;
    [NonSerialized]
    public SoundSource soundSource;
    [NonSerialized]
    public AnimatorMoveSender moveSender;
    [NonSerialized]
    public MecanimEventEmitterWithData eventEmitter;
    [NonSerialized]
    public Mount curMount;
    [NonSerialized]
    public MountStatus mountStatus = MountStatus.Unmounted;

    /// <summary>
    /// Found lazily in children and cached; Update notices when it changes and resets the movement
    /// controller with the new one.
    /// </summary>
    Animator _animator;
    public Animator animator
    {
        get
        {
            if (_animator == null)
            {
                _animator = GetComponentInChildren<Animator>();
            }
            return _animator;
        }
        set { _animator = value; }
    }
    /// <summary>
    /// These look the component up on every read and may return null.
    /// </summary>
    public CharacterController characterController
    {
        get { return GetComponent<CharacterController>(); }
    }
    public HudTarget hudTarget
    {
        get { return GetComponent<HudTarget>(); }
    }
    public SpellFilter spellFilter
    {
        get { return GetComponent<SpellFilter>(); }
    }
    public GameUnitCmds cmdMgr
    {
        get { return GetComponent<GameUnitCmds>(); }
    }
    /// <summary>
    /// Reads false and ignores writes when there is no animator.
    /// </summary>
    public bool applyRootMotion
    {
        get { return animator != null && animator.applyRootMotion; }
        set
        {
            if (animator != null)
            {
                animator.applyRootMotion = value;
            }
        }
    }

    // --- hud ---
    public bool friendlyHpBar;
    public bool alwaysHideHpBar;
    public bool autoHideHpBar;

    // --- events ---
    public Action<GetDamageEventParam> onGetDamage;
    /// <summary>
    /// Hook order for one hit: the attacker's onPreDamageTarget, then in the target's TakeDamage
    /// the attacker's onFinalDamageTarget, the target's onShieldTrigger and onShieldBuffTrigger,
    /// onThornsTrigger, onGetDamage, and last the attacker's onDamageTarget.
    /// </summary>
    public Action<DamageTargetEventParam> onPreDamageTarget;
    public Action<DamageTargetEventParam> onFinalDamageTarget;
    public Action<DamageTargetEventParam> onDamageTarget;
    public Action<ShieldTriggerEventParam> onShieldTrigger;
    public Action<ShieldTriggerEventParam> onShieldBuffTrigger;
    public Action<ThornsEventParam> onThornsTrigger;
    public Action<GetHealEventParam> onGetHeal;
    public Action<GameUnit> onKillTarget;
    public Action<GameUnit> onGetKilled;
    public Action<NormalSpellBase> onSpell;
    public Action<NormalSpellBase> onSpellMulStart;
    public Action onFireNext;
    /// <summary>
    /// Die calls this before it marks the unit dead.
    /// </summary>
    public Action checkRevive;

    // --- combat data ---
    [NonSerialized]
    public GameUnitCombatData bindingData;
    /// <summary>
    /// One slot per PropModField value, indexed by the value cast to int; ChangePropModValue adds
    /// to a slot and Prop reads it.
    /// </summary>
    readonly float[] propMods = new float[Enum.GetValues(typeof(PropModField)).Length];
    /// <summary>
    /// The damage last applied to this unit, after all reductions and capped at its hp;
    /// DamageTarget reads it after each hit.
    /// </summary>
    [NonSerialized]
    public float finalDmg;
    [NonSerialized]
    public bool isDead;
    /// <summary>
    /// Blocks TakeDamage and GetDamageReal; MoveFarAway sets it and RestoreFormFarAway clears it.
    /// </summary>
    public bool invincible;
    /// <summary>
    /// Set when HitWeakArmor empties weak armor; while set, Update refills weak armor and
    /// resistStun is ignored.
    /// </summary>
    [NonSerialized]
    public bool isWeak;

    /// <summary>
    /// Writes go through SetHp, so they are clamped and can kill, with no killer named.
    /// </summary>
    public float hp
    {
        get { return bindingData == null ? 0f : bindingData.hp; }
        set { SetHp(value, null); }
    }
    /// <summary>
    /// Prop reads as (base + add) * (1 + mul + warrior mul): base 1000, +200, mul 0.1 and warrior
    /// mul 0.05 give 1380 for a Warrior and 1320 for any other unit.
    /// </summary>
    public float maxHp
    {
        get { return Prop(bindingData == null ? 0f : bindingData.maxHp, PropModField.MAX_HP_ADD, PropModField.MAX_HP_MUL, PropModField.MAX_HP_MUL_WARRIOR); }
    }
    public float damage
    {
        get { return Prop(GetBindingDamage(), PropModField.DAMAGE_ADD, PropModField.DAMAGE_MUL, PropModField.DAMAGE_MUL_WARRIOR); }
    }
    public float armor
    {
        get { return Prop(bindingData == null ? 0f : bindingData.armor, PropModField.ARMOR_ADD, PropModField.ARMOR_MUL, null); }
    }
    /// <summary>
    /// Increases from AcquireCrit are added after Prop, outside the multipliers.
    /// </summary>
    public float crit
    {
        get { return Prop(bindingData == null ? 0f : bindingData.crit, PropModField.CRIT_ADD, PropModField.CRIT_MUL, PropModField.CRIT_MUL_WARRIOR) + Sum(critIncreases); }
    }
    public float dodge
    {
        get { return Prop(bindingData == null ? 0f : bindingData.dodge, PropModField.DODGE_ADD, PropModField.DODGE_MUL, PropModField.DODGE_MUL_WARRIOR) + Sum(dodgeIncreases); }
    }
    public float critDmgRatio
    {
        get { return Prop(bindingData == null ? 0f : bindingData.critDmgRatio, PropModField.CRIT_DMG_RATIO_ADD, null, null); }
    }
    public float hit
    {
        get { return Prop(bindingData == null ? 0f : bindingData.hit, PropModField.HIT_ADD, PropModField.HIT_MUL, PropModField.HIT_MUL_WARRIOR); }
    }
    public float physicdef
    {
        get { return Prop(bindingData == null ? 0f : bindingData.physicdef, PropModField.PHYSIC_DEFENCE_ADD, PropModField.PHYSIC_DEFENCE_MUL, PropModField.PHYSIC_DEFENCE_MUL_WARRIOR); }
    }
    public float magicdef
    {
        get { return Prop(bindingData == null ? 0f : bindingData.magicdef, PropModField.MAGIC_DEFENCE_ADD, PropModField.MAGIC_DEFENCE_MUL, PropModField.MAGIC_DEFENCE_MUL_WARRIOR); }
    }
    public float hpSteal
    {
        get { return Prop(bindingData == null ? 0f : bindingData.hpSteal, PropModField.HP_STEAL_ADD, PropModField.HP_STEAL_MUL, null); }
    }
    public float armorReduction
    {
        get { return Prop(bindingData == null ? 0f : bindingData.armorReduction, PropModField.ARMOR_REDUCTION_ADD, PropModField.ARMOR_REDUCTION_MUL, null); }
    }
    public float dmgPower
    {
        get { return Prop(bindingData == null ? 0f : bindingData.dmgPower, PropModField.DAMAGE_POWER_ADD, null, null); }
    }
    public float dmgReduction
    {
        get { return Prop(bindingData == null ? 0f : bindingData.dmgReduction, PropModField.DAMAGE_REDUCTION_ADD, null, null); }
    }
    /// <summary>
    /// Writes are clamped to 0..MAX_RAGE_POINT and dropped when no combat data is bound.
    /// </summary>
    public int ragePoint
    {
        get { return bindingData == null ? 0 : bindingData.ragePoint; }
        set
        {
            if (bindingData != null)
            {
                bindingData.ragePoint = Mathf.Clamp(value, 0, MAX_RAGE_POINT);
            }
        }
    }
    /// <summary>
    /// Clamped to 0..maxWeakArmor.
    /// </summary>
    public float weakarmor
    {
        get { return bindingData == null ? 0f : bindingData.weakarmor; }
        set
        {
            if (bindingData != null)
            {
                bindingData.weakarmor = Mathf.Clamp(value, 0f, maxWeakArmor);
            }
        }
    }
    public float maxWeakArmor
    {
        get { return bindingData == null ? 0f : bindingData.maxWeakarmor; }
    }

    // modifiers that buffs lay on the unit
    [NonSerialized]
    public float extraDamageRate;
    /// <summary>
    /// Raises damage this unit takes: TakeDamage multiplies by (1 - dmgReduction + this).
    /// </summary>
    [NonSerialized]
    public float getExtraDamageRate;
    [NonSerialized]
    public float extraBlinding;
    [NonSerialized]
    public float tenacityRate;
    /// <summary>
    /// One-shot: the next hit from DamageTarget that is not dodged and leaves the target alive
    /// clears it and, with chance extraDamageProbability, adds extraDamagePure times the damage
    /// dealt, capped at maxExtraDamage, as Extra damage; e.g. 200 dealt at 0.5 with a cap of 80
    /// adds 80.
    /// </summary>
    [NonSerialized]
    public bool isExtraDamage;
    [NonSerialized]
    public bool extraDamageRet;
    [NonSerialized]
    public float extraDamageProbability;
    [NonSerialized]
    public float extraDamagePure;
    [NonSerialized]
    public float maxExtraDamage;
    /// <summary>
    /// Stacks; ReleaseCrit and ReleaseDodge drop the last value added, whatever its size.
    /// </summary>
    readonly List<float> critIncreases = new List<float>();
    readonly List<float> dodgeIncreases = new List<float>();

    // resistances, set by ResistTable
    public bool resistHitback;
    /// <summary>
    /// Ignored while the unit is weak.
    /// </summary>
    public bool resistStun;
    public bool resistFrozen;
    public bool resistEntangling;
    public bool resistSilence;
    public bool resistDisorient;
    /// <summary>
    /// While set, only speed rates above 1 get through.
    /// </summary>
    public bool resistRun;
    /// <summary>
    /// TakeDamage deals nothing while set; GetDamageReal and server damage do not check it.
    /// </summary>
    public bool resistDamage;
    public bool highlighteffect;
    public bool resistbehitdelay;
    public bool resistTaunt;

    // --- statuses, counted so that overlapping buffs release them in turn ---
    int stunCount, frozenCount, entanglingCount, silenceCount, disorientCount, tauntCount;
    int invisibleCount, immuneToCritCount, disableShieldCount, immuneHitStateCount;
    /// <summary>
    /// Super-armor counts per clear type.
    /// </summary>
    readonly Dictionary<EnableClearType, int> superArmors = new Dictionary<EnableClearType, int>();
    public bool stun
    {
        get { return stunCount > 0; }
    }
    public bool frozen
    {
        get { return frozenCount > 0; }
    }
    public bool entangling
    {
        get { return entanglingCount > 0; }
    }
    public bool taunt
    {
        get { return tauntCount > 0; }
    }
    public bool invisible
    {
        get { return invisibleCount > 0; }
    }
    /// <summary>
    /// Silence and disorient block casting but not moving; entangling blocks moving but not
    /// casting; stun and frozen block both.
    /// </summary>
    bool canCast
    {
        get { return !isDead && stunCount == 0 && frozenCount == 0 && silenceCount == 0 && disorientCount == 0; }
    }
    /// <summary>
    /// Also blocked while a knock holds the unit in the air.
    /// </summary>
    bool canMove
    {
        get { return !isDead && stunCount == 0 && frozenCount == 0 && entanglingCount == 0 && !floating; }
    }

    // --- spells ---
    public SpellBase[] spells;
    /// <summary>
    /// Start fills spells from the unit's components if none were assigned, and normalSpells from
    /// the NormalSpellBase ones if the list is empty.
    /// </summary>
    [NonSerialized]
    public List<NormalSpellBase> normalSpells = new List<NormalSpellBase>();
    /// <summary>
    /// Read by DamageTarget for the weak-armor damage it deals and by OnSkillStart to tell an
    /// ultimate.
    /// </summary>
    [NonSerialized]
    public NormalSpellBase curNormalSpells;
    [NonSerialized]
    public NormalSpellBase curCombiSpells;
    /// <summary>
    /// Effects that OnSkillBreak destroys.
    /// </summary>
    [NonSerialized]
    public List<GameObject> listSkillEffect = new List<GameObject>();
    /// <summary>
    /// Set by DamageTarget on any hit that is not dodged.
    /// </summary>
    [NonSerialized]
    public bool isHitTarget;
    [NonSerialized]
    public bool inUltimateSpeed;
    [NonSerialized]
    public CTimer tNormalColdTime = new CTimer();
    [NonSerialized]
    public CTimer BehitTimer = new CTimer();

    public bool isSpellProcessing
    {
        get
        {
            for (int i = 0; i < normalSpells.Count; i++)
            {
                if (normalSpells[i] != null && normalSpells[i].isProcessing)
                {
                    return true;
                }
            }
            return false;
        }
    }

    // --- movement ---
    IMovementController movement;
    /// <summary>
    /// The animator the controller was last reset with.
    /// </summary>
    Animator movementAnimator;
    /// <summary>
    /// SetMoveSpeed replaces the base; ChangeMoveSpeedRate multiplies the rate.
    /// </summary>
    float baseMoveSpeed = 3.9f;
    float moveSpeedRate = 1f;
    /// <summary>
    /// Starts at -1 so the first IsWalkUpdate call passes.
    /// </summary>
    float lastWalkSync = -1f;
    [NonSerialized]
    public float offsetAngle;
    [NonSerialized]
    public bool IsDissociateStage;
    [NonSerialized]
    public bool IsIgnoreUpdateFacing;
    /// <summary>
    /// OnSkillBreak clears both timers.
    /// </summary>
    [NonSerialized]
    public CTimer timerJustMove = new CTimer();
    [NonSerialized]
    public CTimer timerJustFace = new CTimer();
    [NonSerialized]
    public float justMoveSpeed;
    [NonSerialized]
    public float justFaceAngleSpeed;

    /// <summary>
    /// E.g. base 3.9, SPEED_ADD 0.1, SPEED_MUL 0.5 and rate 0.5 give 4.0 * 1.5 * 0.5 = 3.0.
    /// </summary>
    public float MoveSpeed
    {
        get { return Prop(baseMoveSpeed, PropModField.SPEED_ADD, PropModField.SPEED_MUL, null) * moveSpeedRate; }
    }
    public bool isRun
    {
        // The animator's "Run" parameter.
        get { return animator != null && animator.GetBool("Run"); }
    }

    // knock reactions
    Coroutine knockRoutine;
    /// <summary>
    /// flying holds from the start of a knock until its stiffness ends; floating only while an arc
    /// with height above 0 plays.
    /// </summary>
    bool flying, floating;
    bool farAway;
    /// <summary>
    /// The height of the first knock in a chain; a knock that interrupts another drops the unit
    /// back to it.
    /// </summary>
    float groundY;

    // ================= life =================

    protected virtual void Awake()
    {
        // Units live on the "GameUnit" layer; a SpecialEffectTarget and SoundSource are added if
        // missing so later code need not check for them.
        gameObject.layer = LayerMask.NameToLayer("GameUnit");
        navAgent = GetComponent<NavMeshAgent>();
        specialEffectTarget = GetComponent<SpecialEffectTarget>();
        if (specialEffectTarget == null)
        {
            specialEffectTarget = gameObject.AddComponent<SpecialEffectTarget>();
        }
        soundSource = GetComponent<SoundSource>();
        if (soundSource == null)
        {
            soundSource = gameObject.AddComponent<SoundSource>();
        }
    }

    /// <summary>
    /// Order matters: spells are gathered and each Init with this unit, default combat data is
    /// bound only if none was bound earlier, the movement controller is chosen, the model's event
    /// emitter is hooked, and the hud comes last.
    /// </summary>
    protected virtual void Start()
    {
        if (spells == null || spells.Length == 0)
        {
            spells = GetComponents<SpellBase>();
        }
        if (normalSpells.Count == 0)
        {
            foreach (SpellBase spell in spells)
            {
                if (spell is NormalSpellBase)
                {
                    normalSpells.Add((NormalSpellBase)spell);
                }
            }
        }
        foreach (SpellBase spell in spells)
        {
            if (spell != null)
            {
                spell.Init(this);
            }
        }
        if (bindingData == null)
        {
            ResetCombatProperties();
        }
        if (movement == null)
        {
            // a unit on the sea battle's ship sails it
            SetMovementType(LevelSeaScript.Instance != null ? MovementTypes.Hanghai : MovementTypes.Normal);
        }
        // the model's animation events reach the unit, as AvatarLoader hooks them for a unit it is given
        MecanimEventEmitterWithData emitter = animator == null ? null : animator.GetComponent<MecanimEventEmitterWithData>();
        // An emitter that already has a callback keeps it.
        if (emitter != null && emitter.callForUnit == null)
        {
            emitter.bNotForUnitTarget = false;
            emitter.callForUnit = CheckUnitMessage;
            eventEmitter = emitter;
        }
        CreateHud();
    }

    protected virtual void Update()
    {
        if (movement != null && !isDead)
        {
            // A swapped model brings a new animator, so the controller is reset with it.
            if (movementAnimator != animator)
            {
                movementAnimator = animator;
                movement.ResetMovement(transform, movementAnimator, this);
            }
            movement.UpdateMovement();
        }
        // E.g. max weak armor 100 at 60 frames a second adds about 0.17 a frame, so an empty bar
        // refills in 10 s; the setter clamps to the max and weakness ends there.
        if (isWeak && maxWeakArmor > 0f)
        {
            weakarmor += maxWeakArmor * Time.deltaTime / WEAK_RECOVER_TIME;
            if (weakarmor >= maxWeakArmor)
            {
                isWeak = false;
            }
        }
    }

    /// <summary>
    /// Keeps the shared ultimate counter right when the unit is disabled mid-ultimate.
    /// </summary>
    void OnDisable()
    {
        EndUltimateSpeed();
    }

    /// <summary>
    /// Reuses or adds a HudTarget and points it at this unit.
    /// </summary>
    protected virtual void CreateHud()
    {
        HudTarget target = hudTarget;
        if (target == null)
        {
            target = gameObject.AddComponent<HudTarget>();
        }
        target.gameunit = this;
        target.hudPanelParam = this;
    }

    protected virtual void ResetCombatProperties()
    {
        BindCombatData(GameUnitCombatData.GetDefault());
    }

    /// <summary>
    /// Keeps the given object itself; its hp is cut to maxHp, which includes current modifiers.
    /// </summary>
    public void BindCombatData(GameUnitCombatData combatData)
    {
        bindingData = combatData;
        if (bindingData != null && bindingData.hp > maxHp)
        {
            bindingData.hp = maxHp;
        }
    }

    public float GetBindingDamage()
    {
        return bindingData == null ? 0f : bindingData.damage;
    }

    public void SetMaxHp(float value)
    {
        if (bindingData == null)
        {
            bindingData = new GameUnitCombatData();
        }
        bindingData.maxHp = value;
        if (bindingData.hp > maxHp)
        {
            bindingData.hp = maxHp;
        }
    }

    /// <summary>
    /// hp stays in 0..maxHp, with no upper bound while maxHp is 0 or less; e.g. maxHp 500: 620
    /// stores 500, -30 stores 0 and kills. A unit already dead is not killed again.
    /// </summary>
    void SetHp(float value, GameUnit killer)
    {
        if (bindingData == null)
        {
            bindingData = new GameUnitCombatData();
        }
        bindingData.hp = Mathf.Max(0f, maxHp > 0f ? Mathf.Min(value, maxHp) : value);
        if (bindingData.hp <= 0f && !isDead)
        {
            Die(killer);
        }
    }

    /// <summary>
    /// checkRevive runs first, before isDead is set; then isDead stops later hp changes from
    /// calling Die again.
    /// </summary>
    void Die(GameUnit killer)
    {
        if (checkRevive != null)
        {
            checkRevive();
        }
        isDead = true;
        Stop();
        InterruptCurrentSpell();
        EndUltimateSpeed();
        if (killer != null && onGetKilled != null)
        {
            onGetKilled(killer);
        }
        // OnDeadImmediate and OnDead go to every component: this unit's own handler, its AI, its
        // proxies, and the death triggers and effects on it
        SendMessage("OnDeadImmediate", SendMessageOptions.DontRequireReceiver);
        SendMessage("OnDead", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// Reached through the OnDead message; invincible types and buildings are not reported to
    /// LevelScript.
    /// </summary>
    protected virtual void OnDead()
    {
        PlayAnimation("Dead");
        characterController.enabled = false;
        navAgent.enabled = false;
        if (hudTarget != null)
        {
            hudTarget.enabled = false;
        }
        if (!IsInvincibleType && !IsBuilding)
        {
            LevelScript.ReportGameUnitDead(this);
        }
    }

    public virtual void OnEnterTrigger(Warrior warrior)
    {
    }

    /// <summary>
    /// Undoes the flags OnDead changed; hp and animation are left as they are.
    /// </summary>
    public virtual void ReActivate()
    {
        isDead = false;
        characterController.enabled = true;
        navAgent.enabled = true;
        if (hudTarget != null)
        {
            hudTarget.enabled = true;
        }
    }

    /// <summary>
    /// Unity's bool test on a destroyed object is false, so the returned function gives null once
    /// this unit is destroyed.
    /// </summary>
    public Func<GameUnit> MakeSafeRef()
    {
        return () => this ? this : null;
    }

    /// <summary>
    /// Runs on this unit's coroutine, so it does not fire if the unit is destroyed or deactivated
    /// first.
    /// </summary>
    public void ExecuteAfter(Action callback, float time)
    {
        StartCoroutine(ExecuteAfterCoroutine(callback, time));
    }

    IEnumerator ExecuteAfterCoroutine(Action callback, float time)
    {
        yield return new WaitForSeconds(time);
        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Defers the callback out of the current call to a later frame.
    /// </summary>
    public void YieldExcute(Action callback)
    {
        StartCoroutine(ExecuteAfterCoroutine(callback, 0f));
    }

    // ================= teams and queries =================

    public static bool IsEnemy(GameUnit a, GameUnit b)
    {
        // Null units and same-team units are never enemies.
        if (a == null || b == null || a.team == b.team)
        {
            return false;
        }
        // PvP3 and PvP4 put teams 11..15 and 21..25 into camps by their tens
        if (ControllerPvP3.Instance != null || ControllerPvP4.Instance != null)
        {
            // E.g. teams 12 and 15 share camp 1 and are friends; 12 and 23 are enemies.
            return a.team / 10 != b.team / 10;
        }
        return true;
    }

    public static bool IsFriend(GameUnit a, GameUnit b)
    {
        // Any two units that are not enemies, including a unit and itself.
        return a != null && b != null && !IsEnemy(a, b);
    }

    public static bool IsValidEnemy(GameUnit self, GameUnit target)
    {
        return IsEnemy(self, target) && !target.isDead && !target.invincible;
    }

    public bool CanAttack(GameUnit target)
    {
        return !isDead && IsValidEnemy(this, target);
    }

    public GameUnit[] FindEnemiesInRadius(float radius)
    {
        return FindEnemiesInRadius(transform.position, radius);
    }

    public GameUnit[] FindEnemiesInRadius(Vector3 center, float radius)
    {
        // Only dead units are filtered here; invisibility is checked by the nearest-enemy search.
        return FightMgr.Instance.FindEnemiesInRadius(center, radius, team, u => !u.isDead);
    }

    public GameUnit[] FindEnemiesInRadiusJudgeHigh(float radius)
    {
        // Also drops units knocked more than TOO_HIGH above their ground.
        return FightMgr.Instance.FindEnemiesInRadius(transform.position, radius, team, u => !u.isDead && !u.IsTooHigh());
    }

    // a swing reaches out from the caster's body, as the engine's bodies meet: a target whose body comes within
    // radius of it counts
    public GameUnit[] FindEnemiesInSector(float radius, float angle)
    {
        // angle is the full width: 90 takes targets up to 45 degrees either side of the facing,
        // measured flat; a target on the caster's own spot always counts.
        List<GameUnit> found = new List<GameUnit>();
        foreach (GameUnit u in FindEnemiesInRadius(radius + characterController.radius))
        {
            Vector3 dir = u.transform.position - transform.position;
            dir.y = 0f;
            if (dir.sqrMagnitude < 0.0001f || Vector3.Angle(transform.forward, dir) <= angle * 0.5f)
            {
                found.Add(u);
            }
        }
        return found.ToArray();
    }

    public GameUnit[] FindEnemiesInFrontRect(float width, float length, Func<GameUnit, bool> filter = null)
    {
        return FightMgr.Instance.FindEnemiesInFrontRect(transform.position, transform.forward, transform.rotation, team, width, length,
            u => !u.isDead && (filter == null || filter(u)));
    }

    public GameUnit FindNearestEnemy(float radius = NormalSpellBase.MAX_SEARCH_TARGET_RANGE)
    {
        return FindNearestEnemyWithFilter(transform.position, radius, null);
    }

    public GameUnit FindNearestEnemyWithFilter(float radius, Func<GameUnit, bool> filter)
    {
        return FindNearestEnemyWithFilter(transform.position, radius, filter);
    }

    public GameUnit FindNearestEnemyWithFilter(Vector3 center, float radius, Func<GameUnit, bool> filter)
    {
        // Skips invisible units and filter misses, keeps the smallest squared distance, and
        // returns null if none remain.
        GameUnit nearest = null;
        float best = float.MaxValue;
        foreach (GameUnit u in FindEnemiesInRadius(center, radius))
        {
            if (u.invisible || (filter != null && !filter(u)))
            {
                continue;
            }
            float d = (u.transform.position - center).sqrMagnitude;
            if (d < best)
            {
                best = d;
                nearest = u;
            }
        }
        return nearest;
    }

    public GameUnit[] FindUnitsInRadius(float radius)
    {
        // No filter: dead units and every team are included.
        return FightMgr.Instance.FindUnitsInRadius(transform.position, radius, null);
    }

    public GameUnit[] FindFriendsInRadius(float radius)
    {
        return FightMgr.Instance.FindUnitsInRadius(transform.position, radius, u => !u.isDead && IsFriend(this, u));
    }

    public GameUnit[] FindAllFriendsInRadius(float radius)
    {
        // Unlike FindFriendsInRadius, dead friends are included.
        return FightMgr.Instance.FindUnitsInRadius(transform.position, radius, u => IsFriend(this, u));
    }

    public GameUnit FindNearesetFriend()
    {
        // Returns the unit itself when no other living friend is in range.
        GameUnit nearest = this;
        float best = float.MaxValue;
        foreach (GameUnit u in FindFriendsInRadius(NormalSpellBase.MAX_SEARCH_TARGET_RANGE))
        {
            float d = (u.transform.position - transform.position).sqrMagnitude;
            if (u != this && d < best)
            {
                best = d;
                nearest = u;
            }
        }
        return nearest;
    }

    // the boss whose body the point (widened by ext) would enter, or null
    public GameUnit CheckBossObstacle(GameUnit boss, Vector3 pos, float ext)
    {
        if (boss == null || boss == this || boss.isDead)
        {
            return null;
        }
        Vector3 d = pos - boss.transform.position;
        d.y = 0f;
        Vector3 now = transform.position - boss.transform.position;
        now.y = 0f;
        float r = boss.characterController.radius + ext;
        // The point must also be nearer the boss than the unit now is, so steps away are never
        // blocked; radius 1.5 and ext 0.5 give 2: a point 1.8 away with the unit at 3 returns the
        // boss.
        return d.magnitude < r && d.magnitude < now.magnitude ? boss : null;
    }

    // ================= damage and heal =================

    public void DamageTarget(GameUnit target, float dmgAmount, bool useFinalDmgRatio = false, float finalDmgRatio = 0f)
    {
        // A hit runs onPreDamageTarget, the target's rolled GetDamage, a possible extra hit,
        // weak-armor damage from the current spell, onDamageTarget with the real damage, life
        // steal and kill notices, in that order.
        if (target == null || target.isDead)
        {
            return;
        }
        DamageTargetEventParam param = new DamageTargetEventParam();
        param.target = target;
        // With the ratio, e.g. 200 at 0.5 sends 100.
        param.finalDmgAmount = useFinalDmgRatio ? dmgAmount * finalDmgRatio : dmgAmount;
        param.hitResult = HitResult.Hit;
        if (onPreDamageTarget != null)
        {
            onPreDamageTarget(param);
        }
        HitResult hitResult;
        // Only the amount from onPreDamageTarget is used; the result comes from the target's roll.
        target.GetDamage(this, param.finalDmgAmount, out hitResult);
        if (hitResult != HitResult.Dodge)
        {
            isHitTarget = true;
        }
        if (isExtraDamage && hitResult != HitResult.Dodge && !target.isDead)
        {
            isExtraDamage = false;
            extraDamageRet = UnityEngine.Random.Range(0f, 1f) <= extraDamageProbability;
            if (extraDamageRet)
            {
                target.GetDamageByResult(this, Mathf.Min(target.finalDmg * extraDamagePure, maxExtraDamage), HitResult.Extra);
            }
        }
        if (curNormalSpells != null && hitResult != HitResult.Dodge)
        {
            target.HitWeakArmor(curNormalSpells.DmgWeakArmor);
        }
        // target.finalDmg holds the last damage applied to the target, which is the extra hit's
        // when one landed; life steal reads it too.
        param.finalDmgAmount = target.finalDmg;
        param.hitResult = hitResult;
        if (onDamageTarget != null)
        {
            onDamageTarget(param);
        }
        // E.g. 300 dealt with hpSteal 0.1 heals 30 through GetHeal, so heal hooks still apply.
        if (hpSteal > 0f && target.finalDmg > 0f)
        {
            HealTarget(this, target.finalDmg * hpSteal);
        }
        // Kills reach onKillTarget and an OnKillTarget message to this unit's components.
        if (target.isDead)
        {
            if (onKillTarget != null)
            {
                onKillTarget(target);
            }
            SendMessage("OnKillTarget", target, SendMessageOptions.DontRequireReceiver);
        }
    }

    void HitWeakArmor(float amount)
    {
        // Ignored for a unit already weak or with no weak armor; emptying the bar makes it weak
        // and breaks its spell.
        if (amount <= 0f || isWeak || maxWeakArmor <= 0f)
        {
            return;
        }
        weakarmor -= amount;
        if (weakarmor <= 0f)
        {
            isWeak = true;
            InterruptCurrentSpell();
        }
    }

    // with roll, the hit may miss or crit; useFinalDmgRatio scales it by finalDmgRatio first
    public float GetDamage(GameUnit source, float dmgAmount, out HitResult hitResult, bool useFinalDmgRatio = false, float finalDmgRatio = 0f, bool roll = true)
    {
        // roll false forces a plain Hit, so neither dodge nor crit is rolled.
        return TakeDamage(source, useFinalDmgRatio ? dmgAmount * finalDmgRatio : dmgAmount, roll ? null : (HitResult?)HitResult.Hit, out hitResult, true);
    }

    public float GetDamageByResult(GameUnit source, float dmgAmount, HitResult hitResult)
    {
        // A given result skips the rolls; Pure and Extra also skip defence.
        HitResult result;
        return TakeDamage(source, dmgAmount, hitResult, out result, true);
    }

    // damage that no defence, roll or shield changes
    public float GetDamageReal(GameUnit source, float dmgAmount)
    {
        // Still blocked by death and invincibility, with finalDmg set to 0.
        if (isDead || invincible || dmgAmount <= 0f)
        {
            return finalDmg = 0f;
        }
        return ApplyDamage(source, dmgAmount, HitResult.Pure, true);
    }

    // damage over time that is counted in the battle's damage totals under entry
    public float GetSaveEntryDamage(bool isEnemy, string entry, GameUnit source, float dmgAmount, out HitResult hitResult, bool useFinalDmgRatio, float finalDmgRatio, bool roll)
    {
        // The damage actually dealt is what goes into the totals.
        float dmg = GetDamage(source, dmgAmount, out hitResult, useFinalDmgRatio, finalDmgRatio, roll);
        if (isEnemy)
        {
            FightMgr.AddEnemyDamage(entry, dmg);
        }
        else
        {
            FightMgr.AddFriendDamage(entry, dmg);
        }
        return dmg;
    }

    // the server worked the damage out: hp is the unit's hp before it
    public void GetDamageByServer(GameUnit source, int nDamage, int hitresult, long serverHp)
    {
        if (bindingData == null)
        {
            bindingData = new GameUnitCombatData();
        }
        // Server hp is written as given, without the maxHp clamp, then nDamage comes off it with
        // text and a possible death; e.g. 500 and 120 leave 380. Invincibility is not checked.
        bindingData.hp = serverHp;
        ApplyDamage(source, nDamage, (HitResult)hitresult, true);
    }

    public void GetDamageFromServerNoSource(int nDamage, int hitresult, long serverHp)
    {
        GetDamageByServer(null, nDamage, hitresult, serverHp);
    }

    /// <summary>
    /// Rolls, defence, hooks, shields, thorns, then ApplyDamage. Worked case: 100 damage,
    /// finaldmgDown 0.1 and source dmgPower 0.2 give power 1.1; dmgReduction 0.2 gives 0.8; armor
    /// 50 cut by armorReduction 0.5 to 25 gives 100/125 = 0.8; so 100 * 1.1 * 0.8 * 0.8 = 70.4.
    /// </summary>
    float TakeDamage(GameUnit source, float dmgAmount, HitResult? givenResult, out HitResult hitResult, bool showText)
    {
        hitResult = givenResult.HasValue ? givenResult.Value : HitResult.Hit;
        // Cleared first so an early return reports 0.
        finalDmg = 0f;
        if (isDead || invincible || resistDamage)
        {
            return 0f;
        }
        float amount = Mathf.Max(0f, dmgAmount);
        // Only unforced hits with a source roll; sourceless damage never misses or crits.
        if (!givenResult.HasValue && source != null)
        {
            // E.g. dodge 0.1 plus the source's extraBlinding 0.05 gives a 15% miss.
            if (UnityEngine.Random.Range(0f, 1f) < dodge + source.extraBlinding)
            {
                hitResult = HitResult.Dodge;
                ShowFloatingText(string.Empty, GameUnitFloatingTextStyles.Miss);
                return 0f;
            }
            // Skipped while immune to crit; a crit multiplies by the source's critDmgRatio.
            if (immuneToCritCount == 0 && UnityEngine.Random.Range(0f, 1f) < source.crit)
            {
                hitResult = HitResult.Crit;
                amount *= source.critDmgRatio;
            }
        }
        // A forced Dodge deals nothing and shows no text.
        if (hitResult == HitResult.Dodge)
        {
            return 0f;
        }
        if (hitResult != HitResult.Pure && hitResult != HitResult.Extra)
        {
            float power = 1f - (bindingData == null ? 0f : bindingData.finaldmgDown);
            float armorLeft = armor;
            if (source != null)
            {
                power += source.dmgPower + source.extraDamageRate + (source.bindingData == null ? 0f : source.bindingData.finaldmgUp);
                armorLeft *= 1f - source.armorReduction;
            }
            // Both factors are floored at 0 so stacked reductions cannot turn damage into healing.
            amount *= Mathf.Max(0f, power) * Mathf.Max(0f, 1f - dmgReduction + getExtraDamageRate);
            if (armorLeft > 0f)
            {
                // Armor 100 halves damage; armor at or below 0 has no effect.
                amount *= 100f / (100f + armorLeft);
            }
        }
        if (source != null && source.onFinalDamageTarget != null)
        {
            DamageTargetEventParam param = new DamageTargetEventParam();
            param.target = this;
            param.finalDmgAmount = amount;
            param.hitResult = hitResult;
            source.onFinalDamageTarget(param);
            amount = param.finalDmgAmount;
        }
        // Shield hooks may lower dmgAmount; they are skipped while shields are disabled.
        if (disableShieldCount == 0)
        {
            ShieldTriggerEventParam shield = new ShieldTriggerEventParam();
            shield.source = source;
            shield.dmgAmount = amount;
            if (onShieldTrigger != null)
            {
                onShieldTrigger(shield);
            }
            if (onShieldBuffTrigger != null)
            {
                onShieldBuffTrigger(shield);
            }
            amount = shield.dmgAmount;
        }
        // Thorns see the amount after shields; changes to it are not read back.
        if (source != null && onThornsTrigger != null)
        {
            ThornsEventParam thorns = new ThornsEventParam();
            thorns.source = source;
            thorns.dmgAmount = amount;
            onThornsTrigger(thorns);
        }
        return ApplyDamage(source, amount, hitResult, showText);
    }

    float ApplyDamage(GameUnit source, float amount, HitResult hitResult, bool showText)
    {
        // Capped at current hp, so overkill is not counted: hp 50 taking 80 records 50, leaves 0
        // and kills.
        finalDmg = Mathf.Min(Mathf.Max(0f, amount), hp);
        if (bindingData == null)
        {
            bindingData = new GameUnitCombatData();
        }
        bindingData.hp = hp - finalDmg;
        if (showText)
        {
            bool critical = hitResult == HitResult.Crit;
            // Shows the whole part only; friendlyHpBar picks the friend styles.
            ShowFloatingText(((int)finalDmg).ToString(), friendlyHpBar
                ? (critical ? GameUnitFloatingTextStyles.FriendCritInjury : GameUnitFloatingTextStyles.FriendInjury)
                : (critical ? GameUnitFloatingTextStyles.EnemyCritInjury : GameUnitFloatingTextStyles.EnemyInjury));
        }
        if (onGetDamage != null)
        {
            GetDamageEventParam param = new GetDamageEventParam();
            param.source = source;
            param.dmgAmount = finalDmg;
            param.hitResult = hitResult;
            onGetDamage(param);
        }
        if (hp <= 0f && !isDead)
        {
            Die(source);
        }
        return finalDmg;
    }

    public void HealTarget(GameUnit target, float healAmount)
    {
        if (target != null)
        {
            target.GetHeal(this, healAmount);
        }
    }

    public void GetHeal(GameUnit source, float healAmount)
    {
        // onGetHeal may change the amount; the hp setter clamps to maxHp and the text shows the
        // real gain, so hp 90 of 100 healed 30 shows +10 and a full unit shows nothing.
        if (isDead || healAmount <= 0f)
        {
            return;
        }
        GetHealEventParam param = new GetHealEventParam();
        param.target = this;
        param.healAmount = healAmount;
        if (onGetHeal != null)
        {
            onGetHeal(param);
        }
        float before = hp;
        hp = before + param.healAmount;
        ShowHealText(hp - before);
    }

    public static void DropRagePoint(GameUnit from, GameUnit to)
    {
        if (from == null || to == null)
        {
            return;
        }
        // A new object flies from one unit to the other over 1 s, carrying one rage point to the
        // target's "eff_hurt" point.
        GameObject go = new GameObject("RagePoint");
        go.transform.position = from.transform.position;
        FlyingRagePoint point = go.AddComponent<FlyingRagePoint>();
        point.target = to;
        point.targetBp = "eff_hurt";
        point.flyTime = 1f;
        point.ragePoint = 1;
    }

    // ================= floating text =================

    void ShowFloatingText(string text, GameUnitFloatingTextStyles style)
    {
        // Needs the hud's panel; without it the text is dropped.
        HudTarget target = hudTarget;
        if (target != null && target.hudPanel != null)
        {
            target.hudPanel.AddFloatingText(text, (int)style);
        }
    }

    public void ShowFloatingText(float value)
    {
        ShowFloatingText(((int)value).ToString(), friendlyHpBar ? GameUnitFloatingTextStyles.FriendInjury : GameUnitFloatingTextStyles.EnemyInjury);
    }

    public void ShowSpecifiedFloatingText(int dmg, int idSkill)
    {
        ShowFloatingText(dmg);
    }

    public void ShowHealText(float value)
    {
        // Gains under 1 show no text.
        if (value >= 1f)
        {
            ShowFloatingText("+" + (int)value, GameUnitFloatingTextStyles.Heal);
        }
    }

    public void ShowFloatingChat(string text)
    {
        HudTarget target = hudTarget;
        if (target != null && target.hudPanel != null)
        {
            target.hudPanel.AddFloatingChat(text);
        }
    }

    // ================= property modifiers =================

    float Prop(float baseValue, PropModField add, PropModField? mul, PropModField? mulWarrior)
    {
        float rate = 1f;
        if (mul.HasValue)
        {
            rate += propMods[(int)mul.Value];
        }
        // The warrior multiplier counts only for Warrior units; a missing multiplier adds nothing.
        if (mulWarrior.HasValue && this is Warrior)
        {
            rate += propMods[(int)mulWarrior.Value];
        }
        // Additive modifier first, then the summed rate: base 50, add 10 and mul 0.2 give 72.
        return (baseValue + propMods[(int)add]) * rate;
    }

    static float Sum(List<float> values)
    {
        float sum = 0f;
        foreach (float v in values)
        {
            sum += v;
        }
        return sum;
    }

    // adds value to the modifier of field; a raised max hp raises hp with it when reCalculate is set
    public void ChangePropModValue(PropModField field, float value, bool reCalculate)
    {
        // Modifiers accumulate, so a buff undoes itself by adding the negative value.
        float oldMax = maxHp;
        propMods[(int)field] += value;
        if (bindingData == null)
        {
            return;
        }
        // E.g. max 1000 raised to 1200 with reCalculate moves hp 600 to 800; without it hp stays
        // 600.
        if (reCalculate && maxHp > oldMax)
        {
            bindingData.hp += maxHp - oldMax;
        }
        // hp is always cut to the new max, e.g. 1100 becomes 1000 when max drops to 1000.
        bindingData.hp = Mathf.Min(bindingData.hp, maxHp);
    }

    // the property that field modifies, as it stands now
    public float GetPropModValue(PropModField field)
    {
        // Matched by name prefix, longer prefixes first: DAMAGE_POWER and DAMAGE_REDUCTION before
        // DAMAGE, ARMOR_REDUCTION before ARMOR, CRIT_DMG before CRIT; a name matching none returns
        // hit.
        string name = field.ToString();
        if (name.StartsWith("MAX_HP")) return maxHp;
        if (name.StartsWith("DAMAGE_POWER")) return dmgPower;
        if (name.StartsWith("DAMAGE_REDUCTION")) return dmgReduction;
        if (name.StartsWith("DAMAGE")) return damage;
        if (name.StartsWith("ARMOR_REDUCTION")) return armorReduction;
        if (name.StartsWith("ARMOR")) return armor;
        if (name.StartsWith("CRIT_DMG")) return critDmgRatio;
        if (name.StartsWith("CRIT")) return crit;
        if (name.StartsWith("DODGE")) return dodge;
        if (name.StartsWith("SPEED")) return MoveSpeed;
        if (name.StartsWith("HP_STEAL")) return hpSteal;
        if (name.StartsWith("PHYSIC")) return physicdef;
        if (name.StartsWith("MAGIC")) return magicdef;
        return hit;
    }

    // ================= buffs =================

    public T AddBuff<T>(GameUnit source) where T : BuffBase
    {
        // Each call adds a new component, so buffs of one type can stack.
        T buff = gameObject.AddComponent<T>();
        buff.source = source;
        return buff;
    }

    public bool IsBuffExsit(string strID)
    {
        // Expired buffs do not count.
        foreach (BuffBase buff in GetComponents<BuffBase>())
        {
            if (!buff.expired && buff.strID == strID)
            {
                return true;
            }
        }
        return false;
    }

    public void DelBuff(string strID)
    {
        // Only NormalBuff components; every live match is aborted at once.
        foreach (NormalBuff buff in GetComponents<NormalBuff>())
        {
            if (!buff.expired && buff.strID == strID)
            {
                buff.AbortBuffImdiate();
            }
        }
    }

    public void DelBuff<T>(GameUnit source) where T : NormalBuff
    {
        foreach (T buff in GetComponents<T>())
        {
            if (!buff.expired && buff.source == source)
            {
                buff.AbortBuffImdiate();
            }
        }
    }

    public void DelAllBuff()
    {
        foreach (NormalBuff buff in GetComponents<NormalBuff>())
        {
            if (!buff.expired)
            {
                buff.AbortBuffImdiate();
            }
        }
    }

    public bool IsContainSpecialBuff(EnableClearType clearType)
    {
        // True while any live NormalBuff has that clear type.
        foreach (NormalBuff buff in GetComponents<NormalBuff>())
        {
            if (!buff.expired && buff.ClearType == clearType)
            {
                return true;
            }
        }
        return false;
    }

    public MarkLayerBuff GetLayerBuffByMarkName(string markName)
    {
        // The first live mark-layer buff with that mark name, or null.
        foreach (MarkLayerBuff buff in GetComponents<MarkLayerBuff>())
        {
            if (!buff.expired && buff.markName == markName)
            {
                return buff;
            }
        }
        return null;
    }

    // ================= statuses =================

    static int Release(int count)
    {
        // Floored at 0 so an extra release does not leave a negative count.
        return Mathf.Max(0, count - 1);
    }

    public void AcquireStun()
    {
        // A weak unit is stunned despite its resistance; each stun interrupts the spell and stops
        // movement.
        if (resistStun && !isWeak)
        {
            return;
        }
        stunCount++;
        InterruptCurrentSpell();
        Stop();
    }

    public void ReleaseStun()
    {
        stunCount = Release(stunCount);
    }

    public void AcquireFrozen()
    {
        if (resistFrozen)
        {
            return;
        }
        // Only the first freeze interrupts, stops and sets animator speed to 0.
        if (frozenCount++ == 0)
        {
            InterruptCurrentSpell();
            Stop();
            if (animator != null)
            {
                animator.speed = 0f;
            }
        }
    }

    public void ReleaseFrozen()
    {
        // The last release sets speed to 1, or to ULTIMATE_SPEED during an ultimate.
        if (frozenCount > 0 && --frozenCount == 0 && animator != null)
        {
            animator.speed = inUltimateSpeed ? ULTIMATE_SPEED : 1f;
        }
    }

    public void AcquireEntangling()
    {
        if (resistEntangling)
        {
            return;
        }
        // Stops movement but leaves a running spell going.
        entanglingCount++;
        Stop();
    }

    public void ReleaseEntangling()
    {
        entanglingCount = Release(entanglingCount);
    }

    public void AcquireSilence()
    {
        if (resistSilence)
        {
            return;
        }
        silenceCount++;
        InterruptCurrentSpell();
    }

    public void ReleaseSilence()
    {
        silenceCount = Release(silenceCount);
    }

    public void AcquireDisorient()
    {
        if (resistDisorient)
        {
            return;
        }
        disorientCount++;
        InterruptCurrentSpell();
    }

    public void ReleaseDisorient()
    {
        disorientCount = Release(disorientCount);
    }

    // the taunted unit turns on source
    public void AcquireTaunt(GameUnit source)
    {
        if (resistTaunt)
        {
            return;
        }
        tauntCount++;
        // Every component gets OnFocusChangeTarget with the taunting unit.
        SendMessage("OnFocusChangeTarget", source, SendMessageOptions.DontRequireReceiver);
    }

    public void ReleaseTaunt()
    {
        tauntCount = Release(tauntCount);
    }

    public void AcquireInvisible()
    {
        // While counted, FindNearestEnemyWithFilter skips this unit.
        invisibleCount++;
    }

    public void ReleaseInvisible()
    {
        invisibleCount = Release(invisibleCount);
    }

    public void AcquireImmuneToCrit()
    {
        // While counted, TakeDamage rolls no crits against this unit.
        immuneToCritCount++;
    }

    public void ReleaseImmuneToCrit()
    {
        immuneToCritCount = Release(immuneToCritCount);
    }

    public void AcquireDisableShieldEffect()
    {
        // While counted, shield hooks are skipped.
        disableShieldCount++;
    }

    public void ReleaseDisableShieldEffect()
    {
        disableShieldCount = Release(disableShieldCount);
    }

    public void AcquireCrit(float critIncrease)
    {
        // E.g. Acquire 0.1, Acquire 0.2, Release leaves 0.1 on top of the base crit.
        critIncreases.Add(critIncrease);
    }

    public void ReleaseCrit()
    {
        if (critIncreases.Count > 0)
        {
            critIncreases.RemoveAt(critIncreases.Count - 1);
        }
    }

    public void AcquireDodge(float dodgeIncrease)
    {
        dodgeIncreases.Add(dodgeIncrease);
    }

    public void ReleaseDodge()
    {
        if (dodgeIncreases.Count > 0)
        {
            dodgeIncreases.RemoveAt(dodgeIncreases.Count - 1);
        }
    }

    // super armor keeps off the buffs of clearType, and the knock reactions when immuneHitState is set;
    // buffs of that type already on the unit end
    public void AcquireSuperArmor(EnableClearType clearType, bool immuneHitState)
    {
        // Counted per clear type; buffs of that type on the unit are ended through AbortBuff.
        int count;
        superArmors.TryGetValue(clearType, out count);
        superArmors[clearType] = count + 1;
        if (immuneHitState)
        {
            immuneHitStateCount++;
        }
        foreach (NormalBuff buff in GetComponents<NormalBuff>())
        {
            if (buff.ClearType == clearType)
            {
                buff.AbortBuff();
            }
        }
    }

    public void ReleaseSuperArmor(EnableClearType clearType)
    {
        int count;
        if (superArmors.TryGetValue(clearType, out count))
        {
            superArmors[clearType] = Release(count);
        }
        // Every release lowers the hit-state immunity count, floored at 0.
        immuneHitStateCount = Release(immuneHitStateCount);
    }

    public bool GetetSuperArmorEx(EnableClearType clearType)
    {
        int count;
        // True while at least one acquire of that type has not been released.
        return superArmors.TryGetValue(clearType, out count) && count > 0;
    }

    // ================= spells =================

    public NormalSpellBase Spell(int index)
    {
        // Out-of-range indexes give null.
        return index >= 0 && index < normalSpells.Count ? normalSpells[index] : null;
    }

    public NormalSpellBase GetSpellByID(int skillEntry)
    {
        // The first spell with that skill entry, or null.
        return normalSpells.Find(s => s != null && s.skillentry == skillEntry);
    }

    public bool Cast(int index, GameUnit target)
    {
        NormalSpellBase spell = Spell(index);
        // Refused when statuses forbid casting; otherwise running spells are interrupted first so
        // one spell runs at a time.
        if (spell == null || !canCast)
        {
            return false;
        }
        InterruptCurrentSpell();
        spell.Cast(target);
        return true;
    }

    public void CastSyn(int skillEntry, GameUnit target = null)
    {
        NormalSpellBase spell = GetSpellByID(skillEntry);
        // Only death stops it; casting statuses are not checked.
        if (spell != null && !isDead)
        {
            InterruptCurrentSpell();
            spell.CastSyn(target);
        }
    }

    public GameUnit SelectTarget(int index, GameUnit target)
    {
        NormalSpellBase spell = Spell(index);
        return spell == null ? null : spell.SelectTarget(target);
    }

    public bool IsTargetInSpellRange(int index, GameUnit target)
    {
        NormalSpellBase spell = Spell(index);
        return spell != null && target != null && spell.IsTargetInRange(target);
    }

    public bool TryGetSpellRange(int index, out float range, out float minRange)
    {
        NormalSpellBase spell = Spell(index);
        // Both ranges read 0 and the method returns false without a spell at that index.
        range = spell == null ? 0f : spell.spellRantrge;
        minRange = spell == null ? 0f : spell.minRange;
        return spell != null;
    }

    public void InterruptCurrentSpell()
    {
        foreach (NormalSpellBase spell in normalSpells)
        {
            if (spell != null && spell.isProcessing)
            {
                spell.Interrupt();
            }
        }
    }

    public void EnablePassiveSpells()
    {
        foreach (SpellBase spell in GetComponents<SpellBase>())
        {
            if (spell is PassiveSpellBase)
            {
                ((PassiveSpellBase)spell).enablePassiveSpell = true;
            }
        }
    }

    // a spell of this unit starts: the unit stands, and an ultimate speeds its animation up
    public void OnSkillStart()
    {
        Stop();
        // Starts ultimate speed only once until EndUltimateSpeed; each start also adds an
        // UltimateSpellEffect.
        if (curNormalSpells != null && curNormalSpells.isUltimateSpell && !inUltimateSpeed)
        {
            inUltimateSpeed = true;
            unitsInUltimateSpeed++;
            if (animator != null)
            {
                animator.speed *= ULTIMATE_SPEED;
            }
            gameObject.AddComponent<UltimateSpellEffect>().target = this;
        }
    }

    // the running spell lost its animation: its breakable effects go
    public void OnSkillBreak()
    {
        foreach (GameObject effect in listSkillEffect)
        {
            if (effect != null)
            {
                Destroy(effect);
            }
        }
        listSkillEffect.Clear();
        // Also drops pending forced moves and facing.
        timerJustMove.Clear();
        timerJustFace.Clear();
    }

    public void EndUltimateSpeed()
    {
        // Dividing rather than resetting keeps other speed changes made since the start.
        if (!inUltimateSpeed)
        {
            return;
        }
        inUltimateSpeed = false;
        unitsInUltimateSpeed--;
        if (animator != null)
        {
            animator.speed /= ULTIMATE_SPEED;
        }
    }

    // animation events of the unit's model (the Mecanim event emitter calls this)
    public bool CheckUnitMessage(string functionName, object parameter)
    {
        // Dead units drop the event and return false.
        if (isDead)
        {
            return false;
        }
        SendMessage(functionName, parameter, SendMessageOptions.DontRequireReceiver);
        return true;
    }

    // ================= animation =================

    public void PlayAnimation(string stateName, int layer = 0, float normalizedTime = 0f)
    {
        if (animator != null)
        {
            animator.Play(stateName, layer, normalizedTime);
        }
    }

    // with unfinishedOnly, a state that has played to its end no longer counts
    public bool IsCurrrentAnimationName(string stateName, int layer = 0, bool unfinishedOnly = true)
    {
        if (animator == null)
        {
            return false;
        }
        AnimatorStateInfo info = animator.GetCurrentAnimatorStateInfo(layer);
        // A non-looping state's normalized time passes 1 when it ends.
        return info.IsName(stateName) && (!unfinishedOnly || info.normalizedTime < 1f);
    }

    public void SetAnimatorSpeed(float speed)
    {
        if (animator != null)
        {
            animator.speed = speed;
        }
    }

    public void ChangeAnimatorSpeedRate(float rate, float lifetime)
    {
        // Rates multiply; ReleaseAnimatorSpeedRate divides by the same rate to undo one. Rates of
        // 0 or less are ignored by both.
        if (animator != null && rate > 0f)
        {
            animator.speed *= rate;
        }
    }

    public void ReleaseAnimatorSpeedRate(float rate)
    {
        if (animator != null && rate > 0f)
        {
            animator.speed /= rate;
        }
    }

    public void OnCustomAnimatorMove(Animator source)
    {
        // Root motion moves the transform directly while the unit is alive.
        if (source.applyRootMotion && !isDead)
        {
            transform.position += source.deltaPosition;
        }
    }

    // weapon models hung on the unit's model, which PlayWeaponAnimation drives
    protected readonly List<GameObject> weapons = new List<GameObject>();

    protected void AttachWeapon(string assetPath, Transform model, string nodeName)
    {
        if (string.IsNullOrEmpty(assetPath) || model == null)
        {
            return;
        }
        // Loads asynchronously; by the callback the model may be gone, which is checked.
        AssetLoader.Load(assetPath, delegate(UnityEngine.Object asset)
        {
            if (asset == null || model == null)
            {
                return;
            }
            GameObject weapon = Instantiate(asset) as GameObject;
            Transform node = model.FindRecursively(nodeName);
            // Hung on the named node found anywhere below the model, or on the model itself.
            weapon.transform.AttachTo(node != null ? node : model);
            weapons.Add(weapon);
        });
    }

    public void PlayWeaponAnimation(string stateName)
    {
        foreach (GameObject weapon in weapons)
        {
            Animator weaponAnimator = weapon != null ? weapon.GetComponentInChildren<Animator>() : null;
            if (weaponAnimator != null)
            {
                // Restarts the state from its start on layer 0.
                weaponAnimator.Play(stateName, 0, 0f);
            }
        }
    }

    public virtual void PlayHurt(int hurtEffectId)
    {
        if (hurtEffectId != 0)
        {
            // The effect is created even for a dead or casting unit; the hurt animation cuts in at
            // once only when the unit is free.
            specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
        }
        if (!isDead && !isSpellProcessing && immuneHitStateCount == 0 && animator != null)
        {
            animator.CrossFade("Hurt", 0f, 0);
        }
    }

    // ================= movement =================

    public void SetMovementType(MovementTypes type)
    {
        switch (type)
        {
            case MovementTypes.NetNormal:
                movement = new NetNormalMovement();
                break;
            case MovementTypes.Mount:
                movement = new MountMovement();
                break;
            case MovementTypes.Hanghai:
                movement = new ShipMovement();
                break;
            default:
                movement = new NormalMovement();
                break;
        }
        // A new controller each call, reset with the current animator; Update resets it again if
        // the animator changes.
        movementAnimator = animator;
        movement.ResetMovement(transform, movementAnimator, this);
    }

    public void SetMoveSpeed(float speed)
    {
        baseMoveSpeed = speed;
    }

    public void ChangeMoveSpeedRate(float rate)
    {
        // Rates compound: 0.5 then 2 returns to the start. While resistRun is set, only rates
        // above 1 apply.
        if (!resistRun || rate > 1f)
        {
            moveSpeedRate *= rate;
        }
    }

    public bool RunTo(Vector3 targetPos, float stopDistance = 0.8f, bool bEndStop = false)
    {
        // False when there is no controller or the unit cannot move.
        return movement != null && canMove && movement.RunTo(targetPos, stopDistance, bEndStop);
    }

    public bool MoveTo(Vector3 targetPos, float stopDistance = 0.5f, bool bEndStop = false)
    {
        return movement != null && canMove && movement.MoveTo(targetPos, stopDistance, bEndStop);
    }

    public void Stop()
    {
        if (movement != null)
        {
            movement.Stop();
        }
    }

    public bool IsStop()
    {
        // No controller counts as stopped.
        return movement == null || movement.IsStop();
    }

    public bool CheckPosition(Vector3 targetPos)
    {
        return movement != null && movement.CheckPosition(targetPos);
    }

    public void CheckCompleteWalk()
    {
        if (movement != null)
        {
            movement.CheckCompleteWalk();
        }
    }

    public void ResetTargetMovePosition()
    {
        if (movement != null)
        {
            movement.ResetTargetMovePosition();
        }
    }

    // walk sync goes out five times a second at most
    public bool IsWalkUpdate()
    {
        if (Time.time - lastWalkSync < 0.2f)
        {
            return false;
        }
        // The time is recorded only when the call passes.
        lastWalkSync = Time.time;
        return true;
    }

    public void RunImmediate(Vector3 pos, Quaternion rot)
    {
        // Through the controller so its state follows the jump.
        if (movement != null)
        {
            movement.RunImmediate(pos, rot);
        }
        else
        {
            transform.position = pos;
            transform.rotation = rot;
        }
    }

    // warp puts the unit there at once and drops its path
    public void SetPosition(Vector3 pos, bool warp = false)
    {
        if (warp)
        {
            Stop();
            // Warping the NavMeshAgent moves the agent with the unit; without warp only the
            // transform moves.
            navAgent.Warp(pos);
        }
        else
        {
            transform.position = pos;
        }
    }

    public void SetRotationImmediate(Quaternion rot)
    {
        if (movement != null)
        {
            movement.SetRotationImmediate(rot);
        }
        else
        {
            transform.rotation = rot;
        }
    }

    public void RotateUnit(float angle)
    {
        SetRotationImmediate(Quaternion.Euler(0f, angle, 0f));
    }

    public void SetForwardOffsetAngle(float angle)
    {
        offsetAngle = angle;
    }

    public virtual void FaceTo(Vector3 targetPos)
    {
        if (movement != null && !isDead)
        {
            movement.FaceTo(targetPos);
        }
    }

    public virtual void FaceToImmediate(Vector3 targetPos)
    {
        if (movement != null && !isDead)
        {
            movement.FaceToImmediate(targetPos);
        }
    }

    public void FaceToImmediateIgnoreXOnly(Vector3 targetPos)
    {
        if (movement != null && !isDead)
        {
            movement.FaceToImmediate(targetPos, true);
        }
    }

    // ================= knock reactions =================

    // heroes taking turns, and creatures gone from the field, are sent far away

    public void MoveFarAway()
    {
        // A second call changes nothing; the unit becomes invincible, loses collision and is
        // lifted by FAR_AWAY.
        if (farAway)
        {
            return;
        }
        farAway = true;
        Stop();
        InterruptCurrentSpell();
        invincible = true;
        characterController.enabled = false;
        RunImmediate(transform.position + FAR_AWAY, transform.rotation);
    }

    public void RestoreFormFarAway(Vector3 pos, Quaternion rot)
    {
        farAway = false;
        // Also releases one silence count.
        ReleaseSilence();
        invincible = false;
        // Collision comes back only for a living unit.
        characterController.enabled = !isDead;
        RunImmediate(pos, rot);
    }

    public bool IsFlying()
    {
        return flying;
    }

    public bool IsFloating()
    {
        return floating;
    }

    public bool IsTooHigh()
    {
        // Height is measured from groundY, the ground of the current knock chain.
        return floating && transform.position.y - groundY > TOO_HIGH;
    }

    public bool CanHitBackOrFly()
    {
        // Dead, resistant, hit-state immune, building and invincible-type units are not knocked.
        return !isDead && !resistHitback && immuneHitStateCount == 0 && !IsBuilding && !IsInvincibleType;
    }

    Vector3 AwayFrom(Vector3 from)
    {
        Vector3 dir = transform.position - from;
        dir.y = 0f;
        // Flat direction from the point to the unit; a unit on the point is pushed backward.
        return dir.sqrMagnitude < 0.0001f ? -transform.forward : dir.normalized;
    }

    // moves the unit by offset in time seconds on an arc of height (then a bounce of height2),
    // and keeps it from acting for stiffTime after it lands
    void Knock(Vector3 offset, float time, float height, float height2, float stiffTime, string stateName)
    {
        // A knock during another stops the old one and drops the unit to groundY, so groundY keeps
        // the first knock's ground.
        if (knockRoutine != null)
        {
            StopCoroutine(knockRoutine);
            transform.position = new Vector3(transform.position.x, groundY, transform.position.z);
        }
        else
        {
            groundY = transform.position.y;
        }
        // a reaction stops what the unit does; a rush of its own (no state) does not
        if (stateName != null)
        {
            Stop();
            InterruptCurrentSpell();
            if (animator != null)
            {
                animator.CrossFade(stateName, 0f, 0);
            }
        }
        // Only the latest knock's coroutine is kept.
        knockRoutine = StartCoroutine(KnockRoutine(offset, time, height, height2, stiffTime));
    }

    IEnumerator KnockRoutine(Vector3 offset, float time, float height, float height2, float stiffTime)
    {
        flying = true;
        floating = height > 0f;
        Vector3 start = transform.position;
        // Times of 0 or less become 0.1 s.
        time = time > 0f ? time : 0.1f;
        for (float t = 0f; t < time; t += Time.deltaTime)
        {
            float f = t / time;
            // The arc 4h·f(1-f) peaks at height h halfway; e.g. height 2 at f 0.25 gives 4 * 2 *
            // 0.25 * 0.75 = 1.5.
            transform.position = start + offset * f + Vector3.up * (4f * height * f * (1f - f));
            yield return null;
        }
        transform.position = start + offset;
        if (height2 > 0f)
        {
            // The bounce lasts half the main flight and lands on the same spot.
            float bounce = time * 0.5f;
            for (float t = 0f; t < bounce; t += Time.deltaTime)
            {
                float f = t / bounce;
                transform.position = start + offset + Vector3.up * (4f * height2 * f * (1f - f));
                yield return null;
            }
            transform.position = start + offset;
        }
        // Landing clears floating; flying stays until stiffTime has passed.
        floating = false;
        if (stiffTime > 0f)
        {
            yield return new WaitForSeconds(stiffTime);
        }
        flying = false;
        knockRoutine = null;
    }

    public virtual void HitBack(GameUnit source, float v)
    {
        if (source != null && CanHitBackOrFly())
        {
            // Pushed away by v/10 over 0.1 s, e.g. v 10 moves 1 unit.
            Knock(AwayFrom(source.transform.position) * v * 0.1f, 0.1f, 0f, 0f, 0f, "Hurt");
        }
    }

    public void PlayBack(GameUnit source, float v)
    {
        HitBack(source, v);
    }

    public void PlayForward(GameUnit source, float v)
    {
        if (source != null && CanHitBackOrFly())
        {
            // The same size of move, toward the source.
            Knock(-AwayFrom(source.transform.position) * v * 0.1f, 0.1f, 0f, 0f, 0f, "Hurt");
        }
    }

    public void PlayForwardToSource(GameUnit source, float maxDist)
    {
        if (source != null)
        {
            PlayForwardToPos(source.transform.position, maxDist, source.characterController.radius);
        }
    }

    public void PlayForwardToPos(Vector3 center, float maxDist)
    {
        PlayForwardToPos(center, maxDist, 0f);
    }

    void PlayForwardToPos(Vector3 center, float maxDist, float keep)
    {
        if (!CanHitBackOrFly())
        {
            return;
        }
        Vector3 d = center - transform.position;
        d.y = 0f;
        // Pulled toward the centre, stopping keep plus its own radius short, at most maxDist: 6
        // away with keep 1 and radius 0.5 gives 4.5, cut to 3 when maxDist is 3.
        float dist = Mathf.Min(maxDist, Mathf.Max(0f, d.magnitude - keep - characterController.radius));
        Knock(d.normalized * dist, 0.2f, 0f, 0f, 0f, "Hurt");
    }

    public void BackToDest(GameUnit source, float v, float time, float stiffTime)
    {
        if (source != null && CanHitBackOrFly())
        {
            float t = time > 0f ? time : 0.1f;
            // Along the source's facing at speed v: v 5 for 0.4 s moves 2.
            Knock(source.transform.forward * v * t, t, 0f, 0f, stiffTime, "Hurt");
        }
    }

    public void AreaBackToDest(GameUnit source, float v, float time, float stiffTime)
    {
        if (source != null && CanHitBackOrFly())
        {
            float t = time > 0f ? time : 0.1f;
            // The same speed and time, but away from the source.
            Knock(AwayFrom(source.transform.position) * v * t, t, 0f, 0f, stiffTime, "Hurt");
        }
    }

    public void PlayHitFly(GameUnit source, float time, float distance, float height, float height2)
    {
        if (source != null && CanHitBackOrFly())
        {
            // height2 adds a bounce after landing.
            Knock(AwayFrom(source.transform.position) * distance, time, height, height2, 0f, "HitFly");
        }
    }

    public void PlayAreaHitFly(GameUnit source, float time, float distance, float height)
    {
        PlayHitFly(source, time, distance, height, 0f);
    }

    public virtual void ThrowBack(GameUnit source, float time, float dist)
    {
        if (source != null && CanHitBackOrFly())
        {
            // A fixed arc height of 1.
            Knock(AwayFrom(source.transform.position) * dist, time, 1f, 0f, 0f, "HitFly");
        }
    }

    public void ThrowBackSyn(Vector3 pos, Vector3 forward, float time, float dist)
    {
        // Placed at pos first; the knock runs against forward and does not check CanHitBackOrFly.
        transform.position = pos;
        forward.y = 0f;
        Knock(-forward.normalized * dist, time, 1f, 0f, 0f, "HitFly");
    }

    // the unit rushes by itself along dir
    public void ThrowForward(float time, float distance, Vector3 dir)
    {
        dir.y = 0f;
        // Negative distances become 0.
        Knock(dir.normalized * Mathf.Max(0f, distance), time, 0f, 0f, 0f, null);
    }
}
