/*
 * Builds creatures and summoned units from template data. The loading methods are static but need
 * a live instance: each call looks up the CreatureTemplate and its AvatarTemplate, loads the
 * avatar model, starts a separate material load for it, then loads the creature prefab and
 * assembles both with BuildCreature or BuildSommoned. Each failure the code checks reports null to
 * the callback. Assembly copies template stats, attaches the model under an avatar node, sets the
 * HUD height and adds boss extras and weapons.
 */
using UnityEngine;

public class CreatureLoader2 : MonoBehaviour {

    static CreatureLoader2 Instance = null;

	private void Awake()
    {
        // The first instance persists across scene loads; DestroyImmediate(this) on a later one
        // removes only the duplicate component, not its GameObject.
        if (null == Instance)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            DestroyImmediate(this); 
        }
    }

    private void OnDestroy()
    {
        // Only the registered instance clears the field, so a destroyed duplicate cannot unset it.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    static public CreatureLoader2 GetInstance()
    {
        return Instance;
    }

	// 预加载使用（过场，预加载，任务，活动）
	static public void LoadCreatureAsync(int entry, Transform trans, System.Action<Creature> OnLoaded,bool isLoadWeapon=true)
	{
		// Preload overload: always passes bossPriority 0.
		LoadCreatureAsync(entry,trans.position,trans.rotation,OnLoaded,0,isLoadWeapon);
    }
    
    static public void LoadCreatureAsync(int entry, Vector3 position, Quaternion rotation, System.Action<Creature> OnLoaded, int bossPriority = 0,bool isLoadWeapon=true)
    {
		// Without a loader instance nothing is built, but the callback still receives null.
		if (null == Instance)
		{
			if (OnLoaded != null)
			{
				OnLoaded(null);
			}
			return;
		}
		
		CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(entry);
		
		if (null == template)
		{
			if (OnLoaded != null)
			{
				OnLoaded(null);
			}
			return;
		}
		AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(template.avatarEntry);
		
		if (null == avatarTemplate)
		{
			if (OnLoaded != null)
			{
				OnLoaded(null);
			}
			return;
		}
		
		// 加载模型avatar
		AvatarLoader.Load(avatarTemplate, (GameObject avatarGo) =>   // 模型
                      {
			if (avatarGo == null)
			{
				if (OnLoaded != null)
				{
					OnLoaded(null);
				}
				return;
			}
			
			// The material swap loads on its own and does not delay OnLoaded.
			ChangeMaterial(avatarGo, avatarTemplate.materialPath);
			
			AssetLoader.Load(template.creaturePath, (UnityEngine.Object creatureAsset) =>    // 怪
			                 {
				if (null == creatureAsset)
				{
					if (OnLoaded != null)
					{
						OnLoaded(null);
					}
					return;
				}
				
				// bossPriority is written into the template object returned by TemplateDict, then
				// copied onto the creature by BuildCreature.
				template.bossPriority = bossPriority;
				Creature cr = BuildCreature(template, creatureAsset, avatarGo, position, rotation,isLoadWeapon);
				if (OnLoaded != null)
				{
					OnLoaded(cr);
				}
			},GameAsset.AssetLoadPriority.Immediate,null,true);
		});
	}

    public static void ChangeMaterial(GameObject avatar,string materialPath)
    {
        if (string.IsNullOrEmpty(materialPath))
        {
            return;
        }
        // The avatar can be destroyed before the asset arrives, hence the null checks in the
        // callback.
        AssetLoader.LoadBy(avatar, materialPath, delegate(Object asset) {

            if (avatar == null || asset == null)
            {
                return;
            }
            // A copy of the loaded material is made, and this one copy is shared by all matching
            // renderers of the avatar.
            Material material = new Material(asset as Material);
            ApplyMaterial(avatar, material);
        },  GameAsset.AssetLoadPriority.Middle, null, true);
    }

    static void ApplyMaterial(GameObject avatar, Material material)
    {
        if(material == null)
        {
            return;
        }

        //设置材质的时候不去处理特效,不然用同一个模型特效会互相影响
        foreach (SkinnedMeshRenderer renderer in avatar.GetComponentsInChildren<SkinnedMeshRenderer>(true))
        {
			// Renderers tagged Effect or carrying a ParticleSystem keep their material; the true
			// argument includes inactive children.
			if(renderer.gameObject.CompareTag("Effect") || renderer.gameObject.GetComponent<ParticleSystem>() != null)
               continue;
            renderer.material = material;
        }

        foreach (MeshRenderer renderer in avatar.GetComponentsInChildren<MeshRenderer>(true))
        {
            if (renderer.gameObject.CompareTag("Effect") || renderer.gameObject.GetComponent<ParticleSystem>() != null)
                continue; 
			renderer.material = material;
        }
        {
            // The copied material is handed to a MaterialAutoDestroy on the avatar.
            MaterialAutoDestroy mad = NGUITools.AddMissingComponent<MaterialAutoDestroy>(avatar);
            if(mad != null)
            {
                mad.material = material;     
            }
        }
    }

    public static Creature BuildCreature(CreatureTemplate template, UnityEngine.Object creatureAsset, GameObject modelGo, Vector3 position, Quaternion rotation ,bool isLoadWeapon=true)
    {
        if (creatureAsset == null || modelGo == null)
        {
            return null;
        }

        GameObject creatureGo = Object.Instantiate(creatureAsset, position, rotation) as GameObject;

        Creature cr = NGUITools.AddMissingComponent<Creature>(creatureGo);

        cr.creatureEntry = template.entry;
        cr.templateData = template;
        cr.unitName = template.name;
        cr.combatPropId = template.combatPropId;
        cr.mass = template.mass;
		cr.bossPriority =template.bossPriority;
        // Only the Invincible rank sets invincible here; other ranks keep the prefab's value.
        if (template.rank == (int)Creature_Type.Invincible)
        {
            cr.invincible = true;
        }

        // The model goes under the Creature's avatarNode if set, else under an "Avatar" transform
        // found anywhere in the prefab, created under the root if absent.
        if (cr.avatarNode != null)
        {
            modelGo.transform.AttachTo(cr.avatarNode);
        }
        else
        {
            Transform avatar = creatureGo.transform.FindRecursively("Avatar");
            if (null == avatar)
            {
                avatar = new GameObject("Avatar").transform;
                avatar.AttachTo(creatureGo.transform);
            }
            modelGo.transform.AttachTo(avatar);
        }
        cr.SkinnedMeshRender = modelGo.GetComponentInChildren<SkinnedMeshRenderer>();

        // An existing AnimatorMoveSender on the model is reused, then bound to this creature.
        AnimatorMoveSender anMove = modelGo.GetComponent<AnimatorMoveSender>();
        if (null == anMove)
        {
            anMove = modelGo.AddComponent<AnimatorMoveSender>();
        }
        anMove.Init(cr);

        if (template.rank >= (int)Creature_Type.Elite && template.rank <= (int)Creature_Type.Boss)
        {
            if (template.alert >= 0)
            {
                PveFightPanelBossAlert alert = NGUITools.AddMissingComponent<PveFightPanelBossAlert>(creatureGo);
                // Template alert values of zero or more give boss-range creatures an alert radius
                // of 40.
                alert.alertRadius = 40;
            }

            if (template.rank == (int)Creature_Type.Elite)
            {
                int entry = 0;
                // The effect entry is formed by appending the rank's digits to a fixed prefix; if
                // parsing fails, no effect is created.
                if (int.TryParse("2160070" + template.rank.ToString(), out entry))
                {
                    EffectCreator.CreateEffectAt(entry, modelGo.transform.position, Vector3.zero, (GameObject eff) =>
                    {
                        eff.transform.AttachTo(creatureGo.transform);
                        // The effect is attached to the creature root and scaled by template
                        // radius, e.g. radius 2 gives scale (2, 2, 2).
                        eff.transform.localScale = Vector3.one * template.radius;
                    });
                }
            }

           
        }
        
        HudTarget hudTarget = cr.hudTarget;
        if (hudTarget != null)
        {
            Vector3 offset = hudTarget.offset;
            // Only the HUD offset's height changes; x and z keep the prefab's values.
            offset.y = template.height;
            hudTarget.offset = offset;
        }

		if (isLoadWeapon)
		{
			// Zero template weapon entries leave the creature's own entries unchanged.
			if(template.leftWeaponAvatarEntry != 0)
			{
				cr.leftWeaponAvatarEntry = template.leftWeaponAvatarEntry;
			}
			if(template.rightWeaponAvatarEntry != 0)
			{
				cr.rightWeaponAvatarEntry = template.rightWeaponAvatarEntry;
			}
			cr.LoadWeaponForAvatar(modelGo);
		}
        

        return cr;       
    }
    /// <summary>
    /// 召唤物
    /// </summary>
    static public void LoadSummonedAsync(int entry, Vector3 pos, Quaternion rotation, System.Action<Summoned> onLoaded)
    {
        // Follows the same chain as LoadCreatureAsync but without bossPriority or weapon loading.
        if (Instance == null)
        {
            if (onLoaded != null)
            {
                onLoaded(null);
            }
            return;
        }


        CreatureTemplate template = TemplateDict<int, CreatureTemplate>.GetTemplate(entry);
        if (template == null)
        {
            if (onLoaded != null)
            {
                onLoaded(null);
            }
            return;
        }
        AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(template.avatarEntry);
        if (avatarTemplate == null)
        {
            if (onLoaded != null)
            {
                onLoaded(null);
            }
            return;
        }
        AvatarLoader.Load(avatarTemplate, (GameObject avatarGo) => {
            if (avatarGo == null)
            {
                if (onLoaded != null)
                {
                    onLoaded(null);
                }
                return;
            }

            ChangeMaterial(avatarGo, avatarTemplate.materialPath);
            AssetLoader.Load(template.creaturePath, delegate(Object creatureAsset) {
                if (null == creatureAsset)
                {
                    if (onLoaded != null)
                    {
                        onLoaded(null);
                    }
                    return;
                }

                Summoned cr = BuildSommoned(template, creatureAsset, avatarGo, pos, rotation);
                if (onLoaded != null)
                {
                    onLoaded(cr);
                }
            },GameAsset.AssetLoadPriority.Immediate,null,true);
        });
    }
    /// <summary>
    /// 构建召唤物
    /// </summary>
    static public Summoned BuildSommoned(CreatureTemplate template, Object creatureAsset, GameObject modelGo, Vector3 position, Quaternion rotation)
    {
        if (creatureAsset == null || modelGo == null)
        {
            return null;
        }

        GameObject creatureGo = Object.Instantiate(creatureAsset, position, rotation) as GameObject;

        Summoned sm = NGUITools.AddMissingComponent<Summoned>(creatureGo);
        // Summons get only name, mass, model and HUD; no entry, template, combatPropId or weapons
        // are set.
        sm.unitName = template.name;
        sm.mass = template.mass;
        if (sm.avatarNode != null)
            modelGo.transform.AttachTo(sm.avatarNode);
        else
        {
            Transform avatar = creatureGo.transform.FindRecursively("Avatar");
            if (null == avatar)
            {
                avatar = new GameObject("Avatar").transform;
                avatar.AttachTo(creatureGo.transform);
            }
            modelGo.transform.AttachTo(avatar);
        }
        sm.SkinnedMeshRender = modelGo.GetComponentInChildren<SkinnedMeshRenderer>();
        
        HudTarget hudTarget = sm.hudTarget;
        if (hudTarget != null)
        {
            Vector3 offset = hudTarget.offset;
            offset.y = template.height;
            hudTarget.offset = offset;
            // Unlike creatures, summons are also set as the HUD's panel parameter.
            hudTarget.hudPanelParam = sm;
        }
        return sm;
    }
}
