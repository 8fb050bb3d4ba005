/*
 * Runs a unit's skill as a Unity coroutine. A cast records its start time, plays an optional
 * one-shot wind-up and a timed looping wind-up, calls the subclass's OnSpellStart and applies
 * start-phase auxiliary effects. It then polls every frame until the hit animation state is left,
 * FinishSpell sets the finished flag, or the animator switches away from the tracked state.
 * Animation events call the Hit*, Stomp* and Start* methods, which act only while a cast is
 * processing and the animator is in the state CrossFadeState last recorded; damage goes to
 * server-side handlers in multiplayer and world-boss levels and to local handlers otherwise.
 * Cooldown is measured from lastCastTime, with commonCD as an optional override read through CD,
 * and Cleanup resets the per-cast flags and removes the warning indicator however the cast ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Concrete skills supply target selection, the range test, the warning display and the hit
/// callbacks; the base calls them from its casting coroutines and animation-event handlers, so
/// overriding one changes how a cast proceeds.
/// </summary>
public abstract class NormalSpellBase : SpellBase {

    // 最大搜寻目标范围
    public const float MAX_SEARCH_TARGET_RANGE = 100.0f;
    
    /// <summary>
    /// Evaluated through the formula context, so its value follows the lv variable set by level; it
    /// is read as a float by CD, cdRemain, IsCooling and the cooldown setters, and Init prepares it
    /// before first use.
    /// </summary>
    public FormulaFloat cooldown = 1.0f;
    /// <summary>
    /// Cooldown override: any value above 0 replaces cooldown when CD is read. -1 (its start value
    /// and the value each cast resets it to) and 0 (after ClearCooldown) both mean no override.
    /// </summary>
    private float commonCD = -1.0f;

    /// <summary>
    /// skillentry is passed as the skill id in every SendEffectBuff message the auxiliary-effect
    /// methods send.
    /// </summary>
    [HideInInspector]
    public int skillentry;//skillId
    [HideInInspector]
    public int skillneedlevel; //需要的技能等级
    public NormalSpellType normalSpellType;
    public bool isBasicSpell;
    /// <summary>
    /// Seconds the casting coroutines wait after the update loop ends and before Cleanup; 0 or less
    /// skips the wait, and during a positive delay isProcessing stays true.
    /// </summary>
    public float enddelaytime;
    public float frozenTargetTime;
    /// <summary>
    /// Base term of GetStandardDmgAmount, added to the caster's damage scaled by dmgRatio.
    /// </summary>
    public FormulaFloat dmgBase = 0.0f;
    // 造成的伤害：
    // Ratio2等于伤害加成量
    public FormulaFloat dmgRatio = 1.0f;
    public FormulaFloat finalDmgRatio = 1.0f;

    // 对装甲的弱点伤害：
    // 等于0时为不起作用，小于0时减伤，大于0时增伤
    public FormulaFloat DmgWeakArmor = 0.0f;

    // 技能前摇动画
    public string prepareStateName = string.Empty;
    public string prepareLoopStateName = string.Empty;	// 前摇如果是loop的，那么会在这里播放动画
    /// <summary>
    /// Fixed wait in seconds after the looping wind-up state starts; used only when
    /// prepareLoopStateName is set, independent of that animation's own length.
    /// </summary>
    public float prepareTime = 0.5f;

	/// <summary>
	/// When false, leaving the tracked animation state does not call caster.OnSkillBreak, but
	/// IsOverOnAnimationChange can still end the update loop.
	/// </summary>
	public bool isEnableInterrupt = true;	// 是否允许被打断

// 命中：动画播放到事件通知HitTarget()方法，方法里面再找到伤害范围内的敌人来播放TakeDamage动画状态

    protected abstract void OnSpellStart();
    /// <summary>
    /// Called at cast start, after caster.OnSkillStart, only when showWarning is set.
    /// </summary>
    public abstract void OnShowWarning();
    public abstract GameUnit SelectTarget(GameUnit tint);
    /// <summary>
    /// Used by TowardEnemy and, by default, by IsTargetInSpecificRange.
    /// </summary>
    public abstract bool IsTargetInRange(GameUnit target);
    /// <summary>
    /// Local handler for a NORMAL hit, reached through HitTargetInLocal.
    /// </summary>
    protected abstract void OnHitTarget();
    /// <summary>
    /// Receives the fixed strength values passed by the HitBackTarget event methods.
    /// </summary>
    protected abstract void OnHitBackTarget(float v);
    /// <summary>
    /// Local handler for a FLY hit; receives time, distance, height and height2 from HitTargetFly
    /// and HitTargetPinPongFly, with height2 always 0 when it comes from HitTargetFly.
    /// </summary>
    protected abstract void OnHitTargetFly(float time, float distance, float height, float height2);

    /// <summary>
    /// Example: cooldown 6 with commonCD 2.5 gives CD 2.5; after a cast resets commonCD to -1, or
    /// after ClearCooldown sets it to 0, CD gives 6 again. cdRemain and IsCooling read cooldown,
    /// not CD.
    /// </summary>
    public float CD {
        get {
            if(commonCD > 0.0f) {
                return commonCD;
            }
            return cooldown;
        }
    }
    /// <summary>
    /// Clamps to at least 1, so 0 or negative values become 1, and writes the result to the formula
    /// variable lv before anything is re-evaluated. For levels above 1 it calls Init again with the
    /// current caster so every formula float is re-initialized against the new lv; setting level 1
    /// does not run Init.
    /// </summary>
    public int level {
        set { 
            _level = Mathf.Max(1, value);
            formulaContext.LocalVariables["lv"] = _level;

            if(_level > 1) {
                Init(caster);
            }
        }
        get { 
			return _level; 
		}
    }
    /// <summary>
    /// Stays 0 until Awake sets level to 1.
    /// </summary>
    private int _level;

	/// <summary>
	/// Transition duration handed to Animator.CrossFade for every state CrossFadeState starts.
	/// </summary>
	[NonSerialized, HideInInspector]
    public float enterSpellBlendTime = 0.0f;    // 进入技能的瞬间，动画的渐变时间
    
    // 范围内（包括caster自己）的友方角色包括 Melee.Self, Ranged.Range类型的effect
    // （注意mulSpellEffects和MulSpellEffectTypes中的技能节点要一一相对应）
    public float mulSpellOnFriendRange = 5;  
    
    // 每一个MulSpellEffectTypes的作用：
    //1. Effct_Type.Caster
    // mulSpellEffects中的effects会作用在caster自己身上(如果有多个，则都会作用在caster身上)
    //2. Effct_Type.CasterFriend
    // mulSpellEffects中的effects会作用在caster范围内的所有友方角色

    public SpellEffectBase[] mulSpellEffects;
    /// <summary>
    /// Parallel to mulSpellEffects: entry i decides when and on whom mulSpellEffects[i] acts.
    /// Besides Caster and CasterFriend, the End_, Hit_ and Enemy kinds are handled by the
    /// end-phase, hit-phase and enemy methods below; a kind none of them checks is never applied.
    /// </summary>
    public Effct_Type[] MulSpellEffectTypes;

    /// <summary>
    /// Init sets this back to true on every initialization, including the one the level setter
    /// triggers.
    /// </summary>
    [HideInInspector]
    public bool canCastWithoutTarget = true;    // 搜索不到目标时，是否还能放技能
    
    //当搜索不到Target的时候，是否显示倒计时的提示
    [HideInInspector]
    public bool showWarning = false;

    // 进阶技能/终极技能：AI中的索敌用到的参数，用来标识是否为进阶/终极技能
    [HideInInspector]
    public bool isUltimateSpell = false;

	public bool isIgnoreObstacle = false;

    // 以下几个参数方便策划调取
    public int customPara1;
    public int customPara2;
    public int customPara3;

    // nexSpell
    public NormalSpellBase[] nextSpells;
    public NormalSpellBase nextPrologueSpell;

    /// <summary>
    /// Extra radius TestInOverlapSphere adds to its search, so a target up to 0.1 beyond the
    /// requested radius still counts.
    /// </summary>
    protected float RANGE_FIX=0.1f;
    
    //AI索敌方式
	public JudgeHighType judgeHighType;
    
    // 参与组合技的技能，在调用AI思考的时候不会重置spell
    private bool _combinSubSpell;
    /// <summary>
    /// When true, a new cast keeps caster.listSkillEffect instead of clearing it, and Cleanup
    /// leaves the caster's ultimate speed running.
    /// </summary>
    public bool combinSubSpell {
        get {
            return _combinSubSpell;
        }
        set {
            _combinSubSpell = value;
        }
    }

    // 技能释放中的状态，主要用于StartCoroutine(Casting())方法里面的判断，当这个方法被打断后，要重新复位这个状态
    bool _processing = false;
    /// <summary>
    /// True from the start of a casting coroutine until Cleanup. The animation-event handlers
    /// return immediately while it is false, so events fired by an animation after the cast ended
    /// do nothing.
    /// </summary>
    public bool isProcessing {
        get { return _processing; }
    }

    // Hit判断结束状态（播放完Hit动画结束会做一些清理工作等）
    bool _IsHitOver = false;
    /// <summary>
    /// Set by the hit handlers and by FinishSpell once the hit has been dispatched; Cleanup and
    /// each new cast clear it.
    /// </summary>
    public bool IsHitOver {
        get {
            return _IsHitOver;
        }
    }

    // 子弹渐消失状态
    private bool markAsFinished = false;

	public bool isEsSpell{ set; get;}		// 是否是精英技能

    // hit target动画的状态机的hash值，每次hitTarget()的时候，更新这个值, Melee做到了和动画同步
    protected int hitStateNameHash = 0;

    // 1. 处理动画播放到事件通知(HitTarget())的状态，动画播放到此状态的时候，才能调用触发伤害事件
    // 2. 技能和技能抢占状态的时候，会以覆盖形式重置动画状态机的原有状态
    int eventHandlingStateNameHash = 0;
	/// <summary>
	/// Hash CrossFadeState held before its last non-Fight-Layer crossfade; the update loop does not
	/// treat the animator still being in that previous state as leaving the cast, which covers the
	/// blend from the one-shot wind-up into the looping one.
	/// </summary>
	int oldeventHandlingStateNameHash = 0;
    
    /// <summary>
    /// Kept so Interrupt can stop the running coroutine; Cleanup clears it.
    /// </summary>
    IEnumerator castingCoroutine;
    /// <summary>
    /// Stores the function MakeSafeRef returns rather than the unit and calls it on every read;
    /// assigning null stores null and reads back as null.
    /// </summary>
    protected GameUnit curTarget
    {
        get
        {
            return curTargetRefGetter != null ? curTargetRefGetter() : null;
        }
        set
        {
            curTargetRefGetter = value != null ? value.MakeSafeRef() : null;
        }
    }
    
    private Func<GameUnit> curTargetRefGetter;
    
    /// <summary>
    /// The one indicator this spell tracks; every Show*Warning method removes the previous one
    /// before assigning a new one, and RemoveWarning destroys it.
    /// </summary>
    GameUnitWarningIndicatorBase warningIndicator = null;

    /// <summary>
    /// Time.time of the last cast start; elapsed cooldown is measured from here. Init sets it to
    /// -cooldown and the cooldown setters move it to change the remaining time.
    /// </summary>
    protected float lastCastTime = 0.0f;

    public virtual float spellRantrge{get{return 0.0f;}}

    /// <summary>
    /// Remaining cooldown clamped at 0. Example: cooldown 5, cast at Time.time 10, read at 12 gives
    /// 5 - 2 = 3; read at 16 gives max(0, -1) = 0.
    /// </summary>
    public float cdRemain {
        get { return Math.Max(0, cooldown - (Time.time - lastCastTime)); } 
    }

    public float minRange = 0.0f;

    /// <summary>
    /// Shared by all spells; -1 marks it as not yet loaded, so Awake fetches it from the Lua
    /// constants only while it is negative.
    /// </summary>
    public static float faceToAngle = -1.0f;

    /// <summary>
    /// Each cast sets this to true before OnSpellStart; it is read after OnSpellStart and again at
    /// the end, so a subclass that sets it false during the cast skips the start and end auxiliary
    /// effects.
    /// </summary>
    protected virtual bool EnableStartEndEffect { get; set; }

    public GameUnit GetCurTarget()
    {
        return curTarget;
    }

    /// <summary>
    /// Sets level to 1 so the formula variable lv exists before any formula float is evaluated;
    /// because level 1 does not trigger Init, Init is not run from here. faceToAngle is loaded here
    /// only while it is still negative.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        //in case level not set by code
        level = 1;

        //ugly optimization
        if(faceToAngle < 0.0f)
        {
            faceToAngle = TemplateLuaData.GetConstFromLua("FaceToAngle");
        }
    }

    // 技能模板初始化
    public override void Init(GameUnit caster)
    {
        // Base initialization runs first, then each formula float is prepared with
        // InitFormulaFloat before cooldown is read on the following line.
        base.Init(caster);
        InitFormulaFloat(dmgBase);
        InitFormulaFloat(cooldown);
        InitFormulaFloat(dmgRatio);
        InitFormulaFloat(finalDmgRatio);
        InitFormulaFloat(DmgWeakArmor);

        // Places the last cast one full cooldown before time 0, so IsCooling is false right away:
        // with cooldown 4 at Time.time 3, 3 - (-4) = 7 is not below 4.
        lastCastTime = -cooldown;
        canCastWithoutTarget = true;

        //setup 辅助技能
        if (mulSpellEffects != null) { 
            for (int i = 0; i < mulSpellEffects.Length; i++) { 
                if (mulSpellEffects[i] != null) { 
                    InitSpellEffectFormulaFloat(mulSpellEffects[i]);
                    // Links each auxiliary effect back to this spell; null entries are skipped
                    // here and again whenever effects run.
                    mulSpellEffects[i].sourceSpell = this;
                }
            }
        }
    }

    /// <summary>
    /// Start-phase auxiliary effects, run by both casting coroutines right after OnSpellStart.
    /// Caster entries act on the caster; CasterFriend entries act on each friend
    /// FindFriendsInRadius returns within mulSpellOnFriendRange. In multiplayer or world-boss
    /// levels each effect is flagged as server type and announced with SendEffectBuff before being
    /// applied locally.
    /// </summary>
    protected void DoMulSpellEffects()
    {
        if (mulSpellEffects == null || mulSpellEffects.Length == 0) { 
            return;
        }

        if(MulSpellEffectTypes.Length == 0) {
            return;
        }

        // Only indices present in both arrays are used: with 3 effects and 2 kinds, the third
        // effect never runs.
        int minCount = mulSpellEffects.Length <= MulSpellEffectTypes.Length
            ? mulSpellEffects.Length
            : MulSpellEffectTypes.Length;

        for(int i = 0; i < minCount; i++) { 
            if (mulSpellEffects[i] == null) { 
                continue;
            }

            // Recomputed for every entry; it decides both the isServerType flag and whether a
            // message is sent.
            bool enable = LevelBase.IsMultiPlayerLevel() || LevelBase.IsWorldBossLevel();
            if(enable) { 
                mulSpellEffects[i].isServerType = true;
            } else { 
                mulSpellEffects[i].isServerType = false;
            }

            if (MulSpellEffectTypes[i] == Effct_Type.Caster) {
                if(enable) { 
                    // The server is told before the effect is applied locally; Caster entries send
                    // no target list (null with count 0).
                    msg.MsgSkill.SendEffectBuff(caster.pid, skillentry, mulSpellEffects[i].id, null, 0);
                }

                mulSpellEffects[i].DoEffect(caster, caster);
            } else if (MulSpellEffectTypes[i] == Effct_Type.CasterFriend) { 
                GameUnit[] friends = caster.FindFriendsInRadius(mulSpellOnFriendRange);

                if(enable) { 
                    // The pid list sent to the server includes every friend found, while the local
                    // loop below skips LevelPvP2Tower units.
                    int[] fpids = new int[friends.Length];
                    for(int k = 0; k < friends.Length; k++) { 
                        fpids[k] = friends[k].pid;
                    }
                    msg.MsgSkill.SendEffectBuff(caster.pid, skillentry, mulSpellEffects[i].id, fpids, fpids.Length);
                }

                for (int j = 0; j < friends.Length; j++) {
                    if(friends[j] is LevelPvP2Tower) { 
                        continue;
                    }
                    mulSpellEffects[i].DoEffect(friends[j], caster);
                }
            }
        }
    }

    /// <summary>
    /// End-phase counterpart of DoMulSpellEffects, matching End_Caster and End_CasterFriend with
    /// the same pairing, networking and tower skip. Casting runs it after Cleanup and before
    /// OnSpellFinish; CastingSyn runs it after OnSpellFinish.
    /// </summary>
    protected void DoMulSpellEffectsOnEnd()
    {
        if (mulSpellEffects == null || mulSpellEffects.Length == 0)
        {
            return;
        }

        if (MulSpellEffectTypes.Length == 0)
        {
            return;
        }

        int minCount = mulSpellEffects.Length <= MulSpellEffectTypes.Length
            ? mulSpellEffects.Length
            : MulSpellEffectTypes.Length;

        for (int i = 0; i < minCount; i++)
        {
            if (mulSpellEffects[i] == null)
            {
                continue;
            }

            bool enable = LevelBase.IsMultiPlayerLevel() || LevelBase.IsWorldBossLevel();
            if (enable)
            {
                mulSpellEffects[i].isServerType = true;
            }
            else
            {
                mulSpellEffects[i].isServerType = false;
            }

            if (MulSpellEffectTypes[i] == Effct_Type.End_Caster)
            {
                if (enable)
                {
                    msg.MsgSkill.SendEffectBuff(caster.pid, skillentry, mulSpellEffects[i].id, null, 0);
                }

                mulSpellEffects[i].DoEffect(caster, caster);
            }
            else if (MulSpellEffectTypes[i] == Effct_Type.End_CasterFriend)
            {
                GameUnit[] friends = caster.FindFriendsInRadius(mulSpellOnFriendRange);

                if (enable)
                {
                    int[] fpids = new int[friends.Length];
                    for (int k = 0; k < friends.Length; k++)
                    {
                        fpids[k] = friends[k].pid;
                    }
                    msg.MsgSkill.SendEffectBuff(caster.pid, skillentry, mulSpellEffects[i].id, fpids, fpids.Length);
                }

                for (int j = 0; j < friends.Length; j++)
                {
                    if (friends[j] is LevelPvP2Tower)
                    {
                        continue;
                    }
                    mulSpellEffects[i].DoEffect(friends[j], caster);
                }
            }
        }
    }

    /// <summary>
    /// Applies every Enemy-kind auxiliary effect to the given unit with the caster as source;
    /// isServerType is still set by level type, but no SendEffectBuff message is sent for these.
    /// </summary>
    protected void DoEnemyMulSpellEffect(GameUnit unitEnemy) {
        if (mulSpellEffects == null || mulSpellEffects.Length == 0) {
            return;
        }

        if (MulSpellEffectTypes.Length == 0) {
            return;
        }

        int minCount = mulSpellEffects.Length <= MulSpellEffectTypes.Length
            ? mulSpellEffects.Length
            : MulSpellEffectTypes.Length;

        for (int i = 0; i < minCount; i++) {
            if (mulSpellEffects[i] == null) {
                continue;
            }
            bool enable = LevelBase.IsMultiPlayerLevel() || LevelBase.IsWorldBossLevel();
            if (enable) {
                mulSpellEffects[i].isServerType = true;
            } else {
                mulSpellEffects[i].isServerType = false;
            }

            if (MulSpellEffectTypes[i] == Effct_Type.Enemy) {
                mulSpellEffects[i].DoEffect(unitEnemy, caster);
            }
        }
    }

    /// <summary>
    /// Hit-phase counterpart matching Hit_Caster and Hit_CasterFriend, with the same pairing,
    /// networking and LevelPvP2Tower skip as the start-phase method.
    /// </summary>
    protected void DoHitEndCasterMulSpellEffect()
    {
        if (mulSpellEffects == null || mulSpellEffects.Length == 0)
        {
            return;
        }

        if (MulSpellEffectTypes.Length == 0)
        {
            return;
        }

        int minCount = mulSpellEffects.Length <= MulSpellEffectTypes.Length
            ? mulSpellEffects.Length
            : MulSpellEffectTypes.Length;

        for (int i = 0; i < minCount; i++)
        {
            if (mulSpellEffects[i] == null)
            {
                continue;
            }

            bool enable = LevelBase.IsMultiPlayerLevel() || LevelBase.IsWorldBossLevel();
            if (enable)
            {
                mulSpellEffects[i].isServerType = true;
            }
            else
            {
                mulSpellEffects[i].isServerType = false;
            }

            if (MulSpellEffectTypes[i] == Effct_Type.Hit_Caster)
            {
                if(enable)
                {
                    msg.MsgSkill.SendEffectBuff(caster.pid, skillentry, mulSpellEffects[i].id, null, 0);
                }
                mulSpellEffects[i].DoEffect(caster, caster);
            }
            else if (MulSpellEffectTypes[i] == Effct_Type.Hit_CasterFriend)
            {
                GameUnit[] friends = caster.FindFriendsInRadius(mulSpellOnFriendRange);
                if(enable)
                {
                    int[] fpids = new int[friends.Length];
                    for(int k = 0; k < friends.Length; k++)
                    {
                        fpids[k] = friends[k].pid;
                    }
                    msg.MsgSkill.SendEffectBuff(caster.pid, skillentry, mulSpellEffects[i].id, fpids, fpids.Length);
                }
                
                for(int j = 0; j < friends.Length; j++)
                {
                    if(friends[j] is LevelPvP2Tower)
                    {
                        continue;
                    }
                    mulSpellEffects[i].DoEffect(friends[j], caster);
                }
            }
        }
    }

    /// <summary>
    /// Applies the enemy effects to the given unit first, then the hit-phase caster and friend
    /// effects; both read the caster, so it must still exist when a subclass calls this.
    /// </summary>
    protected void DoEnemyHitInLocalEnd(GameUnit unitEnemy)
    {
        DoEnemyMulSpellEffect(unitEnemy);
        DoHitEndCasterMulSpellEffect();
    }

    /// <summary>
    /// Strict comparison: exactly cooldown seconds after a cast counts as ready. It reads cooldown,
    /// not CD, so commonCD acts only through the lastCastTime changes SetCooldown and ClearCooldown
    /// make.
    /// </summary>
    public bool IsCooling()
    {
        return Time.time - lastCastTime < cooldown;
    }

    /// <summary>
    /// Only lengthens the remaining time. Example: cooldown 5 with 1 second left, SetCooldown(3)
    /// sets lastCastTime to Time.time - 2, so cdRemain becomes 3 and CD reports 3. A request of 0.5
    /// in the same state changes nothing.
    /// </summary>
    public void SetCooldown(float cdRemain = 0.0f)
    {
        if (cdRemain > this.cdRemain)
        {
            commonCD = cdRemain;
            lastCastTime = Time.time - cooldown + cdRemain;
        } 
    }

    /// <summary>
    /// lastCastTime = Time.time - cooldown leaves cdRemain at 0 and IsCooling false; commonCD 0
    /// makes CD fall back to cooldown.
    /// </summary>
    public void ClearCooldown()
    {
        commonCD = 0.0f;
        lastCastTime = Time.time - cooldown;
    }

    /// <summary>
    /// Moves the last cast earlier so the remaining time drops by the same amount: cooldown 8, cast
    /// at 10, ReduceCD(2) at 12 leaves 4 instead of 6. cdRemain still never goes below 0. commonCD
    /// is lowered by the same amount.
    /// </summary>
    public void ReduceCD(float reduceTime)
    {
        lastCastTime -= reduceTime;
        commonCD -= reduceTime;
    }

    /// <summary>
    /// Evaluates cooldown with lv temporarily raised by one, so at lv 3 it returns the level-4
    /// cooldown, then restores lv.
    /// </summary>
    public float GetNextLevelCooldown()
    {
        decimal tmpLv = formulaContext.LocalVariables["lv"];

        formulaContext.LocalVariables["lv"] = tmpLv + 1;
        float ttr;
        // The finally block restores lv even if evaluating the formula throws, so the spell's
        // current level is never left raised.
        try {
            ttr = cooldown;
        } finally {
        	formulaContext.LocalVariables["lv"] = tmpLv;
        }
        return ttr;
    }

    // 非时间同步战斗(新手引导，AI同步等)  
    public void CastSyn(GameUnit target)
    {
        // Sets the target and starts CastingSyn without the weak-caster checks or the FightMgr
        // cast sync that Cast and Casting perform.
        curTarget = target;
        castingCoroutine = CastingSyn();
        StartCoroutine(castingCoroutine);
    }
    
    // 施放技能，进行一系列的处理
    protected IEnumerator CastingSyn()
    {
        // 0. 如果已经死亡，则停止
        if (caster == null || caster.IsFloating())
        {
            // A missing or floating caster ends the cast at once: Cleanup resets the flags and the
            // coroutine returns after one frame, before lastCastTime is touched, so no cooldown
            // starts.
            Cleanup();
            yield return null;
            yield break;
        }

        // From here until Cleanup the spell counts as processing; hitStateNameHash and
        // eventHandlingStateNameHash are reset so values left from an earlier cast cannot end this
        // one.
        _processing = true;
        _IsHitOver = false;

        EnableStartEndEffect = true;
        hitStateNameHash = 0;
        eventHandlingStateNameHash = 0;
        
        // Cooldown starts when the cast begins, not when it ends.
        lastCastTime = Time.time;

        if (!combinSubSpell && caster.listSkillEffect != null)
        {
            caster.listSkillEffect.Clear();
        }
        // 正在使用的技能, 必须设置在屏蔽判定之前
        caster.curNormalSpells = this;

        // 通知unit, 技能开始使用
        caster.OnSkillStart();
        caster.isHitTarget = false;
        
        // Any override from SetCooldown is dropped, so CD returns the formula cooldown again.
        commonCD = -1.0f;
        
        // 是否显示技能警告
        if (showWarning)
            OnShowWarning();

        // 1. 前摇播放
        if (prepareStateName != string.Empty)
        {
            // CrossFadeState also records the state's hash, which the event handlers and the
            // update loop compare against.
            CrossFadeState(prepareStateName);

            // 等待下一帧的时候动画状态开始播放，同时等动画状态播放结束再进行后面的步骤
            yield return null;

            // Waits until layer 0 reports normalizedTime 1 or more, meaning the current state has
            // played through once; the loop also ends if the caster or its animator goes away.
            while (caster != null && caster.animator != null)
            {
                AnimatorStateInfo state = caster.animator.GetCurrentAnimatorStateInfo(0);

                // 动画播放结束跳出
                if (state.normalizedTime >= 1.0f)
                {
                    break;
                }
                else
                {
                    // 防止前摇动画在一帧里面播放结束
                    yield return null;
                }
            }
        }

        // 2. 前摇Loop播放
        if (prepareLoopStateName != string.Empty)
        {
            // Starting the loop state moves the wind-up hash into oldeventHandlingStateNameHash
            // when layer 1 is not Fight Layer; the coroutine then waits a fixed prepareTime.
            CrossFadeState(prepareLoopStateName);
            yield return new WaitForSeconds(prepareTime);
        }

        // 3. 技能效果 -- 这里会产生出实体的东西
        OnSpellStart();

        // 4. 添加状态
        if (EnableStartEndEffect)
        {
            DoMulSpellEffects();
        }

        // 5. 更新技能状态， 陷阱类触发发射
        for (; ; )
        {
            if (caster == null)
            {
                break;
            }

            // hitStateNameHash有值，说明SkillEventHandler里面判断的动画状态机渐渐渐变结束动画播放到了event handling状态
            if (hitStateNameHash != 0 && caster.animator != null
                && caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != hitStateNameHash)
            {
                break;
            }

            // 设置清空(MarkAsFinished)标记，清空(清理)子弹
            if (markAsFinished)
            {
                break;
            }

            // Runs the subclass per-frame hook once per iteration, before the frame yield, until
            // one of the exits above fires.
            OnSpellUpdate();

            yield return null;

            // 动画状态被切换时，判断是否打断技能
            if (caster != null && caster.animator != null)
            {
                // After each frame, a layer 0 state that is neither the tracked state nor the
                // previous tracked state counts as a switch away: OnSkillBreak runs if interrupts
                // are allowed, and the loop ends if IsOverOnAnimationChange returns true.
                var newState = caster.animator.GetCurrentAnimatorStateInfo(0);
                if (newState.nameHash != eventHandlingStateNameHash)
                {
				    if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != oldeventHandlingStateNameHash)
				    {
					    if (isEnableInterrupt)
					    {
						    caster.OnSkillBreak();
					    }

					    if (IsOverOnAnimationChange())
					    {
						    break;
					    }
				    }
                }
            }
        }
        
        if (enddelaytime > 0.0f)
        {
            yield return new WaitForSeconds(enddelaytime);
        }
        // Flags are reset before OnSpellFinish and the end effects, so isProcessing is already
        // false inside them; caster.onSpell is notified last, and only if the caster still exists.
        Cleanup();

        OnSpellFinish();

        if (EnableStartEndEffect) {
            DoMulSpellEffectsOnEnd();
        }

        // 6. 技能被释放
        if (caster != null && caster.onSpell != null)
            caster.onSpell(this);
    }

    /// <summary>
    /// Turns the caster instantly toward the nearest eligible enemy within fRange, but only when
    /// IsTargetInRange says that enemy is not already in range. Nothing happens in IsXOnly mode or
    /// in multiplayer levels.
    /// </summary>
    protected void TowardEnemy(float fRange)
    {
        if (GameMode.IsXOnly())
            return;

        if (LevelBase.IsMultiPlayerLevel())
            return;

        // Eligible means any unit except Creatures of Invincible or Building rank and
        // MachineOperatedUnits.
        GameUnit nearestUnit = caster.FindNearestEnemyWithFilter(fRange, (GameUnit u) => { 
            if(u is Creature) {
                Creature c = (Creature)u;
                if(c.templateData.rank == (int)Creature_Type.Invincible || c.templateData.rank == (int)Creature_Type.Building) {
                    return false;
                }
                return true;
            }
            else if(u is MachineOperatedUnit)
            {
                return false;
            }
            else
            {
                return true;
            }
        } );
        if (nearestUnit != null && !IsTargetInRange(nearestUnit))
            caster.FaceToImmediate(nearestUnit.transform.position);
    }


    // 技能施放接口
    public void Cast(GameUnit target)
    {
		// A weak boss or weak elite caster cannot start a cast; curTarget is then left unchanged.
		if (caster.IsBoss && caster.isWeak)
		{
			return ;
		}

		if (caster.IsElite && caster.isWeak)
		{
			return ;
		}

        curTarget = target;
        castingCoroutine = Casting();
        StartCoroutine(castingCoroutine);
    }

    public void CastWithCD(GameUnit target)
    {
        if (caster.IsBoss && caster.isWeak)
        {
            return;
        }

        if (caster.IsElite && caster.isWeak)
        {
            return;
        }

        // The target is stored before the cooldown check, so a call during cooldown still replaces
        // curTarget even though no cast starts.
        curTarget = target;
        if (IsCooling ()) {
            return;
        }
        castingCoroutine = Casting();
        StartCoroutine(castingCoroutine);
    }


    // 技能模板可以能不基于任何特殊的目标
    public void Cast()
    {
        // Starts Casting with whatever curTarget already holds and without the weak boss or elite
        // checks.
        castingCoroutine = Casting();
        StartCoroutine(castingCoroutine);
    }

    /// <summary>
    /// Hook run at the start of Casting, after the floating check and before the FightMgr sync;
    /// CastingSyn does not call it.
    /// </summary>
    protected virtual void OnSpellFace()
    {
    }

    // 技能施放，进行一系列的处理
    protected IEnumerator Casting()
    {
        // 0. 如果已经死亡，则停止
        if (caster.IsFloating())
        {
            Cleanup();
            yield return null;
            yield break;
        }

        OnSpellFace();
        // Casting reports the cast to FightMgr before any per-cast state changes; CastingSyn has
        // no such call.
        FightMgr.Instance.SynUnitSkillCast(caster, this);

        _processing = true;
        _IsHitOver = false;

        EnableStartEndEffect = true;
        hitStateNameHash = 0;
        eventHandlingStateNameHash = 0;

        lastCastTime = Time.time;

        // Unless this spell is part of a combination, the caster's listSkillEffect is cleared at
        // each cast start.
        if (!combinSubSpell && caster != null && caster.listSkillEffect != null && caster.listSkillEffect != null)
        {
            caster.listSkillEffect.Clear();
        }

        // 正在使用的技能, 必须设置在屏蔽判定之前
        caster.curNormalSpells = this;
        // 通知unit, 技能开始使用
       	caster.OnSkillStart();
        caster.isHitTarget = false;
        
        commonCD = -1.0f;
        
        // 是否显示技能警告
        if (showWarning)
            OnShowWarning();
        
        // 1. 前摇播放
        if (prepareStateName != string.Empty)
        {
            CrossFadeState(prepareStateName);
            
            // 等待下一帧的时候动画状态开始播放，同时等动画状态播放结束再进行后面的步骤
            yield return null;
            
            for (; ; )
            {
                AnimatorStateInfo state = caster.animator.GetCurrentAnimatorStateInfo(0);
                
                // 动画播放结束跳出
                if (state.normalizedTime >= 1.0f )
                {
                    break;
                }
                else
                {
                    // 防止前摇动画在一帧里面播放结束
                    yield return null;
                }
            }
        }
        
        // 2. 前摇Loop播放
        if (prepareLoopStateName != string.Empty)
        {
            CrossFadeState(prepareLoopStateName);
            yield return new WaitForSeconds(prepareTime);
        }

        // 非多人战斗中，执行技能时通知客户端执行技能
        if (!LevelBase.IsMultiPlayerLevel() 
            && caster != null
            && caster.onSpellMulStart != null)
        {
            // Runs only outside multiplayer levels, after the wind-up and right before
            // OnSpellStart.
            caster.onSpellMulStart(this);
        }
 
        // 3. 技能效果 -- 这里会产生出实体的东西
        OnSpellStart();


        // 4. 添加状态
        if (EnableStartEndEffect)
        {
            DoMulSpellEffects();
        }

        // 5. 更新技能状态， 陷阱类触发发射
        for (;;)
        {
            // hitStateNameHash有值，说明SkillEventHandler里面判断的动画状态机渐渐渐变结束动画播放到了event handling状态
            if (hitStateNameHash != 0)
            {
                AnimatorStateInfo state = caster.animator.GetCurrentAnimatorStateInfo(0);
                //如果没有继续等待当前状态继续播放下一个状态
                if (state.nameHash != hitStateNameHash)
                {
                    break;
                }
            }
			
			// 设置清空(MarkAsFinished)标记，清空(清理)子弹
            if (markAsFinished)
            {
                break;
            }

            OnSpellUpdate();
            
            yield return null;

            // 动画状态被切换时，判断是否打断技能
            var newState = caster.animator.GetCurrentAnimatorStateInfo(0);
            if (newState.nameHash != eventHandlingStateNameHash)
            {
			    if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != oldeventHandlingStateNameHash)
			    {
				    if (isEnableInterrupt)
				    {
					    caster.OnSkillBreak();
				    }

				    if (IsOverOnAnimationChange())
				    {
					    break;
				    }
			    }
            }
        }
        
        if (enddelaytime > 0.0f)
        {
            yield return new WaitForSeconds(enddelaytime);
        }
        // Both coroutines run Cleanup first, but here the end effects run before OnSpellFinish,
        // the reverse of CastingSyn.
        Cleanup();

        if (EnableStartEndEffect) {
            DoMulSpellEffectsOnEnd();
        }

        OnSpellFinish();

        // 6. 技能被释放
        if (caster != null && caster.onSpell != null)
            caster.onSpell(this);
    }

    /// <summary>
    /// Default true: any switch away from the tracked states ends the update loop. Returning false
    /// lets a subclass keep updating after the animation changes; OnSkillBreak is still called on
    /// each such frame when interrupts are enabled.
    /// </summary>
    public virtual bool IsOverOnAnimationChange()
    {
        return true;
    }

    // 事件源头: 技能施放中的前摇等动画播放
    protected void CrossFadeState(string stateName)
    {
        // Starts the named state on layer 0 at time 0 with enterSpellBlendTime blending, then
        // records the hash that the event handlers and update loop compare against. A missing
        // caster returns without touching the hashes.
        if (caster == null)
        {
            return;
        }
        if (caster.isMirrored)
        {
            try
            {
                // Mirrored casters use the state name plus _Mirror, and the hash below is taken
                // from that suffixed name.
                stateName = stateName + "_Mirror";
                caster.animator.CrossFade(stateName, enterSpellBlendTime, 0, 0.0f);
            }
            catch (Exception)
            {
                // If the mirrored crossfade throws, the cast is reset by Cleanup and the tracked
                // hashes keep their previous values.
                Cleanup();
                return;
            }
        }
        else
        {
            caster.animator.CrossFade(stateName, enterSpellBlendTime, 0, 0.0f);
        }

		// With a second layer named Fight Layer, the hash is built from layer 0's own name and the
		// previous hash is not saved. Otherwise the previous hash is saved for the update loop and
		// the new one uses Base Layer, for example Base Layer.Attack_Mirror.
		if (caster.animator.layerCount > 1 && caster.animator.GetLayerName(1) == "Fight Layer"){
			eventHandlingStateNameHash = Animator.StringToHash (caster.animator.GetLayerName(0) + "." + stateName);
		}else{
			oldeventHandlingStateNameHash = eventHandlingStateNameHash;
			eventHandlingStateNameHash = Animator.StringToHash("Base Layer." + stateName);
		}
    }

    public virtual void OnSynBreak()
    {
    
    }

    protected virtual void OnSpellUpdate()
    {
        
    }

    /// <summary>
    /// Called after Cleanup, so isProcessing is already false and the event handlers ignore events
    /// during it.
    /// </summary>
    protected virtual void OnSpellFinish()
    {
    
    }
    
    // 打断技能的效果
    protected virtual void OnInterrupt()
    {
    }
    
    /// <summary>
    /// Default uses IsTargetInRange; subclasses can narrow it.
    /// </summary>
    public virtual bool IsTargetInSpecificRange(GameUnit target)
    {
        return IsTargetInRange(target);
    }

    // 清除施放技能的目标
    public void ClearTarget()
    {
        this.curTarget = null;
    }

    // 打断技能的流程
    public void Interrupt()
    {
        // OnInterrupt always runs, even when the caster or animator is gone; in that case the
        // method returns without stopping the coroutine or calling Cleanup.
        OnInterrupt();

        if (caster == null || caster.animator == null)
            return;

        // Forces layer 0 to Idle with no blend.
        caster.animator.CrossFade("Idle", 0.0f, 0, 0.0f);

        // Ends ultimate speed whether or not combinSubSpell is set; Cleanup below checks that
        // flag.
        if (caster.inUltimateSpeed)
        {
            caster.EndUltimateSpeed();
        }

        // Stopping the coroutine skips its end delay, end effects, OnSpellFinish and the onSpell
        // notification.
        if (castingCoroutine != null)
            StopCoroutine(castingCoroutine);

        caster.OnSkillBreak();

        Cleanup();
    }

    // 技能初始伤害（UI上的技能的介绍中要注意和GetStandardDmgAmount区分开来, 这个值使用set需要使用指定的函数， 并不直接支持指定加成前伤害值）
    // 只关心技能的初始伤害
    public virtual float GetStandardDmgAmount()
    {
        // Example: dmgBase 50, caster damage 200, dmgRatio 1.5 gives 50 + 300 = 350. finalDmgRatio
        // and DmgWeakArmor are not applied here.
        return (float)dmgBase + caster.damage * (float)dmgRatio;
    }

    // 技能清理操作，恢复初始状态（技能可以单次播放也可以多次播放）
    public void Cleanup()
    {
        // Resets the per-cast flags and clears castingCoroutine without stopping it; it does not
        // reset the tracked animation hashes or lastCastTime, so cooldown keeps running.
        _processing = false;
        _IsHitOver = false;
        hitStateNameHash = 0;
        markAsFinished = false;
        castingCoroutine = null;

        if (caster != null && caster.inUltimateSpeed && !combinSubSpell)
        {
            caster.EndUltimateSpeed();
        }

        RemoveWarning();
    }

    // 测试target是否在指定radius的指定圆心中
    protected bool TestInOverlapSphere(GameUnit target, float radius)
    {
		// Searches all units within radius + RANGE_FIX of the caster and checks identity: radius 3
		// searches 3.1.
		GameUnit[] units = caster.FindUnitsInRadius (radius + RANGE_FIX);
		foreach (GameUnit u in units) {
			if(u == target)
				return true;
		}
        return false;
    }

    // 测试target是否处于一个与caster朝向一致的一个长方形区域里面
    protected bool TestInFrontRect(GameUnit target, float width, float length)
    {
        // FindEnemiesInFrontRect returns only enemies, so a friendly target is never reported
        // inside the rectangle.
        GameUnit[] units = caster.FindEnemiesInFrontRect(width, length, null);
        foreach (GameUnit u in units) {
            if(u == target)
                return true;
        }

        return false;
    }

    // 测试target是否处于一个以caster为中心的一个长方形区域里面
    protected bool TestInCenterRect(GameUnit target, float width, float length)
    {
        return false;
    }

    // The fill colour of a warning marker, the colour its fill pulses to, and its outline: red for
    // a hostile spell, green for a friendly one, white for none.
    public static void GetDefaultWarningColor(SpellWarningType warningType, out Color color0, out Color color1, out Color outlineColor)
    {
        outlineColor = warningType == SpellWarningType.Hostile ? new Color(1f, 0f, 0f, 1f)
            : warningType == SpellWarningType.Friendly ? new Color(0f, 1f, 0f, 1f) : new Color(1f, 1f, 1f, 1f);
        // Fill uses alpha 0.2 and the pulse target alpha 0.5 of the outline colour; the outline
        // itself stays opaque.
        color0 = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.2f);
        color1 = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0.5f);
    }

    // 显示扇形警告效果
    protected void ShowSectorWarning(float radius, float angle, SpellWarningType warningType)
    {
        // Replaces any indicator this spell already shows.
        RemoveWarning();

        GameObject indicatorObject = new GameObject("indicator");
        // Parented to the caster's Avatar child, so the sector moves with the caster.
        indicatorObject.transform.AttachTo(caster.transform.Find("Avatar"), true);

        Color color0 = Color.white;
        Color color1 = Color.white;
        Color outlineColor = Color.white;
        GetDefaultWarningColor(warningType, out color0, out color1, out outlineColor);

        GameUnitFovIndicator indicator = indicatorObject.AddComponent<GameUnitFovIndicator>();
        indicator.radius = radius;
        indicator.angle = angle;
        indicator.color = color0;
        indicator.outlineColor = outlineColor;

        // The tween component drives the fill between color0 and color1.
        GameUnitWarningIndicatorTween indicatorTween
            = indicatorObject.AddComponent<GameUnitWarningIndicatorTween>();
        indicatorTween.color0 = color0;
        indicatorTween.color1 = color1;
        indicatorTween.tweenTime = 0.5f;

        // Only the indicator component is kept; RemoveWarning destroys its whole GameObject, tween
        // included.
        warningIndicator = indicator;
    }

    // 显示圆形警告效果
    protected void ShowCircleWarning(float radius, SpellWarningType warningType)
    {
        RemoveWarning();

        GameObject indicatorObject = new GameObject("indicator");
        indicatorObject.transform.AttachTo(caster.transform.Find("Avatar"), true);

        Color color0 = Color.white;
        Color color1 = Color.white;
        Color outlineColor = Color.white;
        GetDefaultWarningColor(warningType, out color0, out color1, out outlineColor);

        GameUnitCircleIndicator indicator = indicatorObject.AddComponent<GameUnitCircleIndicator>();
        indicator.radius = radius;
        indicator.color = color0;
        indicator.outlineColor = outlineColor;

        GameUnitWarningIndicatorTween indicatorTween
            = indicatorObject.AddComponent<GameUnitWarningIndicatorTween>();
        indicatorTween.color0 = color0;
        indicatorTween.color1 = color1;
        indicatorTween.tweenTime = 0.5f;

        warningIndicator = indicator;
    }

    protected void ShowCircleWarningAtPosition(float radius,
            SpellWarningType warningType, Vector3 position)
    {
        RemoveWarning();

        GameObject indicatorObject = new GameObject("indicator");
        // Not parented to any unit, so the circle stays at this world position.
        indicatorObject.transform.position = position;

        Color color0 = Color.white;
        Color color1 = Color.white;
        Color outlineColor = Color.white;
        GetDefaultWarningColor(warningType, out color0, out color1, out outlineColor);

        GameUnitCircleIndicator indicator = indicatorObject.AddComponent<GameUnitCircleIndicator>();
        indicator.radius = radius;
        indicator.color = color0;
        indicator.outlineColor = outlineColor;

        GameUnitWarningIndicatorTween indicatorTween
            = indicatorObject.AddComponent<GameUnitWarningIndicatorTween>();
        indicatorTween.color0 = color0;
        indicatorTween.color1 = color1;
        indicatorTween.tweenTime = 0.5f;

        warningIndicator = indicator;
    }

    protected void ShowCircleWarningAtTarget(float radius, SpellWarningType warningType,
            GameUnit target, bool isFollow = true)
    {
        RemoveWarning();

        GameObject indicatorObject = new GameObject("indicator");
        indicatorObject.transform.AttachTo(target.transform.Find("Avatar"), true);
        if (!isFollow)
        {
            // Detaching right after attaching leaves the indicator where the target was, so it no
            // longer moves with it.
            indicatorObject.transform.parent = null;
        }

        Color color0 = Color.white;
        Color color1 = Color.white;
        Color outlineColor = Color.white;
        GetDefaultWarningColor(warningType, out color0, out color1, out outlineColor);

        GameUnitCircleIndicator indicator = indicatorObject.AddComponent<GameUnitCircleIndicator>();
        indicator.radius = radius;
        indicator.color = color0;
        indicator.outlineColor = outlineColor;

        GameUnitWarningIndicatorTween indicatorTween
            = indicatorObject.AddComponent<GameUnitWarningIndicatorTween>();
        indicatorTween.color0 = color0;
        indicatorTween.color1 = color1;
        indicatorTween.tweenTime = 0.5f;

        warningIndicator = indicator;
    }

    // 显示长方形警告效果
    public void ShowRectWarning(float width, float length, SpellWarningType warningType)
    {
        RemoveWarning();

        GameObject indicatorObject = new GameObject("indicator");
        indicatorObject.transform.AttachTo(caster.transform.Find("Avatar"), true);

        Color color0 = Color.white;
        Color color1 = Color.white;
        Color outlineColor = Color.white;
        GetDefaultWarningColor(warningType, out color0, out color1, out outlineColor);

        GameUnitRectIndicator indicator = indicatorObject.AddComponent<GameUnitRectIndicator>();
        indicator.width = width;
        indicator.length = length;
        // Shifts the rectangle's centre by half its length along its local y: length 6 gives
        // offset (0, 3).
        indicator.centerOffset = new Vector2(0.0f, length / 2);
        indicator.color = color0;
        indicator.outlineColor = outlineColor;

        GameUnitWarningIndicatorTween indicatorTween
            = indicatorObject.AddComponent<GameUnitWarningIndicatorTween>();
        indicatorTween.color0 = color0;
        indicatorTween.color1 = color1;
        indicatorTween.tweenTime = 0.5f;

        warningIndicator = indicator;
    }

    // 移除警告效果
    public void RemoveWarning()
    {
        if (warningIndicator != null)
        {
			// An indicator already marked destroyed is only dropped, not destroyed again.
			if (!warningIndicator.destroyed) {
				GameObject.Destroy(warningIndicator.gameObject);
			}
            warningIndicator = null;
        }
    }
    // 法师瞬移技能后重设目标
    public void ResetCurTarget(GameUnit target)
    {
        curTarget = target;
    }

    // 实际发生伤害判定的地方，这里如果发生了击飞/击退行为，要做一定保护措施（主角必须等待到击飞/退到位才允许行为
    public void HitTarget()
    {
        // Runs from an animation event. It is ignored unless a cast is processing and the animator
        // is in the state recorded by CrossFadeState, so events from unrelated or blended-out
        // states do nothing.
        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        // Recording this hash arms the update loop's exit: once the animator leaves this state,
        // the casting coroutine stops updating.
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

		// 检测是否在多人战斗中
		if(LevelBase.IsMultiPlayerLevel()) {
			// Server handling is used in multiplayer levels and whenever LevelWorldBoss.current is
			// set; everything else goes local with zero fly parameters.
			HitTargetInServer((short)HIT_MODE.NORMAL, 0,0,0,0);
		}else if(LevelWorldBoss.current != null){
			HitTargetInServer((short)HIT_MODE.NORMAL, 0,0,0,0);
		}else {
        	HitTargetInLocal((short)HIT_MODE.NORMAL, 0.0f, 0.0f, 0.0f, 0.0f);//用技能动画的hit事件脱离与动画的动画时间;
		}

        // Marked over even if the subclass handler did nothing, and the warning is removed at the
        // same time.
        _IsHitOver = true;

        RemoveWarning();
    }

    /// <summary>
    /// Fly variant with no server branch: it always calls the local OnHitTargetAreaFly, whose base
    /// version does nothing.
    /// </summary>
    public void HitTargetAreaFly(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;
        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        // The hit hash is recorded before the parameters are checked, so a malformed string still
        // ends the update loop when the state changes, but leaves IsHitOver and the warning
        // untouched.
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        // Parameters are semicolon-separated: "0.5;3;2" gives time 0.5, distance 3, height 2.
        // Extra fields are ignored and a field that fails to parse becomes 0.
        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("HitTargetFly with para failed: invalid para " + param);
            return;
        }
        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float distance = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out distance);
        float height = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out height);
        OnHitTargetAreaFly(time * 1.0f, distance, height);

        _IsHitOver = true;

        RemoveWarning();
    }

    protected virtual void OnHitTargetAreaFly(float time, float distance, float height)
    {

    }

    public void HitTargetFly(string param)
    {
        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("HitTargetFly with para failed: invalid para " + param);
            return;
        }

        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float distance = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out distance);
        float height = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out height);

		if(LevelBase.IsMultiPlayerLevel()) {
			// Server parameters are the floats times 10000, truncated to int: time 0.25 and
			// distance 2.5 are sent as 2500 and 25000. The fourth slot is 0 for this variant.
			HitTargetInServer((short)HIT_MODE.FLY, (int)(time * 10000), (int)(distance * 10000), (int)(height * 10000), 0);
		}else if(LevelWorldBoss.current != null){
			HitTargetInServer((short)HIT_MODE.FLY, (int)(time * 10000), (int)(distance * 10000), (int)(height * 10000), 0);
		}else {
			HitTargetInLocal((short)HIT_MODE.FLY, time * 1.0f, distance, height, 0.0f);
		}

        _IsHitOver = true;

        RemoveWarning();
    }

    /// <summary>
    /// Same as HitTargetFly but needs four fields; the fourth, height2, becomes the fourth fly
    /// parameter on both the server and local paths.
    /// </summary>
    public void HitTargetPinPongFly(string param)
    {
        if (!isProcessing)
            return;
        if (caster == null || caster.animator == null)
            return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 4)
        {
            Debug.LogWarning("HitTargetPinPongFly with para failed: invalid para " + param);
            return;
        }

        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float distance = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out distance);
        float height = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out height);
        float height2 = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out height2);

        if(LevelBase.IsMultiPlayerLevel()) {
            HitTargetInServer((short)HIT_MODE.FLY, (int)(time * 10000), (int)(distance * 10000), (int)(height * 10000), (int)(height2 * 10000));
        }else if(LevelWorldBoss.current != null) {
            HitTargetInServer((short)HIT_MODE.FLY, (int)(time * 10000), (int)(distance * 10000), (int)(height * 10000), (int)(height2 * 10000));
        }else {
            HitTargetInLocal((short)HIT_MODE.FLY, time * 1.0f, distance, height, height2);
        }

        _IsHitOver = true;

        RemoveWarning();
    }

    /// <summary>
    /// Pushes targets through OnHitBack, whose base version does nothing. A nonzero
    /// hitStateNameHash means a hit already ran in this cast; that only logs a warning and the hit
    /// still proceeds.
    /// </summary>
    public void HitBack(float v)
    {
        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        if (hitStateNameHash != 0)
            Debug.LogWarning("HitTarget was triggered more than once!!!!");

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        OnHitBack(v);

        _IsHitOver = true;
        RemoveWarning();
    }

    /// <summary>
    /// Forward counterpart of HitBack, routed to OnHitForward.
    /// </summary>
    public void HitForward(float v)
    {
        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        if (hitStateNameHash != 0)
            Debug.LogWarning("HitTarget was triggered more than once!!!!");

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        OnHitForward(v);

        _IsHitOver = true;
        RemoveWarning();
    }

    ///最原始的「强行」技能冷却控制方法，常规的普通技能请使用AI中的冷却控制方法，此函数慎用
    public void StartNormalSkillColdTime(float time)
    {
        // Only positive times start the caster's tNormalColdTime; lastCastTime and commonCD are
        // not touched.
        if (0 < time && caster != null && caster.tNormalColdTime != null)
        {
            caster.tNormalColdTime.StartUp(time);
        }
    }

    /// <summary>
    /// Passes v as the first OnHitBackToDest argument with time and stiffTime 0. Unlike HitTarget
    /// it does not set IsHitOver.
    /// </summary>
    public void HitBackToDest(float v)
    {
        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        OnHitBackToDest(v, 0.0f, 0.0f);

        RemoveWarning();
    }

    /// <summary>
    /// Expects "distance;time", so "4;0.5" calls OnHitBackToDest(4, 0.5, 0). Fewer than two fields
    /// logs a warning and stops after the hit hash is recorded.
    /// </summary>
    public void HitBackToDestWithTime(string param)
    {
        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 2)
        {
            Debug.LogWarning("OnStompSector with para failed: invalid para " + param);
            return;
        }

        float distance = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out distance);
        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);

        OnHitBackToDest(distance, time, 0.0f);

        RemoveWarning();
    }

    /// <summary>
    /// Expects "distance;time;stiffTime": "4;0.5;1" calls OnHitBackToDest(4, 0.5, 1).
    /// </summary>
    public void HitBackToDestWithStiff(string param)
    {

        if (!isProcessing)
            return;

		if (caster == null || caster.animator == null)
			return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("HitBackToDestWithStiff with para failed: invalid para " + param);
            return;
        }

        float distance = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out distance);
        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float stiffTime = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out stiffTime);
        OnHitBackToDest(distance, time, stiffTime);

        RemoveWarning();
    }

    //范围击中对方后复原的硬直
    public void AreaHitBackWithStiff(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        var stateInfo = caster.animator.GetCurrentAnimatorStateInfo(0);
        var newStateHash = stateInfo.nameHash;
        if (newStateHash != eventHandlingStateNameHash)
        {
            return;
        }
        hitStateNameHash = caster.animator.GetCurrentAnimatorStateInfo(0).nameHash;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("HitBackToDestWithStiff with para failed: invalid para " + param);
            return;
        }

        float distance = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out distance);
        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float stiffTime = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out stiffTime);

        // Same three fields as HitBackToDestWithStiff, but each selected unit receives
        // AreaBackToDest instead of BackToDest.
        OnAreaHitBackToDest(distance, time, stiffTime);
        RemoveWarning();
    }

    /// <summary>
    /// Requests the end of the update loop. It is ignored before any hit has been recorded, so an
    /// early FinishSpell event cannot cut a cast short.
    /// </summary>
    public void FinishSpell()
    {
        if (!isProcessing)
            return;

        // 还没有Hit过
        if (hitStateNameHash == 0)
        {
            return;
        }

		if (caster == null || caster.animator == null)
			return;
        // If the animator has already left the tracked state, the finished flag is set without
        // marking the hit over.
        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
        {
            markAsFinished = true;
            return;
        }

        if (!_IsHitOver)
        {
            _IsHitOver = true;
        }

        // mark as finished
        markAsFinished = true;
    }

    /// <summary>
    /// The four knock-back strength methods pass fixed values to OnHitBackTarget, rising from 13
    /// here to 19, 26 and 32. They record no hitStateNameHash and leave IsHitOver alone, so they do
    /// not end the update loop by themselves.
    /// </summary>
    public void HitBackTargetLight()
    {
        if (!isProcessing)
            return;
		if (caster == null || caster.animator == null)
			return;
        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        OnHitBackTarget(13);
    }

    public void HitBackTarget()
    {
        if (!isProcessing)
            return;
		if (caster == null || caster.animator == null)
			return;
        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        OnHitBackTarget(19);
    }

    public void HitBackTargetHeavy()
    {
        if (!isProcessing)
            return;
		if (caster == null || caster.animator == null)
			return;
        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        OnHitBackTarget(26);
    }

    public void HitBackTargetExtreme()
    {
        if (!isProcessing)
            return;
		if (caster == null || caster.animator == null)
			return;
        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        OnHitBackTarget(32);
    }

    /// <summary>
    /// Base returns null, which makes the base OnHitBackToDest and OnAreaHitBackToDest do nothing;
    /// subclasses provide the units.
    /// </summary>
    protected virtual GameUnit[] SelectSpellTarget()
    {
        return null;
    }

    // 通用后退到指定位置的方法 v为移动速度 暂时先无视时间
    protected virtual void OnHitBackToDest(float v, float time = 0.0f, float stiffTime = 0.0f)
    {
        // Each non-null unit is moved with the caster as source; v, time and stiffTime are
        // forwarded unchanged.
        GameUnit[] units = SelectSpellTarget();

        if (units == null || caster == null)
        {
            return;
        }

        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                units[i].BackToDest(caster, v, time, stiffTime);
            }
        }
    }

    protected virtual void OnAreaHitBackToDest(float v, float time = 0.0f, float stiffTime = 0.0f)
    {
        GameUnit[] units = SelectSpellTarget();

        if (units == null || caster == null)
        {
            return;
        }

        for (int i = 0; i < units.Length; i++)
        {
            if (units[i] != null)
            {
                units[i].AreaBackToDest(caster, v, time, stiffTime);
            }
        }
    }

    //点状击退的设计，原始具体目标有多远,把距离乘与v即为最终击退距离
    protected virtual void OnHitForward(float v)
    {

    }

    protected virtual void OnHitBack(float v)
    {
        
    }

    // 做伤害判定（子类做技能的具体伤害逻辑处理）, hitMode用来区分使用哪套击飞/击倒行为（0标准普通击倒/击飞，1自定义参数的击飞）
    protected virtual void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    // 做伤害判定（子类做技能的具体伤害逻辑处理）
    protected virtual void HitTargetInLocal(short hitMode = 0, float param1 = 0.0f, float param2 = 0.0f, float param3 = 0.0f, float param4 = 0.0f)
    {
        // Dispatches on hitMode: FLY forwards all four parameters to OnHitTargetFly, NORMAL calls
        // OnHitTarget, and any other value does nothing.
        if (hitMode == (short)HIT_MODE.FLY)
        {
            OnHitTargetFly(param1, param2, param3, param4);
        }
        else if (hitMode == (short)HIT_MODE.NORMAL)
        {
            OnHitTarget();
        }
    }

    protected virtual void HitTargetInRound()
    {
    }

    /// <summary>
    /// Base version ignores damage results arriving from the server.
    /// </summary>
    public virtual void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
    }

    /// <summary>
    /// Base returns an empty array, never null.
    /// </summary>
    public virtual GameUnit[] CollectTarget()
    {
        var ret = new List<GameUnit>();
        return ret.ToArray();
    }

    protected virtual void OnHitFlyForward(float time, float distance, float height)
    {
    }

    //符玉技能专用接口对目标施加一段击退
    public virtual void OnStompRadius(string param)
    {
        // Pushes enemies within radius of the caster through PlayForwardToSource. Parameters are
        // "radius;backDist": "3;5" searches 3 units and passes 5 as the distance.
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 2)
        {
            Debug.LogWarning("OnStompSector with para failed: invalid para " + param);
            return;
        }

        float radius = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out radius);
        float backDist = 8.0f;
        float.TryParse(vec.Dequeue().Trim(), out backDist);

        int count = 0;
        // Skips null units, units without an enabled navAgent and units whose CanHitBackOrFly is
        // false; each pushed unit also gets effect 10000012 when it has a specialEffectTarget.
        foreach (var u in caster.FindEnemiesInRadius(radius))
        {
            if (u == null || u.navAgent == null || !u.navAgent.enabled)
            {
                continue;
            }

            if (!u.CanHitBackOrFly())
                continue;

            // While a ControllerPKBattle instance exists, only the first eligible unit is pushed;
            // skipped units do not count.
            if (count >= 1 && ControllerPKBattle.Instance != null)
            {
                break;
            }
            count++;

            u.PlayForwardToSource(caster, backDist);
			if(u.specialEffectTarget != null) {
				u.specialEffectTarget.CreateEffect(10000012, "eff_hurt");
			}
        }
    }

    public virtual void OnStompForwardRadius(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("OnStompForwardRadius with para failed: invalid para " + param);
            return;
        }

        float radius = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out radius);
        float backDist = 8.0f;
        float.TryParse(vec.Dequeue().Trim(), out backDist);
        float forward = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out forward);

        int count = 0;
        // The circle centre lies forward units ahead along the caster's facing: forward 2 at
        // (0,0,0) facing +z gives (0,0,2). Units are pushed relative to that centre through
        // PlayForwardToPos.
        Vector3 center = caster.transform.position + caster.transform.forward * forward;
        GameUnit[] unit = caster.FindEnemiesInRadius(center,radius);

        for (int i = 0; i < unit.Length; i++)
        {
            if (unit[i].navAgent == null || !unit[i].navAgent.enabled)
            {
                continue;
            }
            if (!unit[i].CanHitBackOrFly())
                continue;

            if (count >= 1 && ControllerPKBattle.Instance != null)
            {
                break;
            }
            count++;

            unit[i].PlayForwardToPos(center, backDist);
			unit[i].specialEffectTarget.CreateEffect(10000012, "eff_hurt");
        }
    }

    /// <summary>
    /// Like OnStompForwardRadius but with no ControllerPKBattle limit, plus a fourth field that,
    /// when positive, starts each pushed unit's BehitTimer for that many seconds.
    /// </summary>
    public virtual void OnStompForwardRadiusWithBehitTime(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 4)
        {
            Debug.LogWarning("OnStompForwardRadiusWithBehitTime with para failed: invalid para " + param);
            return;
        }

        float radius = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out radius);
        float backDist = 8.0f;
        float.TryParse(vec.Dequeue().Trim(), out backDist);
        float forward = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out forward);
        float behitTimeLength = 0.0f;              
        float.TryParse(vec.Dequeue().Trim(), out behitTimeLength);

        Vector3 center = caster.transform.position + caster.transform.forward * forward;
        GameUnit[] unit = caster.FindEnemiesInRadius(center, radius);

        for (int i = 0; i < unit.Length; i++)
        {
            if (unit[i].navAgent == null || !unit[i].navAgent.enabled)
            {
                continue;
            }
            if (!unit[i].CanHitBackOrFly())
                continue;
            
            unit[i].PlayForwardToPos(center, backDist);
            unit[i].specialEffectTarget.CreateEffect(10000012, "eff_hurt");

            if (behitTimeLength > 0.0f)
            {
                unit[i].BehitTimer.StartUp(behitTimeLength);
            }
        }
    }

    //符玉技能专用接口对目标矩形施加一段击退
    public virtual void OnStompRect(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("OnStompSector with para failed: invalid para " + param);
            return;
        }

        // Fields are width, height and backDist; height is passed as the rectangle length to
        // FindEnemiesInFrontRect.
        float width = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out width);
        float height = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out height);
        float backDist = 8.0f;
        float.TryParse(vec.Dequeue().Trim(), out backDist);

        int count = 0;
        foreach (var u in caster.FindEnemiesInFrontRect(width, height, null))
        {
            if (u.navAgent == null || !u.navAgent.enabled)
            {
                continue;
            }

            if (!u.CanHitBackOrFly())
                continue;

            if (count >= 1 && ControllerPKBattle.Instance != null)
            {
                break;
            }
            count++;

            u.PlayForwardToSource(caster, backDist);
			u.specialEffectTarget.CreateEffect(10000012, "eff_hurt");
        }
    }

    //符玉技能专用接口对目标扇形施加一段击退
    public virtual void OnStompSector(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 3)
        {
            Debug.LogWarning("OnStompSector with para failed: invalid para " + param);
            return;
        }

        float radius = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out radius);
        float angle = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out angle);
        float backDist = 8.0f;
        float.TryParse(vec.Dequeue().Trim(), out backDist);

        int count = 0;
        // Fields are radius, angle and backDist, passed to FindEnemiesInSector; the navAgent,
        // CanHitBackOrFly and PK-battle limits match OnStompRect.
        foreach (var u in caster.FindEnemiesInSector(radius, angle))
        {
            if (u.navAgent == null || !u.navAgent.enabled)
            {
                continue;
            }

            if (!u.CanHitBackOrFly())
                continue;

            if (count >= 1 && ControllerPKBattle.Instance != null)
            {
                break;
            }
            count++;

            u.PlayForwardToSource(caster, backDist);
			u.specialEffectTarget.CreateEffect(10000012, "eff_hurt");
        }
    }

    /// <summary>
    /// Expects "time;speed"; only when both are positive does it reset the caster's move target,
    /// start timerJustMove for time seconds and set justMoveSpeed.
    /// </summary>
    public void StartSkillMove(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 2)
        {
            Debug.LogWarning("StartSkillMove with para failed: invalid para " + param);
            return;
        }

        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float speed = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out speed);

        if (time > 0.0f && speed > 0.0f)
        {
            caster.ResetTargetMovePosition();
            caster.timerJustMove.StartUp(time);
            caster.justMoveSpeed = speed;
        }
    }

    /// <summary>
    /// Has no processing or animation-state check, so it can stop the move timer at any time; it
    /// clears the timer only while active.
    /// </summary>
    public void EndSkillMove()
    {
        if (caster.timerJustMove.IsActive())
        {
            caster.timerJustMove.Clear();
        }
    }

    /// <summary>
    /// Turning counterpart of StartSkillMove: both values must be positive to start timerJustFace
    /// and set justFaceAngleSpeed.
    /// </summary>
    public void StartSkillFace(string param)
    {
        if (!isProcessing)
            return;

        if (caster == null || caster.animator == null)
            return;

        if (caster.animator.GetCurrentAnimatorStateInfo(0).nameHash != eventHandlingStateNameHash)
            return;

        var vec = new Queue<string>(param.Split(';'));
        if (vec.Count < 2)
        {
            Debug.LogWarning("StartSkillFace with para failed: invalid para " + param);
            return;
        }

        float time = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out time);
        float speed = 0.0f;
        float.TryParse(vec.Dequeue().Trim(), out speed);

        if (time > 0.0f && speed > 0.0f)
        {
            caster.timerJustFace.StartUp(time);
            caster.justFaceAngleSpeed = speed;
        }
    }

    /// <summary>
    /// Clears timerJustFace only while active, without the isProcessing or animation-state checks.
    /// </summary>
    public void EndSkillFace()
    {
        if (caster.timerJustFace.IsActive())
        {
            caster.timerJustFace.Clear();
        }
    }
}
