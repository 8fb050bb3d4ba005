/*
 * Fills one warrior head in the PVP result screen from a card: icon, level, stars, quality sprites
 * and template name.
 */
using UnityEngine;

public class PVPResultHeadItem : MonoBehaviour {
	
	public UIMaskedTexture headeIcon;
	
	public UILabel levelLabel;
	public UILabel starLabel;
	public UISprite bgBox;
	public UISprite borderBox;
	public UILabel nameLabel;
	
	public void FlushHeadInfo(WarriorCard card)
	{
		// A null card deactivates the item and returns. The filling path never calls SetActive, so
		// the item's active state is left to the caller.
		if(card == null) 
		{
			gameObject.SetActive(false);
			return;
		}
		
		headeIcon.MainTexture = card.warriorIcon;
		levelLabel.text = card.level.ToString();
		starLabel.text = card.stars.ToString();
		bgBox.spriteName = UIHelper.GetQualityBackgroudSpriteName(card.quality);
		borderBox.spriteName = UIHelper.GetQualityBorderSpriteName(card.quality);
		nameLabel.text = card.template.name;
	}
}
