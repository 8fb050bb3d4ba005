/*
 * Fills one reusable slot that can show a warrior card, a creature, an item or a soul item, though
 * only the card view is driven here. SetWarriorCard and SetCreature switch the card root on and
 * the item and soul-item roots off, then fill the card widgets through one of two UIUpdateCard
 * overloads or reset them through UIClearWarriorCard. Every widget reference is optional and
 * skipped when unassigned, so one prefab can wire only the parts it uses.
 */
using UnityEngine;

public class ItemCardItem : MonoBehaviour {
	//warrior card common show
	
	public GameObject goCard;
	
	public UILabel lblLevelCard;
	public UILabel lblStarCard;
	public UISprite sprQualityBgCard;
	public UISprite sprQualityBorderCard;
	public UITexture texJobCard;
	public UITexture texBgCard;
	public UILabel lblNameCard;
	
	public UITexture texIconCard;
	/// <summary>
	/// Picks the half-body icon over the full icon, but only in the warrior-card overload; the
	/// creature overload ignores it.
	/// </summary>
	public bool useHalfIcon;
	
	//item common show
	
	public GameObject goItem;
	
	public UILabel lblNameItem;
	public UITexture texIconItem;
	public UILabel lblCountItem;
	public UISprite sprQualityBorderItem;
	
	//soul item common show
	
	public GameObject goSoulItem;
	
	public UILabel lblNameSoulItem;
	public UITexture texIconSoulItem;
	public UILabel lblCountSoulItem;
	
	/// <summary>
	/// A null card keeps the card root visible but blanks it, so callers can show an empty slot.
	/// </summary>
	public void SetWarriorCard(WarriorCard card = null)
	{
		if(goCard != null)
		{
			goCard.SetActive(true);
		}
		if(goItem != null)
		{
			goItem.SetActive(false);
		}
		if(goSoulItem != null)
		{
			goSoulItem.SetActive(false);
		}
		
		if(card != null)
		{
			UIUpdateCard(card.template, card.stars, card.quality, card.level);
		}else
		{
			UIClearWarriorCard();
		}
	}
	
	public void SetCreature(int creatureEntry)
	{
		if(goCard != null)
		{
			goCard.SetActive(true);
		}
		if(goItem != null)
		{
			goItem.SetActive(false);
		}
		if(goSoulItem != null)
		{
			goSoulItem.SetActive(false);
		}

		// An unknown entry returns before any widget changes, so the slot keeps whatever the
		// previous call showed.
		CreatureTemplate creature = TemplateDict<int, CreatureTemplate>.GetTemplate(creatureEntry);
		if(creature == null)
		{
			return;
		}
		UIUpdateCard(creature);
	}
	private void UIUpdateCard(CreatureTemplate creature)
	{
		if(lblNameCard != null)
		{
			lblNameCard.text = creature.name;
			lblNameCard.color = UIHelper.GetQualityColor(creature.quality);
		}
		if(lblLevelCard != null)
		{
			lblLevelCard.text = creature.level.ToString();
		}
		if(lblStarCard != null)
		{
			lblStarCard.text = creature.star.ToString();
		}
		if(sprQualityBgCard != null)
		{
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(creature.quality);
		}
		if(sprQualityBorderCard != null)
		{
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(creature.quality);
		}
		if(texIconCard != null){
			// The icon comes from the avatar template the creature points to; a missing avatar
			// leaves the old texture in place.
			AvatarTemplate avatar = TemplateDict<int, AvatarTemplate>.GetTemplate(creature.avatarEntry);
			if(avatar != null){
				texIconCard.MainTexture = new TextureEx(avatar.iconPath);
			}
		}
	}
	/// <summary>
	/// Empties name and level, shows star text "0", uses quality 0 sprites and the quality 1 name
	/// colour, and drops the icon; the job and background textures are left unchanged.
	/// </summary>
	private void UIClearWarriorCard()
	{
		if(lblNameCard != null)
		{
			lblNameCard.text = string.Empty;
			lblNameCard.color = UIHelper.GetQualityColor(1);
		}
		if(lblLevelCard != null)
		{
			lblLevelCard.text = string.Empty;
		}
		if(lblStarCard != null)
		{
			lblStarCard.text = "0";
		}
		if(sprQualityBgCard != null)
		{
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(0);
		}
		if(sprQualityBorderCard != null)
		{
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(0);
		}
		if(texIconCard != null)
		{
			texIconCard.MainTexture = null;
		}
	}
	/// <summary>
	/// Unlike the creature overload, this leaves the name colour alone and also sets the job and
	/// background textures; stars, quality and level come from the card instance rather than the
	/// template.
	/// </summary>
	private void UIUpdateCard(WarriorCardTemplate card, int starLevel, int quality, int level = 1)
	{
		if(lblNameCard != null)
		{
			lblNameCard.text = card.name;
		}
		if(lblLevelCard != null)
		{
			lblLevelCard.text = level.ToString();
		}
		if(lblStarCard != null)
		{
			lblStarCard.text = starLevel.ToString();
		}
		if(sprQualityBgCard != null)
		{
			sprQualityBgCard.spriteName = UIHelper.GetQualityBackgroudSpriteName(quality);
		}
		if(sprQualityBorderCard != null)
		{
			sprQualityBorderCard.spriteName = UIHelper.GetQualityBorderSpriteName(quality);
		}
		if(texJobCard != null)
		{
			texJobCard.MainTexture = new TextureEx(card.GetWarriorJobIcon());
		}
		if(texIconCard != null)
		{
			texIconCard.MainTexture = new TextureEx(useHalfIcon ? card.GetWarriorHalfIcon(quality) : card.GetWarriorIcon(quality));
		}
		if(texBgCard != null)
		{
			texBgCard.MainTexture = new TextureEx(card.GetWarriorHalfBGIcon(quality));
		}
	}
}
