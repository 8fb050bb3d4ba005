/*
 * Drives one warrior slot of a fight panel. Awake fills any widget reference left unassigned in
 * the inspector by looking it up at a fixed child path under "Hide". The show and hide methods
 * then switch the slot between three states: filled, empty (root visible, contents hidden) and
 * fully hidden. ShowBtn writes only to the widgets that exist.
 */
using System;
using UnityEngine;



public class FightPanelWarriorView : MonoBehaviour
{
	public GameObject hideNode;

	public UISlider hpPercSlider;
	public UIMaskedTexture iconTex;
	public UILabel levelLabel;
	public UILabel starNumLabel;
	public UISprite sprQualityBackground;
	public UISprite sprQualityBorder;

	void Awake()
	{
		if (hideNode == null)
		{
			hideNode = transform.Find("Hide").gameObject;
		}

		if (hpPercSlider == null)
		{
		    hpPercSlider = transform.FindComponent<UISlider>("Hide/Progress Bar");
		}

		if (iconTex == null)
		{
			iconTex = transform.FindComponent<UIMaskedTexture>("Hide/Texture");
		}

		if (levelLabel == null)
		{
		    levelLabel = transform.FindComponent<UILabel>("Hide/LblLv");
		}

		if (starNumLabel == null)
		{
			starNumLabel = transform.FindComponent<UILabel>("Hide/QualityStart/Label");
		}

		if (sprQualityBackground == null)
		{
			sprQualityBackground = transform.FindComponent<UISprite>("Hide/QualityBg/");
		}

		if (sprQualityBorder == null)
		{
			sprQualityBorder = transform.FindComponent<UISprite>("Hide/QualityBorder");
		}
	}

	/// <summary>
	/// Fills the slot with one warrior's HP ratio, icon, level, star count and quality art, and
	/// makes both the root and its contents visible.
	/// </summary>
	public void ShowBtn(float hp, float maxHp, TextureEx icon, int level, int starNum, int quality)
	{
		gameObject.SetActive(true);
		hideNode.gameObject.SetActive(true);

		if (hpPercSlider!=null)
		{
		    // Slider takes the HP fraction, e.g. 50 of 200 HP gives 0.25.
		    hpPercSlider.value = hp/maxHp;
		}

		if (iconTex != null)
		{
			iconTex.MainTexture = icon;
			// Exact zero check: the icon goes fully grey only at 0 HP, while any positive HP, even
			// 0.1, keeps it in colour.
			if (hp == 0)
			{
				iconTex.greyFillAmount = 1.0f;
			}
			else
			{
				iconTex.greyFillAmount = 0.0f;
			}
		}

		if (levelLabel != null)
		{
		    levelLabel.text = level.ToString();
		}

		if (starNumLabel != null)
		{
			starNumLabel.text = starNum.ToString();
		}

		if (sprQualityBackground != null)
		{
			sprQualityBackground.spriteName = UIHelper.GetQualityBackgroudSpriteName(quality);
		}

		if (sprQualityBorder != null)
		{
			sprQualityBorder.spriteName = UIHelper.GetQualityBorderSpriteName(quality);
		}
	}

	public void ShowEmptyBtn()
	{
		gameObject.SetActive(true);
		// Keeps the slot frame on screen but hides every child under "Hide".
		hideNode.gameObject.SetActive(false);
	}

	public void HideBtn()
	{
		gameObject.SetActive(false);
	}
}
