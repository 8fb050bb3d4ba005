/*
 * Refreshes the label over a warrior's head every frame from the player behind the hud target:
 * name, level, VIP badge, a title icon loaded on demand and a button that opens the player's info.
 * A warrior whose player level reads 0 is destroyed. The title icon is reloaded only when the
 * title level differs from the last one seen. The info button stays hidden for the local player
 * and for half a second after it is clicked.
 */
using UnityEngine;

/**
 * 玩家头顶信息面板
 */
public class PlayerInfoHudPanel : HudPanelLogic
{
	public UILabel playerNameLabel;
	public UILabel playerLevelLabel;
	public UILabel playerVipLevel;
	public UISpriteEx playerVipBg;
	public GameObject checkPlayerInfo;
	public GameObject playerTitle;
	
	private Warrior curWarrior;
	private GameObject playerTitleLevel;
	private int lastLevel = 0;
	private float disappearCheckButton = 0.0f;
	
	public override void Update()
	{
		base.Update();
		
		if(hudTarget == null)
		{
			return;
		}
		
		// The warrior is read again on every frame, so the panel follows whatever object the
		// target carries at the moment.
		curWarrior = hudTarget.hudPanelParam as Warrior;
		if( curWarrior == null)
		{
			return;
		}
		
		if(curWarrior.warriorCard == null || curWarrior.warriorCard.player == null)
		{
			return;
		}
		
		if(playerNameLabel != null)
		{
			playerNameLabel.text = curWarrior.warriorCard.player.nickname;
		}
		
		if(playerLevelLabel != null)
		{
			playerLevelLabel.text = curWarrior.warriorCard.player.level.ToString ();
		}
		
		// A level of 0 destroys the warrior's game object after the name and level labels have
		// already been written this frame.
		if(curWarrior.warriorCard.player.level == 0)
		{
			Destroy(curWarrior.gameObject);
			return;
		}
		
		if(playerVipLevel!=null)
		{
			int vipLevel = curWarrior.warriorCard.player.vipLevel;
			if(vipLevel<=0)
			{
				playerVipLevel.text = "-";
				playerVipBg.isEnabled = false;
			}
			else
			{
				playerVipLevel.text = vipLevel.ToString();
				playerVipBg.isEnabled = true;
			}
		}
		
		int currentTitleLevel = (curWarrior.warriorCard.player as Player).GetTitle().level;
		// lastLevel starts at 0, so a title of level 0 never loads an icon. Any other level loads
		// once each time it changes.
		if(currentTitleLevel != lastLevel && playerTitle != null)
		{
			if(playerTitleLevel)
			{
				// The old icon is removed at once so that it is gone before the load callback
				// attaches the replacement.
				DestroyImmediate(playerTitleLevel);
			}
			lastLevel = currentTitleLevel;
			LuaInterface.LuaTable titleTab = TemplateLuaData.GetTitleFromLua(currentTitleLevel);
			string path = null;
			if(titleTab != null)
			{
				path = titleTab["iconPath"] as string;
			}
			
			if(path != null && path.Length > 0)
			{
				// The callback checks playerTitle again before it instantiates under it, because
				// the load result is handled inside the callback rather than at this point.
				AssetLoader.LoadBy(gameObject, path, delegate(Object obj) {
					if(playerTitle != null)
					{
						playerTitleLevel = Instantiate(obj) as GameObject;
						playerTitleLevel.transform.AttachTo(playerTitle.transform);
					}
				}, GameAsset.AssetLoadPriority.Immediate);
			}
		}
		
		// The local player's own info button is always hidden. For other players it shows only
		// when the warrior allows it and more than 0.5 s have passed since the last click. For
		// example, a click at 10.0 s keeps it hidden until after 10.5 s.
		if(CityWarriorController.warrior.warriorCard.player.pid == curWarrior.warriorCard.player.pid && checkPlayerInfo!=null)
		{
			checkPlayerInfo.SetActive(false);
		}
		
		else if(curWarrior.showPlayerInfoButton && Time.time - disappearCheckButton > 0.5f)
		{
			if(checkPlayerInfo!=null)
			{
				checkPlayerInfo.SetActive(true);
			}
		}
		else
		{
			if(checkPlayerInfo!=null)
			{
				checkPlayerInfo.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Hides the button and stores the click time that Update compares against for the 0.5 s delay.
	/// </summary>
	public void OnClickOpenPlayerInfo()
	{
		checkPlayerInfo.SetActive(false);
		disappearCheckButton = Time.time;
	}
}
