/*
 * Runs a creature's combat behaviour as a chain of coroutines, each acting as one state of a state
 * machine. Activate picks the entry state from BornType: Idle goes through InitFSM, the others are
 * Appear or Scene, and these lead to Idle, Patrol or RunTo. Once a target exists, DistributeState
 * randomly picks chase, dissociate (walking around) or waiting. Chase asks spellCastRule for a
 * spell and hands off to SpellState, which may flee first through ScapeState. Most states end by
 * starting the next coroutine and then stopping, so usually one state runs at a time.
 * curChasingTarget is shared by all states and is also set by the damage, hostile-spell and
 * call-help handlers. OnFocusChangeTarget interrupts everything and enters TauntState.
 */
using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Unity adds a Creature when this component is added, so Start's GetComponent normally finds one.
/// </summary>
[RequireComponent(typeof(Creature))]
public class NormalCreatureAI : MonoBehaviour
{
    public bool IsCallAppearStateOnStart
    {
        get;
        set;
    }

    /// <summary>
    /// When set, InitFSM and IdleState aim at the first of the level's own towers, move targets are
    /// shortened so the creature stops short, and damage, hostile-spell and call-help handlers do
    /// nothing during a TD stage.
    /// </summary>
    public bool IsTDCreature
    {
        get;
        set;
    }

    /// <summary>
    /// 只用于TD关卡中攻击伙伴型的怪，方便隔离和其他关中的逻辑
    /// </summary>
    public bool IsTDWCreature
    {
        get;
        set;
    }

    #region anti-loss attribute statement

    /// <summary>
    /// A non-null path makes InitFSM start PatrolState instead of IdleState.
    /// </summary>
    public PatrolPath patrolPath = null;
    public SpellCastRuleBase spellCastRule = null;         //没指明，就默认用随机规则
    public bool ignorePause = false;                            //是否忽略暂停时候的AI逻辑
    /// <summary>
    /// Each entry fires its spell once, when the HP fraction drops to or below its threshold (see
    /// OnGetDamage).
    /// </summary>
    public AIHPSkillTrigger[] vecSkillTrigger = null;          //是否有血量触发技能
    /// <summary>
    /// Used as the search radius of FindNearestEnemy; a negative value also makes AppearState end
    /// without entering IdleState.
    /// </summary>
    public float agroRadius = 6f;                               //仇恨半径
    public float callHelpRadius = 3f;                           //呼唤支援半径

    /// <summary>
    /// Compared against a roll of 0..99 in DistributeState, so a value of 30 gives a 31% chance to
    /// chase.
    /// </summary>
    public int ChaseRate = 30;                                  //追1下的概率

    /// <summary>
    /// Appear时是否应用RootMotion，默认应用(这导致出场动作绕圈有新手引导问题)
    /// </summary>
    public bool IsAppearApplyRootMotion = true;
    #endregion
    protected Creature gameunit;
    /// <summary>
    /// These four turning settings are overwritten from the Creature in Start; the initial values
    /// apply only until then.
    /// </summary>
    private bool isUseTurn;
    private float turnSpeed = 1.2f;
    /// <summary>
    /// TurnState starts turning only when the angle to the player exceeds this many degrees.
    /// </summary>
    private float minBeginAngle = 10f;
    /// <summary>
    /// Turning stops once the angle falls below this; IsEnterTurn also uses it as its threshold.
    /// </summary>
    private float minEndAngle = 10f;
    /// <summary>
    /// Set for as long as a turn is in progress, so a started turn continues even after the angle
    /// falls back between the end and begin thresholds.
    /// </summary>
    private bool _isTurnning = false;
    /// <summary>
    /// Passed to the Creature in Start; changing it later has no effect unless SetMoveSpeed is
    /// called again.
    /// </summary>
    public float moveSpeed = 2.4f;
    /// <summary>
    /// Cleared whenever a flee ends and set again after the following spell finishes, so SpellState
    /// flees at most once per cast.
    /// </summary>
    private bool isCanScape = true;//防止不停逃逯

    #region new private vars

    /// <summary>
    /// Null means no flee destination has been chosen; ScapeState reuses a non-null value and
    /// clears it on every exit path that returns to SpellState.
    /// </summary>
    private Vector3? scapePos = null;

    /// <summary>
    /// Seconds spent running towards scapePos; reset only when a new destination is picked.
    /// </summary>
    private float scapeTimer = 0.0f;

    // 优化问题的表现：Boss 位移攻击后被打中距离会拉开也不主动冲过去攻击，直到完全无路可走才冲过去
    public bool isDissociateFace = false;

    /// <summary>
    /// Selects the DistributeState rule that splits non-chase outcomes 51/49 between dissociate and
    /// idle waiting, instead of using the first roll.
    /// </summary>
    public bool isUseNewDistributeRule = false;

    /// <summary>
    /// Chooses NewDissociateState over DissociateState wherever a dissociate state is started.
    /// </summary>
    public bool isUseNewDissociate = false;

    /// <summary>
    /// When false, ChaseState never runs toward an out-of-range target and just keeps re-evaluating
    /// spells.
    /// </summary>
    public bool isChaseRun = true;

    /// <summary>
    /// When true, a non-chase choice in DistributeState is always followed by a forced chase.
    /// </summary>
    public bool continuousDissociate = true;

    /// <summary>
    /// Records whether the last DistributeState outcome was a chase; read together with
    /// continuousDissociate.
    /// </summary>
    private bool isLastChase = true;

    /// <summary>
    /// Set when AppearState turned off root motion, so it is switched back on after the animation.
    /// </summary>
    private bool NeedResetApplyRootMotion;

    /// <summary>
    /// Set when AppearState made the creature invincible, so invincibility is removed again only in
    /// that case.
    /// </summary>
    private bool NeedResetInvincible;

    /// <summary>
    /// Real time of the last hit from the current target, or of the last target switch; OnGetDamage
    /// uses it to decide when another attacker may take over.
    /// </summary>
    private float fLastAtkTime;
    #endregion

    #region GameUnitTarget相关 - 仿照 GameUnitTarget中的相关实现 用于将上层持有此目标引用和底层持有此目标引用进行区隔防护

    // 当前追踪目标
    private System.Func<GameUnit> curTargetRefGetter = null;
    /// <summary>
    /// The target is held through the getter returned by MakeSafeRef rather than as a direct
    /// reference, so each read goes through that getter.
    /// </summary>
    public GameUnit curChasingTarget
    {
        set
        {
            // Assigning null clears the getter, so later reads return null without calling
            // anything.
            curTargetRefGetter = (value != null) ? value.MakeSafeRef() : null;
        }
        get
        {
            return curTargetRefGetter != null ? curTargetRefGetter() : null;
        }
    }

    #endregion

    BORN_TYPE _bornType = BORN_TYPE.Idle;
    public BORN_TYPE BornType
    {
        get { return _bornType; }
        set { _bornType = value; }
    }

    /// <summary>
    /// Point above the creature: the HUD offset when a HudTarget exists, otherwise the
    /// CharacterController height added to the position.
    /// </summary>
    Vector3 alertPos//gameunit的头顶的位置
    {
        get
        {
            HudTarget target = gameunit.hudTarget;
            Vector3 alertPosition = transform.position;
            if (target != null)
            {
                alertPosition += target.offset;
            }
            else
            {
                CharacterController controller = GetComponent<CharacterController>();
                alertPosition += Vector3.up * controller.height;
            }
            return alertPosition;
        }
    }

    /// <summary>
    /// Order matters: turning settings and the spell rule must be set before Activate starts a
    /// state coroutine that reads them, and the damage handler is subscribed last.
    /// </summary>
    protected virtual void Start()
    {
        gameunit = GetComponent<Creature>();

        if (gameunit == null)
        {
            // Destroy only takes effect at the end of the frame, so the rest of Start still runs
            // in this call.
            GameObject.Destroy(this);
        }

        this.isUseTurn = gameunit.isUseTurn;
        this.turnSpeed = gameunit.turnSpeed;
        this.minBeginAngle = gameunit.minBeginAngle;
        this.minEndAngle = gameunit.minEndAngle;

        // Registers this component on the Creature as its AI.
        gameunit.cmpAI = this;
        if (spellCastRule == null)
        {
            // Every state that picks spells calls spellCastRule, so it must be non-null before any
            // state coroutine runs.
            spellCastRule = DefaultSpellCastRule.GetDefault();  //默认用随机规则
        }

        Activate();
        gameunit.SetMoveSpeed(moveSpeed);

        if (gameunit != null)
        {
            // OnGetDamage retargets and fires HP-threshold spells whenever the Creature reports
            // damage.
            gameunit.onGetDamage += new System.Action<GetDamageEventParam>(this.OnGetDamage);
        }
    }

    void OnDestroy()
    {
        if (gameunit != null)
        {
            // A new delegate built from the same instance and method compares equal to the
            // subscribed one, so this removes the handler added in Start.
            gameunit.onGetDamage -= new System.Action<GetDamageEventParam>(this.OnGetDamage);
        }
    }

    /// <summary>
    /// Resets the AI to its entry state; it can be called again at any time because it clears the
    /// target and stops all running state coroutines first.
    /// </summary>
    public void Activate()
    {
        curChasingTarget = null;

        if (enabled == false)
        {
            enabled = true;
        }

        if (gameunit != null)
        {
            gameunit.Stop();
        }

        // Stops every state coroutine, so only the entry state chosen below runs afterwards.
        StopAllCoroutines();

        //根据角色刷新形式选择AI状态
        if (BornType == BORN_TYPE.Idle)
        {
            if (gameunit != null && gameunit.animator != null)
            {
                gameunit.animator.CrossFade("Idle", 0.0f, 0);
            }
            StartCoroutine(InitFSM());
        }
        else if (BornType == BORN_TYPE.Appear)
        {
            StartCoroutine(AppearState());
        }
        else if (BornType == BORN_TYPE.Scene)
        {
            StartCoroutine(SceneState());
        }
    }

    //等待状态
    protected virtual IEnumerator InitFSM()
    {
        // Waits half a second before choosing the first state.
        yield return new WaitForSeconds(0.5f);

        // A TD creature on a TD stage with at least one own tower heads straight for tower 0 and
        // skips idle and patrol.
        if (IsTDCreature)
        {
            if (LevelScript.Instance != null)
            {
                LevelGuardScript guardLvlScript = LevelScript.Instance as LevelGuardScript;
                if (guardLvlScript != null
                    && guardLvlScript.isTDStage
                    && guardLvlScript.vecSelfTower.Length > 0)
                {
                    curChasingTarget = guardLvlScript.vecSelfTower[0];
                    StartCoroutine(RunToState());
                    // Ends here because RunToState now drives the creature.
                    yield break;
                }
            }
        }

        //进入巡逻状态
        if (patrolPath != null)
        {
            StartCoroutine(PatrolState());
        }
        else
        {
            StartCoroutine(IdleState());
        }
    }

    //出生状态
    IEnumerator AppearState()
    {
        // The "blob" child is hidden while the appear animation plays and shown again only if the
        // creature then goes to idle.
        Transform objBlob = transform.FindChild("blob");
        if (objBlob != null)
        {
            objBlob.gameObject.SetActive(false);
        }

        // Root motion is switched off only when it was on and the inspector asks for it, and the
        // flag records that it must be restored.
        if (IsAppearApplyRootMotion == false && gameunit.applyRootMotion)
        {
            gameunit.applyRootMotion = false;
            NeedResetApplyRootMotion = true;
        }

        // The creature is made invincible during the appearance; IsValidTarget treats invincible
        // units as invalid, so other AIs ignore it meanwhile.
        if (!gameunit.invincible)
        {
            NeedResetInvincible = true;
            gameunit.invincible = true;
        }

        gameunit.animator.CrossFade("Appear", 0.0f, 0);
        // The half-second wait gives the cross-fade time to make "Appear" the current animation
        // before the loop polls it.
        yield return new WaitForSeconds(0.5f);

        // Polls every frame until "Appear" is no longer the current animation on layer 0.
        while (gameunit != null && gameunit.IsCurrrentAnimationName("Appear", 0, true))
        {
            yield return null;
        }

        if (NeedResetApplyRootMotion)
        {
            gameunit.applyRootMotion = true;
        }

        //agroRadius == -1 的处理
        if (agroRadius < 0f)
        {
            // With a negative agroRadius the coroutine ends here, so the blob stays hidden,
            // invincibility set above is not removed and no further state starts.
            yield return null;
        }
        else
        {
            if (objBlob != null)
            {
                objBlob.gameObject.SetActive(true);
            }

            if (NeedResetInvincible)
            {
                gameunit.invincible = false;
            }

            gameunit.PlayAnimation("Idle");
            StartCoroutine(IdleState());
        }

    }

    //转向状态
    IEnumerator TurnState()
    {
        // Returns at once while the Creature has turning paused; callers then continue with their
        // own logic.
        if (gameunit.isPauseTurn)
        {
            yield break;
        }

        // Waits until there is an active warrior to turn toward.
        while (FightMgr.Instance.activeWarrior==null)
        {
            yield return null;
        }
        // The loop runs only while turning is enabled; with isUseTurn false the coroutine just
        // clears the turning flag and ends.
        while (isUseTurn)
        {
            // The active warrior can disappear between frames, so the wait is repeated on every
            // pass.
            while (FightMgr.Instance.activeWarrior == null)
            {
                yield return null;
            }
            Vector3 targetDirect = FightMgr.Instance.activeWarrior.transform.position - gameunit.gameObject.transform.position;
            Vector3 unitForward = gameunit.gameObject.transform.forward;
            float angle = Vector3.Angle(targetDirect, unitForward);

            // For a target almost on top of the creature (under 0.01 units) the angle is treated
            // as zero, which ends the turn below.
            angle = targetDirect.magnitude > 0.01f ? angle : 0;

            // Close enough: re-enables the Creature's own facing updates and ends.
            if (angle < minEndAngle)
            {
                gameunit.IsIgnoreUpdateFacing = false;
                _isTurnning = false;
                yield break;
            }

            // Turning starts only above minBeginAngle but, once started, continues until the angle
            // falls under minEndAngle.
            if (angle > minBeginAngle || _isTurnning)
            {
                gameunit.PlayAnimation("Turn");
                // Slerp with factor turnSpeed times frame time moves a fixed fraction of the
                // remaining angle each frame; at 1.2 and 60 frames per second that is 2% per
                // frame, so the turn slows as it closes in.
                gameunit.gameObject.transform.rotation = Quaternion.Slerp(gameunit.gameObject.transform.rotation,
                    Quaternion.LookRotation(FightMgr.Instance.activeWarrior.transform.position - gameunit.gameObject.transform.position),
                    turnSpeed * Time.deltaTime);
                _isTurnning = true;
                // Suppresses the Creature's own facing updates so they do not fight the manual
                // rotation.
                gameunit.IsIgnoreUpdateFacing = true;
            }
            else
            {
                _isTurnning = false;
                gameunit.IsIgnoreUpdateFacing = false;
                gameunit.PlayAnimation("Idle");
                yield break;
            }
            yield return null;
        }

        // Reached only when isUseTurn is false or becomes false.
        _isTurnning = false;
        yield return null;
    }

    //场景状态
    IEnumerator SceneState()
    {
        // Same blob hiding as AppearState; it is shown again once the creature has noticed an
        // enemy.
        Transform objBlob = transform.FindChild("blob");
        if (objBlob != null)
        {
            objBlob.gameObject.SetActive(false);
        }

        // The creature stays invincible while waiting in its scene pose, so IsValidTarget makes
        // other AIs ignore it.
        gameunit.invincible = true;
        yield return new WaitForSeconds(0.5f);

        // Called once after the half-second delay, before the waiting loop starts.
        gameunit.CheckMirror();
        // Waits for the first enemy within agroRadius; each guard above the search skips the frame
        // without searching.
        while (true)
        {
            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (curChasingTarget == null)
            {
                GameUnit target = gameunit.FindNearestEnemy(agroRadius);
                if (target != null)
                {
                    curChasingTarget = target;
                    OnAlert();
                    // Leaves the waiting loop once a target is found; a target set earlier by a
                    // message handler does not end the loop.
                    break;
                }
            }

            yield return null;
        }

        gameunit.PlayAnimation("Scene_Mid");
        yield return new WaitForSeconds(0.5f);

        // Waits until "Scene_Mid" stops being the current animation before returning control to
        // the AI.
        while (gameunit.IsCurrrentAnimationName("Scene_Mid", 0, false))
        {
            yield return null;
        }

        if (objBlob != null)
        {
            objBlob.gameObject.SetActive(true);
        }

        // Invincibility and root motion are set unconditionally here, whatever their values were
        // before SceneState.
        gameunit.invincible = false;
        gameunit.applyRootMotion = true;

        StartCoroutine(IdleState());
    }

    //空闲状态
    IEnumerator IdleState()
    {
        // A destroyed Creature ends the state machine here with no follow-up state.
        if (gameunit == null)
        {
            Debug.LogError("IdleState gameunit is null");
            yield break;
        }

        // A TD creature always retargets to tower 0 on entering idle, replacing any target it
        // already had.
        if (IsTDCreature)
        {
            if (LevelScript.Instance != null)
            {
                LevelGuardScript guardLvlScript = LevelScript.Instance as LevelGuardScript;
                if (guardLvlScript != null
                    && guardLvlScript.isTDStage
                    && guardLvlScript.vecSelfTower.Length > 0)
                {
                    curChasingTarget = guardLvlScript.vecSelfTower[0];
                }
            }
        }
        else if (IsTDWCreature)
        {
            if (LevelScript.Instance != null)
            {
                LevelGuardScript guardLvlScript = LevelScript.Instance as LevelGuardScript;
                if (guardLvlScript != null && guardLvlScript.isTDStage)
                {
                    // A TD-ally-hunter targets the nearest warrior; when none is alive it switches
                    // for good to tower mode and targets tower 0.
                    curChasingTarget = FightMgr.Instance.GetNearstWarrior(this.gameunit.transform.position);
                    if (curChasingTarget == null || curChasingTarget.isDead)
                    {
                        curChasingTarget = guardLvlScript.vecSelfTower[0];
                        IsTDWCreature = false;
                        IsTDCreature = true;
                    }
                }
            }
        }

        yield return null;

        // In a multiplayer level with creature AI turned off, the state machine stops here and no
        // further state runs.
        if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
        {
            yield break;
        }

        // Creatures of type CreatureCharged stop their state machine here as well.
        if (gameunit is CreatureCharged)
        {
            yield break;
        }

        // Polls each frame until a target exists, either found here within agroRadius or set by a
        // damage or call-help handler.
        while (true)
        {
            if (gameunit == null)
            {
                Debug.LogWarning("IdleState gameunit is null");
                yield break;
            }

            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (curChasingTarget == null)
            {
                GameUnit target = gameunit.FindNearestEnemy(agroRadius);
                if (target != null)
                {
                    curChasingTarget = target;
                    OnAlert();
                }
            }

            //检查状态
            if (curChasingTarget != null)
            {
                // Turns toward the target first when it lies at least minEndAngle off the facing;
                // the coroutine waits for the turn to finish.
                if (IsEnterTurn(this.curChasingTarget.transform.position))
                {
                    yield return StartCoroutine(TurnState());
                }
                if (gameunit != null)
                {
                    gameunit.FaceTo(this.curChasingTarget.transform.position);
                }
                // After facing the target, a half-second pause comes before DistributeState
                // chooses the next state.
                yield return new WaitForSeconds(0.5f);
                DistributeState();
                yield break;
            }

            yield return null;
        }
    }

    IEnumerator PatrolState()
    {
        // Defers the path lookup by one frame.
        yield return null;
        PatrolTypes patrolType = PatrolTypes.Loop;
        RuntimePatrolPathPoint[] path = null;
        patrolPath.GetPatrolPath(out patrolType, out path);
        int nearestIndex = -1;
        float minDistance = float.MaxValue;

        // Picks the path point nearest the creature as the starting point; for points [(0,0,0),
        // (5,0,0)] and a creature at (4,0,0), index 1 is chosen.
        for (int i = 0; i < path.Length; ++i)
        {
            RuntimePatrolPathPoint point = path[i];
            float distance = (point.position - this.transform.position).magnitude;
            if (distance < minDistance)
            {
                nearestIndex = i;
                minDistance = distance;
            }
        }

        //没有点可以巡逻，进入Idle状态
        if (nearestIndex == -1)
        {
            StartCoroutine(IdleState());
            yield break;
        }

        int currIndex = nearestIndex;

        bool inverted = false;

        // The lambda changes the captured currIndex and inverted, so the loop below sees the new
        // point on its next pass.
        Action MoveNextPoint = () =>
        {
            // PingPong walks forward to the last point, flips direction, and flips again on
            // reaching index 0; with 4 points from index 2 it goes to 3 and reverses.
            if (PatrolTypes.PingPong == patrolType)
            {
                if (inverted)
                {
                    currIndex = (currIndex - 1) % path.Length;
                    if (currIndex == 0)
                    {
                        inverted = !inverted;
                    }
                }
                else
                {
                    currIndex = (currIndex + 1) % path.Length;
                    if (currIndex == path.Length - 1)
                    {
                        inverted = !inverted;
                    }
                }
            }
            else if (PatrolTypes.Loop == patrolType)
            {
                if (inverted)
                {
                    currIndex = (currIndex - 1) % path.Length;
                }
                else
                {
                    currIndex = (currIndex + 1) % path.Length;
                }
            }
            else if (PatrolTypes.RndPoint == patrolType)
            {
                System.Collections.Generic.List<int> listIndex = new System.Collections.Generic.List<int>();
                for (int checkIndex = 0; checkIndex < path.Length; ++checkIndex)
                {
                    if (checkIndex == currIndex)
                    {
                        continue;
                    }
                    listIndex.Add(checkIndex);
                }
                if (listIndex.Count > 0)
                {
                    currIndex = listIndex[UnityEngine.Random.Range(0, listIndex.Count)];
                }
            }
        };

        // In a multiplayer level with creature AI off, patrolling ends before the loop starts.
        if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
        {
            yield break;
        }

        while (true)
        {
            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            // Any enemy in range, or a target already set by a message handler, ends the patrol
            // and starts ChaseState.
            GameUnit target = gameunit.FindNearestEnemy(agroRadius);
            if (target != null || curChasingTarget != null)
            {
                if (target != null)
                {
                    curChasingTarget = target;
                }
                OnAlert();
                gameunit.FaceTo(curChasingTarget.transform.position);

                StartCoroutine(ChaseState());
                yield break;
            }

            if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
            {
                yield return null;
            }
            else
            {
                // Issues a run toward the current point with a stopping distance of 0.8, then
                // re-checks half a second later.
                gameunit.RunTo(path[currIndex].position, 0.8f, false);
            }

            yield return new WaitForSeconds(0.5f);

            //检查是否到达 如果到达执行相应动作
            bool arrived = gameunit.CheckPosition(path[currIndex].position);
            if (arrived)
            {
                //是否执行Action
                switch (path[currIndex].action)
                {
                    case PatrolActions.NextPoint:
                        {
                            MoveNextPoint();
                        }
                        break;
                    case PatrolActions.NextPointDelayed:
                        {
                            int delayTime = 0;
                            // actionParam is read as whole seconds; when it does not parse,
                            // TryParse leaves 0 and the delay is zero.
                            int.TryParse(path[currIndex].actionParam, out delayTime);
                            yield return new WaitForSeconds(delayTime);
                            MoveNextPoint();
                        }
                        break;
                    case PatrolActions.TriggerAnimatorParam:
                        {
                            string triggerName = path[currIndex].actionParam;
                            gameunit.animator.SetTrigger(triggerName);
                            MoveNextPoint();
                        }
                        break;
                }

                yield return null;
            }
            else
            {
                yield return null;
            }
        }
    }

    /// <summary>
    /// Moves into range of the chosen spell's target and casts it, possibly fleeing first when the
    /// target is too close, then waits for the cast and returns to DistributeState.
    /// </summary>
    IEnumerator SpellState(int spellIndex)
    {
        yield return null;

        while (true)
        {
            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }

            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }

            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            //前置施法中，不退出，继续保持状态AI状态机继续转动
            if (gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            // While the hit-reaction timer is running the state waits and neither moves nor casts.
            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            // The spell decides its own target, which may differ from the chased one, for example
            // a friendly target.
            GameUnit spellTarget = gameunit.SelectTarget(spellIndex, curChasingTarget);

            // An invalid target (null, dead or invincible) drops back to ChaseState, which looks
            // for a new one.
            if (IsValidTarget(spellTarget) == false)
            {
                StartCoroutine(ChaseState());
                yield break;
            }

            //敌方技能，设置追踪目标
            if (GameUnit.IsEnemy(spellTarget, gameunit))
            {
                curChasingTarget = spellTarget;
            }

            float spellRange = 0f;
            float minRange = 0f;
            gameunit.TryGetSpellRange(spellIndex, out spellRange, out minRange);
            // When either range is zero the spell has no usable range band, so the plain
            // run-to-target logic is used and fleeing is skipped.
            bool isUseOld = (minRange == 0 || spellRange == 0);
            if (isUseOld)
            {
                //超出范围runTo
                if (!gameunit.IsTargetInSpellRange(spellIndex, spellTarget))
                {
                    if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                    {
                        yield return null;
                    }
                    else
                    {
                        Vector3 targetPos = spellTarget.transform.position;
                        if (IsTDCreature)
                        {

                            // TD creatures aim one unit short of the target along the line to it:
                            // a target 5 units away gives a destination 4 units from the creature.
                            Vector3 offset = spellTarget.transform.position - gameunit.transform.position;

                            offset -= offset.normalized;
                            targetPos = offset + gameunit.transform.position;
                        }
                        gameunit.RunTo(targetPos, spellTarget.characterController.radius, false);
                    }
                }
                else
                //范围内施法
                {
                    if (GameUnit.IsEnemy(spellTarget, gameunit))
                    {
                        // Notifies the target's AI, if it has one, that it is being attacked,
                        // which lets it retarget and call friends for help.
                        spellTarget.SendMessage("OnHostileSpell", gameunit, SendMessageOptions.DontRequireReceiver);
                    }

                    // Casts unless this is a multiplayer level with creature AI off and this
                    // client is not the leader; in that case the loop still ends and waits for
                    // isSpellProcessing.
                    if (!(LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                        || (FightMgr.Instance != null && FightMgr.Instance.IsLeader))
                    {
                        //转身方式：直接表现TurnTo
                        if (this.IsEnterTurn(spellTarget.transform.position))
                        {
                            yield return StartCoroutine(TurnState());
                        }
                        gameunit.Cast(spellIndex, spellTarget);
                    }
                    // Leaves the loop to wait for the spell to finish.
                    break;
                }


            }
            else
            {
                //超出范围runTo
                if (!gameunit.IsTargetInSpellRange(spellIndex, spellTarget))
                {
                    if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                    {
                        yield return null;
                    }
                    else
                    {
                        // Runs to a point past the target at the middle of the range band: with
                        // minRange 2 and spellRange 6 it is 4 units beyond the target, on the far
                        // side from the creature.
                        Vector3 targetPos = spellTarget.transform.position + (spellTarget.transform.position - gameunit.transform.position).normalized * ((minRange + spellRange) / 2);
                        if (IsTDCreature)
                        {

                            Vector3 offset = spellTarget.transform.position - gameunit.transform.position;

                            offset -= offset.normalized;
                            targetPos = offset + gameunit.transform.position;
                        }
                        gameunit.RunTo(targetPos, spellTarget.characterController.radius, false);
                    }
                }
                else
                {
                    //最近目标离怪物的距离<最小施法距离 并且 怪物没有必须释放技能的状态 则狗头军师告诉公公应该要跑路
                    if ((spellTarget.transform.position - gameunit.transform.position).magnitude < minRange && isCanScape)
                    {
                        StartCoroutine(ScapeState(spellRange, minRange, spellTarget, spellIndex));
                        yield break;
                    }
                    else
                    {
                        gameunit.Cast(spellIndex, spellTarget);
                        break;
                    }
                }
            }

            yield return null;
        }

        //等待技能结束
        while (gameunit.isSpellProcessing)
        {
            yield return null;
        }

        this.isCanScape = true;

        DistributeState();
    }

    /// <summary>
    /// Runs to a flee spot until it is reached, the creature is farther than minRange from the
    /// chased target, or a time limit passes, then returns to SpellState with the same spell.
    /// </summary>
    IEnumerator ScapeState(float spellRange, float minRange, GameUnit target, int spellIndex)
    {
        yield return null;

        // A destination left over from an earlier flee is reused and its timer is not reset.
        if (scapePos == null)
        {
            scapePos = this.GetScapePos(spellRange, minRange);
            this.scapeTimer = 0f;
        }

        // The time limit is minRange times 2 divided by 2.7: minRange 3 gives about 2.22 seconds,
        // while minRange 5 gives 3.70, which is above 3 and so becomes 2.
        float maxScapeTime = minRange * 2f / 2.7f;
        maxScapeTime = maxScapeTime > 3f ? 2 : maxScapeTime;

        while (true)
        {
            //目标失效
            if (target == null)
            {
                StartCoroutine(IdleState());
                yield break;
            }

            //逃跑超时
            if (scapeTimer > maxScapeTime)
            {
                this.isCanScape = false;
                this.scapePos = null;
                gameunit.FaceTo(target.transform.position);

                StartCoroutine(SpellState(spellIndex));
                yield break;
            }

            //逃跑目标点到达
            if (scapePos != null)
            {
                // Arrival counts within 0.8 units, matching the stopping distance passed to RunTo
                // below.
                Vector3 vy = ((Vector3)scapePos) - gameunit.transform.position;
                if (vy.magnitude < 0.8f)
                {
                    this.isCanScape = false;
                    this.scapePos = null;
                    gameunit.FaceTo(target.transform.position);

                    StartCoroutine(SpellState(spellIndex));
                    yield break;
                }
            }

            //逃离范围
            if ((gameunit.transform.position - this.curChasingTarget.transform.position).magnitude > minRange)
            {
                this.isCanScape = false;
                this.scapePos = null;
                gameunit.FaceTo(target.transform.position);

                StartCoroutine(SpellState(spellIndex));
                yield break;
            }

            if (scapePos != null)
            {
                gameunit.RunTo(((Vector3)scapePos), 0.8f, false);
                // Time accumulates only on frames that issue a run.
                scapeTimer += Time.deltaTime;
            }

            yield return null;
        }

    }

    /// <summary>
    /// Tries up to 10 random spots around the chased target at the middle of the range band,
    /// accepting the first spot with no Doodad hit nearby and with floor beneath it; if none
    /// passes, returns the creature's own position, which ScapeState treats as already reached.
    /// </summary>
    Vector3 GetScapePos(float spellRange, float minRange)
    {
        Ray ray = new Ray();
        for (int i = 0; i < 10; i++)
        {
            // The integer overload of Random.Range is used, so the angle is a whole number from 0
            // to 359.
            float angle = UnityEngine.Random.Range(0, 360);
            float offsetx = (spellRange + minRange) / 2 * Mathf.Sin(angle);
            float offsetz = (spellRange + minRange) / 2 * Mathf.Cos(angle);
            // Also writes the candidate into the scapePos field; ScapeState then overwrites it
            // with the returned value.
            scapePos = curChasingTarget.transform.position + new Vector3(offsetx, 0f, offsetz);

            ray.origin = (Vector3)scapePos;
            ray.direction = ((Vector3)scapePos) - this.gameunit.transform.position;

            RaycastHit hitInfo = new RaycastHit();
            // Builds a single-layer bit mask from the layer index.
            int oldLayer = 1 << LayerMask.NameToLayer("Doodad");
            // Casts 4 units from the candidate, pointing away from the creature, and discards the
            // candidate when a Doodad is hit.
            if (Physics.Raycast(ray, out hitInfo, 4f, oldLayer))
            {
                continue;
            }
            ray.origin = ((Vector3)scapePos) + new Vector3(0f, 10f, 0);
            ray.direction = -Vector3.up;


            int layerMask = 1 << LayerMask.NameToLayer("Floor");
            // Casts down from 10 units above the candidate over 50 units; hitting Floor accepts
            // the spot.
            if (Physics.Raycast(ray, out hitInfo, 50f, layerMask))
            {
                return (Vector3)scapePos;
            }
        }
        return gameunit.transform.position;
    }

    /// <summary>
    /// Runs toward curChasingTarget until within 1 unit, then hands over to DistributeState.
    /// </summary>
    IEnumerator RunToState()
    {
        yield return null;

        while (true)
        {
            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }

            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }

            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            //释放技能中，不再处理离战斗目标位置逻辑
            if (gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            // The loop ends once the creature is within 1 unit of the target.
            if ((gameunit.transform.position - this.curChasingTarget.transform.position).magnitude > 1)
            {
                Vector3 targetPos = this.curChasingTarget.transform.position;
                if (IsTDCreature)
                {
                    Vector3 offset = this.curChasingTarget.transform.position - gameunit.transform.position;


                    // TD creatures aim 0.8 units short of the target along the line to it.
                    offset -= 0.8f * offset.normalized;
                    targetPos = offset + gameunit.transform.position;
                }
                gameunit.RunTo(targetPos, this.curChasingTarget.characterController.radius, false);
            }

            else
                break;

            yield return null;
        }

        DistributeState();
    }

    /// <summary>
    /// Waits 2 to 3 seconds, then lets DistributeState choose again.
    /// </summary>
    IEnumerator DoNonthingState()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));
        DistributeState();
    }

    /// <summary>
    /// Picks the next combat state at random. With continuousDissociate on and ChaseRate above 1,
    /// any non-chase outcome is followed by a forced chase. Otherwise a roll of 0..99 at or below
    /// ChaseRate chases. Under the old rule, with ChaseRate 30, rolls 31..70 dissociate and 71..99
    /// wait. Under the new rule a second roll gives a 51% chance to dissociate.
    /// </summary>
    void DistributeState()
    {
        if (!this.isLastChase && this.continuousDissociate && this.ChaseRate > 1)
        {
            this.isLastChase = true;
            StartCoroutine(ChaseState());
        }
        else
        {
            int rnd = UnityEngine.Random.Range(0, 100);

            if (rnd <= ChaseRate)
            {
                this.isLastChase = true;
                StartCoroutine(ChaseState());
                return;
            }
            else
            {
                this.isLastChase = false;
                if (isUseNewDistributeRule)
                {
                    if (UnityEngine.Random.Range(0, 100) <= 50)
                    {
                        StartCoroutine(isUseNewDissociate ? NewDissociateState() : DissociateState());
                        return;
                    }
                    else
                    {
                        StartCoroutine(DoNonthingState());
                        return;
                    }
                }
                else if (rnd <= 70)
                {
                    StartCoroutine(isUseNewDissociate ? NewDissociateState() : DissociateState());
                    return;
                }
                else
                {
                    StartCoroutine(DoNonthingState());
                    return;
                }
            }
        }
    }

    //分离状态(跟随目标周围走动3s)
    IEnumerator DissociateState()
    {
        yield return null;

        // Marks the Creature as dissociating until the walk and pause are over.
        gameunit.IsDissociateStage = true;

        while (true)
        {
            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            // This loop only waits out the guards above and an active hit reaction, then moves on.
            if (!gameunit.BehitTimer.IsActive() || gameunit.BehitTimer.IsTimeOut())
            {
                break;
            }

            yield return null;
        }

        // Keeps an invalid target only until a replacement is found within agroRadius; with none,
        // the AI returns to idle.
        if (!IsValidTarget(curChasingTarget))
        {
            GameUnit target = gameunit.FindNearestEnemy(agroRadius);
            if (target != null)
            {
                curChasingTarget = target;
            }
            else
            {
                curChasingTarget = null;
                gameunit.IsDissociateStage = false;
                StartCoroutine(IdleState());
                yield break;
            }
        }

        float theta = UnityEngine.Random.Range(0f, (float)Math.PI);
        float radius = 2f;
        // With theta between 0 and pi, the offset is x from 0 to 4 and z from 0.3 to 2.3 in world
        // axes; theta = pi/2 gives (2, 0, 2.3).
        Vector3 DestPos = transform.position + new Vector3(2f + Mathf.Cos(theta) * radius, 0f, Mathf.Sin(theta) * radius + 0.3f);
        if (isDissociateFace)
        {
            gameunit.FaceToImmediate(DestPos);
        }
        else
        {
            gameunit.FaceToImmediate(this.curChasingTarget.transform.position);
        }


        if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
        {
            yield return null;
        }
        else
        {
            //移动距离
            gameunit.RunTo(DestPos, 0.2f, false);
        }
        // Waits 2 to 3 seconds whether or not the spot was reached.
        yield return new WaitForSeconds(UnityEngine.Random.Range(2f, 3f));


        gameunit.IsDissociateStage = false;

        // The target can be cleared during the wait, for example through its safe reference.
        if (this.curChasingTarget == null)
        {
            StartCoroutine(IdleState());
            yield break;
        }
        gameunit.FaceToImmediate(this.curChasingTarget.transform.position);
        DistributeState();

    }

    // 更改分离状态
    IEnumerator NewDissociateState()
    {
        yield return null;

        gameunit.IsDissociateStage = true;

        // Chooses a spot 4 to 5 units away, always on the positive z side because sin is not
        // negative for theta between 0 and pi.
        float radius = UnityEngine.Random.Range(4f, 5f);
        float theta = UnityEngine.Random.Range(0f, (float)Math.PI);

        float xMove = Mathf.Cos(theta) * radius;
        // Small x offsets are pushed out to at least 0.8 units: radius 4 and theta 1.5 give cos
        // times 4 of about 0.28, which becomes 0.8.
        if (xMove < 0 && xMove > -0.8f)
        {
            xMove = -0.8f;
        }
        if (xMove > 0 && xMove < 0.8f)
        {
            xMove = 0.8f;
        }
        Vector3 destPos = transform.position + new Vector3(xMove, 0f, Mathf.Sin(theta) * radius);

        Vector3 moveVec = destPos - transform.position;
        // Time limit equal to the travel time at the current speed: about 4.07 units at 2.4 gives
        // about 1.7 seconds. The timer also counts frames spent in the guards below.
        float maxMoveTime = moveVec.magnitude / gameunit.MoveSpeed;
        float moveTimer = 0f;

        while (true)
        {
            moveTimer += Time.deltaTime;

            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            gameunit.RunTo(destPos, 0.2f, false);

            // Stops within 0.2 units of the spot or when the time limit runs out, whichever comes
            // first.
            if ((destPos - this.transform.position).magnitude < 0.2f)
            {
                break;
            }

            if (moveTimer >= maxMoveTime)
            {
                break;
            }

            yield return null;
        }

        if (this.curChasingTarget != null)
        {
            gameunit.FaceToImmediate(this.curChasingTarget.transform.position);
        }

        // Pauses 1 to 2 seconds before releasing the dissociate flag.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1f, 2f));

        gameunit.IsDissociateStage = false;

        if (this.curChasingTarget == null)
        {
            StartCoroutine(IdleState());
            yield break;
        }

        DistributeState();
    }

    //追踪状态
    IEnumerator ChaseState()
    {
        yield return null;

        while (true)
        {
            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            //释放技能中，不再处理离战斗目标位置逻辑
            while (gameunit.isSpellProcessing)
            {
                yield return null;
            }

            // A dead or invincible target is replaced by the nearest enemy, and the new target is
            // evaluated on the next frame.
            if (IsValidTarget(curChasingTarget) == false)
            {
                GameUnit target = gameunit.FindNearestEnemy(agroRadius);
                if (target != null)
                {
                    curChasingTarget = target;
                    gameunit.FaceTo(target.transform.position);
                    yield return null;
                    continue;
                }
                else
                {
                    curChasingTarget = null;
                    StartCoroutine(IdleState());
                    yield break;
                }
            }

            // A result of -1 means no spell is ready, so the creature moves or holds position
            // instead.
            int spellIndex = spellCastRule.SelectSpell(gameunit, curChasingTarget);

            //施放技能
            if (spellIndex != -1)
            {
                if (curChasingTarget != null)
                {
                    gameunit.FaceTo(curChasingTarget.transform.position);
                }

                StartCoroutine(SpellState(spellIndex));
                yield break;
            }

            //距离太远，追踪
            if (!spellCastRule.AllSpellInRange(gameunit, curChasingTarget))
            {
                if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                {
                    yield return null;
                }
                else if (isChaseRun)
                {
                    gameunit.RunTo(curChasingTarget.transform.position, curChasingTarget.characterController.radius - 0.2f, false);
                }
            }
            //Idle
            else
            {
                // In range with nothing to cast, bosses turn toward the target while other
                // creatures wait 0.1 seconds.
                if (gameunit.IsBoss)
                {
                    if (IsEnterTurn(curChasingTarget.transform.position))
                    {
                        yield return StartCoroutine(TurnState());
                    }
                }
                else
                {
                    yield return new WaitForSeconds(0.1f);
                }

                if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                {
                    if (FightMgr.Instance != null && FightMgr.Instance.IsLeader)
                    {
                        // In a multiplayer level with AI off, only the leader stops the creature
                        // and sends the stop and its position and rotation over the network.
                        msg.MsgWalk.SendRoleStopWalk(gameunit.pid, gameunit.creatureID, gameunit.transform.position,
                                                     gameunit.transform.eulerAngles);
                        gameunit.Stop();
                    }
                    else
                    {
                        yield return null;
                    }
                }
                else
                {
                    gameunit.Stop();
                }
            }

            yield return null;
        }
    }

    //taunt状态
    IEnumerator TauntState(GameUnit target)
    {
        // Attacks the given target alone until the Creature's taunt flag is cleared or the target
        // dies, then returns to DistributeState.
        while (true)
        {
            if (gameunit == null)
            {
                yield break;
            }

            //被影响的gameobject自己取消了taunt状态，不再嘲讽
            if (!gameunit.taunt)
            {
                //恢复成正常状态
                DistributeState(); 
                yield break;
            }

            if (gameunit.IsFloating())
            {
                yield return null;
                continue;
            }
            if (FightMgr.pause && !ignorePause)
            {
                yield return null;
                continue;
            }
            if (FightMgr.IsGameOver)
            {
                yield return null;
                continue;
            }

            if (target == null || target.isDead || !gameunit.taunt)
            {
                //恢复成正常状态
                DistributeState();
                yield break;
            }

            if (gameunit.isSpellProcessing)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsBoss && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.IsElite && gameunit.isWeak)
            {
                yield return null;
                continue;
            }

            if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
            {
                yield return null;
                continue;
            }

            // Waits without moving while no spell is available against the taunt target.
            int spellIndex = spellCastRule.SelectSpell(gameunit, target);
            if (spellIndex == -1)
            {
                yield return null;
                continue;
            }

            if (!gameunit.IsTargetInSpellRange(spellIndex, target))
            {
                if (LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                {
                    yield return null;
                }
                else
                {
                    Vector3 targetPos = target.transform.position;
                    if (IsTDCreature)
                    {

                        Vector3 offset = target.transform.position - gameunit.transform.position;

                        offset -= offset.normalized;
                        targetPos = offset + gameunit.transform.position;
                    }
                    // Same approach as SpellState: TD creatures stop one unit short of the target.
                    gameunit.RunTo(targetPos, target.characterController.radius, false);
                }
            }
            else
            {
                if (GameUnit.IsEnemy(target, gameunit))
                {
                    target.SendMessage("OnHostileSpell", gameunit, SendMessageOptions.DontRequireReceiver);
                }

                // Casting follows the same multiplayer leader rule as SpellState; the loop keeps
                // casting as spells become available.
                if (!(LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
                    || (FightMgr.Instance != null && FightMgr.Instance.IsLeader))
                {
                    gameunit.Cast(spellIndex, target);
                }
            }

            yield return null;
        }
    }

    //被无视
    bool IsValidTarget(GameUnit target)
    {
        // Null, dead and invincible units are all invalid, so invincible units are never chosen or
        // kept as targets here.
        return target != null && !target.isDead && !target.invincible;
    }

    /// <summary>
    /// Stops every state coroutine and disables the component; Activate enables it again.
    /// </summary>
    void OnDead()
    {
        StopAllCoroutines();
        enabled = false;
    }

    public void StopAI()
    {
        StopAllCoroutines();
        enabled = false;
    }

    /// <summary>
    /// Damage can retarget the creature and fire HP-threshold spells; a TD creature on a TD stage
    /// ignores both.
    /// </summary>
    void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
        if (IsTDCreature || IsTDWCreature)
        {
            if (LevelGuardScript.IsInTDStage())
            {
                return;
            }
        }

        //自己没有激活战斗，被攻击的时候进入战斗状态
        if(curChasingTarget == null && IsValidTarget(getDmgEventParam.source))
        {
            curChasingTarget = getDmgEventParam.source;
        }
        else if(curChasingTarget != getDmgEventParam.source && IsValidTarget(getDmgEventParam.source))
        {
            // Another attacker takes over only if the current target has not hit for more than 5
            // seconds: a hit from the target at 10 s blocks a switch at 13 s but allows one at 16
            // s.
            if(Time.realtimeSinceStartup - fLastAtkTime > 5f)
            {
                curChasingTarget = getDmgEventParam.source;
                fLastAtkTime = Time.realtimeSinceStartup;
            }
        }
        else if(curChasingTarget == getDmgEventParam.source)
        {
            // Each hit from the current target renews the 5-second window.
            fLastAtkTime = Time.realtimeSinceStartup;
        }

        //可能出现为NULL 被清空了AI
        if (gameunit == null)
        {
            return;
        }

        //Elite 0血后不触发血量类技能
        if (gameunit.IsBoss == true && gameunit.isWeak == true)
        {
            return;
        }

        if (gameunit.IsElite && gameunit.isWeak == true)
        {
            return;
        }

        //设计器施法技能（设计器里记录血量施法技能，HP 20 %）
        if (vecSkillTrigger != null && vecSkillTrigger.Length > 0)
        {
            // Fraction of health left: 200 of 1000 gives 0.2, which fires any trigger with a
            // threshold of 0.2 or more.
            float hpPercent = gameunit.hp / gameunit.maxHp;
            for (int i = 0; i < vecSkillTrigger.Length; i++)
            {
                if (hpPercent <= vecSkillTrigger[i].fHpPercent && vecSkillTrigger[i].spell != null)
                {
                    StartCoroutine(CastHPTriggerSpell(vecSkillTrigger[i].spell));
                    // Clearing the spell makes each trigger fire once; one big hit can fire
                    // several triggers in the same call.
                    vecSkillTrigger[i].spell = null;    //每个技能只触发一次
                }
            }
        }
    }

    //技能被打断触发  情况1：技能被打断
    IEnumerator CastHPTriggerSpell(NormalSpellBase spell)
    {
        while (gameunit.isSpellProcessing)  //打断应立即触发 暂屏蔽
        {
            yield return null;
        }
        if (!(LevelBase.IsMultiPlayerLevel() && LevelBase.IsNormalCreatureAIOn == false)
            || (FightMgr.Instance != null && FightMgr.Instance.IsLeader))
        {
            spell.Cast(curChasingTarget);  //释放技能 情况2
        }
        yield return null;
    }

    //被敌人攻击
    void OnHostileSpell(GameUnit source)
    {
        if (IsTDCreature || IsTDWCreature)
        {
            if (LevelGuardScript.IsInTDStage())
            {
                return;
            }
        }

        //自己没有激活战斗，被攻击的时候进入战斗状态
        if (curChasingTarget == null && IsValidTarget(source))
        {
            curChasingTarget = source;
        }

        // Friends are called whether or not this creature took the source as its target.
        CallHelp(source);
    }

    void CallHelp(GameUnit target)
    {
        if (gameunit == null)
        {
            return;
        }

        // Each friend in callHelpRadius gets HandleCallingHelp; a unit without a handler is
        // skipped.
        var friends = gameunit.FindFriendsInRadius(callHelpRadius);
        foreach (GameUnit friend in friends)
        {
            friend.SendMessage("HandleCallingHelp", target, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// A helper without a target takes the attacker and calls its own friends, so the alert spreads
    /// outward; units that already have a target do not pass it on, which ends the chain.
    /// </summary>
    void HandleCallingHelp(GameUnit target)
    {
        if (IsTDCreature || IsTDWCreature)
        {
            if (LevelGuardScript.IsInTDStage())
            {
                return;
            }
        }

        if (curChasingTarget == null && IsValidTarget(target))
        {
            curChasingTarget = target;
            CallHelp(target);
        }
    }

    void OnAlert()
    {
        // The chat is attempted 1.5 seconds after the creature first notices a target.
        Invoke("TrySendChat", 1.5f);
    }

    void TrySendChat()
    {
        if (gameunit.isDead)
        {
            return;
        }

        Creature gameunitTemp = gameunit;
        if (gameunitTemp == null)
        {
            return;
        }

        CreatureTemplate creatureTemp = TemplateDict<int, CreatureTemplate>.GetTemplate(gameunitTemp.creatureEntry);
        if (creatureTemp == null)
        {
            return;
        }

        HudTarget hudTarget = gameunit.hudTarget;
        if (hudTarget == null)
        {
            return;
        }

        if (hudTarget.hudPanel == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(creatureTemp.chatId))
        {
            return;
        }

        if (creatureTemp.chatChance <= 0.0f)
        {
            return;
        }

        // chatId holds ids separated by ';', and one is picked uniformly at random.
        string[] chatIds = creatureTemp.chatId.Split(';');
        if (chatIds.Length == 0)
        {
            return;
        }

        // chatChance is a probability: 0.3 shows a line about 30% of the time.
        float rnd = UnityEngine.Random.Range(0.0f, 1.0f);
        if (rnd < creatureTemp.chatChance)
        {
            string chatId = chatIds[UnityEngine.Random.Range(0, chatIds.Length)];
            string chatContent = string.Empty;
            CreatureChatTemplate chatTemp = TemplateDict<string, CreatureChatTemplate>.GetTemplate(chatId);
            if (chatTemp != null)
            {
                chatContent = chatTemp.chat;
            }
            // An id with no chat template still adds a floating text, with empty content.
            hudTarget.hudPanel.AddFloatingText(chatContent, (int)GameUnitFloatingTextStyles.Chat);
        }
    }

    /// <summary>
    /// Returns true when the target lies at least minEndAngle away from the facing direction and is
    /// not at the creature's own position; with minEndAngle 10, a target 15 degrees off returns
    /// true.
    /// </summary>
    protected bool IsEnterTurn(Vector3 targetPos)
    {
        Vector3 unitForward = this.gameunit.gameObject.transform.forward;
        Vector3 targetDirect = targetPos - this.gameunit.gameObject.transform.position;
        float angle = Vector3.Angle(targetDirect, unitForward);

        if (targetDirect.magnitude < 0.01f)
            return false;

        if (angle < minEndAngle)
            return false;

        return true;
    }

    /// <summary>
    /// 切换目标，只有GameUnitTarget调用
    /// </summary>
    /// <param name="target"></param>
    public void OnFocusChangeTarget(GameUnit target)
    {
        // Stopping all coroutines and interrupting the current spell ensures TauntState is the
        // only state running.
        StopAllCoroutines();
        if (this.gameunit != null)
        {
            this.gameunit.InterruptCurrentSpell();
        }
        StartCoroutine(this.TauntState(target));
    }
}
