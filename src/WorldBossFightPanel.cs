/*
 * Drives the world boss fight screen. Update runs every frame and reads the live level, player and
 * fight manager state. It swaps the fight and non-fight groups, refreshes the boss info, rank
 * rows, inspire bonus, revive and time labels, and updates the warrior buttons while fighting.
 * Button handlers act on the same state: they switch the active warrior, open the team or pause
 * panels, and toggle auto join. Start gives each warrior button its index and this panel before
 * the buttons are used.
 */
using System.Collections.Generic;
using UnityEngine;
using System;


//世界BOSS
public class WorldBossFightPanel : PanelLogic
{
    public GameObject hideWhenFight;
    public GameObject showWhenFight;
    public UILabel lblLeftTime;
    public GameObject objReviveCtrl;
    public FightPanelWorldBossInfo bossInfo;

    public GameObject objCountDown;
    public UILabel lblCountDown;

    public UILabel lblInspireAdd;

    public UILabel lblReviveLeftTime;

    public GameObject objCountDownCheck;

    public GameObject objLabelFight;

    public BossRankCtrl[] vecRanks;

    public List<FightPanelWarriorBtn> warriorBtns;

	/// <summary>
	/// Set while the fight countdown runs, so the fight label plays only once, when the countdown
	/// reaches zero.
	/// </summary>
	private bool isCouldPlayLabelFight = false;

	public bool isUseNewUI;

    public static void Show()
    {
        UIUtility.ShowPanel("WorldBossFightPanel");
    }

    void Start ()
	{
        if (objReviveCtrl != null)
        {
            objReviveCtrl.SetActive(false);
        }

        // objCountDownCheck is switched off inside the same check, so it must be present whenever
        // objCountDown is.
        if (objCountDown != null)
        {
            objCountDownCheck.SetActive(false);
            objCountDown.SetActive(false);
        }

        showWhenFight.SetActive(false);

        for (int i = 0; i < warriorBtns.Count; i++)
        {
            warriorBtns[i].index = i;
            warriorBtns[i].panel = this;
        }
	}

	protected override void OnOpen ()
	{
        
	}

	protected override void OnClose ()
	{
        
	}

	public void Leave()
    {
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
    }

    public void OnInspireBtnClicked()
    {
       
    }

    public void ReviveImmediately()
    { 
        
    }

    public void OnCheckWarriorBtn(int index)
    {
        TeamChange _team = this.gameObject.GetComponentInChildren<TeamChange>();
       
        // An index past the end of the team list gives a null card, which fails the switch test
        // below.
        var warriorCard = index < FightMgr.Instance.listSelfTeamEx.Count ? FightMgr.Instance.listSelfTeamEx[index] : null;

        if (_team == null)
            return;

        // SwitchWarrior is tried only after the other checks pass, because && stops at the first
        // false condition.
        if (FightMgr.Instance.canSwitchNow && LevelWorldBoss.current != null && !FightMgr.pause && warriorCard != null && LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard).hp > 0 && FightMgr.Instance.SwitchWarrior(warriorCard))
        {
            return;
        }
        else
        {
            // When no switch happens, the team selector is centred back on the currently active
            // warrior.
            if (FightMgr.Instance.activeWarrior == null)
                return;
            int i = FightMgr.Instance.listSelfTeamEx.IndexOf(FightMgr.Instance.activeWarrior.warriorCard);
            if (i < 0)
                return;
            _team.CenterOn(i);
            _team.SetChanged();
        }

    }

    public void OnClickWarriorBtn(int index)
    {
        if (LevelWorldBoss.current == null)
            return;

        if (FightMgr.pause)
            return;

        // Slot 0 is ignored here, as are cards whose combat hp is zero or less.
        if (index == 0)
          return;

        var warriorCard = FightMgr.Instance.listSelfTeamEx[index];

        if (warriorCard == null)
            return;

        var cmbData = LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard);

        if (cmbData.hp <= 0)
            return;

        FightMgr.Instance.SwitchWarrior(warriorCard);
    }

    public void OnClickPauseBtn()
    {
        UIUtility.ShowPanel("LevelPausedPanel");
    }

    public void OnClickTeam()
    {
        // While auto join is on, opening the team panel is refused with a message from Lua.
        if(LevelWorldBoss.current.isAutoJoinFight)
        {
            string messMsg = TemplateLuaData.GetMessageFromLua("WBTeamButAutoJoinFight");
            MessageBoxPanel.ShowMessage(messMsg);
            return ;
        }

        // isUseNewUI opens the team screen as a panel; otherwise the team panel is opened through
        // a Lua UI script.
        if (isUseNewUI)
        {
            UIUtility.ShowPanel("CJYX2_TeamPanel");
        }
        else
        {
            LuaSystem.Instance().RunUIScript("GetUIClass('TeamManagementPanel'):Open()", this);
        }
    }

    /// <summary>
    /// 镇妖自动组队开关
    /// </summary>
    public void OnAutoFightToggle()
    { 
		// The required VIP level comes from a Lua constant cast to int, so any fractional part is
		// dropped.
		int reqlv = (int)TemplateLuaData.GetConstFromLua("WBAutoJoinFightReqLv");

		if(Player.mainPlayer.vipLevel < reqlv)
		{
            string tipMsg = TemplateLuaData.GetMessageFromLua("WBAutoJoinFightTip");
            
            MessageBoxPanel.ShowMessage (tipMsg);

			return ;
		}
        
        LevelWorldBoss.current.isAutoJoinFight = !LevelWorldBoss.current.isAutoJoinFight;

        // Turning auto join off also stops the warrior that is currently acting.
        if (!LevelWorldBoss.current.isAutoJoinFight && LevelWorldBossScript.Instance != null && LevelWorldBossScript.Instance.ActiveWarrior != null)
        {
            LevelWorldBossScript.Instance.ActiveWarrior.Stop();
        }

        // The check mark follows the new toggle state.
        this.objCountDownCheck.SetActive(LevelWorldBoss.current.isAutoJoinFight);       
    }
   
    // Update is called once per frame
    void Update ()
	{
        if (Player.mainPlayer == null)
            return;

        if (LevelWorldBoss.current == null)
            return;

        // Boss info is shown only while a world boss object exists.
        if (LevelWorldBossScript.worldBoss != null)
        {
            bossInfo.gameObject.SetActive(true);
            bossInfo.boss = LevelWorldBossScript.worldBoss;
        }
        else
        {
            bossInfo.gameObject.SetActive(false);
        }

        if (LevelWorldBoss.current.isFighting)
        {
            // SetActive is called only when the state differs, so nothing is reset every frame.
            if (hideWhenFight.activeSelf)
                hideWhenFight.SetActive(false);
            if (!showWhenFight.activeSelf)
                showWhenFight.SetActive(true);

            UpdateWarriorBtns();
        }
        else
        {
            if (!hideWhenFight.activeSelf)
                hideWhenFight.SetActive(true);
            if (showWhenFight.activeSelf)
                showWhenFight.SetActive(false);
        }

        UpdateRanks();

        // The bonus is divided by ten before display, so 150 is passed as 15 for the first format
        // argument, with "%" as the second. When the bonus is zero, the label keeps its earlier
        // text.
        if(Player.mainPlayer.WBAddDmgPercent > 0f)
        {
            //World Boss鼓舞对伤害影响
            var msg1 = TemplateLuaData.GetMessageFromLua("WBAddDmg");
            lblInspireAdd.text = string.Format(msg1, Player.mainPlayer.WBAddDmgPercent / 10.0f, "%");
        }
        
        if(LevelWorldBossScript.Instance != null)
        {
            // The revive timer appears only while ReviveLeftTime is above zero.
            if(LevelWorldBossScript.Instance.ReviveLeftTime > 0)
            {
                lblReviveLeftTime.text = LevelWorldBossScript.Instance.ReviveLeftTime.ToString();
                if (!objReviveCtrl.activeSelf)
                    objReviveCtrl.SetActive(true);
            }
            else
            {
                if (objReviveCtrl.activeSelf)
                    objReviveCtrl.SetActive(false);
            } 
        }

        if (LevelWorldBoss.current.missionLeftTime > 0)
        {
            TimeSpan span = TimeSpan.FromSeconds(LevelWorldBoss.current.missionLeftTime);
            // Hours appear only when needed: 3725 seconds shows as 01:02:05 and 125 seconds as
            // 02:05.
            if(span.Hours > 0)
            {
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", span.Hours, span.Minutes, span.Seconds);
            }
            else
            {
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
            }
            
        }

        if (LevelWorldBoss.current.realFightLeftTime > 0)
        {
			isCouldPlayLabelFight = true;

			if (!objCountDown.activeSelf)
				objCountDown.SetActive(true);

			TimeSpan span = TimeSpan.FromSeconds(LevelWorldBoss.current.realFightLeftTime);

			lblCountDown.text = string.Format ("{0:D2}:{1:D2}", span.Minutes, span.Seconds);
		}
		else 
		{
			// On the first frame after the countdown ends, the fight label is activated and its
			// tween group played, then the flag is cleared.
			if (isCouldPlayLabelFight)
			{
				if(!objLabelFight.activeSelf)
				{
					objLabelFight.SetActive (true);

					LuaHelp.PlayGroupTween(objLabelFight, 0);
				}

				isCouldPlayLabelFight = false;
			}

			if (objCountDown.activeSelf)
				objCountDown.SetActive(false);
		}
	}

    /// <summary>
    /// The last rank row is reserved for the player's own rank, name and damage share; the rows
    /// before it mirror vecWBRank.
    /// </summary>
    void UpdateRanks()
    {
        if (!vecRanks[Player.MAX_WBRANK - 1].objRank.activeSelf)
            vecRanks[Player.MAX_WBRANK - 1].objRank.SetActive(true);

        vecRanks[Player.MAX_WBRANK - 1].lblRank.text = Player.mainPlayer.WBRank.ToString();
        vecRanks[Player.MAX_WBRANK - 1].lblName.text = Player.mainPlayer.nickname;
        // "F2" keeps two decimals, so 12.5 shows as 12.50%.
        vecRanks[Player.MAX_WBRANK - 1].lblPercent.text = Player.mainPlayer.WBDmg.ToString("F2") + "%";

        for (int i = 0; i < Player.MAX_WBRANK - 1; i++)
        {
            // Rows whose entry has no name are hidden.
            if (string.IsNullOrEmpty(Player.mainPlayer.vecWBRank[i].name))
            {
                vecRanks[i].objRank.SetActive(false);
            }
            else
            {
                vecRanks[i].objRank.SetActive(true);

                vecRanks[i].lblRank.text = (i + 1).ToString();
                vecRanks[i].lblName.text = Player.mainPlayer.vecWBRank[i].name;
                vecRanks[i].lblPercent.text = Player.mainPlayer.vecWBRank[i].usDemage.ToString("F2") + "%";
            }
        }
    }


    void UpdateWarriorBtns()
    {
        if (FightMgr.IsGameOver)
            return;

        LevelBase curLevelBase = LevelLoader.Instance.CurLevel;

        if (curLevelBase == null)
            return;

        if (FightMgr.Instance.activeWarrior == null)
            return;

        // An empty or missing team list leaves the buttons as they were.
        if (FightMgr.Instance.listSelfTeamEx != null && FightMgr.Instance.listSelfTeamEx.Count > 0)
        {
            for (int i = 0; i < warriorBtns.Count; i++)
            {
                if (i < FightMgr.Instance.listSelfTeamEx.Count)
                {
                    WarriorCard warriorCard = FightMgr.Instance.listSelfTeamEx[i];
                    if (warriorCard == null)
                        continue;
                    GameUnitCombatData gameUnitCmbData = curLevelBase.GetWarriorCombatData(warriorCard);

                    // A spawned warrior supplies its live hp; otherwise the stored combat data for
                    // the card is shown.
                    Warrior warrior = FightMgr.Instance.GetSelfWarrior(warriorCard);

                    warriorBtns[i].ShowBtn(
                        warrior == null ? gameUnitCmbData.hp : warrior.hp,
                        warrior == null ? gameUnitCmbData.maxHp : warrior.maxHp,
                        warriorCard.warriorIcon,
                        warriorCard.level, string.Empty, 
                        warriorCard.stars,
                        warriorCard.quality,
                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                        warriorCard.finalProperty.cooldown,
                        0 == i,
                        warriorCard.warriorJobIcon,
                        FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard,0);
                }
                else
                {
                    // Buttons beyond the team size are hidden.
                    warriorBtns[i].HideBtn();
                }
            }
        }
    }
}
