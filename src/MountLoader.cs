/*
 * Builds a "Mount" root with an "Avatar" child straight away, then loads the card's avatar asset.
 * When the asset arrives, it instantiates it under that child and places the root at the given
 * pose. It then adds a Mount component, sets the layer on the whole tree and hands the Mount to
 * the callback. If the asset comes back null, the two empty objects stay in the scene and the
 * callback is never called.
 */
using UnityEngine;

public static class MountLoader
{
	/// <summary>
	/// Load the mount.
	/// </summary>
	/// <param name='card'>
	/// Card.
	/// </param>
	/// <param name='position'>
	/// Position.
	/// </param>
	/// <param name='rotation'>
	/// Rotation.
	/// </param>
	/// <param name='layer'>
	/// Layer.
	/// __GameLayer
	/// </param>
	/// <param name='OnLoaded'>
	/// On loaded.
	/// </param>
	public static void LoadMountAsync( MountCard card , Vector3 position , Quaternion rotation , int layer , System.Action<Mount> OnLoaded)
	{
        // A null card returns before any object is created, and OnLoaded is not called.
        if(card == null)
        {
            return;
        }

		GameObject mountGo = new GameObject("Mount");
		GameObject mountAvatarGo = new GameObject("Avatar");
		mountAvatarGo.transform.AttachTo(mountGo.transform);

		AssetLoader.Load(	card.avatarPath , 
		                 	delegate ( Object ass )
							{
								if(ass != null)
								{
									GameObject mountAvatar = Object.Instantiate(ass) as GameObject;
									mountAvatar.transform.AttachTo(mountAvatarGo.transform);
									
									if(mountAvatar.GetComponent<AnimatorMoveSender>() == null)
									{
										mountAvatar.AddComponent<AnimatorMoveSender>();
									}
									
									// Position and rotation are applied only once the asset has
									// loaded, not when the root is created.
									mountGo.transform.position = position;
									mountGo.transform.rotation = rotation;
									
									Mount mount = mountGo.AddComponent<Mount>();
									
									// The layer is set after the avatar is attached, so the
									// instantiated model is included.
									mountGo.SetLayerRecursively(layer);
									
									if(OnLoaded != null)
									{
										OnLoaded(mount);
									}
								}
							}	, GameAsset.AssetLoadPriority.Middle );
	}
}
