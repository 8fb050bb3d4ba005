/*
 * Attaches weapon models to an avatar. Each positive entry is looked up as an avatar template and
 * its asset is loaded asynchronously, then instantiated, given the avatar's layer and attached
 * under the named bind point, which is searched for anywhere in the avatar hierarchy.
 */
using UnityEngine;

public class CreatureWeaponLoader : MonoBehaviour
{
	public int rightWeaponAvatarEntry;
	public int leftWeaponAvatarEntry;

	/// <summary>
	/// 为玩家的avatar加上武器（如果有的话）
	/// </summary>
	public void LoadWeaponForAvatar(GameObject avatar)
	{
		if (rightWeaponAvatarEntry > 0)
		{
			LoadWeaponAt(rightWeaponAvatarEntry, avatar, "weapon01");
		}

		if (leftWeaponAvatarEntry > 0)
		{
			LoadWeaponAt(leftWeaponAvatarEntry, avatar, "weapon02");
		}
	}

	private void LoadWeaponAt(int weaponAvatarEntry, GameObject avatar, string bindPoint)
	{
		var weaponAvatar =
			TemplateDict<int, AvatarTemplate>.GetTemplate(weaponAvatarEntry);

		if (weaponAvatar == null) return;

		
		var targetTrans = avatar.transform.FindRecursively(bindPoint);
		if (targetTrans != null)
		{
			AssetLoader.Load(
				weaponAvatar.avatarPath,
				(weaponAsset) =>
			{
				if (weaponAsset == null)
				{
					return;
				}

				// The load completes later, so the avatar may have been destroyed in the meantime;
				// Unity's overloaded null check catches that case.
				if (avatar == null)
				{
					return;
				}

				var weaponGo = Instantiate(weaponAsset) as GameObject;

				//weapon layer 与人物同步
				weaponGo.SetLayerRecursively(avatar.layer);

				weaponGo.transform.AttachTo(targetTrans);
			});
        }
		else
		{
			Debug.LogWarning(string.Format("Can not find Transform named{0} for attach {1}",
				bindPoint, avatar.name));
		}
	}
}
