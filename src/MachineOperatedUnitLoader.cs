/*
 * Spawns a machine-operated unit from a creature template. The static loader chains a template
 * lookup, avatar loading and creature prefab loading, and a failed lookup or load reports null to
 * the callback. BuildCreature then instantiates the prefab, copies template stats, attaches the
 * avatar model and may add a rank effect. When placed in a scene, the component waits createDelay
 * seconds in play mode, creates the unit at its own transform, gives it targetPoint, and removes
 * itself once loading finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class MachineOperatedUnitLoader : MonoBehaviour
{
	public int creatureEntry;
	public Transform targetPoint;
	public CombatUnitTeams TeamType = CombatUnitTeams.Creature;
	[HideInInspector]
	public int createDelay;
	// Use this for initialization
	IEnumerator Start()
	{
		// ExecuteInEditMode makes Start run in the editor too; this guard limits spawning to play
		// mode.
		if (Application.isPlaying)
		{
			// A negative delay disables spawning, and a delay of 0 spawns at once.
			if (createDelay < 0) yield break;
			if (createDelay > 0) yield return new WaitForSeconds((float)createDelay);

			CreateNow((creature) =>
			{
				// The loader's own GameObject is destroyed whether or not the unit loaded.
				Destroy(gameObject);
			});
		}
	}

	/// <summary>
	/// 延迟创建结束后立即创建机关怪
	/// </summary>
	/// <param name="onLoaded">回调</param>
	public void CreateNow(System.Action<MachineOperatedUnit> onLoaded = null)
	{
		LoadMachineOperatedUnitAsync(creatureEntry, transform.position, transform.rotation,
			(cre) =>
			{
				if (cre == null)
				{
					if (onLoaded != null) onLoaded(null);
					return;
				}

				var genericHandler = NGUITools.AddMissingComponent<GameUnitMessageProxy>(cre.gameObject);
				// Once the unit's death event fires, the proxy destroys the unit with a delay of 3
				// passed to ExecuteAfter.
				genericHandler.onDeadEvent += () =>
				{
					genericHandler.ExecuteAfter(() =>
					{
						Destroy(cre.gameObject);
					},
					3);
				};

				cre.targetPoint = targetPoint;
				if (onLoaded != null)
				{
					onLoaded(cre);
				}
			});
	}


	public static void LoadMachineOperatedUnitAsync(
			int entry, Transform trans, System.Action<MachineOperatedUnit> OnLoaded)
	{
		LoadMachineOperatedUnitAsync(entry, trans.position, trans.rotation, OnLoaded);
	}

	public static void LoadMachineOperatedUnitAsync(
				int entry, Vector3 position, Quaternion rotation, System.Action<MachineOperatedUnit> OnLoaded)
	{
		var templateData = TemplateDict<int, CreatureTemplate>.GetTemplate(entry);
		if (templateData == null)
		{
			if (OnLoaded != null) OnLoaded(null);
			return;
		}

		var avatarData = TemplateDict<int, AvatarTemplate>.GetTemplate(templateData.avatarEntry);
		if (avatarData == null)
		{
			if (OnLoaded != null) OnLoaded(null);
			return;
		}

		AvatarLoader.Load(
			avatarData,
			(avatarGo) =>
			{
				if (avatarGo == null)
				{
					//error="Could not load avatar."
					if (OnLoaded != null) OnLoaded(null);
					return;
				}

				AssetLoader.Load(templateData.creaturePath,
					(creatureAsset) =>
					{
						// avatarGo is checked again because the asset load finishes later, and the
						// avatar may have been destroyed in between.
						if (creatureAsset == null || avatarGo == null)
						{
							//error="Could not load creature asset."
							if (OnLoaded != null) OnLoaded(null);
							return;
						}

						var creatureInstance = BuildCreature(templateData, creatureAsset, avatarGo, position, rotation);
						creatureInstance.templateData = templateData;

						if (OnLoaded != null) OnLoaded(creatureInstance);
					},
					GameAsset.AssetLoadPriority.Immediate);
			});
	}


	public static MachineOperatedUnit BuildCreature(
			CreatureTemplate template,
			Object creatureAsset,
			GameObject modelGo,
			Vector3 position,
			Quaternion rotation)
	{
		if (creatureAsset == null || modelGo == null)
		{
			return null;
		}

		var creatureObj = Instantiate(creatureAsset, position, rotation) as GameObject;

		var creatureComp = creatureObj.AddMissingComponent<MachineOperatedUnit>();

		creatureComp.creatureEntry = template.entry;
		creatureComp.unitName = template.name;
		creatureComp.combatPropId = template.combatPropId;
		creatureComp.mass = template.mass;

		// The model goes under avatarNode when the prefab defines one. Otherwise it goes under a
		// child named Avatar found anywhere below the root, and that child is created on the root
		// if it is absent.
		if (creatureComp.avatarNode != null)
		{
			modelGo.transform.AttachTo(creatureComp.avatarNode);
		}
		else
		{
			var avatarPointOnCreature = creatureObj.transform.FindRecursively("Avatar");
			if (avatarPointOnCreature == null)
			{
				avatarPointOnCreature = (new GameObject("Avatar")).transform;
				avatarPointOnCreature.AttachTo(creatureObj.transform);
			}

			modelGo.transform.AttachTo(avatarPointOnCreature);
		}

	
		if (template.rank >= 1 && template.rank <= 2)
		{
			int effectId = 0;
			// Ranks 1 and 2 become effect ids 21600701 and 21600702 by string concatenation. The
			// effect follows the model and is scaled uniformly by the template radius.
			if (int.TryParse("2160070" + template.rank.ToString(), out effectId))
			{
				EffectCreator.CreateEffectAt(
					effectId, 
					modelGo.transform.position, 
					Vector3.zero, 
					(effect) => 
					{
						effect.transform.AttachTo(modelGo.transform);
						effect.transform.localScale = Vector3.one * template.radius;	//半径
					});
			}
		}
		return creatureComp;
	}
}
