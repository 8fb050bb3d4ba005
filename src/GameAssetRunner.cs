/*
 * Drives GameAsset: Init once on Start, then Update every frame.
 */
using UnityEngine;

public class GameAssetRunner : MonoBehaviour {

	void Start()
	{
		GameAsset.Init();
	}

	void Update()
	{
		GameAsset.Update();
	}
}
