/*
 * Draws a boss's name, HP text and a segmented HP bar in which maxHp is split into nBossHPNum
 * equal bars, with the count chosen by level type in Start. bossHpBar jumps straight to the fill
 * of the current bar. bossHpBar2 is first set to the previous fill, and 0.2 s later PlayAni hands
 * it the new target, so it trails behind. Per-boss state is kept by creatureEntry in lastHp,
 * lastHPIdx, bSpider and bossHpCache2, seeded by the boss setter. Update redraws only when hp
 * moved or bSpider is set, and CheckUpdate runs the same computation on demand with null checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PveFightPanelBossInfo : MonoBehaviour
{
	public UITexture bossIcon;

	public UILabel bossName;

	public UILabel bossHp;

	public UISlider bossHpBar;

	public GameObject bossAlert;

	public UISprite bosshpfg;

	public UISprite bosshpbg;

	public UISprite bosshpbg3;

	public UILabel bosshpleftnum;

	public UISlider bossHpBar2;

	/// <summary>
	/// Last bar fill shown per creatureEntry, used as bossHpBar2's starting value on the next
	/// change.
	/// </summary>
	public Dictionary<int, float> bossHpCache2;

	public UISlider sldWeakArmor;

	public UISlider sldWeakArmorRecover;

	public GameObject objBreakAmmor;

	private float hpLerpSpeed;

	private Creature _boss;

	/// <summary>
	/// HP at the last redraw per creatureEntry; a difference from boss.hp triggers Update's redraw.
	/// </summary>
	public Dictionary<int, float> lastHp;

	private bool initialized;

	private int lastHpBarIdx;

	/// <summary>
	/// Count of emptied bars shown last per creatureEntry; a change sends the bar through ToZero.
	/// </summary>
	private Dictionary<int, int> lastHPIdx;

	/// <summary>
	/// Per creatureEntry, set by ToZero to force the next Update to redraw and restart bar2 from
	/// full even when hp has not moved.
	/// </summary>
	private Dictionary<int, bool> bSpider;

	private int nBossHPNum;

	public Creature boss
	{
		get
		{
			return this._boss;
		}
		set
		{
			// Only a different boss resets state; reassigning the same creature keeps the cached
			// bars.
			if (boss != value)
			{
				this._boss = value;
				CreatureTemplate creatureTemplate = null;
				if (null != this._boss)
				{
					// Seeding lastHp with the current hp means Update sees no change until the
					// boss takes damage, and the seeded lastHPIdx and bSpider entries let Update
					// index these dictionaries without key checks.
					if (!this.lastHp.ContainsKey(this._boss.creatureEntry))
					{
						this.lastHp.Add(this._boss.creatureEntry, this._boss.hp);
					}
					else
					{
						this.lastHp[this._boss.creatureEntry] = this._boss.hp;
					}
					if (!this.lastHPIdx.ContainsKey(this._boss.creatureEntry))
					{
						this.lastHPIdx.Add(this._boss.creatureEntry, 0);
					}
					if (!this.bSpider.ContainsKey(this._boss.creatureEntry))
					{
						this.bSpider.Add(this._boss.creatureEntry, false);
					}
					creatureTemplate = TemplateDict<int, CreatureTemplate>.GetTemplate(this._boss.creatureEntry);
				}
				if (creatureTemplate != null)
				{
					AvatarTemplate template = TemplateDict<int, AvatarTemplate>.GetTemplate(creatureTemplate.avatarEntry);
					if (template != null && this.bossIcon != null)
					{
						this.bossIcon.MainTexture = new TextureEx(template.iconPath, null);
					}
				}
				if (this.bossAlert != null)
				{
					// The alert shows only for Elite-rank creatures whose template alert is
					// positive, and its sound is re-enabled.
					if (creatureTemplate != null && creatureTemplate.alert > 0 && creatureTemplate.rank == (int)Creature_Type.Elite)
					{
						this.bossAlert.SetActive(true);
						this.OnActiveBossAlert();
					}
					else
					{
						this.bossAlert.SetActive(false);
					}
				}
				// In world and GvE stages a new boss makes Update redraw full bars and the count
				// label.
				if (LevelWorldStage.current != null || LevelGvEStage.current != null)
				{
					this.initialized = false;
				}
			}
		}
	}

	public PveFightPanelBossInfo()
	{
		this.bossHpCache2 = new Dictionary<int, float>();
		this.lastHp = new Dictionary<int, float>();
		this.lastHPIdx = new Dictionary<int, int>();
		this.bSpider = new Dictionary<int, bool>();
	}

	private void Awake()
	{
		// Widgets not assigned in the scene are looked up by child name.
		if (this.bossName == null)
		{
			this.bossName = TransformEx.FindComponent<UILabel>(base.transform, "Boss_Name");
		}
		if (this.bossHp == null)
		{
			this.bossHp = TransformEx.FindComponent<UILabel>(base.transform, "Boss_HpValue");
		}
		if (this.bossHpBar == null)
		{
			this.bossHpBar = TransformEx.FindComponent<UISlider>(base.transform, "Progress Bar");
		}
	}

	private void OnDestroy()
	{
		this.bossIcon = null;
		this.bossName = null;
		this.bossHp = null;
		this.bossHpBar = null;
		this.bossAlert = null;
		this.bosshpfg = null;
		this.bosshpbg = null;
		this.bosshpbg3 = null;
		this.bosshpleftnum = null;
		this.bossHpBar2 = null;
		this.sldWeakArmor = null;
		this.sldWeakArmorRecover = null;
		this.objBreakAmmor = null;
	}

	private void Start()
	{
		// PK and club levels use a fixed 10 bars; other level types read bosshpnum from their
		// stage data, and an unmatched type leaves 0, raised to 1 below.
		LevelBase curLevel = LevelLoader.Instance.CurLevel;
		if (curLevel is LevelStage)
		{
			LevelStage levelStage = curLevel as LevelStage;
			this.nBossHPNum = levelStage.bosshpnum;
		}
		else if (curLevel is LevelTreasureStage)
		{
			LevelTreasureStage levelTreasureStage = curLevel as LevelTreasureStage;
			this.nBossHPNum = levelTreasureStage.bosshpnum;
		}
		else if (curLevel is LevelGuideStage)
		{
			LevelGuideStageScript levelGuideStageScript = LevelSelector.CurLevelSript as LevelGuideStageScript;
			this.nBossHPNum = levelGuideStageScript.bosshpnum;
		}
		else if (curLevel is LevelWorldStage)
		{
			this.nBossHPNum = LevelWorldStage.current.bosshpnum;
		}
		else if (curLevel is LevelGvEStage)
		{
			this.nBossHPNum = LevelGvEStage.current.bosshpnum;
		}
		else if (curLevel is LevelPKBattle)
		{
			this.nBossHPNum = 10;
		}
		else if (curLevel is LevelClubStage)
		{
			this.nBossHPNum = 10;
			if (this.sldWeakArmor != null)
			{
				this.sldWeakArmor.gameObject.SetActive(false);
			}
		}
		if (this.nBossHPNum == 0)
		{
			this.nBossHPNum = 1;
		}
		// Initial colours use the suffix nBossHPNum, the colour for a boss with every bar left.
		if (this.bosshpbg != null)
		{
			this.bosshpbg.color = ColorConstantTemplateData.GetValue("BOSSHP_BG_" + this.nBossHPNum);
		}
		if (this.bosshpfg != null)
		{
			this.bosshpfg.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + this.nBossHPNum);
		}
	}

	private IEnumerator PlayAni(float fValue)
	{
		// The delay lets bossHpBar2 first show the old fill set just before StartCoroutine, then
		// animate toward fValue.
		yield return new WaitForSeconds(0.2f);
		this.bossHpBar2.PlayAnimateBg(fValue);
		yield break;
	}

	private void UpdateWeakArmor()
	{
		if (this.sldWeakArmorRecover == null)
		{
			return;
		}
		// While weak, the armor slider is emptied and the recover slider shows
		// weakarmor/maxWeakArmor; otherwise that ratio goes to sldWeakArmor and the break marker
		// is hidden.
		if (this.boss.isWeak)
		{
			if (!this.objBreakAmmor.activeSelf)
			{
				this.objBreakAmmor.SetActive(true);
			}
			if (!this.sldWeakArmorRecover.gameObject.activeSelf)
			{
				this.sldWeakArmorRecover.gameObject.SetActive(true);
			}
			this.sldWeakArmor.value = 0f;
			this.sldWeakArmorRecover.value = this.boss.weakarmor / this.boss.maxWeakArmor;
		}
		else
		{
			if (this.objBreakAmmor.activeSelf)
			{
				this.objBreakAmmor.SetActive(false);
			}
			if (this.sldWeakArmorRecover.gameObject.activeSelf)
			{
				this.sldWeakArmorRecover.gameObject.SetActive(false);
			}
			this.sldWeakArmor.value = this.boss.weakarmor / this.boss.maxWeakArmor;
		}
	}

	/// <summary>
	/// Runs when the boss crosses into a new bar: empties bossHpBar, starts bossHpBar2 from its
	/// cached fill toward 0, and sets bSpider so the next Update fills the new bar from full.
	/// </summary>
	private void ToZero()
	{
		if (!this.bSpider.ContainsKey(this.boss.creatureEntry))
		{
			this.bSpider.Add(this.boss.creatureEntry, true);
		}
		this.bSpider[this.boss.creatureEntry] = true;
		this.bossHpBar.value = 0f;
		if (!this.bossHpCache2.ContainsKey(this.boss.creatureEntry))
		{
			this.bossHpCache2.Add(this.boss.creatureEntry, 0f);
		}
		this.bossHpBar2.value = this.bossHpCache2[this.boss.creatureEntry];
		this.bossHpCache2[this.boss.creatureEntry] = 0f;
		base.StartCoroutine(this.PlayAni(0f));
	}

	private void Update()
	{
		if (this.boss == null)
		{
			return;
		}
		this.UpdateWeakArmor();
		if (this.nBossHPNum == 0)
		{
			this.nBossHPNum = 1;
		}
		int lostBarCount = 0;
		// First frame for a boss: both bars are full, and bar2's cache keeps any existing value,
		// else 1.
		if (!this.initialized)
		{
			this.bosshpleftnum.text = "X" + (this.nBossHPNum - lostBarCount);
			this.bossHpBar2.value = 1f;
			this.bossHpBar.value = 1f;
			this.bossHpCache2[this.boss.creatureEntry] = ((!this.bossHpCache2.ContainsKey(this.boss.creatureEntry)) ? 1f : this.bossHpCache2[this.boss.creatureEntry]);
			this.initialized = true;
		}
		// lastHp and bSpider are indexed directly because the boss setter guarantees both keys.
		if (Mathf.Abs(this.lastHp[this.boss.creatureEntry] - this.boss.hp) > float.Epsilon || this.bSpider[this.boss.creatureEntry])
		{
			if (this.boss.isWeak)
			{
				NGUITools.PlayGroupTween(base.gameObject, 1);
			}
			float prevHp = this.lastHp[this.boss.creatureEntry];
			this.lastHp[this.boss.creatureEntry] = this.boss.hp;
			// Example: maxHp 1000 and 3 bars give hpPerBar 333. At hp 600, lostHp is 400,
			// lostBarCount 1 and lostHpInBar 67, so barFill below is 266/333, about 0.80, and the
			// label reads X2. At hp 1, lostBarCount is 999/333 = 3, which takes the empty branch.
			int hpPerBar = (int)this.boss.maxHp / this.nBossHPNum;
			float lostHp = this.boss.maxHp - this.boss.hp;
			// Fewer maxHp points than bars makes hpPerBar 0; returning avoids dividing by it.
			if (hpPerBar == 0)
			{
				return;
			}
			lostBarCount = (int)lostHp / hpPerBar;
			float lostHpInBar = lostHp - (float)(lostBarCount * hpPerBar);
			// With every bar lost, the underlay gets colour 0, both bars drain to 0 and no segment
			// logic runs.
			if (lostBarCount >= this.nBossHPNum)
			{
				this.bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_0");
				if (this.bossHp != null)
				{
					this.bossHp.text = string.Format("{0}/{1}", ((int)this.boss.hp).ToString(), ((int)this.boss.maxHp).ToString());
				}
				this.bossHpBar.value = 0f;
				base.StartCoroutine(this.PlayAni(0f));
				this.bosshpleftnum.text = "X" + (this.nBossHPNum - lostBarCount);
				return;
			}
			if (lostBarCount != this.lastHPIdx[this.boss.creatureEntry])
			{
				this.lastHPIdx[this.boss.creatureEntry] = lostBarCount;
				this.ToZero();
				return;
			}
			// While bar2 is still animating, lastHp is rolled back so the test above stays true
			// and the change is applied on a later frame; at hp 1 or below it goes through at
			// once.
			if (this.bossHpBar2.IsAnimate() && this.boss.hp > 1f)
			{
				this.lastHp[this.boss.creatureEntry] = prevHp;
				return;
			}
			// Colours key on bars left: BG_ and FG_ for the current bar, while bosshpbg3 takes the
			// FG colour of the next bar, or FG_0 on the last bar.
			this.bosshpbg.color = ColorConstantTemplateData.GetValue("BOSSHP_BG_" + (this.nBossHPNum - lostBarCount));
			this.bosshpfg.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + (this.nBossHPNum - lostBarCount));
			if (lostBarCount < this.nBossHPNum - 1)
			{
				this.bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + (this.nBossHPNum - lostBarCount - 1));
			}
			else
			{
				this.bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_0");
			}
			float barFill = ((float)hpPerBar - lostHpInBar) / (float)hpPerBar;
			// After ToZero, bSpider restarts the new bar: bar2 and its cache go to 1, so bar2
			// animates from full down to barFill.
			if (lostBarCount != this.lastHPIdx[this.boss.creatureEntry] || this.bSpider[this.boss.creatureEntry])
			{
				this.bSpider[this.boss.creatureEntry] = false;
				this.bossHpBar2.value = 1f;
				this.bossHpCache2[this.boss.creatureEntry] = 1f;
				this.lastHPIdx[this.boss.creatureEntry] = lostBarCount;
			}
			this.bossHpBar.value = barFill;
			if (!this.bossHpCache2.ContainsKey(this.boss.creatureEntry))
			{
				this.bossHpCache2.Add(this.boss.creatureEntry, barFill);
			}
			// bar2 starts at the previous cached fill, and the cache takes the new fill for next
			// time.
			this.bossHpBar2.value = this.bossHpCache2[this.boss.creatureEntry];
			this.bossHpCache2[this.boss.creatureEntry] = barFill;
			base.StartCoroutine(this.PlayAni(barFill));
			this.bosshpleftnum.text = "X" + (this.nBossHPNum - lostBarCount);
		}
		if (this.bossHp != null)
		{
			this.bossHp.text = string.Format("{0}/{1}", ((int)this.boss.hp).ToString(), ((int)this.boss.maxHp).ToString());
		}
		if (this.bossName != null)
		{
			this.bossName.text = this.boss.unitName;
		}
	}

	public void HideBossAlert()
	{
		// Only mutes the alert's UIPlaySound; the alert object stays active.
		if (this.bossAlert != null)
		{
			UIPlaySound component = this.bossAlert.GetComponent<UIPlaySound>();
			if (component != null)
			{
				component.enabled = false;
			}
		}
	}

	public void OnActiveBossAlert()
	{
		if (this.bossAlert != null)
		{
			UIPlaySound component = this.bossAlert.GetComponent<UIPlaySound>();
			if (component != null)
			{
				component.enabled = true;
			}
		}
	}

	public void CheckUpdate()
	{
		// Recomputes the bar from boss.hp without requiring an hp change, so it can resync the
		// display. Unlike Update, it skips the full-bar setup, null-checks each widget, and
		// returns whenever bar2 animates, without retrying.
		int lostBarCount = 0;
		if (this.boss == null)
		{
			return;
		}
		if (this.boss.isWeak)
		{
			NGUITools.PlayGroupTween(base.gameObject, 1);
		}
		// Recording hp here keeps Update from redrawing the same change again.
		if (this.lastHp.ContainsKey(this.boss.creatureEntry))
		{
			this.lastHp[this.boss.creatureEntry] = this.boss.hp;
		}
		this.nBossHPNum = ((this.nBossHPNum != 0) ? this.nBossHPNum : 1);
		int hpPerBar = (int)this.boss.maxHp / this.nBossHPNum;
		float lostHp = this.boss.maxHp - this.boss.hp;
		if (hpPerBar == 0)
		{
			return;
		}
		lostBarCount = (int)lostHp / hpPerBar;
		float lostHpInBar = lostHp - (float)(lostBarCount * hpPerBar);
		if (lostBarCount >= this.nBossHPNum)
		{
			if (this.bosshpbg3 != null)
			{
				this.bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_0");
			}
			if (this.bossHp != null)
			{
				this.bossHp.text = string.Format("{0}/{1}", ((int)this.boss.hp).ToString(), ((int)this.boss.maxHp).ToString());
			}
			if (this.bossHpBar != null)
			{
				this.bossHpBar.value = 0f;
			}
			base.StartCoroutine(this.PlayAni(0f));
			if (this.bosshpleftnum != null)
			{
				this.bosshpleftnum.text = "X" + (this.nBossHPNum - lostBarCount);
			}
			return;
		}
		// A bar change goes through ToZero as in Update, leaving the refill to Update's bSpider
		// path.
		if (this.lastHPIdx.ContainsKey(this.boss.creatureEntry) && lostBarCount != this.lastHPIdx[this.boss.creatureEntry])
		{
			this.lastHPIdx[this.boss.creatureEntry] = lostBarCount;
			this.ToZero();
			return;
		}
		if (this.bossHpBar2 != null && this.bossHpBar2.IsAnimate())
		{
			return;
		}
		if (this.bosshpbg != null)
		{
			this.bosshpbg.color = ColorConstantTemplateData.GetValue("BOSSHP_BG_" + (this.nBossHPNum - lostBarCount));
		}
		if (this.bosshpfg != null)
		{
			this.bosshpfg.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + (this.nBossHPNum - lostBarCount));
		}
		if (lostBarCount < this.nBossHPNum - 1)
		{
			if (this.bosshpbg3 != null)
			{
				this.bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + (this.nBossHPNum - lostBarCount - 1));
			}
		}
		else if (this.bosshpbg3 != null)
		{
			this.bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_0");
		}
		float barFill = ((float)hpPerBar - lostHpInBar) / (float)hpPerBar;
		if (this.lastHPIdx.ContainsKey(this.boss.creatureEntry) && this.bSpider.ContainsKey(this.boss.creatureEntry) && (lostBarCount != this.lastHPIdx[this.boss.creatureEntry] || this.bSpider[this.boss.creatureEntry]))
		{
			this.bSpider[this.boss.creatureEntry] = false;
			this.bossHpBar2.value = 1f;
			this.bossHpCache2[this.boss.creatureEntry] = 1f;
			this.lastHPIdx[this.boss.creatureEntry] = lostBarCount;
		}
		if (this.bossHpBar != null)
		{
			this.bossHpBar.value = barFill;
		}
		if (!this.bossHpCache2.ContainsKey(this.boss.creatureEntry))
		{
			this.bossHpCache2.Add(this.boss.creatureEntry, barFill);
		}
		if (this.bossHpBar2 != null && this.bossHpCache2.ContainsKey(this.boss.creatureEntry))
		{
			this.bossHpBar2.value = this.bossHpCache2[this.boss.creatureEntry];
			this.bossHpCache2[this.boss.creatureEntry] = barFill;
		}
		base.StartCoroutine(this.PlayAni(barFill));
		if (this.bosshpleftnum != null)
		{
			this.bosshpleftnum.text = "X" + (this.nBossHPNum - lostBarCount);
		}
	}
}
