/*
 * Drives a summoned combat unit. Assigning parent copies the parent's combat stats and team into
 * new binding data, with HP scaled by hpRate. Start sets up navigation and the HP bar, reports the
 * spawn, ensures a spell cast rule exists and launches SimpleAI. That coroutine casts an optional
 * appear spell, then each frame targets the nearest enemy and casts whatever spell the rule
 * selects, until death, loss of the parent or the lifetime timer ends. Knockback and hurt
 * reactions are suppressed, and turning can be switched off.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class Summoned : GameUnit
{
    public Action onDestroy;
    public SpellCastRuleBase spellCastRule;
    public NormalSpellBase appearSpell;
    private GameUnit _parent;

    /// <summary>
    /// The fraction of the parent's max HP given to the summon; for example, a parent with 1000 max
    /// HP yields 400 HP and 400 max HP at the default 0.4.
    /// </summary>
    public float hpRate = 0.4f;
    public float maxExistTime = 66f;  //默认生存时间 秒
    public bool isCanTurn = true;
    public GameUnit curTarget { get; set; }
    public GameUnit parent
    {
        get { return _parent; }
        set
        {
            _parent = value;
            if (_parent != null)
            {
                bindingData = new GameUnitCombatData();
                bindingData.damage = _parent.damage;
                bindingData.hp = _parent.maxHp * hpRate;
                bindingData.maxHp = _parent.maxHp * hpRate;
                bindingData.damage = _parent.damage;
                bindingData.armor = _parent.armor;
                bindingData.crit = _parent.crit;
                bindingData.dodge = _parent.dodge;
                bindingData.critDmgRatio = _parent.critDmgRatio;
                bindingData.hit = _parent.hit;
                bindingData.magicdef = _parent.magicdef;
                bindingData.dmgReduction = _parent.dmgReduction;
                bindingData.physicdef = _parent.physicdef;
                team = _parent.team;
            }
        }
    }

    private CTimer timerDelayDead = new CTimer();  //控制达到时限后的死亡

    public override int team
    {
        get { return _team; }
        // Setting team also sets friendlyHpBar, which is true only for team 0.
        set { _team = value; friendlyHpBar = (value == 0); }
    }
    protected override void Start()  //英雄的召唤物适用
    {
        base.Start();

        // Priority 0 is the highest NavMeshAgent avoidance priority, and avoidance is turned off,
        // so the agent is not steered around other agents.
        navAgent.avoidancePriority = 0;
        navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;

        //设置血条
        autoHideHpBar = false;
        alwaysHideHpBar = false;

        LevelScript.ReportGameUnitSpawn(this);

        if (spellCastRule == null)
            this.spellCastRule = gameObject.AddComponent<DefaultSpellCastRule>();

        // Starts the lifetime countdown, which SimpleAI checks every frame.
        timerDelayDead.StartUp(maxExistTime);
        StartCoroutine(SimpleAI());
        // Once OnDead invokes this handler, destruction of the object is scheduled through
        // ExecuteAfter with a 2.0 second delay.
        onDestroy += () =>
        {
            ExecuteAfter(() =>
            {
                Destroy(gameObject);
            }, 2.0f);
        };
    }

    //************** 定制常规动作，避免被打退 ************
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
        if (isCanTurn)
            base.FaceTo(targetPos);
    }
    public override void FaceToImmediate(Vector3 targetPos)
    {
        if (isCanTurn)
            base.FaceToImmediate(targetPos);
    }

    protected override void OnDead()
    {
        base.OnDead();
        if (onDestroy != null)
        {
            onDestroy();
        }
    }
    protected override void Update()
    {
        base.Update();
    }

    IEnumerator SimpleAI()
    {
        if (appearSpell != null)
        {
            //出场特效
            curTarget = FindNearestEnemy();
            // The appear spell targets the nearest enemy at spawn. After a 0.5 second wait, the
            // coroutine yields frame by frame while the Appear animation plays.
            appearSpell.Cast(curTarget);//出现魔法

            yield return new WaitForSeconds(0.5f);
            while (IsCurrrentAnimationName("Appear"))
            {
                yield return null;
            }
        }

        while (true)
        {
            if (isDead)
                break;

            // A missing parent destroys the summon at once, without going through hp or OnDead.
            if (this.parent == null)
            {
                Destroy(gameObject);
                break;
            }

            if (timerDelayDead.IsActive() && timerDelayDead.IsTimeOut())//存在时间到
            {
                // Expiry sets hp to 0 and stops this loop instead of destroying the object
                // directly.
                hp = 0;
                break;
            }

            //放技能是不处理逻辑，自己放自己的
            if (isSpellProcessing)
            {
                // While a spell is running, the loop only yields, so target selection resumes once
                // the spell finishes.
                yield return null;
                continue;
            }
            curTarget = FindNearestEnemy();//寻找敌人

            int spellIndex = spellCastRule.SelectSpell(this, curTarget);
            // A result of -1 means the rule chose no spell. A chosen spell is cast only when its
            // target is in range; otherwise the frame passes and selection repeats.
            if (spellIndex != -1)
            {
                GameUnit spellTarget = SelectTarget(spellIndex, curTarget);
                if (IsTargetInSpellRange(spellIndex, spellTarget))
                {
                    Cast(spellIndex, spellTarget);//放技能
                }
            }
            yield return null;
        }

    }
}
