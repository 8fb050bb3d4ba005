/*
 * Drives a ranged spell that plays a cast animation, turns the caster toward a chosen enemy, and
 * then fires one missile from the default start point plus one more for each entry in
 * MultiMissile, all along the same heading. Each missile carries a handler that turns a contact
 * into an area explosion of explosionRadius around the struck unit. Depending on the hit path, the
 * explosion damages the units in it, pushes them back or forward, pulls them to a destination, or
 * only reports their ids to the server. Server-decided results come back through
 * HitTargetFromServer and are applied there. Whenever explosionEffectId is set, every explosion
 * also spawns that effect, and any periodic damage or heal trap on it is bound to this spell and
 * caster.
 */
using UnityEngine;

//就是放出冲击波，落在目标位置爆炸, 如阿修罗崩击
public class RangedExplosionSpell : RangedSpellBase {
    /// <summary>
    /// Optional extra effect. Every damaging path applies it to each unit hit, and Init prepares
    /// its formula values.
    /// </summary>
    public SpellEffectBase additionalEffect;
    public int hurtEffectId;
    /// <summary>
    /// Extra shoot points, one extra missile each. When the caster is mirrored, the mirror bone
    /// name is used instead.
    /// </summary>
    public MissileShootPos []MultiMissile;

    /// <summary>
    /// Serves three purposes: it backs spellRantrge, sets the enemy search radius in OnSpellFace,
    /// and sets the length of the front rectangle and the boss or elite distance check in
    /// IsTargetInRange.
    /// </summary>
    public float range = 8f;
    public override float spellRantrge {
        get {
            return range;
        }
    }

    public string stateName = "Spell0";
    public string missileName = "missile_01";
    public float explosionRadius = 2f;
    public string explosionEffectId = string.Empty;
    /// <summary>
    /// Passed to every ShootMissile call as the missile's maximum travel distance.
    /// </summary>
    public float MaxDist = 20f;
    /// <summary>
    /// Width of the front rectangle that IsTargetInRange tests against, paired with range as its
    /// length.
    /// </summary>
    public float width = 1f;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        // Runs after base.Init so the extra effect's formula values are set up once the caster is
        // known.
        InitSpellEffectFormulaFloat(additionalEffect);
    }

    protected override void OnSpellFace() {

        // Joystick aiming applies only to the locally controlled warrior while its joystick is in
        // use. Every other caster aims automatically.
        bool view = (caster == FightMgr.Instance.activeWarrior && KofJoystickEvent.IsWorking());
        if (ControllerPKBattle.Instance != null && combinSubSpell)
        {
            // In a PK battle, a combined sub-spell always auto-aims, even when the joystick is
            // held.
            view = false;
        }
        if (view)
        {
            Vector3 dir = KofJoystickEvent.VelocityDir();
            caster.FaceToImmediate(caster.transform.position + dir);
        }
        else
        {
            // Auto-aim. The caster looks for enemies within range and turns toward one of them. If
            // none are found, the caster keeps its current facing.
            GameUnit[] units = caster.FindEnemiesInRadius(range);
            if (units.Length > 0)
            {
                // With two or more candidates, the two living units at the smallest angles from
                // the caster's forward are tracked, with target1 the smallest and target2 the
                // runner-up.
                if (units.Length >= 2)
                {
                    float angle1 = 360;
                    float angle2 = 360;

                    int target1 = -1;
                    int target2 = -1;
                    // face to nearest target
                    for (int i = 0; i < units.Length; i++)
                    {
                        if (units[i] == null || units[i].isDead)
                        {
                            continue;
                        }

                        float angle = Vector3.Angle(caster.transform.forward, units[i].transform.position - caster.transform.position);
                        // A new best angle pushes the old best down to second place, so the two
                        // slots stay ordered. For example, angles 40, 10, 25 end with target1 at
                        // 10 and target2 at 25.
                        if (angle < angle1)
                        {
                            angle2 = angle1;
                            target2 = target1;
                            angle1 = angle;
                            target1 = i;
                        }
                        else if (angle < angle2)
                        {
                            angle2 = angle;
                            target2 = i;
                        }
                    }
                    // Every candidate was null or dead, so the method returns and the caster's
                    // facing is left unchanged.
                    if (target1 == -1)
                    {
                        return;
                    }

                    else if (target2 == -1)
                    {
                        caster.FaceToImmediate(units[target1].transform.position);
                    }
                    else if (Mathf.Abs(angle1 - angle2) < NormalSpellBase.faceToAngle)
                    {
                        int faceTo = 0;

                        Vector3 dir = units[target1].transform.position - caster.transform.position;
                        if (dir.magnitude > (units[target2].transform.position - caster.transform.position).magnitude)
                        {
                            faceTo = target2;
                        }
                        else
                        {
                            faceTo = target1;
                        }

                        caster.FaceToImmediate(units[faceTo].transform.position);
                    }
                    else
                    {
                        caster.FaceToImmediate(units[target1].transform.position);
                    }
                }
                else
                {

                    // A single candidate gets a null check but no isDead check before the caster
                    // turns to it.
                    if (units[0] != null)
                    {
                        caster.FaceToImmediate(units[0].transform.position);
                    }
                }
            }
        }
    }

    protected override void OnSpellStart() {
        // Starts the cast animation only. Missiles are fired later from the hit callbacks.
        CrossFadeState(stateName);
    }

    /// <summary>
    /// Returns the world position of MultiMissile[idx]'s bone, choosing the mirror bone name when
    /// the caster is mirrored. If the bone is missing, it logs an error and falls back to this
    /// component's position raised by the caster controller's height.
    /// </summary>
    protected Vector3 GetMissileStartPosition(int idx)
    {
        Transform shootTrans = null;
        if (caster.isMirrored)
        {
            shootTrans = caster.transform.FindRecursively(MultiMissile[idx].shootPointMirror);
            if (shootTrans == null)
            {
                Debug.LogError(shootPointMirror + " can not be found.");
                return transform.position + Vector3.up * caster.characterController.height;
            }
        }
        else
        {
            shootTrans = caster.transform.FindRecursively(MultiMissile[idx].shootPoint);
            if (shootTrans == null)
            {
                Debug.LogError(shootPoint + " can not be found.");
                return transform.position + Vector3.up * caster.characterController.height;
            }
        }
        return shootTrans.position;
    }

    /// <summary>
    /// Keeps the proposed unit if it is a living enemy. Otherwise it falls back to the nearest
    /// enemy within MAX_SEARCH_TARGET_RANGE, which may be null.
    /// </summary>
    public override GameUnit SelectTarget(GameUnit tint) {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead) {
            return tint;
        }
        return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
    }

    public override bool IsTargetInRange(GameUnit target) {
        if (target == null) {
            return false;
        }

        // Ordinary units count as in range only inside the front rectangle, width wide and range
        // long.
        if (TestInFrontRect(target,width,range))
        {
            return true;
        }
        // Bosses and elites also count when their straight-line distance is under range, even
        // outside the rectangle.
        if (target.IsBoss || target.IsElite)
        {
            if (Vector3.Distance(target.transform.position, caster.transform.position) < range)
            {
                return true;
            }
            
        }

        return false;
    }

    public override void OnShowWarning() {
        if (curTarget != null) {
            // Draws a hostile circle of the explosion's radius at the current target. No warning
            // is shown when there is no target.
            ShowCircleWarningAtTarget(explosionRadius, SpellWarningType.Hostile, curTarget, true);
        }
    }

    /// <summary>
    /// Intentionally empty. Hit-fly is handled through the hitMode parameter of the HitTarget
    /// methods instead.
    /// </summary>
    protected override void OnHitTargetFly(float time, float distance, float height, float heigh2 = 0) {
    }

    protected override void OnHitBackToDest(float v, float time = 0, float stiffTime = 0) {
        // Contact handler for a pull-back shot. Only a missile touching curTarget explodes, and
        // every other unit is ignored. The explosion moves units but deals no damage.
        System.Func<GameUnit, bool> handler = (other) => {
            if (other != curTarget)
            {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other)) {
                return false;
            }

            GameUnit[] units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);
            for (int i = 0; i < units.Length; i++) {
                if (units[i] == null) {
                    continue;
                }
                // Units that count as too high are left out of the explosion, so airborne units
                // are skipped by this path.
                if (units[i].IsTooHigh()) {
                    continue;
                }
                units[i].BackToDest(caster, v, time, stiffTime);
            }

            if (!string.IsNullOrEmpty(explosionEffectId)) {
                // The effect is created at the struck unit. Any periodic damage or heal trap on
                // the spawned object is bound to this spell and caster.
                other.specialEffectTarget.CreateEffect(explosionEffectId, (go) => {
                    PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                    if (trap != null) {
                        trap.casterSpell = this;
                        trap.caster = caster;
                    }
                    PeriodicAreaHealTrap heal = go.GetComponent<PeriodicAreaHealTrap>();
                    if (heal != null) {
                        heal.casterSpell = this;
                        heal.caster = caster;
                    }
                });
            }

            // The struck unit is reported after the area processing. The handler's return value is
            // destroyOnTrigger, and every rejected contact returns false.
            OnRangedSpellHitTarget(other);
            if (destroyOnTrigger) {
                return true;
            }
            return false;
        };
        // A non-zero caster offset angle rotates the shot heading about the vertical axis; for
        // example, an offset of 30 turns it 30° to the side. The offset is then set back to
        // float.Epsilon, which falls outside the test, so it applies to one volley only.
        Vector3 forward = transform.forward;
        if(caster.offsetAngle > float.Epsilon || caster.offsetAngle < -float.Epsilon)
        {
            Quaternion qTop 
                = Quaternion.AngleAxis(caster.offsetAngle, Vector3.up);
            forward = qTop * transform.forward;
            caster.SetForwardOffsetAngle(float.Epsilon);
        }
        // The default missile and each MultiMissile missile share the same heading, speed, handler
        // and MaxDist, giving 1 + MultiMissile.Length missiles in all.
        ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, handler,null, MaxDist,false);

        for(int i= 0; i< MultiMissile.Length; i++)
        {
            ShootMissile(missileName, GetMissileStartPosition(i), forward * missileSpeed, handler, null, MaxDist, false);

        }
    }

    protected override void OnHitBack(float v)
    {
        // Damaging knock-back variant that explodes only on curTarget. It damages each unit in the
        // radius, applies the extra effect, plays the hurt effect, and pushes the unit back by v.
        System.Func<GameUnit, bool> handler = (other) => {
            if (other != curTarget)
            {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other)) {
                return false;
            }

            GameUnit[] units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null)
                {
                    continue;
                }
                if (units[i].IsTooHigh())
                {
                    continue;
                }

                // GetStandardDmgAmount is read again for each unit, and finalDmgRatio scales the
                // damage.
                caster.DamageTarget(units[i], GetStandardDmgAmount(), true, finalDmgRatio);
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(units[i], caster);
                }
                units[i].PlayHurt(hurtEffectId);

                units[i].PlayBack(caster, v);
                DoEnemyHitInLocalEnd(units[i]);
            }

            if (!string.IsNullOrEmpty(explosionEffectId))
            {
                other.specialEffectTarget.CreateEffect(explosionEffectId, (go) =>
                {
                    PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                    if (trap != null)
                    {
                        trap.casterSpell = this;
                        trap.caster = caster;
                    }
                    PeriodicAreaHealTrap heal = go.GetComponent<PeriodicAreaHealTrap>();
                    if (heal != null)
                    {
                        heal.casterSpell = this;
                        heal.caster = caster;
                    }
                });
            }

            OnRangedSpellHitTarget(other);
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        // Unlike the pull and the two hit paths, this volley ignores the caster's offset angle and
        // fires straight along transform.forward.
        ShootMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, handler, null, MaxDist, false);
        for (int i = 0; i < MultiMissile.Length; i++)
        {
            ShootMissile(missileName, GetMissileStartPosition(i), transform.forward * missileSpeed, handler, null, MaxDist, false);
        }
    }

    protected override void OnHitForward(float v)
    {
        // Same as OnHitBack except that units are pushed forward with PlayForward. Here too the
        // caster's offset angle is not applied.
        System.Func<GameUnit, bool> handler = (other) => {
            if (other != curTarget) {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other)) {
                return false;
            }

            GameUnit[] units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);
            for (int i = 0; i < units.Length; i++) {
                if (units[i] == null) {
                    continue;
                }
                if (units[i].IsTooHigh()) {
                    continue;
                }

                caster.DamageTarget(units[i], GetStandardDmgAmount(), true, finalDmgRatio);
                if (additionalEffect != null) {
                    additionalEffect.DoEffect(units[i], caster);
                }
                units[i].PlayHurt(hurtEffectId);

                units[i].PlayForward(caster, v);
                DoEnemyHitInLocalEnd(units[i]);
            }

            if (!string.IsNullOrEmpty(explosionEffectId)) {
                other.specialEffectTarget.CreateEffect(explosionEffectId, (go)=>{
                    PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                    if (trap != null) {
                        trap.casterSpell = this;
                        trap.caster = caster;
                    }
                    PeriodicAreaHealTrap heal = go.GetComponent<PeriodicAreaHealTrap>();
                    if (heal != null) {
                        heal.casterSpell = this;
                        heal.caster = caster;
                    }
                });
            }

            OnRangedSpellHitTarget(other);
            if (destroyOnTrigger) {
                return true;
            }
            return false;
        };

        

        ShootMissile(missileName, GetDefaultMissileStartPosition(), transform.forward * missileSpeed, handler, null, MaxDist,false);
        for (int i = 0; i < MultiMissile.Length; i++)
        {
            ShootMissile(missileName, GetMissileStartPosition(i), transform.forward * missileSpeed, handler, null, MaxDist, false);

        }

        
    }

    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage, short hitMode = 0,
        int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Applies hit results that the server has already decided. Any damaged unit id that no
        // longer exists locally is skipped.
        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            var other = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if(other == null)
            {
                continue;
            }
            other.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            DoEnemyHitInLocalEnd(other);
            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(other, caster);
            }
            if (hitMode == (short)HIT_MODE.FLY)
            {
                // The server sends fly parameters as integers scaled by 10000. For example, a
                // param1 of 15000 becomes a speed of 1.5.
                float v = param1 / 10000.0f;
                float time = param2 / 10000.0f;
                float height1 = param3 / 10000.0f;
                float height2 = param4 / 10000.0f;
                other.PlayHitFly(caster, v, time, height1, height2);
                // In fly mode, the hurt effect is attached as a separate effect instead of going
                // through PlayHurt, and only when hurtEffectId is non-zero.
                if (hurtEffectId != 0)
                {
                    other.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
            {
                other.PlayHurt(hurtEffectId);
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0,
        int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0) {
        // Server-authoritative path. Any valid enemy other than the caster triggers the explosion,
        // not just curTarget. The ids of the units caught are sent to the server instead of the
        // damage being applied here.
        System.Func<GameUnit, bool> handler = (other) => {
            if (other == caster) {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other)) {
                return false;
            }

            GameUnit[] units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);
            if (units.Length > 0) {
                int usedLen = 0;
                // The id array is sized for every unit found, but only the first usedLen entries
                // are filled. Too-high and invisible units are skipped, and usedLen is passed
                // along so the message covers just those entries.
                int[] idArray = new int[units.Length];
                for (int i = 0; i < units.Length; i++) {
                    if (units[i].IsTooHigh()) {
                        continue;
                    }
                    if (units[i].invisible)
                    {
                        continue;
                    }

                    idArray[usedLen++] = units[i].pid;
                }

                // Exactly one hit message is sent per explosion that finds at least one unit, even
                // if every unit was filtered out and usedLen is 0.
                msg.MsgSkill msgSkill = new msg.MsgSkill();
                msgSkill.CreateSKillHit(caster.pid, caster.transform.position,
                    skillentry, idArray, usedLen,
                    hitMode,param1,param2,param3,param4
                    );
                msgSkill.SendMsg();
            }

            if (!string.IsNullOrEmpty(explosionEffectId)) {
                other.specialEffectTarget.CreateEffect(explosionEffectId, (go) => {
                    PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                    if (trap != null) {
                        trap.casterSpell = this;
                        trap.caster = caster;
                    }
                    PeriodicAreaHealTrap heal = go.GetComponent<PeriodicAreaHealTrap>();
                    if (heal != null) {
                        heal.casterSpell = this;
                        heal.caster = caster;
                    }
                });
            }

            OnRangedSpellHitTarget(other);
            if (destroyOnTrigger) {
                return true;
            }
            return false;
        };
        Vector3 forward = transform.forward;
        if (caster.offsetAngle > float.Epsilon || caster.offsetAngle < -float.Epsilon)
        {
            Quaternion qTop
                = Quaternion.AngleAxis(caster.offsetAngle, Vector3.up);
            forward = qTop * transform.forward;
            caster.SetForwardOffsetAngle(float.Epsilon);
        }
        ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, handler, null, MaxDist, false);
        for (int i = 0; i < MultiMissile.Length; i++)
        {
            ShootMissile(missileName, GetMissileStartPosition(i), forward * missileSpeed, handler, null, MaxDist, false);
        }
    }

    protected override void HitTargetInLocal(short hitMode = 0,
        float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        // Local authoritative path. Any valid enemy other than the caster triggers the explosion,
        // and damage is applied on the spot.
        System.Func<GameUnit, bool> handler = (other) => {
            if (other == caster)
            {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other))
            {
                return false;
            }

            GameUnit[] units = caster.FindEnemiesInRadius(other.transform.position, explosionRadius);
            for (int i = 0; i < units.Length; i++)
            {
                if (units[i] == null)
                {
                    continue;
                }
                // The too-high filter is skipped in fly mode, so units already in the air can
                // still be launched again.
                if (hitMode != (short)HIT_MODE.FLY)
                {
                    if (units[i].IsTooHigh())
                    {
                        continue;
                    }
                }

                caster.DamageTarget(units[i], GetStandardDmgAmount(), true, finalDmgRatio);
                if (additionalEffect != null)
                {
                    additionalEffect.DoEffect(units[i], caster);
                }

                if (hitMode == (short)HIT_MODE.FLY)
                {
                    // Local fly parameters arrive as floats already, so unlike HitTargetFromServer
                    // no 10000 scaling is applied.
                    units[i].PlayHitFly(caster, param1, param2, param3, param4);
                    // In this path the hurt effect is created mirrored and only for a positive
                    // hurtEffectId.
                    if (hurtEffectId > 0)
                    {
                        units[i].specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
                    }
                }
                else
                {
                    units[i].PlayHurt(hurtEffectId);
                }
                DoEnemyHitInLocalEnd(units[i]);
            }

            if (!string.IsNullOrEmpty(explosionEffectId))
            {
                other.specialEffectTarget.CreateEffect(explosionEffectId, (go) => {
                    PeriodicAreaDamageTrap trap = go.GetComponent<PeriodicAreaDamageTrap>();
                    if (trap != null)
                    {
                        trap.casterSpell = this;
                        trap.caster = caster;
                    }
                    PeriodicAreaHealTrap heal = go.GetComponent<PeriodicAreaHealTrap>();
                    if (heal != null)
                    {
                        heal.casterSpell = this;
                        heal.caster = caster;
                    }
                });
            }

            OnRangedSpellHitTarget(other);
            if (destroyOnTrigger)
            {
                return true;
            }
            return false;
        };
        Vector3 forward = transform.forward;
        if (caster.offsetAngle > float.Epsilon || caster.offsetAngle < -float.Epsilon)
        {
            Quaternion qTop
                = Quaternion.AngleAxis(caster.offsetAngle, Vector3.up);
            forward = qTop * transform.forward;
            caster.SetForwardOffsetAngle(float.Epsilon);
        }
        ShootMissile(missileName, GetDefaultMissileStartPosition(), forward * missileSpeed, handler, null, MaxDist, false);
        for (int i = 0; i < MultiMissile.Length; i++)
        {
            ShootMissile(missileName, GetMissileStartPosition(i), forward * missileSpeed, handler, null, MaxDist, false);
        }
    }

    /// <summary>
    /// Intentionally empty. All hits happen in the missile handlers set up by the methods above.
    /// </summary>
    protected override void OnHitTarget() {
    }

}
