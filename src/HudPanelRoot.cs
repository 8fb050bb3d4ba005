/*
 * Keeps the set of live HUD panels. It loads and instantiates panel prefabs asynchronously, and
 * each panel registers itself through its Init. Every frame, it asks each registered panel to
 * refresh its visibility and position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class HudPanelRoot : MonoBehaviour 
{
	/// <summary>
	/// A HashSet makes registering the same panel twice harmless.
	/// </summary>
	private HashSet<HudPanelLogic> children = new HashSet<HudPanelLogic>();

	public AsyncLoadResult CreateHudPanelAsync(string assetPath, int screenHandle, HudTarget hudTarget, Action<HudPanelLogic> onCreated, Camera gameCamera, Camera uiCamera)
	{
		var ret = new AsyncLoadResult();
        AssetLoader.LoadBy(gameObject, assetPath, (UnityEngine.Object asset)=>
        {
            // A load that finishes after cancellation, or after the target is gone, creates
            // nothing.
            if(asset == null || hudTarget == null || ret.cancelled)
                    return;

                GameObject gameObjTemplate = asset as GameObject;
                if(gameObjTemplate == null)
                    return;

                GameObject hudPanelObj = (GameObject)GameObject.Instantiate(gameObjTemplate);
                HudPanelLogic hudPanelLogic = hudPanelObj.GetComponent<HudPanelLogic>();
                if(hudPanelLogic == null)
                {
                    Debug.LogError("HUD Panel MUST have HudPanelLogic to be attached.");
                    Destroy(hudPanelObj);
                    return;
                }

                hudPanelLogic.Init(this, hudTarget, gameCamera, uiCamera);

                if(onCreated != null)
                {
                    onCreated(hudPanelLogic);
                }
        });
        return ret;
    }

	public void AddHudPanel(HudPanelLogic hudPanel)
	{
		children.Add(hudPanel);
		hudPanel.transform.AttachTo(transform);

		hudPanel.gameObject.SetLayerRecursively(gameObject.layer);
	}

	public void RemoveHudPanel(HudPanelLogic hudPanel)
	{
		children.Remove(hudPanel);
	}

	public void Update()
	{
		// update visibility
		foreach (HudPanelLogic child in children)
		{
			if(child != null)
			{
				child.OnUpdateVisibility();
			}
		}
	}

	void OnUnloadLevel()
	{
		// destroy all hud panels

		List<HudPanelLogic> tmpChilds = new List<HudPanelLogic>(children);
		// Iterates over a copy because each child's Destroy calls RemoveHudPanel, which would
		// change the set during enumeration.
		foreach (HudPanelLogic child in tmpChilds)
		{
			if(child != null)
			{
				child.Destroy();
				child.OnUpdateVisibility();
			}
		}
	}
}
