/*
 * Spawns effects by id from EffectTemplate data. Each public entry point looks up the template and
 * wraps the caller's callback in one that places, binds or parents the new object. It then
 * instantiates the passed prefab, or else the cached prefab for the id, or else the template's
 * asset loaded through AssetLoader. Loaded assets go into the static effectMap shared by every
 * caller, so later requests for that entry skip the load. The template's CreateType decides where
 * the instance appears, and its BindType is handed on to the wrapped callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class EffectCreator
{
    /// <summary>
    /// Static, so it outlives any scene until Clear empties it.
    /// </summary>
    public static Dictionary<int, GameObject> effectMap = new Dictionary<int, GameObject>();

    public static GameObject GetEffectPrefab(int entry)
    {
        GameObject effect = null;
        effectMap.TryGetValue(entry, out effect);
        return effect;
    }

    /// <summary>
    /// The first prefab stored for an entry wins; later ones are ignored.
    /// </summary>
    public static void AddEffectPrefab(int entry, GameObject objEffect)
    {
        if (effectMap.ContainsKey(entry))
        {
            return;
        }
        effectMap[entry] = objEffect;
    }

    public static void Clear()
    {
        effectMap.Clear();
    }

    /// <summary>
    /// Spawns at a fixed world point, with rot given in Euler degrees; the bind type is ignored and
    /// the effect is left unattached.
    /// </summary>
    public static void CreateEffectAt(int effectId, Vector3 pos, Vector3 rot, Action<GameObject> onCreated, GameObject prefab = null)
    {
        EffectTemplate tEffect = TemplateDict<int, EffectTemplate>.GetTemplate(effectId);
        if (tEffect == null)
        {
            Debug.LogWarning("Can't find effect with id : " + effectId);
            return;
        }
        // Adapts the caller's one-argument callback to the two-argument form the creators expect.
        Action<GameObject, EffectBindTypes> action = delegate(GameObject go, EffectBindTypes bindType)
        {
            if (onCreated != null)
            {
                onCreated(go);
            }
        };
        if (prefab == null)
        {
            prefab = GetEffectPrefab(effectId);
        }
        if (prefab != null)
        {
            CreateEffectGameObject(prefab, tEffect.CreateType, tEffect.BindType, pos, Quaternion.Euler(rot), action);
        }
        else
        {
            CreateEffectGameObjectByTemplate(tEffect, pos, Quaternion.Euler(rot), action);
        }
    }

    /// <summary>
    /// Spawns at bind point bp under target, found by a recursive search, or at target itself when
    /// bp is empty or not found; GameObjectBinder then keeps the effect following that point.
    /// </summary>
    public static void CreateEffectAt(int effectId, Transform target, string bp, Action<GameObject> onCreated, GameObject prefab = null)
    {
        EffectTemplate tEffect = TemplateDict<int, EffectTemplate>.GetTemplate(effectId);
        if (tEffect == null)
        {
            Debug.LogWarning("Can't find effect with id : " + effectId);
            return;
        }
        if (target == null)
        {
            return;
        }
        Transform targetTransform = null;
        if (!string.IsNullOrEmpty(bp))
        {
            targetTransform = target.FindRecursively(bp);
        }
        if (targetTransform == null)
        {
            targetTransform = target;
        }
        // For a loaded template this runs inside the load callback, so target is checked again
        // here; if it is gone, the effect is destroyed and onCreated is not called.
        Action<GameObject, EffectBindTypes> action = delegate(GameObject go, EffectBindTypes bindType)
        {
            if (go == null)
            {
                return;
            }
            if (target == null || targetTransform == null)
            {
                GameObject.Destroy(go);
            }
            else
            {
                // BindPosition follows position only, BindPositionAndYaw uses InheritPosition and
                // BindAll uses InheritAll; any other bind type leaves the effect free.
                switch (bindType)
                {
                    case EffectBindTypes.BindPosition:
                        GameObjectBinder.Bind(GameObjectBinder.BindType.Position, go, targetTransform, null, 0f, null);
                        break;
                    case EffectBindTypes.BindPositionAndYaw:
                        GameObjectBinder.Bind(GameObjectBinder.BindType.InheritPosition, go, targetTransform, null, 0f, null);
                        break;
                    case EffectBindTypes.BindAll:
                        GameObjectBinder.Bind(GameObjectBinder.BindType.InheritAll, go, targetTransform, null, 0f, null);
                        break;
                }
                go.SetLayerRecursively(target.gameObject.layer, false);
                if (onCreated != null)
                {
                    onCreated(go);
                }
            }
        };
        if (prefab == null)
        {
            prefab = GetEffectPrefab(effectId);
        }
        if (prefab != null)
        {
            CreateEffectGameObject(prefab, tEffect.CreateType, tEffect.BindType, targetTransform.position, targetTransform.rotation, action);
        }
        else
        {
            CreateEffectGameObjectByTemplate(tEffect, targetTransform.position, targetTransform.rotation, action);
        }
    }

    /// <summary>
    /// Builds a trail between two markers under bind point bp, eff00 as the base and eff01 as the
    /// tip. bp must exist and have at least one child; otherwise a warning is logged and nothing is
    /// created.
    /// </summary>
    public static void CreateWeaponTrail(int effectId, Transform target, string bp, float duringTime, Action<GameObject> onCreated, GameObject prefab = null)
    {
        EffectTemplate tEffect = TemplateDict<int, EffectTemplate>.GetTemplate(effectId);
        if (tEffect == null)
        {
            Debug.LogWarning("Can't find effect with id : " + effectId);
            return;
        }
        string baseName = "eff00";
        string tipName = "eff01";
        if (target == null)
        {
            return;
        }
        Transform bindPoint = target.FindRecursively(bp);
        if (!(bindPoint != null) || bindPoint.childCount <= 0 || !(bindPoint.GetChild(0) != null))
        {
            Debug.LogWarning("CreateWeaponTrail failed: can't find bind point: " + bp);
            return;
        }
        Transform baseTransform = bindPoint.FindRecursively(baseName);
        Transform tipTransform = bindPoint.FindRecursively(tipName);
        if (baseTransform == null || tipTransform == null)
        {
            Debug.LogWarning("CreateWeaponTrail failed: can't find trail point: " + baseName + " and " + tipName);
            return;
        }
        // Places the trail at the origin with no rotation, sets WeaponTrail to emit for duringTime
        // with autoDestruct on, and hands the effect on. A prefab without WeaponTrail only logs a
        // warning and still reaches onCreated, but if target is gone the effect is destroyed and
        // onCreated is skipped.
        Action<GameObject, EffectBindTypes> action = delegate(GameObject effect, EffectBindTypes bindType)
        {
            if (target != null)
            {
                effect.transform.position = Vector3.zero;
                effect.transform.rotation = Quaternion.identity;
                effect.SetLayerRecursively(target.gameObject.layer, false);
                WeaponTrail trail = effect.GetComponent<WeaponTrail>();
                if (trail != null)
                {
                    trail.emit = true;
                    trail.emitTime = duringTime;
                    trail.autoDestruct = true;
                    trail.baseTransform = baseTransform;
                    trail.tipTransform = tipTransform;
                }
                else
                {
                    Debug.LogWarning("CreateWeaponTrail failed: Invalid weapontrail prefab.");
                }
                if (onCreated != null)
                {
                    onCreated(effect);
                }
            }
            else if (effect != null)
            {
                GameObject.Destroy(effect);
            }
        };
        if (prefab == null)
        {
            prefab = GetEffectPrefab(effectId);
        }
        if (prefab != null)
        {
            CreateEffectGameObject(prefab, tEffect.CreateType, tEffect.BindType, Vector3.zero, Quaternion.identity, action);
        }
        else
        {
            CreateEffectGameObjectByTemplate(tEffect, Vector3.zero, Quaternion.identity, action);
        }
    }

    /// <summary>
    /// Instantiates according to createType: at pos with identity rotation, at pos with rot, or by
    /// default with the asset's own transform. The result is cast to GameObject, so an asset that
    /// is not a GameObject passes null to onCreated.
    /// </summary>
    private static void CreateEffectGameObject(UnityEngine.Object asset, EffectCreateTypes createType, EffectBindTypes bindType, Vector3 pos, Quaternion rot, Action<GameObject, EffectBindTypes> onCreated)
    {
        if (asset == null)
        {
            return;
        }
        GameObject effect = null;
        switch (createType)
        {
            case EffectCreateTypes.CreateOnPositionWithIdentity:
                effect = UnityEngine.Object.Instantiate(asset, pos, Quaternion.identity) as GameObject;
                break;
            case EffectCreateTypes.CreateOnPositionWithRotation:
                effect = UnityEngine.Object.Instantiate(asset, pos, rot) as GameObject;
                break;
            default:
                effect = UnityEngine.Object.Instantiate(asset) as GameObject;
                break;
        }
        if (onCreated != null)
        {
            onCreated(effect, bindType);
        }
    }

    /// <summary>
    /// Creates the instance first and only then caches the asset under template.entry; a null load
    /// ends silently, so no callback ever fires.
    /// </summary>
    private static void CreateEffectGameObjectByTemplate(EffectTemplate template, Vector3 pos, Quaternion rot, Action<GameObject, EffectBindTypes> onCreated)
    {
        AssetLoader.Load(template.assetPath, delegate (UnityEngine.Object asset)
        {
            if (asset != null)
            {
                CreateEffectGameObject(asset, template.CreateType, template.BindType, pos, rot, onCreated);
                AddEffectPrefab(template.entry, asset as GameObject);
            }
        }, GameAsset.AssetLoadPriority.NOCache, null, true);
    }

    /// <summary>
    /// Works like the transform overload of CreateEffectAt, but parents the effect under the bind
    /// point with AttachTo instead of binding it, and ignores BindType.
    /// </summary>
    public static void AttachEffectAt(int effectId, Transform target, string bp, Action<GameObject> onCreated, GameObject prefab = null)
    {
        EffectTemplate tEffect = TemplateDict<int, EffectTemplate>.GetTemplate(effectId);
        if (tEffect == null)
        {
            Debug.LogWarning("Can't find effect with id : " + effectId);
            return;
        }
        if (target == null)
        {
            return;
        }
        Transform targetTransform = null;
        if (!string.IsNullOrEmpty(bp))
        {
            targetTransform = target.FindRecursively(bp);
        }
        if (targetTransform == null)
        {
            targetTransform = target;
        }
        // A null instance still reaches onCreated as null; an instance whose target has gone is
        // destroyed immediately and onCreated is skipped.
        Action<GameObject, EffectBindTypes> action = delegate(GameObject go, EffectBindTypes bindType)
        {
            if (go != null)
            {
                if (targetTransform == null || target == null)
                {
                    UnityEngine.Object.DestroyImmediate(go);
                    return;
                }
                go.transform.AttachTo(targetTransform, true);
                go.SetLayerRecursively(target.gameObject.layer, false);
            }
            if (onCreated != null)
            {
                onCreated(go);
            }
        };
        if (prefab == null)
        {
            prefab = GetEffectPrefab(effectId);
        }
        if (prefab != null)
        {
            CreateEffectGameObject(prefab, tEffect.CreateType, tEffect.BindType, targetTransform.position, targetTransform.rotation, action);
        }
        else
        {
            CreateEffectGameObjectByTemplate(tEffect, targetTransform.position, targetTransform.rotation, action);
        }
    }
}
