/*
 * Turns an AvatarTemplate into a live GameObject through two chained loads: the model at
 * avatarPath at High priority, then the Mecanim event prefab at eventPath at AssetLoader's default
 * priority. Once the inner callback runs, BuildAvatar or BuildLuaUnitAvatar instantiates the
 * model, attaches an Animator with the controller found in the event data, and hooks up a
 * MecanimEventEmitterWithData. The entry points differ in how the result is delivered, whether a
 * position and rotation are applied, and whether the event path is swapped for a city variant. A
 * null model asset is reported by passing null to the caller.
 */
using UnityEngine;
using System;

public class AvatarLoader
{
    #region Load Methods
    public static void Load(AvatarTemplate template, Action<GameObject> onLoaded)
    {
        // A null template is logged and the method returns without invoking onLoaded at all,
        // unlike a failed model load, which reports null.
        if (template == null)
        {
            Debug.LogWarning("Load avatar failed. template is null");
            return;
        }
        AssetLoader.Load(template.avatarPath, (UnityEngine.Object avatarAsset) =>
        {
            string eventPath = template.eventPath;
            // In a city scene, templates with isloadcityres above zero use a sibling event file
            // prefixed with city_. For example, "fx/unit_event.prefab" splits into dir "fx", name
            // "unit_event" and extension ".prefab", giving "fx/city_unit_event.prefab".
            if (Scene.IsInCity() && template.isloadcityres > 0)
            {
                string dir = System.IO.Path.GetDirectoryName(eventPath);
                string name = System.IO.Path.GetFileNameWithoutExtension(eventPath);
                eventPath = dir + "/city_" + name + System.IO.Path.GetExtension(eventPath);
            }

            // The event load is requested even when avatarAsset came back null. The null check
            // waits for this inner callback, so both success and failure are reported from the
            // same place.
            AssetLoader.Load(eventPath, (UnityEngine.Object eventAsset) =>
            {
                if (avatarAsset == null)
                {
                    Debug.LogWarning("Load avatar failed. " + template.entry);
                    if (onLoaded != null)
                        onLoaded(null);
                    return;
                }
                // A null eventAsset is allowed here; BuildAvatar then returns a bare instance with
                // no animator setup.
                GameObject avatar = BuildAvatar(template, avatarAsset, eventAsset);
                if (onLoaded != null)
                    onLoaded(avatar);
            });

        }, GameAsset.AssetLoadPriority.High);

    }

    /// <summary>
    /// Same flow as the first Load, but the instance is created at position and rot through the
    /// BuildAvatar overload that passes them to Instantiate, with no GameUnit attached.
    /// </summary>
    public static void Load(AvatarTemplate template, Action<GameObject> onLoaded, Vector3 position, Quaternion rot)
    {
        if (template == null)
        {
            Debug.LogWarning("Load avatar failed. template is null");
            return;
        }
        AssetLoader.Load(template.avatarPath, (UnityEngine.Object avatarAsset) =>
        {
            string eventPath = template.eventPath;
            if (Scene.IsInCity() && template.isloadcityres > 0)
            {
                string dir = System.IO.Path.GetDirectoryName(eventPath);
                string name = System.IO.Path.GetFileNameWithoutExtension(eventPath);
                eventPath = dir + "/city_" + name + System.IO.Path.GetExtension(eventPath);
            }

            AssetLoader.Load(eventPath, (UnityEngine.Object eventAsset) =>
            {
                if (avatarAsset == null)
                {
                    Debug.LogWarning("Load avatar failed. " + template.entry);
                    if (onLoaded != null)
                        onLoaded(null);
                    return;
                }

                GameObject avatar = BuildAvatar(template, avatarAsset, eventAsset, null, position, rot);
                if (onLoaded != null)
                    onLoaded(avatar);
            });
        }, GameAsset.AssetLoadPriority.High);

    }

    /// <summary>
    /// Ties the load to go. AssetLoader.LoadBy drops the model callback if go is gone, and go is
    /// checked again after the event load because it can be destroyed between the two callbacks.
    /// </summary>
    public static void LoadBy(GameObject go, AvatarTemplate template, Action<GameObject> onLoaded)
    {
        AssetLoader.LoadBy(go, template.avatarPath, (UnityEngine.Object avatarAsset) =>
        {
            string eventPath = template.eventPath;
            if (Scene.IsInCity() && template.isloadcityres > 0)
            {
                string dir = System.IO.Path.GetDirectoryName(eventPath);
                string name = System.IO.Path.GetFileNameWithoutExtension(eventPath);
                // Unlike the other loaders, the city_ prefix is applied only when the event file
                // name matches this single name; other city-flagged templates keep their normal
                // event path.
                if (name == "11151_event")
                {
                    eventPath = dir + "/city_" + name + System.IO.Path.GetExtension(eventPath);
                }
            }

            AssetLoader.Load(eventPath, (UnityEngine.Object eventAsset) =>
            {
                // Here a destroyed owner is treated like a missing model: onLoaded receives null
                // and no instance is created.
                if (avatarAsset == null || go == null)
                {
                    Debug.LogWarning("Load avatar failed. " + template.entry);
                    if (onLoaded != null)
                        onLoaded(null);
                    return;
                }
                GameObject avatar = BuildAvatar(template, avatarAsset, eventAsset);
                if (onLoaded != null)
                    onLoaded(avatar);
            });

        }, GameAsset.AssetLoadPriority.High);
    }

    public static void LoadFromLua(AvatarTemplate template, object func)
    {
        // With no func there is nowhere to deliver the result, so nothing is loaded.
        if (func == null)
        {
            return;
        }

        // func must be a LuaInterface.LuaFunction, and this cast throws InvalidCastException for
        // any other object. The function receives the built GameObject, or null if the model
        // failed to load.
        LuaInterface.LuaFunction luaFunc = (LuaInterface.LuaFunction)func;

        if (template == null)
        {
            Debug.LogWarning("Load avatar failed. template is null");
            return;
        }
        AssetLoader.Load(template.avatarPath, (UnityEngine.Object avatarAsset) =>
        {
            string eventPath = template.eventPath;
            if (Scene.IsInCity() && template.isloadcityres > 0)
            {
                string dir = System.IO.Path.GetDirectoryName(eventPath);
                string name = System.IO.Path.GetFileNameWithoutExtension(eventPath);
                eventPath = dir + "/city_" + name + System.IO.Path.GetExtension(eventPath);
            }

            AssetLoader.Load(eventPath, (UnityEngine.Object eventAsset) =>
            {
                if (avatarAsset == null)
                {
                    Debug.LogWarning("Load avatar failed. " + template.entry);
                    // Dispose follows the call on both paths, releasing the Lua function once the
                    // result has been delivered.
                    luaFunc.Call(null);
                    luaFunc.Dispose();
                    return;
                }
                GameObject avatar = BuildAvatar(template, avatarAsset, eventAsset);
                luaFunc.Call(avatar);
                luaFunc.Dispose();
            });

        }, GameAsset.AssetLoadPriority.High);
    }



    /// <summary>
    /// 给lua 创建单位化身
    /// </summary>
    /// <param name="avatarId"></param>
    /// <param name="func"></param>
    public static void LoadLuaUnitAvatar(int avatarId, object func)
    {
        // The template is looked up by avatarId before func is checked. Unlike LoadFromLua, no
        // city_ event path is used here, and the instance is built by BuildLuaUnitAvatar.
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(avatarId);
        if (func == null)
        {
            return;
        }

        LuaInterface.LuaFunction luaFunc = (LuaInterface.LuaFunction)func;

        if (template == null)
        {
            Debug.LogWarning("Load avatar failed. template is null");
            return;
        }
        AssetLoader.Load(template.avatarPath, (UnityEngine.Object avatarAsset) =>
        {
            string eventPath = template.eventPath;
            AssetLoader.Load(eventPath, (UnityEngine.Object eventAsset) =>
            {
                if (avatarAsset == null)
                {
                    Debug.LogWarning("Load avatar failed. " + template.entry);
                    luaFunc.Call(null);
                    luaFunc.Dispose();
                    return;
                }
                GameObject avatar = BuildLuaUnitAvatar(template, avatarAsset, eventAsset);
                luaFunc.Call(avatar);
                luaFunc.Dispose();
            });

        }, GameAsset.AssetLoadPriority.High);
    }

    /// <summary>
    /// 创建给lua使用的单位化身
    /// </summary>
    /// <param name="template"></param>
    /// <param name="avatarAsset"></param>
    /// <param name="eventAsset"></param>
    /// <returns></returns>
    public static GameObject BuildLuaUnitAvatar(AvatarTemplate template, UnityEngine.Object avatarAsset, UnityEngine.Object eventAsset)
    {
        // With no event asset the model is instantiated as is, with no Animator or emitter added.
        if (eventAsset == null)
        {
            return UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        }
        GameObject goMecanimEvent = eventAsset as GameObject;
        // The event asset must be a GameObject carrying MecanimEventData; otherwise a warning is
        // logged and a bare instance is returned.
        if (goMecanimEvent == null || goMecanimEvent.GetComponent<MecanimEventData>() == null)
        {
            Debug.LogWarning("can't find mecanimeventdata " + template.eventPath);
            return UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        }
        MecanimEventData eventData = goMecanimEvent.GetComponent<MecanimEventData>();
        // Only data[0] is read below, so an empty array falls back to a bare instance.
        if (eventData.data.Length <= 0)
        {
            Debug.LogWarning("invalid mecanimeventdata " + template.eventPath);
            return UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        }
        RuntimeAnimatorController controller = eventData.data[0].animatorController as RuntimeAnimatorController;
        // A missing controller only logs a warning. The avatar is still built, and the Animator
        // keeps whatever controller the model prefab had, or none.
        if (controller == null)
        {
            Debug.LogWarning("can't find animator controller under " + template.eventPath);
        }

        GameObject avatarGO = UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        // AddMissingComponent reuses an Animator already on the prefab instead of adding a second
        // one.
        Animator animator = NGUITools.AddMissingComponent<Animator>(avatarGO);
        if (animator != null)
        {
            if (controller != null)
            {
                animator.runtimeAnimatorController = controller;
            }
            // An isAlwaysAnimate value of 1 keeps animating off-screen. Any other value uses
            // CullUpdateTransforms, which skips transform writes while the avatar's renderers are
            // not visible.
            animator.cullingMode = template.isAlwaysAnimate == 1 ? AnimatorCullingMode.AlwaysAnimate : AnimatorCullingMode.CullUpdateTransforms;
        }


        // Lua unit avatars drop any AnimatorMoveSender the prefab carries, while BuildAvatar
        // ensures one is present. Destroy takes effect at the end of the frame, not immediately.
        AnimatorMoveSender ams = avatarGO.GetComponent<AnimatorMoveSender>();
        if (ams != null)
        {
            UnityEngine.Object.Destroy(ams);
        }

        // The emitter shares the Animator and controller set above and takes the whole
        // MecanimEventData component as its data source.
        MecanimEventEmitterWithData evtEmitter = NGUITools.AddMissingComponent<MecanimEventEmitterWithData>(avatarGO);
        if (evtEmitter != null)
        {
            evtEmitter.animator = animator;
            evtEmitter.emitType = MecanimEventEmitTypes.Both;
            if (controller != null)
            {
                evtEmitter.animatorController = controller;
            }
            if (eventData != null)
            {
                evtEmitter.data = eventData;
            }
        }

        return avatarGO;
    }


    /// <summary>
    /// Same checks and fallbacks as BuildLuaUnitAvatar, but the avatar keeps or gains an
    /// AnimatorMoveSender, and an optional GameUnit is linked to the emitter.
    /// </summary>
    public static GameObject BuildAvatar(AvatarTemplate template, UnityEngine.Object avatarAsset, UnityEngine.Object eventAsset, GameUnit unit = null)
    {
        if (eventAsset == null)
        {
            // Because of the as cast, the result is null rather than an exception if avatarAsset
            // is not a GameObject.
            return UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        }

        GameObject goMecanimEvent = eventAsset as GameObject;
        if (goMecanimEvent == null || goMecanimEvent.GetComponent<MecanimEventData>() == null)
        {
            Debug.LogWarning("can't find mecanimeventdata " + template.eventPath);
            return UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        }

        MecanimEventData eventData = goMecanimEvent.GetComponent<MecanimEventData>();
        if (eventData.data.Length <= 0)
        {
            Debug.LogWarning("invalid mecanimeventdata " + template.eventPath);
            return UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        }

        RuntimeAnimatorController controller = eventData.data[0].animatorController as RuntimeAnimatorController;
        if (controller == null)
        {
            Debug.LogWarning("can't find animator controller under " + template.eventPath);
        }

        GameObject avatarGO = UnityEngine.Object.Instantiate(avatarAsset) as GameObject;
        Animator animator = NGUITools.AddMissingComponent<Animator>(avatarGO);
        if (animator != null)
        {
            if (controller != null)
            {
                animator.runtimeAnimatorController = controller;
            }
            animator.cullingMode = template.isAlwaysAnimate == 1 ? AnimatorCullingMode.AlwaysAnimate : AnimatorCullingMode.CullUpdateTransforms;
        }

        NGUITools.AddMissingComponent<AnimatorMoveSender>(avatarGO);

        MecanimEventEmitterWithData evtEmitter = NGUITools.AddMissingComponent<MecanimEventEmitterWithData>(avatarGO);
        if (evtEmitter != null)
        {
            evtEmitter.animator = animator;
            evtEmitter.emitType = MecanimEventEmitTypes.Both;
            if (controller != null)
            {
                evtEmitter.animatorController = controller;
            }
            if (eventData != null)
            {
                evtEmitter.data = eventData;
            }
            // With a unit, bNotForUnitTarget is cleared and events are routed to
            // unit.CheckUnitMessage. The emitter is also stored back on the unit, so each side
            // references the other.
            if (unit != null)
            {
                evtEmitter.bNotForUnitTarget = false;
                evtEmitter.callForUnit = unit.CheckUnitMessage;
                unit.eventEmitter = evtEmitter;
            }
        }
        return avatarGO;
    }


    /// <summary>
    /// 创建单位
    /// </summary>
    /// <param name="template"></param>
    /// <param name="avatarAsset"></param>
    /// <param name="eventAsset"></param>
    /// <param name="unit"></param>
    /// <returns></returns>
    public static GameObject BuildAvatar(AvatarTemplate template, UnityEngine.Object avatarAsset, UnityEngine.Object eventAsset, GameUnit unit, Vector3 position, Quaternion rot)
    {
        // Identical to the other BuildAvatar except that every Instantiate, including the fallback
        // ones, places the clone at position and rot. unit may be null, which is what
        // AvatarLoader.Load passes when given a position.
        if (eventAsset == null)
        {
            return UnityEngine.Object.Instantiate(avatarAsset, position, rot) as GameObject;
        }

        GameObject goMecanimEvent = eventAsset as GameObject;
        if (goMecanimEvent == null || goMecanimEvent.GetComponent<MecanimEventData>() == null)
        {
            Debug.LogWarning("can't find mecanimeventdata " + template.eventPath);
            return UnityEngine.Object.Instantiate(avatarAsset, position, rot) as GameObject;
        }

        MecanimEventData eventData = goMecanimEvent.GetComponent<MecanimEventData>();
        if (eventData.data.Length <= 0)
        {
            Debug.LogWarning("invalid mecanimeventdata " + template.eventPath);
            return UnityEngine.Object.Instantiate(avatarAsset, position, rot) as GameObject;
        }

        RuntimeAnimatorController controller = eventData.data[0].animatorController as RuntimeAnimatorController;
        if (controller == null)
        {
            Debug.LogWarning("can't find animator controller under " + template.eventPath);
        }

        GameObject avatarGO = UnityEngine.Object.Instantiate(avatarAsset, position, rot) as GameObject;
        Animator animator = NGUITools.AddMissingComponent<Animator>(avatarGO);
        if (animator != null)
        {
            if (controller != null)
            {
                animator.runtimeAnimatorController = controller;
            }
            animator.cullingMode = template.isAlwaysAnimate == 1 ? AnimatorCullingMode.AlwaysAnimate : AnimatorCullingMode.CullUpdateTransforms;
        }

        NGUITools.AddMissingComponent<AnimatorMoveSender>(avatarGO);

        MecanimEventEmitterWithData evtEmitter = NGUITools.AddMissingComponent<MecanimEventEmitterWithData>(avatarGO);
        if (evtEmitter != null)
        {
            evtEmitter.animator = animator;
            evtEmitter.emitType = MecanimEventEmitTypes.Both;
            if (controller != null)
            {
                evtEmitter.animatorController = controller;
            }
            if (eventData != null)
            {
                evtEmitter.data = eventData;
            }
            if (unit != null)
            {
                evtEmitter.bNotForUnitTarget = false;
                evtEmitter.callForUnit = unit.CheckUnitMessage;
                unit.eventEmitter = evtEmitter;
            }
        }
        return avatarGO;
    }
    #endregion
}
