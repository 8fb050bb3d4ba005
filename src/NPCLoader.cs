/*
 * On Start, loads the avatar template chosen by avatarEntry and parents the resulting model under
 * this object. It strips the model's AnimatorMoveSender and MecanimEventEmitterWithData. If
 * weaponEntry is nonzero, it loads that weapon, attaches one copy to "weapon01" and a second to
 * "weapon02" when isTwoHands is set. Each copy gets its appearance from stars, weaponEntry and
 * weaponID. With isShowState, the model jumps straight to the Animator state stateName.
 */
using UnityEngine;

public class NPCLoader : MonoBehaviour {
    public int avatarEntry;
    public int stars;
    public int weaponEntry;
    public int weaponID;
    public bool isTwoHands;
    public bool isShowState = false;
    public string stateName = "Bundled";
    void Start()
    {
        LoadWarriorAsyncInternal();
    }
	#region Load Warrior Avatar
	public void LoadWarriorAsyncInternal()
	{
		AvatarTemplate avatarTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(avatarEntry);

		// An unknown avatarEntry returns silently, and nothing is loaded.
		if(avatarTemplate == null) return;

		AvatarLoader.Load(avatarTemplate, (GameObject modelGo) => {
			if (modelGo == null) {
				return;
			}
			if (this == null) {
				Destroy(modelGo);
				return;
			}
			modelGo.tag = "npc";
			// The model must be attached before the weapon callback runs, because
			// AttachAvatarTransform searches this object's hierarchy for the weapon nodes.
			modelGo.transform.AttachTo(transform);
			AnimatorMoveSender sender = modelGo.GetComponent<AnimatorMoveSender>();
			if (sender != null) {
				Destroy(sender);
			}
			MecanimEventEmitterWithData emitter = modelGo.GetComponent<MecanimEventEmitterWithData>();
			if (emitter != null) {
				Destroy(emitter);
			}
			AvatarMaterialTemplate defaultAvatarMaterialTemplate = AvatarMaterialTemplateData.GetTemplate(avatarEntry, 1);
			if (avatarTemplate == null) {
				return;
			}
			if(weaponEntry != 0)
			{
				AvatarTemplate weaponTemplate = TemplateDict<int, AvatarTemplate>.GetTemplate(weaponEntry);
				if(weaponTemplate != null)
				{
					AssetLoader.LoadBy(modelGo, weaponTemplate.avatarPath, delegate ( Object asset ) {
						// Unity's == reports a destroyed component as null, so a weapon that
						// finishes loading after this loader is gone is dropped.
						if (this == null || asset == null) {
							return;
						}
						var go = GameObject.Instantiate(asset) as GameObject;
						go.SetTagRecursively("Effect");
						var card = new WarriorCard();

						AttachAvatarTransform("weapon01", go.transform, "weapon01");

						//增加武器外观变化逻辑(同一款武器不同模型)
						WarriorLoader.UpdateWeaponAppearance(go, stars, weaponEntry,weaponID);
						
						// The second hand gets its own instance of the same asset, with the same
						// tag, layer handling and appearance update.
						if(isTwoHands)
						{
							var goLeft = GameObject.Instantiate(asset) as GameObject;
							goLeft.SetTagRecursively("Effect");

							AttachAvatarTransform("weapon02",goLeft.transform,"weapon02");
							//增加武器外观变化逻辑(同一款武器不同模型)
							WarriorLoader.UpdateWeaponAppearance(goLeft, stars, weaponEntry,weaponID);
						}
						
					} , GameAsset.AssetLoadPriority.Middle );
				}
			}


			//BT Train : ShowState
			if (isShowState) {
				Animator animator = modelGo.GetComponent<Animator>();
				// A zero transition time makes the cross-fade jump to the state immediately.
				animator.CrossFade(stateName, 0.0f);
			}

		});
		
		return;
	}

	/// <summary>
	/// Sets the layer on the whole weapon tree to this object's layer. It then attaches the weapon
	/// to the first transform named targetTransName below this object. If none exists, it logs a
	/// warning and attaches the weapon to this object itself.
	/// </summary>
	void AttachAvatarTransform(string name4Cache , Transform trans , string targetTransName )
	{
		trans.gameObject.SetLayerRecursively(this.gameObject.layer);
		
		Transform target = transform.FindRecursively(targetTransName);
		
		if(target != null)
		{
			trans.AttachTo(target);
		}
		else
		{
			Debug.LogWarning(string.Format("Can not find Transform named{0} for attach {1}" , targetTransName , trans.name));
			trans.AttachTo(transform);
		}
	}
	
	#endregion
}
