/*
 * Area spell whose hit circle is centred forwardoffset units in front of the caster; that centre
 * is recomputed into vTargetPos each time a warning, hit or server hit needs it. OnSpellFace turns
 * the caster first: along the joystick for the locally controlled warrior, or toward the best
 * nearby enemy otherwise. OnSpellStart then plays the animation and applies the caster and friend
 * effects. Local hits may spawn a ground effect whose trap components are bound back to this
 * spell, then damage enemies within damageCircleRadius either at once or after delayhit through a
 * coroutine. The networked path sends a hit message listing target pids, and HitTargetFromServer
 * applies the damage results the server returns.
 */
using UnityEngine;
using System.Collections;

public class AreaDamageAtForwardOffset : NormalSpellBase
{
    /// <summary>
    /// Reports range to the base class as this spell's reach.
    /// </summary>
    public override float spellRantrge { get{return range;} }

    /// <summary>
    /// Applied to each hit enemy after its damage; may be left null.
    /// </summary>
    public SpellEffectBase additionalEffect;

    //预制体 攻击时的魔法阵特效id  陷阱出来时的特效id
    public int groundEffectId;

    /// <summary>
    /// Ground effect used when the caster is mirrored; OnSpellStart replaces a 0 here with
    /// groundEffectId.
    /// </summary>
    public int mirrorRroundEffectId;

    public int hurtEffectId;

    public int soundId;

    /// <summary>
    /// When set, applied once to the caster itself at spell start.
    /// </summary>
    public SpellEffectBase EffectOnCaster;
    /// <summary>
    /// When set, applied at spell start to each friend found within rangeEffectOnCasterFriend.
    /// </summary>
    public SpellEffectBase EffectOnCasterFriend;

    /// <summary>
    /// Seconds to wait before damage is dealt; values at or below 0.0001 count as no delay.
    /// </summary>
    public float delayhit;

    public float range = 2;

    public string stateName = "StateName";


    //触发技能的时候产生的伤害圈
    public float damageCircleRadius = 3f;

    /// <summary>
    /// Distance from the caster to the centre of the hit circle along its forward direction, e.g. a
    /// caster at (0,0,0) facing +z with offset 1 gives a centre of (0,0,1).
    /// </summary>
    public float forwardoffset = 1;

    public float rangeEffectOnCasterFriend = 1;

    /// <summary>
    /// Shared by the warning, the immediate hits and the delayed hits; coroutines read it only
    /// after their wait, so they use whatever value it holds at that moment.
    /// </summary>
    private Vector3 vTargetPos = Vector3.zero;

    /// <summary>
    /// When false, OnSpellFace leaves the caster's facing untouched.
    /// </summary>
    public bool isTurn = true;

    public override void Init( GameUnit caster)
    {
        base.Init(caster);

        InitSpellEffectFormulaFloat(additionalEffect);

        InitSpellEffectFormulaFloat(EffectOnCaster);
        InitSpellEffectFormulaFloat(EffectOnCasterFriend);
    }

    protected override void OnSpellFace()
    {
        if (isTurn)
        {
            // Joystick facing applies only when this caster is the active warrior and the joystick
            // is in use.
            bool isSelfPlayer = caster == FightMgr.Instance.activeWarrior && KofJoystickEvent.IsWorking();
            // In a PK battle, a combined sub-spell always takes the automatic facing branch.
            if ( ControllerPKBattle.Instance != null && combinSubSpell) { isSelfPlayer = false; }
            //防止影响到别的角色
            if (isSelfPlayer)
            {
                // Turns the caster toward a point one joystick direction away from its position.
                Vector3 jsDir = KofJoystickEvent.VelocityDir();
                caster.FaceToImmediate(caster.transform.position + jsDir);
            }
            else
            {
                //如果是AI，并不关心攻击圈是否需要扩大

                GameUnit[] vecTargets = caster.FindEnemiesInRadius(range);

                // With no enemies in range, the facing stays as it is.
                if (vecTargets.Length > 0)
                {
                    if (vecTargets.Length >= 2)
                    {
                        // Tracks the two living enemies with the smallest angle from the caster's
                        // current forward; 360 starts above any Vector3.Angle result, which is at
                        // most 180.
                        float a1 = 360;
                        float a2 = 360;
                        int index1 = -1;
                        int index2 = -1;
                        Vector3 targetPos1;
                        Vector3 targetPos2;

                        // Example: angles 30, 10 and 50 end with a1 10 (the second enemy) and a2
                        // 30 (the first enemy), while 50 beats neither.
                        for (int i = 0; i < vecTargets.Length; i++)
                        {
                            if (vecTargets[i] == null || vecTargets[i].isDead)
                            {
                                continue;
                            }
                            float tempAngle = Vector3.Angle(caster.transform.forward, vecTargets[i].transform.position - caster.transform.position);

                            // A new best pushes the old best down into second place.
                            if (tempAngle < a1)
                            {
                                a2 = a1;
                                index2 = index1;
                                a1 = tempAngle;
                                index1 = i;
                            }
                            else if (tempAngle < a2)
                            {
                                a2 = tempAngle;
                                index2 = i;
                            }
                        }

                        // If every entry was null or dead, the caster does not turn.
                        if (index1 == -1)
                        {
                            return;
                        }
                        //只有一个人的时候就面向那个人
                        if (index2 == -1)
                        {
                            caster.FaceToImmediate(vecTargets[index1].transform.position);
                            return;
                        }

                        //如果两个角度差不多，哪个离得近就面向谁
                        if (Mathf.Abs(a1 - a2) < faceToAngle)
                        {
                            // faceToAngle comes from the base class; when the two smallest angles
                            // differ by less than it, distance decides instead of angle.
                            targetPos1 = vecTargets[index1].transform.position - caster.transform.position;
                            targetPos2 = vecTargets[index2].transform.position - caster.transform.position;

                            // On equal distances, <= keeps the smaller-angle enemy.
                            int index = (targetPos1.magnitude <= targetPos2.magnitude) ? index1 : index2;
                            caster.FaceToImmediate(vecTargets[index].transform.position);
                        }
                        else//否则就面向离自己最近的那个方向
                        {
                            // Otherwise the smallest-angle enemy wins, even if it is farther away.
                            caster.FaceToImmediate(vecTargets[index1].transform.position);
                        }
                    }
                    else
                    {
                        // A single result is faced without the dead check used in the loop above.
                        if (vecTargets[0] != null)
                        {
                            caster.FaceToImmediate(vecTargets[0].transform.position);
                        }
                    }
                }
            }
        }        
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        // This fallback runs at every spell start, so a mirrored caster with no mirror id set uses
        // the normal ground effect.
        if (mirrorRroundEffectId == 0) { mirrorRroundEffectId = groundEffectId; }
        if (EffectOnCaster != null)
        {            
            EffectOnCaster.DoEffect(caster,caster);
        }

        if (EffectOnCasterFriend != null)
        {
            GameUnit[] vecUnits = caster.FindFriendsInRadius((float)rangeEffectOnCasterFriend);
            for (int i = 0; i < vecUnits.Length; i++)
            {
                // Each friend receives the effect with the caster passed as its source.
                EffectOnCasterFriend.DoEffect(vecUnits[i], caster);
            }
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        //选择一个敌人，每次都只攻击一个目标
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }

        //如果没有敌人，就尝试选择周围一个可攻击的敌人
        return caster.FindNearestEnemy();
    }


    protected override GameUnit[] SelectSpellTarget()
    {
        // Default and Judge both use the height-aware search, while other judgeHighType values
        // search by radius alone; both searches shrink range by RANGE_FIX.
        if (judgeHighType == JudgeHighType.Default || judgeHighType == JudgeHighType.Judge)
        {
            return caster.FindEnemiesInRadiusJudgeHigh(range - RANGE_FIX);
        }
        return caster.FindEnemiesInRadius(range - RANGE_FIX);
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        if (target == null){
            return false;
        }
        
        // Bosses and elites can also pass on a plain centre distance under range minus RANGE_FIX,
        // before falling back to the overlap test used for every unit.
        if (target.IsBoss || target.IsElite)
        {
            if (Vector3.Distance(target.transform.position, caster.transform.position) < range - RANGE_FIX)
            {
                return true;
            }
        }

        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
        // The warning circle matches the damage circle: the same radius and the same
        // forward-offset centre.
        vTargetPos = base.transform.position + base.transform.forward.normalized * forwardoffset;
        ShowCircleWarningAtPosition(damageCircleRadius, SpellWarningType.Hostile, vTargetPos);
    }

    protected override void OnHitTarget()
    {       
        // Limits the hit sound to the first damaged enemy of each hit; if no enemy is hit, no
        // sound plays.
        bool isPlaySound = false;

        vTargetPos = base.transform.position + base.transform.forward.normalized * forwardoffset;

        // At most one ground effect spawns: the normal one for an unmirrored caster or the mirror
        // one for a mirrored caster, each only when its id is non-zero.
        if (groundEffectId != 0 && !caster.isMirrored)
        {
            // The callback receives the spawned object and links any periodic damage or heal trap
            // on it back to this spell and caster; either trap, both or neither may be present.
            EffectCreator.CreateEffectAt(groundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
            {


                PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                if (trap != null)
                {
                    trap.casterSpell = this;
                    trap.caster = caster;
                }


                PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
                if (healTrap != null)
                {
                    healTrap.casterSpell = this;
                    healTrap.caster = caster;
                }

            });
        }
        else if (mirrorRroundEffectId != 0 && caster.isMirrored)
        {
            EffectCreator.CreateEffectAt(mirrorRroundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
            {


                PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                if (trap != null)
                {
                    trap.casterSpell = this;
                    trap.caster = caster;
                }


                PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
                if (healTrap != null)
                {
                    healTrap.casterSpell = this;
                    healTrap.caster = caster;
                }

            });
        }

        

        // With a delay, all damage, effects and sound move into the coroutine, which scans for
        // targets again after waiting.
        if (delayhit > 0.0001f)
        {
            StartCoroutine(delayHitTarget());
        }
        else
        {
            GameUnit[] vecTargets = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
            foreach (GameUnit target in vecTargets)
            {
                //不能打到高空的对象
                if (target.IsTooHigh())
                {
                    continue;
                }

                // Order per enemy: damage first, then the local end-of-hit hook, then the extra
                // effect and the hurt animation.
                caster.DamageTarget(target, GetStandardDmgAmount());
                DoEnemyHitInLocalEnd(target);


                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(target,caster);
                }
                target.PlayHurt(hurtEffectId);
                if (!isPlaySound)
                {
                    caster.soundSource.PlaySound(soundId);
                    isPlaySound = true;
                }
            }
        }
    }


    protected override void OnHitBackTarget(float v)
    {
        // Hit-back requires a current target, yet it pushes every enemy in the circle, not just
        // that target.
        if (curTarget == null)
        {
            return;
        }

        vTargetPos = base.transform.position + base.transform.forward.normalized * forwardoffset;
        GameUnit[] vecTargets = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
        for (int i = 0; i < vecTargets.Length; i++)
        {
            if (vecTargets[i] == null)
            {
                continue;
            }
            // Each non-null enemy in the circle is pushed; there is no height filter here.
            vecTargets[i].HitBack(caster, v);            
        }
    }

    protected override void OnHitTargetFly(float time, float distance, float height,float height2 =0)
    {
        bool isPlaySound = false;
        vTargetPos = base.transform.position + base.transform.forward.normalized * forwardoffset;
        // Same ground-effect choice as in OnHitTarget.
        if (groundEffectId != 0 && !caster.isMirrored)
        {
            EffectCreator.CreateEffectAt(groundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
            {

                PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                if (trap != null)
                {
                    trap.casterSpell = this;
                    trap.caster = caster;
                }


                PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
                if (healTrap != null)
                {
                    healTrap.casterSpell = this;
                    healTrap.caster = caster;
                }

            });
        }
        else if (mirrorRroundEffectId != 0 && caster.isMirrored)
        {
            EffectCreator.CreateEffectAt(mirrorRroundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
            {

                PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                if (trap != null)
                {
                    trap.casterSpell = this;
                    trap.caster = caster;
                }


                PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
                if (healTrap != null)
                {
                    healTrap.casterSpell = this;
                    healTrap.caster = caster;
                }

            });
        }

        if (delayhit > 0.0001f)
        {
            // The fly parameters are passed along so the coroutine can replay them after the
            // delay.
            StartCoroutine(delayHitTarget(HIT_MODE.FLY, time, distance, height ,height2));
        }
        else
        {
            // Immediate fly hits skip the too-high check that OnHitTarget and the coroutine apply.
            GameUnit[] vecTargets = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
            foreach (GameUnit target in vecTargets)
            {
                caster.DamageTarget(target, GetStandardDmgAmount());

                DoEnemyHitInLocalEnd(target);

                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(target,caster);
                }

                target.PlayHitFly(caster, time, distance, height ,height2);

                if (!isPlaySound)
                {
                    caster.soundSource.PlaySound(soundId);
                    isPlaySound = true;
                }
            }
        }
    }

    /// <summary>
    /// Delayed path shared by normal and fly hits, with hitmode choosing the hurt or the launch
    /// animation. Here DoEnemyHitInLocalEnd runs last, after the sound, whereas the immediate paths
    /// call it right after damage.
    /// </summary>
    protected IEnumerator delayHitTarget(HIT_MODE hitmode = HIT_MODE.NORMAL, float time=0, float distance =0, float height =0, float height2=0)
    {
        bool isPlaySound = false;

        // Targets are looked up only after the wait, so units count by where they stand when the
        // coroutine resumes, not where they stood when it started.
        yield return new WaitForSeconds(delayhit);

        GameUnit[] vecTargets = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);

        for (int index =0; index<vecTargets.Length; index++)
        {
            GameUnit target = vecTargets[index];

            //不能打到高空的对象
            if (target.IsTooHigh())
            {
                continue;
            }

            caster.DamageTarget(target, GetStandardDmgAmount());

            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(target,caster);
            }

            if (hitmode == HIT_MODE.NORMAL)
            {
                target.PlayHurt(hurtEffectId);
            }
            else if (hitmode == HIT_MODE.FLY)
            {
                target.PlayHitFly(caster, time, distance, height ,height2);
            }

            if (!isPlaySound)
            {
                caster.soundSource.PlaySound(soundId);
                isPlaySound = true;
            }
            DoEnemyHitInLocalEnd(target);
        }
    }

    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        bool isPlaySound = false;

        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            //攻击目标
            GameUnit target = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            // Ids the client cannot resolve are skipped, and the single sound then goes to the
            // first unit that does resolve.
            if (target == null)
            {
                continue;
            }
            // Damage, hit result and remaining hp come from the server; nothing is computed
            // locally here.
            target.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            DoEnemyHitInLocalEnd(target);

            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(target,caster);
            }

            if (hitMode == (short)HIT_MODE.FLY)
            {
                // Fly parameters arrive scaled by 10000, so param3 25000 gives a distance of 2.5.
                float fFirstHeight = param1 / 10000.0f;
                float fSecondHeight = param2 / 10000.0f;
                float distance = param3 / 10000.0f;
                float height = param4 / 10000.0f;
                target.PlayHitFly(caster, fFirstHeight, fSecondHeight, distance, height);

                if (hurtEffectId != 0)
                {
                    // The mirror variant of the hurt effect is used only in fly mode; normal mode
                    // relies on PlayHurt alone.
                    target.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt", null);
                }

            }
            else
            {
                target.PlayHurt(hurtEffectId);
            }


            if (!isPlaySound)
            {
                caster.soundSource.PlaySound(soundId);
                isPlaySound = true;
            }

        }
    }

    /// <summary>
    /// Delayed counterpart of the immediate server report: it waits delayhit, scans around
    /// vTargetPos as it stands at that moment, and sends one hit message, forwarding the int
    /// arguments unchanged as the message parameters.
    /// </summary>
    protected IEnumerator delayHitTargetInServer(short hitMode , int time, int distance, int height, int height2 )
    {
        yield return new WaitForSeconds(delayhit);

        GameUnit[] vecUnits = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
        // A message is sent whenever any enemy is in the circle, even if every one is filtered out
        // and nNum stays 0; with no enemies, nothing is sent.
        if (vecUnits.Length > 0)
        {
            int nNum = 0;
            // Sized for every unit found; only the first nNum entries hold pids.
            int[] vecHits = new int[vecUnits.Length];
            for (int i = 0; i < vecUnits.Length; i++)
            {
                if (vecUnits[i].IsTooHigh())
                {
                    continue;
                }

                //隐身需要排除出去
				if (vecUnits[i].invisible)
				{	
					continue;
				}

                vecHits[nNum] = vecUnits[i].pid;
                nNum++;
            }
            msg.MsgSkill msgSkill = new msg.MsgSkill();
            msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, time, distance, height, height2);
            msgSkill.SendMsg();
        }


    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Fly and normal modes run the same steps and differ only in the hitMode they pass on; any
        // other mode does nothing.
        if (hitMode == (short)HIT_MODE.FLY)
        {
            // Recomputed here so that both the ground effect and any later coroutine use the
            // caster's current forward.
            vTargetPos = base.transform.position + base.transform.forward.normalized * forwardoffset;
            // Unlike the local hit, this ignores isMirrored and always uses groundEffectId.
            if (groundEffectId != 0)
            {
                // In a PK battle with isHideEffect on, the ground effect is hidden when the active
                // warrior belongs to a different player than the casting warrior; a caster that is
                // not a Warrior always shows it.
                bool isEffect = true;
                if (caster is Warrior)
                {
                    var hitwarrior = caster as Warrior;
                    if (ControllerPKBattle.Instance != null && ControllerPKBattle.Instance.isHideEffect
                        && FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard.player != null
                        && FightMgr.Instance.activeWarrior.warriorCard.player.pid != hitwarrior.warriorCard.player.pid)
                    {
                        isEffect = false;
                    }
                }
                
                if (isEffect){
                    EffectCreator.CreateEffectAt(groundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
                    {


                        PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                        if (trap != null)
                        {
                            // The trap receives the server hit mode and the raw params along with
                            // its caster binding.
                            trap.SetSeverType(hitMode, param1, param2, param3, param4);

                            trap.casterSpell = this;
                            trap.caster = caster;
                        }


                        PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
                        if (healTrap != null)
                        {
                            healTrap.casterSpell = this;
                            healTrap.caster = caster;
                        }

                    });
                }  
            }

            // With a delay, the scan and the message move to delayHitTargetInServer, while the
            // ground effect above still appears at once.
            if (delayhit > 0.0001f)
            {
                StartCoroutine(delayHitTargetInServer(hitMode,param1,param2,param3,param4));
            }
            else
            {
                // Same filtering as the coroutine: too-high and invisible enemies are left out of
                // vecHits.
                GameUnit[] vecUnits = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
                if (vecUnits.Length > 0)
                {
                    int nNum = 0;
                    int[] vecHits = new int[vecUnits.Length];
                    for (int i = 0; i < vecUnits.Length; i++)
                    {
                        if (vecUnits[i].IsTooHigh())
                        {
                            continue;
                        }

                        //隐身需要排除出去
                        if (vecUnits[i].invisible)
                        {
                            continue;
                        }

                        vecHits[nNum] = vecUnits[i].pid;
                        nNum++;
                    }
                    msg.MsgSkill msgSkill = new msg.MsgSkill();
                    // Sends the caster pid, the caster position and skillentry with the filtered
                    // pid list; param1 to param4 go out untouched.
                    msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
                    msgSkill.SendMsg();
                }
            }            



        }
        else if (hitMode == (short)HIT_MODE.NORMAL)
        {
            // Normal mode repeats the fly-mode steps above, with NORMAL carried into both the trap
            // and the message.
            vTargetPos = base.transform.position + base.transform.forward.normalized * forwardoffset;
            if (groundEffectId != 0)
            {

                bool isEffect = true;
                if (caster is Warrior)
                {
                    var hitwarrior = caster as Warrior;
                    if (ControllerPKBattle.Instance != null && ControllerPKBattle.Instance.isHideEffect
                        && FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard.player != null
                        && FightMgr.Instance.activeWarrior.warriorCard.player.pid != hitwarrior.warriorCard.player.pid)
                    {
                        isEffect = false;
                    }
                }

                if (isEffect)
                {
                    EffectCreator.CreateEffectAt(groundEffectId, vTargetPos, Vector3.zero, delegate(GameObject go)
                    {


                        PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                        if (trap != null)
                        {
                            trap.SetSeverType(hitMode, param1, param2, param3, param4);

                            trap.casterSpell = this;
                            trap.caster = caster;
                        }


                        PeriodicAreaHealTrap healTrap = go.GetComponent<PeriodicAreaHealTrap>();
                        if (healTrap != null)
                        {
                            healTrap.casterSpell = this;
                            healTrap.caster = caster;
                        }

                    });
                }
                
            }

            if (delayhit > 0.0001f)
            {
                StartCoroutine(delayHitTargetInServer(hitMode, param1, param2, param3, param4));
            }
            else{
                GameUnit[] vecUnits = caster.FindEnemiesInRadius(vTargetPos, damageCircleRadius);
                if (vecUnits.Length > 0)
                {
                    int nNum = 0;
                    int[] vecHits = new int[vecUnits.Length];
                    for (int i = 0; i < vecUnits.Length; i++)
                    {
                        if (vecUnits[i].IsTooHigh())
                        {
                            continue;
                        }

                        //隐身需要排除出去
                        if (vecUnits[i].invisible)
                        {
                            continue;
                        }

                        vecHits[nNum] = vecUnits[i].pid;
                        nNum++;
                    }
                    msg.MsgSkill msgSkill = new msg.MsgSkill();
                    msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
                    msgSkill.SendMsg();
                }
            }
        }
    }
}
