/*
 * Keeps one persistent loader that runs the asynchronous spawn chain for a character. The avatar
 * model is loaded and given its bind effects first, then the body prefab is instantiated (a city
 * variant in town or in an idle world boss level) and the model is parented under the body's
 * Avatar node, with spells and movement links set up. The caller's callback runs one frame later
 * from a coroutine on the same loader, so the static entry points depend on Awake having set
 * Instance. Walking players are built from polled walk data, and interface weapon models get a
 * star-based effect and a looping bob before a Lua function receives them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class WarriorLoader : MonoBehaviour
{
    /// <summary>
    /// The single live loader. Static entry points go through it, and OnDestroy clears it, after
    /// which LoadWarriorAsync returns without doing anything.
    /// </summary>
    static private WarriorLoader Instance = null;

    /// <summary>
    /// Counter appended to each spawned body's name so every instance gets a distinct suffix, e.g.
    /// hero_(0), then hero_(1).
    /// </summary>
    static private int topId = 0;

    /// <summary>
    /// Cached value of the Lua constant LI_WEAPON_ID. Zero means it has not been read yet, so it is
    /// read on the first weapon effect load.
    /// </summary>
    static int liWeaponId = 0;

    void Awake()
    {
        // The first loader survives scene loads. Any later copy removes only its own component,
        // leaving its GameObject in place.
        if (Instance == null)
        {
            Instance = this;

            GameObject.DontDestroyOnLoad(gameObject);
        }
        else
        {
            GameObject.DestroyImmediate(this);
        }
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Returns quietly without ever calling OnLoaded when no loader exists or the card is null.
    /// </summary>
    static public void LoadWarriorAsync(WarriorCard card, Vector3 position, Quaternion rotation, Action<Warrior> OnLoaded)
    {
        if (Instance == null || card == null)
        {
            return;
        }

        Instance.LoadWarriorAsyncInternal(card, position, rotation, OnLoaded);
    }

    private void LoadWarriorAsyncInternal(WarriorCard card, Vector3 position, Quaternion rotation, Action<Warrior> OnLoaded = null)
    {
        // Template data is looked up lazily and stored on the card. If the lookup fails, nothing
        // is loaded and OnLoaded is never called.
        if (card.luatemplate == null)
        {
            card.luatemplate = TemplateLuaData.GetWarriorCardTemplateData(card.entry);
        }
        if (card.luatemplate == null)
        {
            return;
        }

        // The two loads are nested because the body callback attaches the avatar model, so the
        // model must arrive before the body prefab is requested.
        AvatarLoader.Load(card.avatarTemplate, delegate (GameObject modelGo)
        {
            if (modelGo == null)
            {
                return;
            }

            UpdateWarriorAppearance(modelGo, card);

            string path = card.warriorPath;
            // In the city, or in a world boss level that is not fighting, the prefab file gets a
            // city_ prefix in the same folder, e.g. units/hero.prefab becomes
            // units/city_hero.prefab.
            if (Scene.IsInCity() || (Scene.IsInWorldBoss() && !LevelWorldBoss.current.isFighting))
            {
                var folder = Path.GetDirectoryName(path);
                var filename = Path.GetFileNameWithoutExtension(path);
                path = folder + "/city_" + filename + Path.GetExtension(path);
            }

            AssetLoader.Load(path, delegate(UnityEngine.Object templateAsset)
            {
                // If the body asset failed or this loader was destroyed in the meantime, the model
                // that already loaded is destroyed so it is not left orphaned in the scene.
                if (templateAsset == null || modelGo == null || !this)
                {
                    if (modelGo != null)
                    {
                        GameObject.DestroyImmediate(modelGo);
                    };
                    return;
                }

                GameObject go = GameObject.Instantiate(templateAsset, position, rotation) as GameObject;
                go.name = templateAsset.name + "_(" + (topId++) + ")";

                // Ensure Warrior component exist
                Warrior warrior = go.GetComponent<Warrior>();
                if (warrior == null)
                {
                    warrior = go.AddComponent<Warrior>();
                }

                warrior.SetMoveSpeed(3.9f);

                warrior.warriorCard = card;

                // Bind avatar with Warrior, modelGo is a child of Avatar
                if (warrior.avatarNode != null)
                {
                    modelGo.transform.AttachTo(warrior.avatarNode);
                }
                else
                {
                    // Without a configured avatarNode, a child named Avatar is searched for at any
                    // depth. A new one is created directly under the body only when none exists.
                    Transform modelNode = go.transform.FindRecursively("Avatar");
                    if (modelNode == null)
                    {
                        modelNode = new GameObject("Avatar").transform;
                        modelNode.AttachTo(go.transform);
                    }
                    modelGo.transform.AttachTo(modelNode);
                }

                // The skinned mesh renderer is recorded on the warrior only outside the city.
                if (!Scene.IsInCity())
                {
                    warrior.SkinnedMeshRender = modelGo.GetComponentInChildren<SkinnedMeshRenderer>();
                }

                // The model's AnimatorMoveSender is reused if present or added otherwise, and then
                // initialised with the new warrior.
                AnimatorMoveSender sender = modelGo.GetComponent<AnimatorMoveSender>();
                if (sender == null)
                {
                    sender = modelGo.AddComponent<AnimatorMoveSender>();
                }
                sender.Init(warrior);

                SpellFilter spellFilter = warrior.spellFilter;
                if (spellFilter != null)
                {
                    // The filter is trimmed using spell levels computed from the card's entry,
                    // item level, skill level and awaken flag. It is then shared with the basic
                    // spell rule when the body has one.
                    spellFilter.ClearUnusable(spellFilter.GetSpellsLevel(card.entry, card.itemLevel, card.skillLevel, card.isWaken));

                    WarriorBasicSpellRule warriorBasicSpellRule = go.GetComponent<WarriorBasicSpellRule>();
                    if (warriorBasicSpellRule != null)
                    {
                        warriorBasicSpellRule.mSpellFilter = spellFilter;
                    }
                }

                // The callback is deferred through a coroutine owned by this loader, so it never
                // runs if the loader is destroyed first.
                this.StartCoroutine(DelayedCallback(OnLoaded, warrior));
            });
        });
    }

    /// <summary>
    /// Waits one frame so the new warrior has been through a frame before it is reported. A warrior
    /// destroyed during that frame compares equal to null and is skipped.
    /// </summary>
    IEnumerator DelayedCallback(Action<Warrior> OnLoaded, Warrior warrior)
    {
        yield return null;

        if (warrior == null)
        {
            yield break;
        }

        LevelScript.ReportGameUnitSpawn(warrior);
        if (OnLoaded != null)
        {
            OnLoaded(warrior);
        };

        // Only for the local player's own warrior in a multiplayer level, the spawn position and
        // euler facing are sent as a stop-walk message.
        if (warrior.IsSelf() && LevelBase.IsMultiPlayerLevel())
        {
            msg.MsgWalk.SendRoleStopWalk(warrior.pid, warrior.creatureID, warrior.transform.position, warrior.transform.rotation.eulerAngles);
        }
    }

    /// <summary>
    /// Card version: attaches the card's bind effects, then applies material for its star level and
    /// avatar entry.
    /// </summary>
    static public void UpdateWarriorAppearance(GameObject avatar, WarriorCard warrior)
    {
        UpdateWarriorBindEffects(avatar, warrior.avatarBindEffects);
        UpdateWarriorMatrial(avatar, warrior.stars, warrior);
    }

    /// <summary>
    /// Entry version: performs the same steps from the avatar template, and returns without changes
    /// when the entry has no template.
    /// </summary>
    static public void UpdateWarriorAppearance(GameObject avatar, int starLv, int avatarEntry)
    {
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(avatarEntry);
        if (template == null)
        {
            return;
        }

        UpdateWarriorBindEffects(avatar, template.bindEffectMap);
        UpdateWarriorMatrial(avatar, starLv, avatarEntry);
    }

    static private void UpdateWarriorBindEffects(GameObject avatar, List<KeyValuePair<int, string>> bindEffects)
    {
        // Each pair gives a key and an effect path, both passed to EffectCreator.AttachEffectAt on
        // the avatar's root transform. The list must not be null, or the foreach throws.
        foreach (var iter in bindEffects)
        {
            EffectCreator.AttachEffectAt(iter.Key, avatar.transform, iter.Value, null, null);
        }
    }

    static private void UpdateWarriorMatrial(GameObject avatar, int starLV, int avatarEntry)
    {
    }

    static private void UpdateWarriorMatrial(GameObject avatar, int starLV, WarriorCard warrior)
    {
        UpdateWarriorMatrial(avatar, starLV, warrior.avatarEntry);
    }

    [NoToLua]
    static public void UpdateWeaponAppearance(GameObject avatar, int starLV, int weaponAvatarEntry, int idWeapon, Action callBack)
    {
        // Non-positive entries, and entries without a template, return before the Lua lookup, and
        // callBack still runs immediately in either case.
        if (weaponAvatarEntry <= 0)
        {
            if (callBack != null) { callBack(); }
            return;
        }
        AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(weaponAvatarEntry);
        if (template == null)
        {
            if (callBack != null) { callBack(); }
            return;
        }

        // The effect path comes from the Lua function GodWeaponTemplate.GetEffect for this weapon
        // and star level, and its first result is cast to string.
        object[] r = LuaSystem.Instance().CacheCall("GodWeaponTemplate.GetEffect", idWeapon, starLV);
        string effPath = (string)r[0];
        if (!string.IsNullOrEmpty(effPath))
        {
            // The effect is parented under the avatar root, tagged Effect so ApplyMaterial skips
            // its renderers, and given the avatar's layer. callBack runs only after this first
            // copy is placed.
            AssetLoader.LoadBy(avatar, effPath, delegate (UnityEngine.Object asset)
            {
                GameObject eff = GameObject.Instantiate(asset) as GameObject;
                eff.transform.AttachTo(avatar.transform);
                eff.SetTagRecursively("Effect");

                eff.SetLayerRecursively(avatar.layer);
                
                if (callBack != null)
                {
                    callBack();
                }
            });

            if (liWeaponId == 0)
            {
                liWeaponId = (int)TemplateLuaData.GetConstFromLua("LI_WEAPON_ID");
            }

            // For the weapon equal to LI_WEAPON_ID, a second copy of the same effect is attached
            // under the child named Bone014, and it does not trigger callBack.
            if (idWeapon == liWeaponId)
            {
                AssetLoader.LoadBy(avatar, effPath, delegate (UnityEngine.Object asset)
                {
                    GameObject eff = GameObject.Instantiate(asset) as GameObject;
                    eff.transform.AttachTo(avatar.transform.FindRecursively("Bone014"));
                    eff.SetTagRecursively("Effect");
                    eff.SetLayerRecursively(avatar.layer);
                });
            }
        }
        else
        {
            // With no effect path the callback still runs immediately, so LoadWeaponAvatar still
            // completes its setup.
            if (callBack != null)
            {
                callBack();
            }
        }
    }

    static public void UpdateWeaponAppearance(GameObject avatar, int starLV, int weaponAvatarEntry, int idWeapon)
    {
        UpdateWeaponAppearance(avatar, starLV, weaponAvatarEntry, idWeapon, null);
    }

    static public void UpdateWeaponAppearance(GameObject avatar, int starLV, WarriorCard warrior)
    {
        UpdateWeaponAppearance(avatar, starLV, warrior.weaponAvatarEntry, warrior.weaponID, null);
    }

    /// <summary>
    /// The material is loaded asynchronously and copied so the loaded asset stays untouched. The
    /// copy gets _Mul and _DetailColor from tpl and is then applied. A destroyed avatar or missing
    /// asset ends the load with no change.
    /// </summary>
    static public void ChangeMaterial(GameObject avatar, string materialPath, AvatarMaterialTemplate tpl)
    {
        if (string.IsNullOrEmpty(materialPath))
        {
            return;
        }
        AssetLoader.LoadBy(avatar, materialPath, delegate(UnityEngine.Object asset)
        {
            if (avatar == null || asset == null)
            {
                return;
            }

            Material mat = new Material(asset as Material);
            mat.SetFloat("_Mul", tpl.mul);
            mat.SetColor("_DetailColor", tpl.detailColor);
            WarriorLoader.ApplyMaterial(avatar, mat);
        });
    }

    /// <summary>
    /// One material instance is assigned to every skinned and plain mesh renderer under the avatar,
    /// inactive ones included, except those tagged Effect or carrying a ParticleSystem.
    /// </summary>
    static private void ApplyMaterial(GameObject avatar, Material material)
    {
        if (null == material)
        {
            return;
        }
        SkinnedMeshRenderer[] renders = avatar.GetComponentsInChildren<SkinnedMeshRenderer>(true);
        foreach (SkinnedMeshRenderer render in renders)
        {
            if (render.gameObject.CompareTag("Effect") ||
                render.gameObject.GetComponent<ParticleSystem>() != null)
            {
                continue;
            }
            render.material = material;
        }
        MeshRenderer[] meshrenders = avatar.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer render in meshrenders)
        {
            if (render.gameObject.CompareTag("Effect") ||
                render.gameObject.GetComponent<ParticleSystem>() != null)
            {
                continue;
            }
            render.material = material;
        }

        // MaterialAutoDestroy is added only if missing. Each call points it at the newest material
        // copy.
        MaterialAutoDestroy autoDestroy = avatar.AddMissingComponent<MaterialAutoDestroy>();
        if (autoDestroy != null)
        {
            autoDestroy.material = material;
        }
    }


    static public void CreateWalkWarrior(long id, Action<long, Warrior> OnLoaded)
    {
        Instance.StartCoroutine(Instance.CreateWalkWarriorEx(id, OnLoaded));
    }

    public IEnumerator CreateWalkWarriorEx(long id, Action<long, Warrior> OnLoaded)
    {
        PlayerWalkObject walkObject = new PlayerWalkObject();
        // Polls the walk manager once per frame until walk data with a nonzero card index arrives.
        // There is no time limit, so the coroutine keeps waiting while that id has no data.
        while (walkObject.walkInfo == null || walkObject.walkInfo.cardIndex == 0)
        {
            PlayerWalkManager.Instance().GetPlayerWalkObject(id, ref walkObject);
            yield return null;
        }

        WarriorCard card = new WarriorCard();
        
        card.entry = walkObject.walkInfo.cardIndex;
        card.stars = walkObject.walkInfo.starLv;
        card.itemStars = walkObject.walkInfo.itemStarLv;
        card.awaken = walkObject.walkInfo.awaken;
        card.funneltype = walkObject.walkInfo.funnel;
        Player player = new Player();
        player.level = walkObject.walkInfo.usLv;
        player.vipLevel = walkObject.walkInfo.usVipLv;
        player.nickname = walkObject.walkInfo.name;
        player.title.level = walkObject.walkInfo.title;
        player.wingCard = new WingCard();
        // The wing value packs rank and level in base 100, e.g. 305 gives rank 3 and level 5.
        player.wingCard.rank = (int)(walkObject.walkInfo.wing / 100);
        player.wingCard.level = (int)(walkObject.walkInfo.wing % 100);
        card.player = player;

        if (card == null)
        {
            if (OnLoaded != null)
            {
                OnLoaded(id, null);
            }
            yield break;
        }

        // Facing defaults to a random horizontal direction. It is replaced by the last movement
        // delta on the XZ plane when both samples exist and the delta is nonzero.
        Vector3 dir = new Vector3(UnityEngine.Random.Range(-1f, 1f), 0f, UnityEngine.Random.Range(-1f, 1f));
        if (walkObject.walkInfo != null && walkObject.lastWalkInfo != null)
        {
            Vector3 temp = new Vector3((float)(walkObject.walkInfo.posX - walkObject.lastWalkInfo.posX), 0f, (float)(walkObject.walkInfo.posZ - walkObject.lastWalkInfo.posZ));
            if (temp != Vector3.zero)
            {
                dir = temp;
            }
        }
        // Walk positions are fixed-point in units of 1/10000, e.g. posX 125000 becomes 12.5.
        Vector3 pos = new Vector3(walkObject.walkInfo.posX / 10000f, walkObject.walkInfo.posY / 10000f, walkObject.walkInfo.posZ / 10000f);
        // OnLoaded receives the id back together with the warrior, so a caller can match results
        // from concurrent requests.
        LoadWarriorAsync(card, pos, Quaternion.LookRotation(dir), delegate (Warrior warrior)
        {
            if (OnLoaded != null)
            {
                OnLoaded(id, warrior);
            }
        });
    }

    static public void DeleteWalkWarrior(Warrior warrior)
    {
        Instance.StartCoroutine(Instance.DeleteWalkWarriorEx(warrior));
    }

    private IEnumerator DeleteWalkWarriorEx(Warrior warrior)
    {
        // Unity defers the actual destruction to the end of the current frame.
        Destroy(warrior.gameObject);
        yield return null;
    }

    static public void LoadWeaponAvatar(string avatarPath, Vector3 weaponPosition, int weaponAvatarEntry, int idWeapon, int stars, object func)
    {
        if (string.IsNullOrEmpty(avatarPath))
        {
            return;
        }
        // The weapon model is shown lying on its side, turned -90 degrees about Z.
        UIUtility.LoadUISceneBoxModelAsync(avatarPath, weaponPosition, Quaternion.Euler(0f, 0f, -90f), delegate (GameObject avatarObj)
        {
            UpdateWeaponAppearance(avatarObj, stars, weaponAvatarEntry, idWeapon, delegate
            {
                // Once the effect is in place, the model bobs 0.05 below and above its position on
                // a 2 second loop. The curve 0, 1, 0 reaches the top at mid-cycle and returns to
                // the start.
                TweenPosition tp = avatarObj.AddComponent<TweenPosition>();
                tp.from = avatarObj.transform.localPosition - new Vector3(0f, 0.05f, 0f);
                tp.to = avatarObj.transform.localPosition + new Vector3(0f, 0.05f, 0f);
                tp.duration = 2f;
                tp.style = UITweener.Style.Loop;
                tp.animationCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f), new Keyframe(0.5f, 1f), new Keyframe(1f, 0f) });

                // func must be a LuaFunction. It is called once with the model and then disposed,
                // so it cannot be reused.
                avatarObj.transform.localEulerAngles = new Vector3(0f, 0f, -90f);
                LuaInterface.LuaFunction f = (LuaInterface.LuaFunction)func;
                f.Call(avatarObj);
                f.Dispose();
            });
        });
    }
}
