/*
 * Draws one hero's card in the fight panel: HP text and bar, portrait, level, name, star rank,
 * quality frame, career icon, a dead stamp, a low-HP warning and a countdown with its bar. Awake
 * fills most widgets left unset in the inspector by looking under fixed child paths. ShowBtn sets
 * the whole card and UpdateHP only HP, countdown, stamp and warning; each call of either steps a
 * scale tween between smallSize and bigSize by one frame's time and, while it runs, asks the
 * parent UITable to reposition. A click forwards index to panel.
 */
using System;
using UnityEngine;



public class FightPanelWarriorBtn : MonoBehaviour
{
    [HideInInspector]
	public PanelLogic panel;

	public UILabel hpPercLabel;
	public UISlider hpPercSlider;
	public UITexture iconTex;
	public UILabel levelLabel;
	public UILabel nameLabel;
	public UILabel cdLabel;
	public UILabel cdTimeLabel;
	public UISlider cdProgressBar;
	public UILabel starNumLabel;
	public UIButton switchBtn;
	public GameObject lowHpAnimGo;
	public UISprite sprQualityBackground;
	public UISprite sprQualityBorder;
	public GameObject deadStamp;

	/// <summary>
	/// -1 until set from outside; OnClick sends it to the panel to name this button.
	/// </summary>
	[HideInInspector]
	public int index = -1;

	public float smallSize = 1f;
	public float bigSize = 1.3f;
	public float tweenTime = 0.5f;

	public GameObject effPoint;
	private GameObject nameLabelBg;

	public UITexture iconJobTex;
    public UISprite iconCareerSprite;

	/// <summary>
	/// The countdown label's inspector text, saved in Awake and put back whenever a countdown runs,
	/// since ShowCDTime blanks it otherwise.
	/// </summary>
	string saveCDLabelText;

	/// <summary>
	/// Tween direction and seconds elapsed; elapsed starts at 0, so the first ShowBtn or UpdateHP
	/// begins animating.
	/// </summary>
	private bool _tweenToBig = true;
	private float tweenElpase = 0f;
	public bool isUseNewUi;

	private bool tweenToBig
	{
		get
		{
			return _tweenToBig;
		}
		// Same direction leaves the tween alone; a flip restarts a finished tween from 0 and
		// mirrors an unfinished one, e.g. tweenTime 0.5 with 0.2 elapsed becomes 0.3.
		set
		{
			if (value != _tweenToBig)
			{
				if (tweenElpase >= tweenTime)
				{
					tweenElpase = 0f;
				}
				else
				{
					tweenElpase = tweenTime - tweenElpase;
				}
			}
			_tweenToBig = value;
		}
	}

	void Awake()
	{
		if (hpPercLabel == null)
		{
			hpPercLabel = transform.FindComponent<UILabel>("Hp/HpValue/Label");
		}

		if (hpPercSlider == null)
		{
		    hpPercSlider = transform.FindComponent<UISlider>("Hp/Progress Bar");
		}

		if (iconTex == null)
		{
			iconTex = transform.FindComponent<UITexture>("touxiang/touxiang/touxiang");
		}

		if (levelLabel == null)
		{
		    levelLabel = transform.FindComponent<UILabel>("Lv/Value");
		}

		if (cdLabel == null)
		{
			cdLabel = transform.FindComponent<UILabel>("ProgressBar_CD_Status/Label");
		}

		if (cdTimeLabel == null)
		{
			cdTimeLabel = transform.FindComponent<UILabel>("ProgressBar_CD_Status/Time_Value");
		}

		if (cdProgressBar == null)
		{
			cdProgressBar = transform.FindComponent<UISlider>("ProgressBar_CD_Status");
		}

		if (starNumLabel == null)
		{
			starNumLabel = transform.FindComponent<UILabel>("touxiang/xingxing/Value");
		}

		if (switchBtn == null)
		{
			switchBtn = transform.FindComponent<UIButton>("touxiang/touxiang/Button");
		}

		if (sprQualityBackground == null)
		{
			sprQualityBackground = transform.FindComponent<UISprite>("touxiang/touxiang/Button/Background");
		}

		if (sprQualityBorder == null)
		{
			sprQualityBorder = transform.FindComponent<UISprite>("touxiang/touxiang/Button/Sprite");
		}

		if (iconJobTex == null)
		{
			iconJobTex = transform.FindComponent<UITexture>("Type");
		}

		// A ShowWhenGVE child of the name label is kept as its background, and when
		// ControllerGvE.Instance exists the name label is switched on.
		if (nameLabel != null)
		{
			Transform nameLabelBg = nameLabel.transform.Find("ShowWhenGVE");
			if (nameLabelBg != null)
			{
				this.nameLabelBg = nameLabelBg.gameObject;
			}

			if (ControllerGvE.Instance != null)
			{
				nameLabel.gameObject.SetActive(true);
			}
		}

		if (deadStamp == null)
		{
			Transform deadStampTf = transform.Find("Isdead");
			if (deadStampTf != null)
			{
				deadStamp = deadStampTf.gameObject;
			}
		}

		if (cdLabel != null)
		{
			saveCDLabelText = cdLabel.text;
		}

		if (lowHpAnimGo == null)
		{
			Transform lowHpAnimGoTf = transform.Find("AniSprite");
			if (lowHpAnimGoTf != null)
			{
				lowHpAnimGo = lowHpAnimGoTf.gameObject;
			}
		}
	}

	void OnDestroy()
	{
		panel = null;
		iconTex = null;
		iconJobTex = null;
		hpPercLabel = null;
		hpPercSlider = null;
		levelLabel = null;
		nameLabel = null;
		cdLabel = null;
		cdTimeLabel = null;
		cdProgressBar = null;
		starNumLabel = null;
		switchBtn = null;
		lowHpAnimGo = null;
		sprQualityBackground = null;
		sprQualityBorder = null;
		deadStamp = null;
		effPoint = null;
		nameLabelBg = null;
	}

	public void PlayEffect(int id)
	{
		if (effPoint != null)
		{
			UIEffect.PlayAt(id, effPoint.transform);
		}
	}

	public void UpdateHP(float hp, float maxHp, float time, float totalCD, bool tweenToBig, bool showWarning)
	{
		// Calling this shows a button hidden by HideBtn.
		gameObject.SetActive(true);

		// Direction is set before stepping the tween so a flip applies this frame.
		this.tweenToBig = tweenToBig;

		UpdateAnimation();

		if (hpPercLabel!=null)
		{
		    hpPercLabel.text = ((int)hp).ToString() + "/" + ((int)maxHp).ToString(); 
		}
		if (hpPercSlider!=null)
		{
		    hpPercSlider.value = hp/maxHp;
		}

		// The countdown is shown either way; being dead only switches the stamp on and the warning
		// off.
		if (hp <= 0f)
		{
			ShowCDTime(time, totalCD);

			if (deadStamp != null)
			{
				deadStamp.SetActive(true);
			}
			if (lowHpAnimGo != null)
			{
				lowHpAnimGo.SetActive(false);
			}
		}
		else
		{
			ShowCDTime(time, totalCD);

			if (deadStamp != null)
			{
				deadStamp.SetActive(false);
			}
			if (lowHpAnimGo != null)
			{
				// The warning shows under a quarter of max HP and only if showWarning: 200 of 1000
				// gives 0.2 and lights it.
				if (hpPercSlider.value < 0.25f && showWarning)
				{
					lowHpAnimGo.SetActive(true);
				}
				else
				{
					lowHpAnimGo.SetActive(false);
				}
			}
		}
	}

	public void ShowBtn(float hp, float maxHp, TextureEx icon, int level, string name, int starNum, int quality, float time, float totalCD, bool tweenToBig, TextureEx iconJob, bool showWarning, int career=0)
	{
		gameObject.SetActive(true);
		
		this.tweenToBig = tweenToBig;
		
		UpdateAnimation();

		if (hpPercLabel != null)
			hpPercLabel.text = ((int)hp).ToString() + "/" + ((int)maxHp).ToString();

		if (hpPercSlider != null)
			hpPercSlider.value = hp / maxHp;
		
		if (iconTex != null)
			iconTex.MainTexture = icon;

		if (iconJobTex != null)
		{
			iconJobTex.MainTexture = iconJob;
		}

		if (levelLabel != null)
			levelLabel.text = level.ToString();

		if (nameLabel != null)
		{
			nameLabel.text = name;
			if (nameLabelBg != null)
			{
				nameLabelBg.SetActive(name != string.Empty);
			}
		}

		if (starNumLabel != null)
		{
			// The old layout always hides the star label; the new one hides it below 10.
			if (isUseNewUi)
			{
				if (starNum < 10)
				{
					starNumLabel.gameObject.SetActive(false);
				}
				else
				{
					starNumLabel.gameObject.SetActive(true);
					// The tier is starNum / 10, so 35 gives 3, which is passed to the Lua function
					// Template.GetInt2Star.
					int rare = starNum / 10;
					string starStr = "";
					if (rare < 10)
					{
						// The Lua result is read as a number below tier 10 and as a string from 10
						// up.
						starStr = ((double)LuaSystem.Instance().CacheCall("Template.GetInt2Star", new object[] { rare })[0]).ToString();
					}
					else
					{
						starStr = (string)LuaSystem.Instance().CacheCall("Template.GetInt2Star", new object[] { rare })[0];
					}
					starNumLabel.text = starStr;
				}
			}
			else
			{
				starNumLabel.gameObject.SetActive(false);
			}
		}

		if (sprQualityBackground != null)
			sprQualityBackground.spriteName = UIHelper.GetQualityBackgroudSpriteName(quality);

		if (sprQualityBorder != null)
		{
			// The new layout uses a different border sprite lookup; the background lookup is
			// shared.
			if (isUseNewUi)
			{
				sprQualityBorder.spriteName = UIHelper.GetGetQualityBorderSpriteNameNew(quality);
			}
			else
			{
				sprQualityBorder.spriteName = UIHelper.GetQualityBorderSpriteName(quality);
			}
		}

        if (iconCareerSprite != null)
        {
            iconCareerSprite.spriteName = UIHelper.GetWarriorCareerSpriteName(career);
        }

		
		if (hp <= 0f) 
		{
			ShowCDTime(time, totalCD);

			if (deadStamp != null)
			{
				deadStamp.SetActive(true);
			}
			if (lowHpAnimGo != null)
			{
				lowHpAnimGo.SetActive(false);
			}
		}
		else
		{
			ShowCDTime(time, totalCD);

			if (deadStamp != null)
			{
				deadStamp.SetActive(false);
			}
			if (lowHpAnimGo != null)
			{
				if (hpPercSlider.value < 0.25f && showWarning)
				{
					lowHpAnimGo.SetActive(true);
				}
				else
				{
					lowHpAnimGo.SetActive(false);
				}
			}
		}
	}

	private void ShowCDTime(float time, float totalCD)
	{
		if (time > 0)
		{

			if (cdLabel != null)
			cdLabel.text = saveCDLabelText;

			// 125 seconds gives minute 2 and shows 2:05; 8.7 shows 8; at most 1 second shows one
			// decimal, e.g. 0.64 as 0.6.
			int minute = (int)(time/60);
			float sec = time%60;

			if (minute > 0)
			{
				if (cdTimeLabel != null)
				cdTimeLabel.text = minute.ToString() + ":" + ((int)sec).ToString("00");
			}
			else if (sec > 1)
			{
				if (cdTimeLabel != null)
				cdTimeLabel.text = ((int)sec).ToString();
			}
			else
			{
				if (cdTimeLabel != null)
				cdTimeLabel.text = sec.ToString("F1");
			}
			
			// The bar shows the fraction left: 30 of 60 seconds gives 0.5.
			if (cdProgressBar != null)
			cdProgressBar.value = (time/totalCD);
		}
		else
		{
			// No countdown: both labels blank and the bar empty.
			if (cdLabel != null)
			cdLabel.text = string.Empty;

			if (cdTimeLabel != null)
			cdTimeLabel.text = string.Empty;

			if (cdProgressBar != null)
			cdProgressBar.value = 0f;
		}
	}

	public void HideBtn()
	{
		gameObject.SetActive(false);
	}

	public void OnClick()
	{
		// Calls OnClickWarriorBtn with this button's index through Unity's SendMessage on the
		// panel.
		panel.SendMessage("OnClickWarriorBtn", index);
	}

	void UpdateAnimation()
	{
		// A finished tween leaves the scale alone and does not reposition the table.
		if (tweenElpase >= tweenTime)
		{
			return;
		}

		tweenElpase += Time.deltaTime;
		tweenElpase = Mathf.Clamp(tweenElpase, 0f, tweenTime);
		// Sine ease-out: tweenTime 0.5 at 0.25 elapsed gives f = sin(π/4) ≈ 0.71, so growing from
		// 1 to 1.3 the scale is about 1.21.
		float f = Mathf.Sin(Mathf.PI * tweenElpase / tweenTime / 2f);

		if (tweenToBig)
		{
			transform.localScale = new Vector3(
				Mathf.Lerp(smallSize, bigSize, f),
				Mathf.Lerp(smallSize, bigSize, f),
				1f);
		}
		else
		{
			transform.localScale = new Vector3(
				Mathf.Lerp(bigSize, smallSize, f),
				Mathf.Lerp(bigSize, smallSize, f),
				1f);
		}
		
		// The scale change alters the button's size, so the nearest parent UITable is asked to lay
		// out again.
		UITable table = NGUITools.FindInParents<UITable>(transform);
		if (table != null)
		{
			table.repositionNow = true;
		}
	}
}
