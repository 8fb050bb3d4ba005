/*
 * Gives ranged spells helpers that launch missiles in three ways: a straight missile loaded from a
 * MissileAvatarTemplate asset, a fixed-track missile created as an effect on the caster, and a
 * parabolic missile. Each launch is asynchronous: the asset arrives in a callback, which
 * instantiates it if needed, makes sure the matching missile component exists, and hands it a
 * wrapped hit callback. The wrapper stops calling the spell's callback once the caster reference
 * is null. Derived spells call OnRangedSpellHitTarget on impact to play the configured hit sound
 * and camera vibration.
 */
using System;
using UnityEngine;

public abstract class RangedSpellBase : NormalSpellBase
{
    public int hitSoundId;

    public float missileSpeed = 10f;

    public string vibrationName = string.Empty;

    public string shootPoint = "Bip01 L Hand";

    public string targetPoint = "target_point";

    public string shootPointMirror = "Bip01 R Hand";

    public bool destroyOnTrigger = true;

    /// <summary>
    /// Mirrored casters shoot from shootPointMirror instead of shootPoint. If the bone is missing,
    /// an error is logged and the position falls back to this spell's own position raised by the
    /// caster's character controller height.
    /// </summary>
    protected Vector3 GetDefaultMissileStartPosition()
    {
        Transform transform = null;
        if (caster.isMirrored)
        {
            transform = caster.transform.FindRecursively(shootPointMirror);
            if (transform == null)
            {
                Debug.LogError(shootPointMirror + " can not be found.");
                return base.transform.position + Vector3.up * caster.characterController.height;
            }
        }
        else
        {
            transform = caster.transform.FindRecursively(shootPoint);
            if (transform == null)
            {
                Debug.LogError(shootPoint + " can not be found.");
                return base.transform.position + Vector3.up * caster.characterController.height;
            }
        }

        return transform.position;
    }

    /// <summary>
    /// The y component is zeroed so the missile starts level. A target directly above or below
    /// gives a zero vector, because Unity normalizes near-zero vectors to zero.
    /// </summary>
    protected Vector3 GetDefaultMissileStartDirection(GameUnit target)
    {
        Vector3 vector = target.transform.position - base.transform.position;
        vector.y = 0f;
        return vector.normalized;
    }

    protected void ShootMissile(string missileName, Vector3 shootPointPosition, Vector3 shootDir, Func<GameUnit, bool> onTriggered, GameUnit target = null, float fMaxDist = 20f, bool isMissileHeadTarget = false)
    {
        // In a PK battle with effects hidden, missiles from units other than the local player are
        // not spawned at all, so their onTriggered callback never runs.
        if (ControllerPKBattle.Instance != null && ControllerPKBattle.Instance.isHideEffect && !caster.IsSelf()) return;
        MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (template == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }

        AssetLoader.LoadBy(
            gameObject
            , template.assetPath
            , delegate (UnityEngine.Object assetObj)
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                    return;
                }
                // The missile faces along shootDir at spawn; the length of shootDir is passed
                // separately to Launch as its first argument.
                GameObject gameObject = UnityEngine.Object.Instantiate(assetObj, shootPointPosition, Quaternion.LookRotation(shootDir.normalized)) as GameObject;
                SpellMissile spellMissile = gameObject.GetComponent<SpellMissile>();
                if (spellMissile == null)
                {
                    spellMissile = gameObject.AddComponent<SpellMissile>();
                }
                spellMissile.SetMaxDist(fMaxDist);    // 设置最大射击距离
                // For head-targeted shots, the missile is aimed once at the target's targetPoint
                // bone, or at the target root if that bone is absent. The captured target is then
                // cleared, so Launch receives null instead of the unit.
                if (isMissileHeadTarget && target)
                {
                    Transform transform = target.transform.FindRecursively(targetPoint);
                    if (transform == null)
                    {
                        transform = target.transform;
                    }

                    Vector3 position3 = transform.position - spellMissile.transform.position;
                    Quaternion rotation = Quaternion.LookRotation(position3);
                    spellMissile.transform.rotation = rotation;

                    target = null;
                }

                // If the caster has been destroyed by the time the missile triggers, the wrapper
                // returns true without calling the spell's callback, which would otherwise use a
                // dead caster.
                Func<GameUnit, bool> onTriggered2 = (u) => (!(caster == null)) ? onTriggered(u) : true;
                spellMissile.Launch(shootDir.magnitude, target, targetPoint, onTriggered2);
            }
            , GameAsset.AssetLoadPriority.Middle
            , null
            , true
            );
    }

    protected void ShootFixedTrackMissile(string missileName, Vector3 shootPointPosition, Vector3 shootDir, Func<GameUnit, bool> onTriggered, GameUnit target = null)
    {
        // missileName is parsed as an integer effect id, so a non-numeric name throws here. The
        // effect is created at the caster's shootPoint bone, not at shootPointPosition.
        caster.specialEffectTarget.CreateEffect(int.Parse(missileName), shootPoint, delegate (GameObject assetObj)
        {
            if (assetObj == null)
            {
                Debug.LogWarning(missileName + " loading failed. ");
                return;
            }
            GameObject gameObject = assetObj;
            SpellMissileFixTrack spellMissileFixTrack = gameObject.GetComponentInChildren<SpellMissileFixTrack>();
            if (spellMissileFixTrack == null)
            {
                spellMissileFixTrack = gameObject.AddComponent<SpellMissileFixTrack>();
            }

            // Puts the whole effect hierarchy on the "Missile" layer.
            gameObject.SetLayerRecursively(LayerMask.NameToLayer("Missile"));

            Func<GameUnit, bool> onTriggered2 = (u) => (!(caster == null)) ? onTriggered(u) : true;
            spellMissileFixTrack.Launch(caster, this, target, targetPoint, onTriggered2);
        });
    }

	protected void ShootParabolicMissile(string missileName, Vector3 shootPointPosition, Vector3 shootDir, Func<Transform, bool> onTriggered, float fRange, GameUnit target = null)
	{
        // Follows the same template lookup and asynchronous load as ShootMissile, but launches a
        // SpellParabolicMissile with the caster, target and fRange, and its callback receives a
        // Transform instead of a unit.
        MissileAvatarTemplate template = TemplateDict<string, MissileAvatarTemplate>.GetTemplate(missileName);
        if (template == null)
        {
            Debug.LogWarning(missileName + " can not be found in MissileAvatarTemplate");
            return;
        }

        AssetLoader.LoadBy(
            gameObject
            , template.assetPath
            , delegate (UnityEngine.Object assetObj)
            {
                if (assetObj == null)
                {
                    Debug.LogWarning(missileName + " loading failed. Asset path:" + template.assetPath);
                    return;
                }
                GameObject gameObject = UnityEngine.Object.Instantiate(assetObj, shootPointPosition, Quaternion.LookRotation(shootDir.normalized)) as GameObject;
                SpellParabolicMissile spellMissile = gameObject.GetComponent<SpellParabolicMissile>();
                if (spellMissile == null)
                {
                    spellMissile = gameObject.AddComponent<SpellParabolicMissile>();
                }

                Func<Transform, bool> onTriggered2 = (u) => (!(caster == null)) ? onTriggered(u) : true;
                spellMissile.Launch(shootDir.magnitude, caster, target, fRange, onTriggered2);
            }
            , GameAsset.AssetLoadPriority.Middle
            , null
            , true
            );
    }

	protected override void OnHitBackTarget(float v)
	{
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
	{
	}

    /// <summary>
    /// Derived spells call this from their hit handling; each effect is skipped when its setting is
    /// left at the default of 0 or empty.
    /// </summary>
    protected void OnRangedSpellHitTarget(GameUnit target)
    {
        PlayMissileHitSound(target);
        PlayCameraVibration();
    }

    private void PlayMissileHitSound(GameUnit target)
    {
        // An id of 0 means no hit sound; the sound plays from the target, not from the caster.
        if (hitSoundId != 0)
        {
            target.soundSource.PlaySound(hitSoundId);
        }
    }

    private void PlayCameraVibration()
    {
        // An empty name means no vibration; a non-empty one is passed to the caster's special
        // effect target.
        if (!string.IsNullOrEmpty(vibrationName))
        {
            caster.specialEffectTarget.VibrateCamera(vibrationName);
        }
    }
}
