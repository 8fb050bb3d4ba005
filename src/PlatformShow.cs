/*
 * Activates each listed object whose channel equals the configured channel type at Start; objects
 * for other channels are left as set in the scene.
 */
using UnityEngine;

[System.Serializable]
public class PlatGameObject
{
	public GameConfig.ChannelType plat;
	public GameObject gameObj;
}

public class PlatformShow : MonoBehaviour
{
	public PlatGameObject[] vecPlatGameObject;
	// Use this for initialization
	void Start ()
	{
		for(int i=0;i<vecPlatGameObject.Length;i++)
		{
			// Several entries may share a channel, and every match is activated.
			if(vecPlatGameObject[i] != null && vecPlatGameObject[i].plat == GameConfig.Instance.channelType)
			{
				if(vecPlatGameObject[i].gameObj != null)
				{
					vecPlatGameObject[i].gameObj.SetActive(true);
				}
			}
		}		
	}
}
