/*
 * Shows a friend-boss fight, reading the static controller and boss that other code assigns. Each
 * frame it refreshes the boss readout and the warrior buttons. When the damage dealt rises, the
 * new total is queued, and a coroutine shows the queued totals one at a time with a scale tween. A
 * button click casts that warrior's ultimate spell if its rage is full. Closing the panel clears
 * both statics.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FriendBossFightPanel : PanelLogic
{
	public static ControllerFriendBoss controller;
	public static FriendBossCreature boss;

	public UILabel bossName;
	public UISlider bossHpBar;
	public UILabel bossHp;
	public UILabel bossLv;
	public UITexture bossIcon;
	public UILabel lblTotalDmg;

	public PvpFightPanel2WarriorBtn[] buttons;

	/// <summary>
	/// Reset whenever boss is null, so the next boss gets the full first-frame setup.
	/// </summary>
	bool bossInitialized;
	float totalDmg = 0f;
    bool isComboEffectPlaying = false;
    /// <summary>
    /// Damage totals waiting for the combo label, shown oldest first.
    /// </summary>
    List<int> comboData4Effect = new List<int>(); 

	protected override void OnOpen()
	{
	}

	protected override void OnClose()
	{
        controller = null;
        boss = null; 
        
	}

	void Update()
	{        
		UpdateBossInfo();
		UpdateSpellBtns();
	}

	void UpdateBossInfo()
	{
		if (boss == null)
		{
			bossInitialized = false;
			return;
		}

		if (!bossInitialized)
		{
			bossHp.text = string.Format("{0}/{1}", ((int)boss.hp).ToString(), ((int)boss.maxHp).ToString());
			bossHpBar.value = boss.hp / boss.maxHp;
			bossName.text = boss.unitName;
			bossLv.text = boss.displayLevel.ToString();
			bossIcon.MainTexture = boss.icon;
			lblTotalDmg.text = "0";
            InitPhase();
			bossInitialized = true;
			return;
		}

		bossName.text = boss.unitName;
		bossHp.text = string.Format("{0}/{1}", ((int)boss.hp).ToString(), ((int)boss.maxHp).ToString());
		bossHpBar.value = boss.hp / boss.maxHp;

		// Damage is the drop from the boss's starting HP, e.g. 10000 - 7500 = 2500. Only a rise is
		// queued, so healing queues nothing.
		float newTotalDmg = controller.bossOriginHp - boss.hp;
		if (newTotalDmg > totalDmg)
		{
			totalDmg = newTotalDmg;
            comboData4Effect.Add((int)totalDmg); 
            PlayComboEffect(); 
		}
	}

	void UpdateSpellBtns()
	{
		var level = LevelLoader.Instance.CurLevel;
		List<WarriorCard> warriors = new List<WarriorCard>(controller.selfWarriorsAll);

		for (int i = 0; i < buttons.Length; i++)
		{
			// Buttons past the end of the warrior list get a null card.
			WarriorCard warriorCard = i >= warriors.Count ? null : warriors[i];
			Warrior warrior = null;
			// Pairs the card with its live warrior on the field; warrior stays null if none
			// matches.
			foreach (var item in controller.GetSelfWarriors())
			{
				if (item!=null && item.warriorCard == warriorCard)
				{
					warrior = item;
					break;
				}
			}
			GameUnitCombatData data = null;
			if (warriorCard != null)
			{
				data = level.GetWarriorCombatData(warriorCard, 1f);
			}
			buttons[i].UpdateButton(warriorCard, warrior, data, true);
		}
	}

	public void OnClickSpellBtn(int i)
	{
		var warriorSlot = controller.selfWarriors[i];
		var warrior = warriorSlot.curWarrior;

		// The ultimate fires only at exactly full rage.
		if (warrior == null || warrior.isDead || warrior.ragePoint != GameUnit.MAX_RAGE_POINT)
		{
			return;
		}

		var spellFilter = warrior.spellFilter;
		if (spellFilter == null)
		{
			return;
		}
		var spell = spellFilter.ultimateSpell;
		if (spell == null)
		{
			return;
		}

        // Rage is spent only when the callback reports the spell was set.
        warrior.GetWarriorController().SetSpell(spell, delegate(bool success) {
            if(success)
              warrior.ragePoint = 0;
        }, true, false);
	
	}
    private void PlayComboEffect() {
        // Only one coroutine runs at a time, and totals queued meanwhile are picked up by its
        // loop.
        if (false == isComboEffectPlaying)
        {
            StartCoroutine(ComboEffectInternal());
        }
    }
    IEnumerator ComboEffectInternal()
    {
        isComboEffectPlaying = true;
        if (!lblTotalDmg.gameObject.activeSelf) lblTotalDmg.gameObject.SetActive(true);
        TweenScale tslbl = lblTotalDmg.GetComponent<TweenScale>();
        while (true)
        {
            if (comboData4Effect.Count == 0) break;
            int val = comboData4Effect[0];
            lblTotalDmg.text = val.ToString();
            comboData4Effect.RemoveAt(0);
            //restart
            lblTotalDmg.alpha = 1;
            // Rewinding the tween makes each new total restart the scale animation.
            tslbl.ResetToBeginning();
            tslbl.enabled = true;
            tslbl.PlayForward();
            // Each total stays on screen for 0.2 s, so five queued totals take about one second.
            yield return new WaitForSeconds(0.2f);
        }
        isComboEffectPlaying = false;
    }

    //boss功能关卡不需要显示phase
    public void InitPhase()
    {
        
    }

    public void SetPhase(int phase)
    {

    }

}
