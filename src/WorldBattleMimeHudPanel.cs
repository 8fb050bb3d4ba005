/*
 * Setting camp shows the first texture for camp 1 and the second for camp 2; any other value hides
 * both.
 */
using UnityEngine;

public class WorldBattleMimeHudPanel : HudPanelLogic
{
	public UITexture objCamp1;
	public UITexture objCamp2;
	
	private int _camp;
	public int camp
	{
		set
		{
			_camp = value;
			if(objCamp1 != null)
			{
				objCamp1.gameObject.SetActive(_camp == 1);
			}
			
			if(objCamp2 != null)
			{
				objCamp2.gameObject.SetActive(_camp == 2);
			}
		}
	}
	
	private void Awake() 
	{
	}

	public override void Update ()
	{
		base.Update ();
	}
}
