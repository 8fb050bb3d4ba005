/*
 * Fills one enemy warrior slot with an icon, a level, a star count and quality sprites, and hides
 * the slot when no icon is given.
 */
using UnityEngine;

public class PVPEnemyWarriorInfo : MonoBehaviour
{			   
	public UITexture headIcon;
	public UILabel levelLabel;	
	public UILabel starLabel;
	public UISprite sprQualityBorderCard;
	public UISprite sprQualityBgCard;
	
	public void ShowInfo(TextureEx icon,int level = 1,int star = 0,int quality = 0)
	{
		// A null icon deactivates the slot and leaves the labels and sprites as they were.
		if (icon == null)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			this.gameObject.SetActive(true);
			headIcon.MainTexture = icon;
			levelLabel.text = level.ToString();
			starLabel.text = star.ToString();
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(quality);
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(quality);
		}
	}
}
