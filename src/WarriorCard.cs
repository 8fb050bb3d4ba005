/*
 * Wraps one hero instance: its progress fields sit beside a WarriorCardTemplate found from the
 * entry and a Lua table that supplies paths, weapon ids and names. The awaken value switches which
 * Lua keys are read. The GUI loaders run asynchronously in a chain: LoadGUIAvatar loads the body,
 * then hands it to the weapon, wing and mount loaders in that order, each passing the object on to
 * the next callback. Stats from finalProperty, the player's mount and wing cards and skill levels
 * feed fightPower. Server refreshes arrive through FlushWarriorCard, which only applies cards of
 * the same entry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class WarriorCard {
	/// <summary> Avatar array </summary>
	public int[] avatarArray;
	/// <summary> Avatar template instance </summary>
	AvatarTemplate _avatarTemplate;
	/// <summary> Weapon avatar array </summary>
	public int[] weaponavatarArray;
	// 属性系统
	/// <summary> Final property of the warrior </summary>
	public Property finalProperty;
	/// <summary> Base property </summary>
	public Property baseProperty = new Property();
	/// <summary> Item property </summary>
	public Property itemProperty = new Property();
	/// <summary> Property for display </summary>
	public Property displayProperty = new Property();
	/// <summary> Entry ID </summary>
	int _entry;
	/// <summary> Database ID of the warrior card instance </summary>
	public int pid;   // 对应卡牌实例的ID
	/// <summary> Warrior level </summary>
	public int level;   // 卡牌的等级
	/// <summary> Exp </summary>
	public int exp;   //卡牌的经验
	/// <summary> Warrior quality </summary>
	public int quality;
	/// <summary> Warrior stars </summary>
	public int stars;
	/// <summary> Star exp </summary>
	public int starExp;
	/// <summary> Warrior item stars </summary>
	public int itemStars;   //卡牌上的装备的强化等级
	/// <summary> Warrior item star exp </summary>
	public int itemStarExp; //卡牌上的装备的强化经验
	/// <summary> Warrior item level </summary>
	public int itemLevel;   //卡牌上的装备的等级
	/// <summary> Item slots </summary>
	public List<int> itemSlots = new List<int>();
	public List<int> warriorAvatar = new List<int>();  //卡牌外观
	public List<int> weaponAvatar = new List<int>();  //卡牌武器外观
	public int funneltype;
	public int funnelstar;
	public int avatarIndex; //模型外观索引
	public int weaponIndex;
	/// <summary>
	/// Only the value 1 marks the card as awakened (isWaken); that switches every Lua lookup below
	/// to its Waken key, so changing it changes model, weapons and spells together.
	/// </summary>
	public int awaken;

	/// <summary> Warrior name </summary>
	string _name = string.Empty; //卡牌的名字

	/// <summary> Skill levels </summary>
	public int[] skillLevel = new int[0];

	/// <summary> Skill point with Super Power (超能) </summary>
	public int[] SuperPower = new int[0];

	/// <summary> God weapon ID </summary>
	int _idGodWeapon;
	/// <summary> God weapon enhancing level </summary>
	int _godWeaponEhLv;
	/// <summary> Deify enhancing level </summary>
	int _deifyEnhanceLevel;
	
	public WarriorCard() {
	}
	/// <summary>
	/// Starts a fresh card at level 1, quality 1, one star and no gear progress; the entry setter
	/// also resolves template.
	/// </summary>
	public WarriorCard(int entryID, PlayerBase parent) {
		player = parent;
		entry = entryID;
		level = 1;
		exp = 0;
		quality = 1;
		stars = 1;
		starExp = 0;
		itemStars = 0;
		itemStarExp = 0;
		itemLevel = 0;
		hppercent = 100;
		BuildProperty();
	}
	// Position of warrior in GUI
	public Vector3 avatarPosition {
		get {
			// Uses the template's own avatar lookup with quality; a missing avatar template falls
			// back to the origin.
			int avatarEntry = template.GetAvatarByIndex(quality);
			AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(avatarEntry);
			if (avatarTemplate != null) {
				return avatarTemplate.guiAvatarPosition;
			}
			return Vector3.zero;
		}
	}
	// Position of weapon in GUI
	public Vector3 weaponPosition {
		get {
			var weaponCardTemplate = TemplateDict<int, ItemCardTemplate>.GetTemplate(weaponID);
			if (weaponCardTemplate == null) {
				return Vector3.zero;
			}
			// The weapon's avatar is chosen by itemLevel, so gear upgrades can move the GUI
			// offset.
			var weaponEntry = weaponCardTemplate.GetAvatarByIndex(itemLevel);
			AvatarTemplate weaponAvatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(weaponEntry);

			if (weaponAvatarTemplate != null) {
				return weaponAvatarTemplate.guiAvatarPosition;
			}
			return Vector3.zero;
		}
	}
	/// <summary>
	/// Add warrior prefab if necessary and load it to callback
	/// </summary>
	/// <param name="onFinish">callback, its param is null if failed</param>
	public void LoadSpellPrefab(Action<GameObject> onFinish) {
		// warriorPath follows isWaken, so set awaken before calling. A missing asset yields
		// onFinish(null); a prefab without a Warrior component gets one added before this card is
		// bound to it.
		AssetLoader.Load(warriorPath, templateAsset => {
			if (templateAsset == null) {
				onFinish(null);
				return;
			}
			var obj = Object.Instantiate(templateAsset) as GameObject;
			var warrior = obj.GetComponent<Warrior>();
			if (warrior == null) {
				warrior = obj.AddComponent<Warrior>();
			}
			warrior.warriorCard = this;
			onFinish(obj);
		}, GameAsset.AssetLoadPriority.Middle);
	}

	/// <summary>
	/// Update warrior skill settings and data in unit combat
	/// </summary>
	/// <param name="spellObject"></param>
	public void UpdateSpellPrefabData(GameObject spellObject) {
		
		// 初始化技能栏
		var spellFilter = spellObject.GetComponent<SpellFilter>();
		if (spellFilter != null) {
			// The spell filter gets the levels for this entry, item level, skillLevel and awaken
			// state, and drops the spells those levels leave unusable.
			spellFilter.ClearUnusable(spellFilter.GetSpellsLevel(entry, itemLevel, skillLevel, isWaken));
		}

		// 初始化combatdata
		var warrior = spellObject.GetComponent<Warrior>();
		if (warrior != null) {
			// Combat starts at full health: hp and maxHp both take finalProperty.maxHP, so
			// finalProperty must be built before this runs.
			var combatData = new GameUnitCombatData();
			combatData.hp = finalProperty.maxHP;
			combatData.maxHp = finalProperty.maxHP;
			combatData.damage = finalProperty.damage;
			combatData.armor = finalProperty.armor;
			combatData.crit = finalProperty.crit;
			combatData.dodge = finalProperty.dodge;
			combatData.critDmgRatio = finalProperty.critDmgRatio;
			// 顺便更新一下卡牌战斗数据
			warrior.BindCombatData(combatData);
		}
	}

	/// <summary>
	/// Bind obj to toTrans by node name
	/// </summary>
	/// <param name="obj">Object to bind</param>
	/// <param name="toTrans">Target transform</param>
	/// <param name="nodeName">Node name</param>
	void AttackObject(GameObject obj, Transform toTrans, string nodeName) {
		// Searches the whole hierarchy for the node; when the model lacks it, the object is
		// attached to the root instead so it still appears.
		Transform node = toTrans.FindRecursively(nodeName);
		if (node != null) {
			obj.transform.AttachTo(node);
		} else {	// 直接绑定到父节点
			obj.transform.AttachTo(toTrans);
		}
	}
	
	/// <summary>
	/// Generate warrior model used in GUI
	/// </summary>
	/// <param name="parentTransform">Parent transform</param>
	/// <param name="bindWeapon">Whether bind weapon or not</param>
	/// <param name="bindWing">Whether bind wing or not</param>
	/// <param name="bindMount">Whether bind mount or not</param>
	/// <param name="LoadFinish">Avatar load complete CB</param>
	public void LoadGUIAvatar(Transform parentTransform, bool bindWeapon, bool bindWing, bool bindMount,
		Action<GameObject> LoadFinish) {
		// Without a callback nothing is loaded. If the body asset fails, LoadFinish is never
		// called, so callers must not wait on it.
		if (null == LoadFinish) {
			return;
		}

		AvatarLoader.Load(avatarTemplate, avatarObj => {
			if (avatarObj == null) {
				return;
			}

			// 该接口是UI使用，用于加载卡牌形象
			WarriorLoader.UpdateWarriorAppearance(avatarObj, this);
			
			// GUI models are not driven by navigation, so an agent on the prefab is switched off.
			var agent = avatarObj.GetComponent<NavMeshAgent>();
			if (agent != null) {
				agent.enabled = false;
			}
			//删掉预设里的opaque
			for (var i = 0; i < avatarObj.transform.childCount; i++) {
				var opque = avatarObj.transform.GetChild(i).GetComponent<Projector>();
				if (opque != null) {
					Object.Destroy(opque);
				}
			}
			
			if (parentTransform != null) {
				// Re-parented at the parent's origin with identity rotation and unit scale, so
				// every GUI slot shows the model the same way.
				avatarObj.transform.parent = parentTransform;
				avatarObj.transform.position = Vector3.zero;
				avatarObj.transform.localPosition = Vector3.zero;
				avatarObj.transform.localRotation = Quaternion.identity;
				avatarObj.transform.localScale = new Vector3(1, 1, 1);
			}
			
			// 是否挂武器
			if (bindWeapon) {
				LoadGUIWeaponAvatar(avatarObj, newObj => {
					if (bindWing) {
						LoadGUIWingAvatar(newObj, newObj2 => {
							if (bindMount && player != null && player.mountCard != null) {
								LoadGUIMountAvatar(newObj2, player.mountCard, newObj3 => { LoadFinish(newObj3); });
							} else {
								LoadFinish(newObj2);
							}
						});
					} else if (bindMount && player != null && player.mountCard != null) {
						LoadGUIMountAvatar(newObj, player.mountCard, newObj2 => { LoadFinish(newObj2); });
					} else {
						LoadFinish(newObj);
					}
					
				});
			} else if (bindWing) {
				LoadGUIWingAvatar(avatarObj, newObj => {
					//挂翅膀
					if (bindMount && player != null && player.mountCard != null) {
						LoadGUIMountAvatar(newObj, player.mountCard, newObj2 => { LoadFinish(newObj2); });
					} else {
						LoadFinish(newObj);
					}
				});
			} else if (bindMount && player != null && player.mountCard != null) {
				LoadGUIMountAvatar(avatarObj, player.mountCard, obj => { LoadFinish(obj); });
			} else {
				LoadFinish(avatarObj);
			}
		});
	}
	
	/// <summary>
	/// Generate weapon model used in GUI
	/// </summary>
	/// <param name="avatar">Avatar object</param>
	/// <param name="callback">Load complete CB</param>
	void LoadGUIWeaponAvatar(GameObject avatar, Action<GameObject> callback) {
		// 挂接两手武器的情况
		if (!string.IsNullOrEmpty(weaponPath)) {
			AssetLoader.Load(weaponPath,
				weaponAsset => {
					if (weaponAsset == null || avatar == null) {
						if (callback != null) {
							callback(avatar);
						}
						return;
					}
					var weaponObj = Object.Instantiate(weaponAsset) as GameObject;
					// Tagged Effect throughout, then given its look from itemStars and the weapon
					// avatar entry chosen in Lua.
					weaponObj.SetTagRecursively("Effect");
					WarriorLoader.UpdateWeaponAppearance(weaponObj, itemStars, weaponAvatarEntry, weaponID);
					AttackObject(weaponObj, avatar.transform, "weapon01");
					if (weaponPath2 != string.Empty) {
						AssetLoader.Load(weaponPath2,
							weaponAsset2 => {
								if (weaponAsset2 == null || avatar == null) {
									if (callback != null) {
										callback(avatar);
									}
									return;
								}
								var weaponObj2 = Object.Instantiate(weaponAsset2) as GameObject;
								weaponObj2.SetTagRecursively("Effect");
								AttackObject(weaponObj2, avatar.transform, "weapon02");
								WarriorLoader.UpdateWeaponAppearance(weaponObj2, itemStars, weaponAvatarEntry2, weaponID2);
								if (callback != null) {
									callback(avatar);
								}
							}, GameAsset.AssetLoadPriority.Middle);
					} else if (callback != null) {
						callback(avatar);
					}
				}, GameAsset.AssetLoadPriority.Middle);
		} else if (weaponPath2 != string.Empty) {
			AssetLoader.Load(weaponPath2,
				weaponAsset2 => {
					if (weaponAsset2 == null || avatar == null) {
						if (callback != null) {
							callback(avatar);
						}
						return;
					}
					var weaponObj2 = Object.Instantiate(weaponAsset2) as GameObject;
					weaponObj2.SetTagRecursively("Effect");
					AttackObject(weaponObj2, avatar.transform, "weapon02");	//默认都用挂左手的节点
					WarriorLoader.UpdateWeaponAppearance(weaponObj2, itemStars, weaponAvatarEntry2, weaponID2);
					if (callback != null) {
						callback(avatar);
					}
				}, GameAsset.AssetLoadPriority.Middle);
		} else if (callback != null) {
			callback(avatar);
		}
	}
	/// <summary>
	/// Generate wing model used in GUI
	/// </summary>
	/// <param name="avatar">Avatar object</param>
	/// <param name="callback">Load complete CB</param>
	void LoadGUIWingAvatar(GameObject avatar, Action<GameObject> callback) {
		// The wing comes from the owning player's wing card, not from this card; no player, no
		// wing card or an empty path calls back at once without loading.
		bool hasWing = player != null && player.wingCard != null;
		string path = !hasWing ? string.Empty : player.wingCard.avatarPath;
		if (string.IsNullOrEmpty(path)) {
			if (null != callback) {
				callback(avatar);
			}
			return;
		}

		AssetLoader.Load(path, wingAsset => {
			if (wingAsset == null || avatar == null) {
				if (callback != null) {
					callback(avatar);
				}
				return;
			}
			var wingObj = Object.Instantiate(wingAsset) as GameObject;
			// Wings hang on the back_parts node, or on the root if the model lacks it.
			AttackObject(wingObj, avatar.transform, "back_parts");

			if (null != callback) {
				callback(avatar);
			}
		}, GameAsset.AssetLoadPriority.Middle);
	}
	
	/// <summary>
	/// Generate mount model used in GUI
	/// </summary>
	/// <param name="avatar"></param>
	/// <param name="card"></param>
	/// <param name="callback"></param>
	void LoadGUIMountAvatar(GameObject avatar, MountCard card, Action<GameObject> callback) {
		AssetLoader.Load(card.avatarPath, asset => {
			if (asset == null || avatar == null) {
				if (callback != null) {
					callback(avatar);
				}
				return;
			}
			var mountObject = Object.Instantiate(asset) as GameObject;
			// Body and mount become siblings under a new AvatarAndMount root, and that root, not
			// the body, is passed on.
			var avatarAndMount = new GameObject();
			avatarAndMount.name = "AvatarAndMount";
			mountObject.transform.AttachTo(avatarAndMount.transform);
			avatar.transform.AttachTo(avatarAndMount.transform);
			var ani = avatar.GetComponentInChildren<Animator>();
			if (ani != null) {
				// Layers are looked up by name; only when both Base Layer and Mount Layer exist is
				// the riding pose switched on, by weighting Mount Layer 1 and Base Layer 0.
				var layerMap = new Dictionary<string, int>();
				for (int i = 0; i < ani.layerCount; ++i) {
					layerMap[ani.GetLayerName(i)] = i;
				}
				if (layerMap.ContainsKey("Base Layer") && layerMap.ContainsKey("Mount Layer")) {
					ani.SetLayerWeight(layerMap["Base Layer"], 0);
					ani.SetLayerWeight(layerMap["Mount Layer"], 1);
				}
			}
			Transform mountMiddlePoint = mountObject.transform.FindRecursively("pc00");
			Transform avatarMiddlePoint = avatar.transform.FindRecursively("Bip01 Pelvis");
			var offset = avatarMiddlePoint != null ? avatar.transform.position - avatarMiddlePoint.position : Vector3.zero;
			avatar.transform.position = mountMiddlePoint.position + offset;
		
			if (callback != null) {
				callback(avatarAndMount);
			}
		}, GameAsset.AssetLoadPriority.Middle);
	}

	/// <summary>
	/// Get active skill level by active skill type
	/// </summary>
	/// <param name="skillType">active skill type</param>
	/// <returns>active skill level as a number, 0 means not a valid active skill of warrior card or the level is not a number</returns>
	public int GetActiveSkillLevelByType(ActiveSkillType skillType) {
		int skillLevel = 0;
		// A skill type beyond the array length counts as level 0. A level of 0 is raised to 1 when
		// the skill is active for this entry, item level and awaken state, so active skills are
		// never reported below level 1.
		if (this.skillLevel.Length > (int)skillType) {
			skillLevel = this.skillLevel[(int)skillType];
		}
		if (skillLevel == 0 && ActiveSkillTemplateData.IsActiveSpell(entry, itemLevel, skillType, isWaken)) {
			skillLevel = 1;
		}
		return skillLevel;
	}

	/// <summary>
	/// Get up skill cost by skill type
	/// </summary>
	/// <param name="skillType">active skill type</param>
	/// <returns>up skill cost</returns>
	public int GetUpSkillCostByType(ActiveSkillType skillType) {
		float skillLevel = GetActiveSkillLevelByType(skillType);
		// cost = truncate(level × (quality + 1)^0.75) × 100, truncated before the × 100 so costs
		// step in hundreds. Example: level 3 and quality 2 give 3 × 3^0.75 ≈ 6.84, truncated to 6,
		// so the cost is 600. An inactive skill at level 0 costs 0.
		int upSkillCost = (int)(skillLevel * Mathf.Pow(ActiveSkillTemplateData.GetActiveSpellQuality(entry, skillType, isWaken) + 1, 0.75f)) * 100;
		return upSkillCost;
	}
	
	/// <summary>
	/// Property of warrior card
	/// </summary>
	public TextureEx warriorIcon {
		// Each icon getter falls back to an empty path when no avatar template resolves.
		get { return new TextureEx(avatarTemplate == null ? string.Empty : avatarTemplate.iconPath, null);}
	}

	public TextureEx weaponIcon {
		get {
			AvatarTemplate weaponAvatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(weaponAvatarEntry);
			return new TextureEx(weaponAvatarTemplate == null ? string.Empty : weaponAvatarTemplate.iconPath, null);
		}
	}

	public TextureEx halfIcon {
		get { return new TextureEx(avatarTemplate == null ? string.Empty : avatarTemplate.halfIcon, null); }
	}

	public TextureEx halfBGIcon {
		get { return new TextureEx(avatarTemplate == null ? string.Empty : avatarTemplate.halfBGIcon, null); }
	}

	public TextureEx fullBGIcon {
		get { return new TextureEx(avatarTemplate == null ? string.Empty : avatarTemplate.fullBGIcon, null); }
	}

	public string warriorJobIconPath {
		get {
			UITextureTemplate jobIconTemplate = TemplateDict<string, UITextureTemplate>.GetTemplate(template.jobIcon);
			return jobIconTemplate != null ? jobIconTemplate.assetPath : string.Empty;
		}
	}

	public TextureEx warriorJobIcon {
		get {
			UITextureTemplate jobIconTemplate = TemplateDict<string, UITextureTemplate>.GetTemplate(template.jobIcon);
			return new TextureEx(jobIconTemplate == null ? string.Empty : jobIconTemplate.assetPath, null);
		}
	}

	public TextureEx cardIcon {
		get {
			UITextureTemplate cardIconTemplate = TemplateDict<string, UITextureTemplate>.GetTemplate(template.cardIcon);
			return new TextureEx(cardIconTemplate == null ? string.Empty : cardIconTemplate.assetPath, null);
		}
	}

	public int GetAvatarByIndex(int index) {
		// Returns -1 when there is no Lua table; otherwise the avatar id comes from avatarWaken or
		// avatarID by awaken state. Lua numbers arrive as double, hence the double cast before
		// int.
		if (luatemplate == null) {
			return -1;
		}
		return (int)(double)luatemplate[isWaken ? "avatarWaken" : "avatarID"];
	}

	public AvatarTemplate avatarTemplate {
		get {
			int avatar = GetAvatarByIndex(quality);
			// The cached template is reused until the resolved avatar id changes, for example
			// after awakening.
			if (_avatarTemplate == null || _avatarTemplate.entry != avatar) {
				_avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(avatar);
			}
			return _avatarTemplate;
		}
	}

	public bool isTwoHandsWeaponUser {
		// Calls the Lua function GLIsTwoHandsWeaponUser with the template entry and takes its
		// first return value.
		get { return (bool)LuaSystem.Instance().CacheCall("GLIsTwoHandsWeaponUser", template.entry)[0]; }
	}

	public int avatarEntry {
		get {
			int entry = GetAvatarByIndex(quality);
			return entry;
		}
	}

	public string avatarPath {
		get { return avatarTemplate.avatarPath; }
	}

	public string warriorPath {
		// The Lua keys switch on isWaken here and in the weapon id getters below.
		get { return luatemplate[isWaken ? "warriorPathWaken" : "warriorPath"] as string; }
	}

	public int weaponID {
		get { return (int)(double)luatemplate[isWaken ? "weaponWaken" : "weapon"]; }
	}

	public int weaponID2 {
		get { return (int)(double)luatemplate[isWaken ? "weaponWaken2" : "weapon2"]; }
	}
	
	public int fixedQuality {
		get { return (int)(double)luatemplate["quality"]; }
	}

	public int protagonist {
		get { return (int)(double)luatemplate["protagonist"]; }
	}

	/// <summary>
	/// Bind effects
	/// </summary>
	public List<KeyValuePair<int, string>> avatarBindEffects {
		get { return avatarTemplate.bindEffectMap; }
	}

	/// <summary>
	/// Property of item card
	/// </summary>
	public int weaponAvatarEntry {
		get {
			// Lua picks the weapon avatar from the template entry, weapon id, deify level, awaken
			// state and itemStars, so changing any of these changes the weapon shown.
			int weaponAvatarEntry = (int)(double)LuaSystem.Instance().CacheCall("GLWeaponAvatarEntry", template.entry, weaponID, deifyEnhanceLevel, isWaken, itemStars)[0];
			return weaponAvatarEntry;
		}
	}

	public int weaponAvatarEntry2 {
		get { return (int)(double)LuaSystem.Instance().CacheCall("GLWeaponAvatarEntry2", template.entry, weaponID2, deifyEnhanceLevel, isWaken, itemStars)[0]; }
	}

	public string weaponPath {
		get {
			int weaponEntry = weaponAvatarEntry;
			// A non-positive entry means no weapon; the empty path makes LoadGUIWeaponAvatar skip
			// this hand.
			if (weaponEntry <= 0) return string.Empty;
			AvatarTemplate weaponAvatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(weaponEntry);
			if (weaponAvatarTemplate != null) {
				return weaponAvatarTemplate.avatarPath;
			}
			return string.Empty;
		}
	}
	public string weaponPath2 {
		get {
			int weaponEntry = weaponAvatarEntry2;
			if (weaponEntry <= 0) {
				return string.Empty;
			}
			AvatarTemplate weaponAvatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(weaponEntry);
			if (weaponAvatarTemplate != null) {
				return weaponAvatarTemplate.avatarPath;
			}
			return string.Empty;
		}
	}

	public void BuildProperty(Property teamProperty = null) {
	}
	
	/// <summary>
	/// 获取坐骑给予的属性值
	/// </summary>
	/// <returns></returns>
	public Property GetMountProperty() {
		Property mountProperty = new Property();
		// Each stat adds the mount's base and trained values, and only these five stats are
		// filled. Example: maxHp 500 with 120 trained gives maxHP 620.
		if (player.mountCard != null) {
			mountProperty.maxHP += player.mountCard.maxHp + player.mountCard.maxHpTrained;
			mountProperty.damage += player.mountCard.damage + player.mountCard.damageTrained;
			mountProperty.armor += player.mountCard.armor + player.mountCard.armorTrained;
			mountProperty.crit += player.mountCard.crit + player.mountCard.critTrained;
			mountProperty.dodge += player.mountCard.dodge + player.mountCard.dodgeTrained;
		}
		return mountProperty;
	}
	
	/// <summary>
	/// 获取翅膀给予的属性值
	/// </summary>
	/// <returns></returns>
	public Property GetWingProperty() {
		Property wingProperty = new Property();
		// Hp, damage and armor come from the wing's level template, and damage power and reduction
		// from its rank template; without a wing card the Property is returned as newly made.
		if (player.wingCard != null) {
			wingProperty.maxHP += player.wingCard.maxHp;
			wingProperty.damage += player.wingCard.damage;
			wingProperty.armor += player.wingCard.armor;
			wingProperty.dmgPower += player.wingCard.dmgPower;
			wingProperty.dmgReduction += player.wingCard.dmgReduction;
		}
		return wingProperty;
	}

	public Property WarriorPropertyCalculate(int lv) {
		Property prop = new Property();
		
		return prop;
	}

	public Property ItemPropertyCalculate() {
		Property itemProp = new Property();
		
		return itemProp;
	}
	public static bool IsValidId(int id) {
		return id > 0;
	}
	public static int GetWarriorTemplateID(int id) {
		// Drops trailing digits until the id is below the divider, turning an instance id into a
		// template id. Example with 100000: 1234567 → 123456 → 12345. Game types up to
		// PD_JianZhaoJingShu use 1000000 and so keep one more digit; ids already below the divider
		// pass unchanged.
		int divider = 100000;
		if (GameConfig.Instance != null && GameConfig.Instance.gameType <= GameConfig.GameType.PD_JianZhaoJingShu) divider = 1000000;
		while (id >= divider) {
			id /= 10;
		}
		return id;
	}
	public int job {
		get { return (int)(double)luatemplate["attack_type"]; }
	}
	public int career {
		get {
			var tmpObj = luatemplate["career"];
			// A missing career key reads as 0.
			if (null == tmpObj) {
				return 0;
			}
			return (int)(double)tmpObj;
		}
	}
	public string name {
		get { 
			// Read once from Lua and then kept; because string.Empty marks "not loaded", an empty
			// Lua name is read again on each call.
			if (_name == string.Empty){
				_name = (string)luatemplate["name"];
			}
			return _name;
		}
	}
	public bool isWaken {
		get { return awaken == 1; }
	}

	public PlayerBase player {
		get;
		set;
	}
	public FightPlayer fightplayer {
		get;
		set;
	}
	public WarriorCardTemplate template {
		get;
		private set;
	}
	public LuaInterface.LuaTable luatemplate {
		get;
		set;
	}
	public ItemCardTemplate itemTemplate {
		get;
		private set;
	}

	//属性
	public float hppercent {
		get;
		set;
	}

	/// <summary>
	/// 是否是自己玩家的卡牌
	/// </summary>
	/// <returns></returns>
	public bool IsSelfPlayer() {
		// With no main player every card counts as the player's own; otherwise a card with no
		// fight player, or whose fight player's pid matches, does.
		if (Player.mainPlayer == null) return true;
		return fightplayer == null || fightplayer.pid == Player.mainPlayer.pid;
	}

	/// <summary>
	/// 用刷新的数据刷新WarriorCard
	/// </summary>
	/// <param name="flushCard"></param>
	public void FlushWarriorCard(WarriorCard flushCard) {
		// Cards of another entry are ignored. Only progress, item slots and skill arrays are
		// taken; pid, awaken, appearance and god weapon fields keep their old values. The list and
		// arrays are assigned by reference, so both cards then share them.
		if (flushCard == null || entry != flushCard.entry) {
			return;
		}
		level = flushCard.level;
		exp = flushCard.exp;
		quality = flushCard.quality;
		stars = flushCard.stars;
		starExp = flushCard.starExp;
		itemStars = flushCard.itemStars;
		itemStarExp = flushCard.itemStarExp;
		itemLevel = flushCard.itemLevel;
		itemSlots = flushCard.itemSlots;
		
		skillLevel = flushCard.skillLevel;
		SuperPower = flushCard.SuperPower;
		
		BuildProperty();
	}

	public int skillPointPower {
		get {
			float power = 0;
			// For each active skill the level defaults to 1, and power adds level^table[0] ×
			// table[1], each factor defaulting to 1 when the SKILLPOINT_COMBAT_RATE table is
			// short. Example: table {2, 10} at level 3 adds 90. Truncation to int happens once, at
			// the end.
			for (int i = 0; i < (int)ActiveSkillType.Count; ++i) {
				if (!ActiveSkillTemplateData.IsActiveSpell(entry, itemLevel, (ActiveSkillType)i, isWaken)) continue;
				int sl = i < skillLevel.Length && skillLevel[i] > 0 ? skillLevel[i] : 1;
				float[] table = ConstantTemplateData.GetTable("SKILLPOINT_COMBAT_RATE");
				power += Mathf.Pow(sl, table.Length <= 0 ? 1f : table[0]) * (table.Length <= 1 ? 1f : table[1]);
			}
			return (int)power;
		}
	}
	/// <summary>
	/// 卡牌战力
	/// </summary>
	public int fightPower {
		get {
			float power = 0;
			// Without finalProperty the power is 0 and skill points are not counted either.
			// Otherwise each stat is weighted by Property.PowerRateProperty, the sum is truncated,
			// and then skillPointPower is added.
			if (finalProperty == null) return 0;
			Property powerRate = Property.PowerRateProperty();
			power += finalProperty.maxHP * powerRate.maxHP;
			power += finalProperty.damage * powerRate.damage;
			power += finalProperty.armor * powerRate.armor;
			power += finalProperty.crit * powerRate.crit;
			power += finalProperty.dodge * powerRate.dodge;
			power += finalProperty.speed * powerRate.speed;
			power += finalProperty.critDmgRatio * powerRate.critDmgRatio;
			power += finalProperty.ragePoint * powerRate.ragePoint;
			power += finalProperty.hpRechange * powerRate.hpRechange;
			power += finalProperty.hpSteal * powerRate.hpSteal;
			power += finalProperty.dmgPower * powerRate.dmgPower;
			power += finalProperty.dmgReduction * powerRate.dmgReduction;
			power += finalProperty.armorReduction * powerRate.armorReduction;
			power += finalProperty.cooldown * powerRate.cooldown;
			return (int)power + skillPointPower;
		}
	}

	public int entry {
		get { return _entry; }
		// Setting entry also resolves template through GetWarriorTemplateID, so instance ids can
		// be assigned directly.
		set {
			_entry = value;
			template = TemplateDict<int, WarriorCardTemplate>.GetTemplate(GetWarriorTemplateID(value));
		}
	}

	public int idGodWeapon {
		get { return _idGodWeapon; }
		set {
			_idGodWeapon = value;
		}
	}
	public int godWeaponEhLv {
		get { return _godWeaponEhLv; }
		set { _godWeaponEhLv = value; }
	}
	public int deifyEnhanceLevel {
		get { return _deifyEnhanceLevel; }
		set {
			_deifyEnhanceLevel = value;
		}
	}

	public bool isInFightingTeam {
		// Team membership is matched by entry on the owning player, so player must be set.
		get { return player.teams.Contains(entry); }
	}

	public bool isCaptain {
		get {
			if (player == null) return false;
			return player.warriorCaptain == entry; 
		}
	}
}

public class WarriorCardActionValueComparer : IComparer<WarriorCard> {
	public int Compare(WarriorCard x, WarriorCard y) {
		// Negating the comparison sorts by template actionValue, highest first: values 5 and 3 put
		// 5 first.
		return -x.template.actionValue.CompareTo(y.template.actionValue);
	}
}
