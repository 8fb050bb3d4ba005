/*
 * Hits every enemy within dmgRadius of the caster with damage, an optional extra effect, a hurt,
 * fly, push or pull reaction, and one sound per pass. OnSpellFace turns the caster before the
 * cast, either along the joystick or toward the enemy closest to its current heading. OnSpellStart
 * plays the animation state and applies the caster and friend effects, reporting them to the
 * server in server-calculated or PK modes. Damage takes one of two routes: HitTargetInServer sends
 * the filtered target ids, and HitTargetFromServer later applies the values the server returns;
 * HitTargetInLocal and the OnHit hooks compute damage on the client. The range field decides
 * reach, while dmgRadius sizes the hit area and the warning circle.
 */
using UnityEngine;

public class AreaDamageSpell : NormalSpellBase
{
    /// <summary>
    /// Applied to each damaged enemy, with the caster as source, in every damaging path; null skips
    /// it.
    /// </summary>
    public SpellEffectBase additionalEffect;
    /// <summary>
    /// Passed to PlayHurt; on fly hits a mirror effect is made from it only when nonzero in the
    /// server path and only when positive in the local paths.
    /// </summary>
    public int hurtEffectId;
    /// <summary>
    /// Played from the caster once per hit pass, on the first target that is actually processed.
    /// </summary>
    public int soundId;
    /// <summary>
    /// Applied to the caster itself at spell start.
    /// </summary>
    public SpellEffectBase EffectOnCaster;
    /// <summary>
    /// Applied at spell start to nearby friends, or in PK battle to the caster alone.
    /// </summary>
    public SpellEffectBase EffectOnCasterFriend;
    /// <summary>
    /// Animation state cross-faded at spell start; the value "Appear" switches to the
    /// spawn-animation choice below.
    /// </summary>
    public string stateName = "StateName";
    /// <summary>
    /// Reach used by IsTargetInRange and reported through spellRantrge.
    /// </summary>
    public float range = 3;                 // 射程 
    /// <summary>
    /// Also the search radius for auto-facing and the base size of the warning circle.
    /// </summary>
    public float dmgRadius = 10;            // 伤害半径。  
    /// <summary>
    /// Friend search radius for EffectOnCasterFriend outside PK battle.
    /// </summary>
    public float rangeEffectOnCasterFriend = 1;

    public override float spellRantrge
    {
        get { return range; }
    }

    /// <summary>
    /// Runs the base initialisation first, then InitSpellEffectFormulaFloat on each of the three
    /// optional effects.
    /// </summary>
    public override void Init(GameUnit caster)
    {
        base.Init(caster);

        InitSpellEffectFormulaFloat(additionalEffect);
        InitSpellEffectFormulaFloat(EffectOnCaster);
        InitSpellEffectFormulaFloat(EffectOnCasterFriend);

    }

    protected override void OnSpellFace()
    {
        // Joystick facing is considered only when the caster is the active warrior and the
        // joystick reports it is working.
        bool w_FaceByRockLeft = this.caster == FightMgr.Instance.activeWarrior && KofJoystickEvent.IsWorking();
        // In PK battle a combination sub-spell keeps joystick facing only if it is the first spell
        // in the caster's combination list; an empty list or a non-combination spell falls back to
        // auto-facing.
        if (ControllerPKBattle.Instance != null && this.combinSubSpell)
        {
            CombinationSpell combinSpell = this.caster.curCombiSpells as CombinationSpell;
            if (combinSpell != null)
            {               
                if(combinSpell.vecSpells.Length > 0)
                {
                    if(combinSpell.vecSpells[0] == this)
                    {                       
                    }
                    else
                    {
                        w_FaceByRockLeft = false;
                    }
                }
                else
                {
                    w_FaceByRockLeft = false;
                }           
            }
            else
            {
                w_FaceByRockLeft = false;
            }
        }
        if (w_FaceByRockLeft)
        {
            // Faces a point one joystick direction vector away from the caster's current position.
            Vector3 w_Dir = KofJoystickEvent.VelocityDir();
            this.caster.FaceToImmediate(this.caster.transform.position + w_Dir);
        }
        else
        {
            // Auto-facing searches with dmgRadius, not range.
            GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);
            //计算面向角度
            if (targets.Length > 0)
            {
                if (targets.Length >= 2)
                {
                    // Keeps the two smallest angles between the caster's forward vector and the
                    // direction to each live enemy, with their indices; 360 and -1 mean none found
                    // yet.
                    float minAngle = 360;
                    float minAngle2 = 360;
                    int selIndex = -1;
                    int sel2Index = -1;
                    for (int i = 0; i < targets.Length; i ++)
                    {
                        if (targets[i] == null || targets[i].isDead)
                        {
                            continue;
                        }
                        float angle = Vector3.Angle(this.caster.transform.forward, targets[i].transform.position - this.caster.transform.position);
                        // A new minimum demotes the previous best to second place. Example: angles
                        // 40, 10, 25 give best 10 and second 40 after the second target, then
                        // second becomes 25 after the third.
                        if (angle < minAngle)
                        {
                            minAngle2 = minAngle;
                            sel2Index = selIndex;
                            minAngle = angle;
                            selIndex = i;
                        }
                        else if (angle < minAngle2)
                        {
                            minAngle2 = angle;
                            sel2Index = i;
                        }
                    }

                    // All entries were null or dead, so the caster is not turned.
                    if (selIndex == -1)
                    {
                        return;
                    }
                    if (sel2Index == -1)
                    {
                        this.caster.FaceToImmediate(targets[selIndex].transform.position);
                    }
                    else
                    {
                        // When the two best angles differ by less than faceToAngle, the nearer
                        // enemy wins, and a distance tie goes to the one with the smaller angle;
                        // otherwise the smallest angle wins.
                        if (Mathf.Abs(minAngle - minAngle2) < faceToAngle)
                        {
                            float distance1 = (targets[selIndex].transform.position - this.caster.transform.position).magnitude;
                            float distance2 = (targets[sel2Index].transform.position - this.caster.transform.position).magnitude;
                            int finalTargetIndex = distance1 <= distance2 ? selIndex : sel2Index;
                            this.caster.FaceToImmediate(targets[finalTargetIndex].transform.position);
                        }
                        else
                        {
                            this.caster.FaceToImmediate(targets[selIndex].transform.position);
                        }
                    }
                }
                else
                {
                    // With a single result only null is checked, not isDead.
                    if (targets[0] != null)
                    {
                        this.caster.FaceToImmediate(targets[0].transform.position);
                    }
                }
            }
        }
    }

    protected override void OnSpellStart()
    {   
        // Spawned units choose their birth animation by team slot.
        if (stateName == "Appear")
        {
            // 生成的怪物根据阵点显示出生动画
            if(FightMgr.Instance.listSelfTeam != null)
            {
                // Stays 3 when the caster's pid matches no warrior in the first self team, becomes
                // 1 for a matching protagonist and 2 for any other match; only 2 plays "Appear2".
                // When listSelfTeam is null, no state is played.
                int ThirdContainer = 3;
                for(int i = 0; i < FightMgr.Instance.listSelfTeam[0].warriors.Count; i ++)
                {
                    WarriorCard warrior = FightMgr.Instance.listSelfTeam[0].warriors[i];
                    if (warrior == null)
                    {
                        continue;
                    }
                    if (this.caster.pid == warrior.pid)
                    {
                        ThirdContainer = warrior.protagonist == 1 ? 1 : 2;
                        break;
                    }
                }
                if (ThirdContainer == 2)
                {
                    this.CrossFadeState("Appear2");
                }
                else
                {
                    this.CrossFadeState("Appear");
                }
            }
        }
        else
        {
            
            this.CrossFadeState(this.stateName);
        }

        if (this.EffectOnCaster != null)
        {
            // Applied locally first, then reported with a null target list and count 0 when damage
            // is server-calculated or in PK battle.
            this.EffectOnCaster.DoEffect(this.caster, this.caster);
            if (FightMgr.IsDamageCalcByServer || ControllerPKBattle.Instance != null)
            {
                msg.MsgSkill.SendEffectBuff(this.caster.pid, this.skillentry, this.EffectOnCaster.id, null, 0);
            }
        }

        if (this.EffectOnCasterFriend != null)
        {
            if (ControllerPKBattle.Instance != null)
            {
                // In PK battle the effect is marked server-type, applied to the caster only and
                // reported with the caster's pid as the sole target.
                this.EffectOnCasterFriend.isServerType = true;
                this.EffectOnCasterFriend.DoEffect(this.caster, this.caster);
                int[] w_EffectTargets = { caster.pid };
                msg.MsgSkill.SendEffectBuff(this.caster.pid, this.skillentry, this.EffectOnCasterFriend.id, w_EffectTargets, 1);
            }
            else
            {
                // Outside PK battle every friend within rangeEffectOnCasterFriend is affected.
                GameUnit[] targets = this.caster.FindFriendsInRadius(this.rangeEffectOnCasterFriend);

                if (FightMgr.IsDamageCalcByServer)
                {
                    // The report lists the pids of all found friends, towers included, before the
                    // effect is applied locally.
                    int[] effectTargets = new int[targets.Length];
                    for (int i = 0; i < targets.Length; i++)
                    {
                        effectTargets[i] = targets[i].pid;
                    }
                    msg.MsgSkill.SendEffectBuff(this.caster.pid, this.skillentry, this.EffectOnCasterFriend.id, effectTargets, effectTargets.Length);

                }

                // Multiplayer and world-boss levels mark the effect server-type before it is
                // applied.
                if (LevelBase.IsMultiPlayerLevel() || LevelWorldBoss.current != null)
                {
                    this.EffectOnCasterFriend.isServerType = true;
                }

                for (int j = 0; j < targets.Length; j++)
                {
                    // LevelPvP2Tower friends get no local effect.
                    if (targets[j] is LevelPvP2Tower)
                        continue;
                    this.EffectOnCasterFriend.DoEffect(targets[j], this.caster);
                }
                
            }
        }

        
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        // Keeps the given target while it is a live enemy; otherwise falls back to the nearest
        // enemy within MAX_SEARCH_TARGET_RANGE.
        if (tint != null && GameUnit.IsEnemy(this.caster, tint) && (!tint.isDead))
        {
            return tint;
        }
        else
        {
            return this.caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
        }
    }

    protected override GameUnit[] SelectSpellTarget()
    {
        // Both Local and Judge height modes use the height-aware search; any other mode ignores
        // height.
        if ((this.judgeHighType == JudgeHighType.Local) || (this.judgeHighType == JudgeHighType.Judge))
        {
            return this.caster.FindEnemiesInRadiusJudgeHigh(this.dmgRadius);
        }
        return this.caster.FindEnemiesInRadius(this.dmgRadius);
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        if (target == null)
            return false;
        // 如果是Boss, 提前预判,优化体验
         if (target.IsBoss || target.IsElite)
         {
             // Bosses and elites count as in range slightly early, once closer than range minus
             // RANGE_FIX; everything else, and bosses failing this test, go through the
             // overlap-sphere test at full range.
             if (Vector3.Distance(target.transform.position, this.caster.transform.position) < this.range - RANGE_FIX)
                 return true;
         }
        return TestInOverlapSphere(target, this.range);
    }

    public override void OnShowWarning()
    {
        if (this.curTarget != null)
        {
            // With a target, a Creature caster in PK battle gets a circle 1.4 times dmgRadius, so
            // the default 10 gives 14; every other caster gets dmgRadius.
            if( (this.caster is Creature) && ControllerPKBattle.Instance!=null)
                ShowCircleWarning(this.dmgRadius * 1.4f, SpellWarningType.Hostile);
            else
                ShowCircleWarning(this.dmgRadius, SpellWarningType.Hostile);
        }

        // Without a target the circle is shown only in PK battle.
        if (this.curTarget == null && ControllerPKBattle.Instance != null)
            ShowCircleWarning(this.dmgRadius, SpellWarningType.Hostile);
    }

    // 服务器通知伤害
    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Applies damage results sent by the server; entries whose unit id no longer resolves are
        // skipped.
        bool w_PlaySound = false;
        for (int i = 0; i < vecSkillDamage.Length; i ++)
        {
            GameUnit beattackObj = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (beattackObj == null)
            {
                continue;
            }

            // 伤害目标
            beattackObj.GetDamageByServer(this.caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            // Here the end-of-hit hook runs right after the damage, before the extra effect and
            // reaction.
            this.DoEnemyHitInLocalEnd(beattackObj);
            if (this.additionalEffect != null)
            {
                this.additionalEffect.DoEffect(beattackObj, this.caster);
            }

            if (hitMode == (short)HIT_MODE.FLY)
            {
                // Fly parameters arrive as integers scaled by 10000, so param1 15000 gives a speed
                // of 1.5.
                float v = (float)(param1 / 10000.0f);
                float height = (float)(param2 / 10000.0f);
                float time = (float)(param3 / 10000.0f);
                float height2 = (float)(param4 / 10000.0f);
                beattackObj.PlayHitFly(this.caster, v, height, time, height2);

                if (this.hurtEffectId != 0)
                {
                    beattackObj.specialEffectTarget.CreateMirrorEffect(this.hurtEffectId, "eff_hurt", null);
                }
            }
            else
            {
                beattackObj.PlayHurt(this.hurtEffectId);
            }

            if (!w_PlaySound)
            {
                this.caster.soundSource.PlaySound(this.soundId);
                w_PlaySound = true;
            }
        }
    }

    // 服务器判定伤害
    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {

        // Only collects and reports targets; no damage is applied here, and nothing is sent when
        // no enemy is found.
        GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);
        if (targets.Length <= 0)
        {
            return;
        }
        int nCount = 0;
        // Sized for every found enemy but filled only up to nCount, which is sent alongside so the
        // unused tail is ignored.
        int[] idbeattack = new int[targets.Length];
        for (int i = 0; i < targets.Length; i++)
        {
            // In Local height mode too-high targets are dropped only for NORMAL hits, while Judge
            // mode drops them for every hit mode.
            if (this.judgeHighType == JudgeHighType.Local)
            {
                if ((hitMode == (short)HIT_MODE.NORMAL) && targets[i].IsTooHigh())
                {
                    continue;
                }
            }
            else if ((this.judgeHighType == JudgeHighType.Judge) && targets[i].IsTooHigh())
            {
                continue;
            }
            // Invisible enemies are never reported.
            if (targets[i].invisible)
                continue;

            idbeattack[nCount] = targets[i].pid;
            nCount++;
        }
        msg.MsgSkill msg = new msg.MsgSkill();
        msg.CreateSKillHit(this.caster.pid, this.caster.transform.position, this.skillentry, idbeattack, nCount, hitMode, param1, param2, param3, param4);
        msg.SendMsg();
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        bool w_PlaySound = false;
        // Applies damage on the client with the same height filter as HitTargetInServer, but
        // without the invisibility check.
        GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);
        for (int i = 0; i < targets.Length; i ++)
        {
            if (this.judgeHighType == JudgeHighType.Local)
            {
                if ((hitMode == (short)HIT_MODE.NORMAL) && targets[i].IsTooHigh())
                {
                    continue;
                }
            }
            else if ((this.judgeHighType == JudgeHighType.Judge) && targets[i].IsTooHigh())
            {
                continue;
            }
            this.caster.DamageTarget(targets[i], this.GetStandardDmgAmount(), false);
            if (this.additionalEffect != null)
            {
                this.additionalEffect.DoEffect(targets[i], this.caster);
            }

            if (hitMode == (short)HIT_MODE.FLY)
            {
                // Fly parameters are already floats here and pass through unscaled.
                targets[i].PlayHitFly(this.caster, param1, param2, param3, param4);
                if (this.hurtEffectId > 0)
                {
                    targets[i].specialEffectTarget.CreateMirrorEffect(this.hurtEffectId, "eff_hurt", null);
                }
            }
            else
            {
                targets[i].PlayHurt(this.hurtEffectId);
            }
            if (!w_PlaySound)
            {
                this.caster.soundSource.PlaySound(this.soundId);
                w_PlaySound = true;
            }

            // The end-of-hit hook runs last, after damage, effect, reaction and sound.
            this.DoEnemyHitInLocalEnd(targets[i]);
        }
    }

    protected override void OnHitTargetAreaFly(float time, float distance, float height)
    {
        bool playSound = false;
        // Skips null, dead and too-high enemies whatever the height mode, then damages each one
        // and launches it with PlayAreaHitFly.
        GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);

        for (int i = 0; i < targets.Length; i++)
        {
            if (targets[i] == null
                || targets[i].isDead
                || targets[i].IsTooHigh())
            {
                continue;
            }
            this.caster.DamageTarget(targets[i], this.GetStandardDmgAmount(), false);
            if (this.additionalEffect != null)
            {
                this.additionalEffect.DoEffect(targets[i], this.caster);
            }
            targets[i].PlayAreaHitFly(this.caster, time, distance, height);
            if (this.hurtEffectId > 0)
            {
                targets[i].specialEffectTarget.CreateMirrorEffect(this.hurtEffectId, "eff_hurt", null);
            }

            if (!playSound)
            {
                this.caster.soundSource.PlaySound(this.soundId);
                playSound = true;
            }

            this.DoEnemyHitInLocalEnd(targets[i]);
        }
    }

    protected override void OnHitTarget()
    {

    }

    protected override void OnHitBackTarget(float v)
    {
        // Pushes back every non-null enemy in the radius without damage or height checks.
        GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);
        for (int i = 0; i < targets.Length; i ++)
        {
            if (targets[i] == null)
            {
                continue;
            }
            targets[i].HitBack(this.caster, v);
        }
    }

    protected override void OnHitTargetFly(float time, float distance, float height,float height2 = 0)
    {
    }

    protected override void OnHitForward(float v)
    {
        bool playSound = false;
        // Damages every enemy that is not too high, then pulls it with PlayForward and plays its
        // hurt reaction.
        GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);
        foreach (GameUnit u in targets)
        {
            if (u.IsTooHigh())
            {
                continue;
            }

            this.caster.DamageTarget(u, this.GetStandardDmgAmount(), false);
            if (this.additionalEffect != null)
            {
                this.additionalEffect.DoEffect(u, this.caster);
            }
            u.PlayForward(this.caster, v);
            u.PlayHurt(this.hurtEffectId);
            if (!playSound)
            {
                this.caster.soundSource.PlaySound(this.soundId);
                playSound = true;
            }
        }
    }

    protected override void OnHitBack(float v)
    {
        bool playSound = false;
        // Same as OnHitForward, but the reaction is PlayBack.
        GameUnit[] targets = this.caster.FindEnemiesInRadius(this.dmgRadius);
        foreach (GameUnit u in targets)
        {
            if (u.IsTooHigh())
            {
                continue;
            }

            this.caster.DamageTarget(u, this.GetStandardDmgAmount(), false);
            if (this.additionalEffect != null)
            {
                this.additionalEffect.DoEffect(u, this.caster);
            }
            u.PlayBack(this.caster, v);
            u.PlayHurt(this.hurtEffectId);
            if (!playSound)
            {
                this.caster.soundSource.PlaySound(this.soundId);
                playSound = true;
            }
        }
    }
}
