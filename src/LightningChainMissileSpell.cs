/*
 * Fires a chain missile from the caster's hand at the nearest living non-building enemy, and a
 * SpellChainMissile component carries it on to further targets. Casting plays the animation state
 * and faces the target. HitTargetInServer or HitTargetInLocal then looks up the missile template
 * and loads its asset on every cast. The missile spawns at the hand bone, aimed at the first
 * victim, with a per-hit callback. In server mode each accepted hit becomes a single-target hit
 * message whose result returns through HitTargetFromServer; in local mode the callback deals
 * damage and spawns an optional explosion effect itself.
 */
using UnityEngine;
using msg;
using System;


/// <summary>
/// 闪电链 
/// </summary>
public class LightningChainMissileSpell : NormalSpellBase {
    public string stateName = "StateName";
    public float range = 3.0f;
    /// <summary>
    /// Empty by default, which turns off the explosion effect in the local hit callback.
    /// </summary>
    public string explosionEffectId = string.Empty;
    /// <summary>
    /// Key into MissileAvatarTemplate, used to find the missile's asset path.
    /// </summary>
    public string missileName = "missile_01";
    /// <summary>
    /// Bone used as the launch point when the caster is mirrored; shootPoint is used otherwise.
    /// </summary>
    public string shootPointMirror = "Bip01 R Hand";
    public string shootPoint = "Bip01 L Hand";
    public string targetPoint = "target_point";
    /// <summary>
    /// Passed to StartLink together with range and maxTimes; the missile component decides how
    /// these values are applied.
    /// </summary>
    public float missileSpeed = 10f;
    public int maxTimes = 5;

    public int hurtEffectId;
    public int soundId;

    public override float spellRantrge
    {
        get
        {
            return range;
        }
    }

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
    }

    protected override void OnSpellStart()
    {
        CrossFadeState(stateName);
        if (curTarget != null && !curTarget.isDead)
        {
            caster.FaceToImmediate(curTarget.transform.position);
        }
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        // Keeps a suggested unit only if it is a living enemy; otherwise returns the nearest enemy
        // within the base search radius, which may be null.
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return (tint);
        }

        return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        if (target == null)
        {
            return false;
        }

        // Bosses and elites can pass early on a centre distance below range minus RANGE_FIX; every
        // other case falls through to the overlap-sphere test.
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
    }

    public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // The cast sound plays at most once per batch, triggered by the first unit that resolves.
        bool soundPlayed = false;

        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            GameUnit gameunit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
            if (gameunit == null)
            {
                continue;
            }

            gameunit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);

			DoEnemyHitInLocalEnd(gameunit);

            // Integer params are divided by 10000, so a param2 of 25000 gives a distance of 2.5.
            if (hitMode == (short)HIT_MODE.FLY)
            {
                float nTime = (float)param1 / 10000f;
                float nDistance = (float)param2 / 10000f;
                float nHeight = (float)param3 / 10000f;
                float nHeight2 = (float)param4 / 10000f;
                gameunit.PlayHitFly(caster, nTime, nDistance, nHeight, nHeight2);
                if (hurtEffectId != 0)
                {
                    gameunit.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
            {
                gameunit.PlayHurt(hurtEffectId);
            }

            if (!soundPlayed)
            {
                caster.soundSource.PlaySound(soundId);
                soundPlayed = true;
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        // Buildings and dead units are never chosen as the first target, so a nearer building does
        // not block the cast.
        var target = caster.FindNearestEnemyWithFilter(range, u => {
            if (u.IsBuilding)
                return false;

            if (u.isDead)
                return false;

            return true;
        });

        if (!target)
        {
            return;
        }

        // Invoked by the missile at each unit it reaches. Rejects the caster and invalid enemies
        // by returning false. Any other unit is reported alone to the server with this call's hit
        // mode and params.
        Func<GameUnit, bool> onTriggered = (GameUnit other) =>
        {
            if (other == caster)
            {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other))
                return false;

            int nNum = 1;
            int[] vecHits = new int[1];
            vecHits[0] = other.pid;

            MsgSkill msgSkill = new MsgSkill();
            msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, vecHits, nNum, hitMode, param1, param2, param3, param4);
            msgSkill.SendMsg();
            return true;
        };

        // The asset is loaded again on every cast; nothing is cached on the spell.
        MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (template == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }

        AssetLoader.LoadBy(gameObject, template.assetPath, assetObj =>
        {
            // A failed load logs the asset path and drops the cast, so no hit message is sent.
            if (assetObj == null)
            {
                Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                return;
            }

            // Computed inside the load callback, so the launch point is wherever the hand bone is
            // when loading finishes, not when the cast began.
            Vector3 startPos = GetDefaultMissileStartPosition();
            // Rotation aims the missile from the launch point straight at the first target's
            // current position.
            GameObject cMissle = UnityEngine.Object.Instantiate(assetObj, startPos, Quaternion.LookRotation(target.transform.position - startPos)) as GameObject;
            if (cMissle != null)
            {
                // Reuses a SpellChainMissile already present on the prefab and adds one only when
                // it is absent.
                SpellChainMissile chainMisslie = cMissle.GetComponent<SpellChainMissile>();
                if (chainMisslie == null)
                    chainMisslie = cMissle.AddComponent<SpellChainMissile>();
                // This spell is passed along with the other settings, giving the missile a
                // reference to the spell that launched it.
                chainMisslie.StartLink(caster, target, this, targetPoint, missileSpeed, range, maxTimes, onTriggered);
            }
        });
    }

    protected Vector3 GetDefaultMissileStartPosition()
    {
        // Returns the world position of the hand bone that matches the caster's mirroring. A
        // missing bone logs an error and falls back to this object's position raised by the
        // character controller height; a height of 2 gives a point 2 units up.
        Transform shoot = null;
        if (caster.isMirrored)
        {
            shoot = caster.transform.FindRecursively(shootPointMirror);
            if (shoot == null)
            {
                Debug.LogError(shootPointMirror + " can not be found.");
                return transform.position + Vector3.up * caster.characterController.height;
            }
        }
        else
        {
            shoot = caster.transform.FindRecursively(shootPoint);
            if (shoot == null)
            {
                Debug.LogError(shootPoint + " can not be found.");
                return transform.position + Vector3.up * caster.characterController.height;
            }
        }

        return shoot.position;
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        var target = caster.FindNearestEnemyWithFilter(range, u => {
            if (u.IsBuilding)
                return false;

            if (u.isDead)
                return false;

            return true;
        });

        if (!target)
        {
            return;
        }

        // Local-mode callback: applies the hurt effect, the local hit hook and standard damage,
        // then the explosion effect when one is set. Returns false only for the caster or invalid
        // enemies.
        Func<GameUnit, bool> onTriggered = (GameUnit other) =>
        {
            if (other == caster)
            {
                return false;
            }

            if (!GameUnit.IsValidEnemy(caster, other))
                return false;

            other.PlayHurt(hurtEffectId);
			DoEnemyHitInLocalEnd(other);

            caster.DamageTarget(other, GetStandardDmgAmount(), false);

            if (!string.IsNullOrEmpty(explosionEffectId))
            {
                other.specialEffectTarget.CreateEffect(explosionEffectId);
            }

            return true;
        };

        MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (template == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }

        AssetLoader.LoadBy(gameObject, template.assetPath, assetObj =>
        {
            if (assetObj == null)
            {
                Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                return;
            }
            
            Vector3 startPos = GetDefaultMissileStartPosition();
            GameObject cMissle = UnityEngine.Object.Instantiate(assetObj, startPos, Quaternion.LookRotation(target.transform.position - startPos)) as GameObject;
            if (cMissle != null)
            {
                SpellChainMissile chainMisslie = cMissle.GetComponent<SpellChainMissile>();
                if (chainMisslie == null)
                    chainMisslie = cMissle.AddComponent<SpellChainMissile>();
                chainMisslie.StartLink(caster, target, this, targetPoint, missileSpeed, range, maxTimes, onTriggered);
            }
        });
    }

    /// <summary>
    /// Hits are delivered through the missile callbacks, so these hooks do nothing.
    /// </summary>
    protected override void OnHitTarget()
    {
    }

    protected override void OnHitBackTarget(float v)
    {
    }

    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0)
    {
    }
}
