/*
 * Draws a warrior's world-battle label: an HP bar colored by friendliness, the name, the level, a
 * camp icon and a crystal icon. Update takes the warrior from the hud target while none is held,
 * and each non-null assignment runs InitShow. InitShow fills the display and subscribes
 * OnCrystalChange to the player's world-battle card; OnDestroy removes that subscription. After
 * that, each frame updates only the HP bar. If the target carries no warrior for more than 0.1 s,
 * both the target and this panel are destroyed.
 */
using UnityEngine;

public class WorldBattleHudPanel : HudPanelLogic
{
	public UISlider		hpPercSlider;
	public Color		friendlyColor = new Color(112/255.0f, 249/255.0f, 0/255.0f, 255/255.0f);
	public Color		hostileColor = new Color(255/255.0f, 80/255.0f, 20/255.0f, 255/255.0f);
	public UILabel		playerNameLabel;
    public UILabel      playerLevelLabel;
    public UITexture    iconCamp;
    public UITexture    iconCrystal;
    private int         lastCamp = -1;
	/// <summary>
	/// This NGUI color tag is put in front of the names of players from other camps.
	/// </summary>
	private string      otherCamp = "[FF0000]";
	private const float threshold = 1.5f;
	
	private float delTimer = 0.0f;
	private float hideHpTimer = 2.5f;
	private const float hideTime = 1.0f;
	
	private WorldBattleCard subscribedCard;
	private Warrior _curWarrior;
	/// <summary>
	/// The setter runs InitShow on every non-null assignment. Update assigns only while the field
	/// is null, so InitShow normally runs once per warrior.
	/// </summary>
	private Warrior curWarrior 
	{
		set
		{
			_curWarrior = value;
			if(_curWarrior != null)
			{
				InitShow();
			}
		}
		get
		{
			return _curWarrior;
		}
	}

    void Awake() 
    {
		hpPercSlider.alpha = 1.0f;
    }

	void OnDestroy()
	{
		if(subscribedCard != null)
		{
			subscribedCard.onCryStalChange -= OnCrystalChange;
			subscribedCard = null;
		}
	}

	private void InitShow ()
	{
		// Without a PK battle controller, nothing is filled and no subscription is made. Update
		// does not assign a warrior that is already held, so InitShow is not tried again.
		if(ControllerPKBattle.Instance == null)
		{
			return;
		}
		if(curWarrior.warriorCard == null || curWarrior.warriorCard.player == null || 
			curWarrior.warriorCard.player.worldBattleCard == null)
		{
			return;
		}
		
		if(hpPercSlider != null)
		{
			hpPercSlider.foregroundWidget.color = curWarrior.friendlyHpBar ? friendlyColor : hostileColor;
		}
		
		PlayerBase player = curWarrior.warriorCard.player;
	
		WorldBattleCard wbCard = player.worldBattleCard;
		// The card is stored so that OnDestroy can remove this handler from the same card.
		wbCard.onCryStalChange += OnCrystalChange;
		subscribedCard = wbCard;
		
		if(playerNameLabel != null)
		{
			if(wbCard.camp != ControllerPKBattle.Instance.camp )
			{
				playerNameLabel.text = otherCamp + player.nickname;
			}
			else
			{
				playerNameLabel.text = player.nickname;
			}
		}
		
		if(playerLevelLabel != null)
		{
			// The player's real level is shown unless a mine war is running and mineShowLevel is
			// positive. In that case the shared static mineShowLevel is shown on every label.
			if(ControllerPKBattle.mineShowLevel <= 0 || (!ControllerPKBattle.Instance.isInMimeWar)) playerLevelLabel.text = player.level.ToString();
			else playerLevelLabel.text = ControllerPKBattle.mineShowLevel.ToString();
		}
		
		if(iconCamp != null)
		{
			int curCamp = wbCard.camp;
			// Only camps 1 and 2 change the icon; -1 and other values keep the current one.
			// lastCamp prevents loading the same camp's texture twice.
			if(curCamp != lastCamp && curCamp != -1)
			{
				if( curCamp == 1 || curCamp == 2 )
				{
                    lastCamp = curCamp;
					// The Lua call returns an object array, and element 0 holds the icon path.
					string icon_path = (string) LuaSystem.Instance().CacheCall( "Template.GetWBCampIconPathByCamp", new System.Object[]{ curCamp } )[0];
					iconCamp.MainTexture = new TextureEx(icon_path);				
				}
			}
		}
        
        if( iconCrystal != null )
        {
            int crystal;
            // With no active warrior, InitShow returns here and the crystal icon keeps its current
            // state.
            if(FightMgr.Instance.activeWarrior == null)
            {
                return;
            }
			// For the active warrior, the crystal comes from Lua and is written back into the
			// card, so later reads of wbCard.crystal, such as in OnCrystalChange, match it. Lua
			// numbers arrive as double, which is why the value is cast through double to int.
			if(curWarrior == FightMgr.Instance.activeWarrior)
			{
                crystal = (int) (double) LuaSystem.Instance().CacheCall( "CWorldBattleMgr.GetWBCrystal", new System.Object[]{ } )[0];
				wbCard.crystal = crystal;
			}
			else
			{
				crystal = wbCard.crystal;
			}
            // A crystal of 0 hides the icon. Any other value is the id used to look up its
            // texture.
            if( crystal == 0)
            {
                iconCrystal.gameObject.SetActive(false);
            }
            else
            {
                iconCrystal.gameObject.SetActive(true);
                string crysatl_icon = (string) LuaSystem.Instance().CacheCall( "Template.GetWbCrystalIconPathById", new System.Object[]{ crystal } )[0];
                iconCrystal.MainTexture = new TextureEx(crysatl_icon);
            }
        }
    }
	
	/// <summary>
	/// Runs on the card's onCryStalChange event. It reads only card.crystal and does not query Lua
	/// the way InitShow does for the active warrior.
	/// </summary>
	public void OnCrystalChange()
	{
		if(curWarrior == null || curWarrior.warriorCard == null || curWarrior.warriorCard.player == null || 
            curWarrior.warriorCard.player.worldBattleCard == null )
		{
			return;
		}
		
		if(iconCrystal == null)
		{
			return;
		}
		
		int crystal = curWarrior.warriorCard.player.worldBattleCard.crystal;
		if(crystal == 0)
		{
			iconCrystal.gameObject.SetActive(false);
		}
		else
		{
			iconCrystal.gameObject.SetActive(true);
            string crysatl_icon = (string)LuaSystem.Instance().CacheCall("Template.GetWbCrystalIconPathById", new System.Object[] { crystal })[0];
			iconCrystal.MainTexture = new TextureEx(crysatl_icon);
		}
	}

	public override void Update ()
	{
		base.Update ();
		
		if(hudTarget == null)
		{
			return;
		}
		if(curWarrior == null)
		{
			curWarrior = hudTarget.hudPanelParam as Warrior;
		}
		if(curWarrior == null)
		{
			delTimer += Time.deltaTime;
			// The target gets 0.1 s of accumulated frame time to supply a warrior before both
			// objects are destroyed.
			if(delTimer > 0.1f)
			{
				Destroy(hudTarget.gameObject);
				Destroy(this.gameObject);
			}
			return;
		}
		
        if(hpPercSlider != null)
		{
			// Dead warriors and warriors flagged to hide the bar have it hidden. Otherwise the
			// fill is hp divided by maxHp, refreshed every frame.
			if(curWarrior.isDead || curWarrior.alwaysHideHpBar)
			{
				hpPercSlider.gameObject.SetActive(false);
			}
			else
			{
				hpPercSlider.value = curWarrior.hp / curWarrior.maxHp;
				hpPercSlider.gameObject.SetActive(true);
			}
		}
	}
}
