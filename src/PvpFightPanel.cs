/*
 * Drives the in-battle HUD for several PvP-style modes. Each frame it checks the four static
 * controller slots and hides itself when all are empty. Otherwise it redraws both teams' warrior
 * buttons from FightMgr's team lists and the level's combat data, and shows the countdown from
 * whichever controller is set, checked in a fixed order. Level labels and the PK block are filled
 * once, and buttons call the check and click handlers with the slot index that OnOpen gave them.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class PvpFightPanel : PanelLogic
{
    /// <summary>
    /// Static slots shared by every instance; Update treats the panel as live while at least one of
    /// the four is non-null.
    /// </summary>
    public static ControllerPvP3 controller;
    public static ControllerPvP controllerPVP;
    public static ControllerPK controllerPK;
    public static ControllerPKBattle controllerPkBattle;

    public List<FightPanelWarriorBtn> warriorBtns;
    public List<FightPanelWarriorBtn> enemywarriorBtns;
    public UILabel timeLabel;

    public UILabel lblFightMyLv;
    public UILabel lblFightEnemyLv;
    public GameObject objTip;
    public UILabel lblFightLvDesc;
    public UILabel lblFightAttrDesc;
    public GameObject objPK;
    public UILabel lblMyPKFightPower;
    public UILabel lblMyPKScore;
    public UILabel lblMyPKBuff;
    public UILabel lblEnemyPKFightPower;
    public UILabel lblEnemyPKScore;
    public UILabel lblEnemyPKBuff;
    public UILabel lblEnemyPKNameServer;

    /// <summary>
    /// Tries to switch to the warrior in the given slot of listSelfTeamEx; when no switch happens,
    /// the TeamChange child is re-centred on the currently active warrior, so its selection does
    /// not stay on the picked slot.
    /// </summary>
    public void OnCheckWarriorBtn(int index)
    {
        TeamChange teamChangePanel = gameObject.GetComponentInChildren<TeamChange>();

        WarriorCard card = index < FightMgr.Instance.listSelfTeamEx.Count ? FightMgr.Instance.listSelfTeamEx[index] : null;
        if (teamChangePanel == null)
            return;
        // The && chain short-circuits, so SwitchWarrior is only called once switching is allowed,
        // a watched controller is set (controllerPkBattle is not checked here), the game is not
        // paused and the card's hp is above 0; a false result also falls through to re-centring.
        if ((FightMgr.Instance.canSwitchNow && (controller != null || controllerPK != null || controllerPVP != null) && !FightMgr.pause && card != null && LevelLoader.Instance.CurLevel.GetWarriorCombatData(card , 1.0f).hp>0 && FightMgr.Instance.SwitchWarrior(card, false, false)))
        {
            
        }
        else
        {
            if (FightMgr.Instance.activeWarrior == null)
            {
                return;
            }
            // IndexOf gives -1 when the active card is not in listSelfTeamEx, and the scroll
            // position is then left unchanged.
            int selectIndex = FightMgr.Instance.listSelfTeamEx.IndexOf(FightMgr.Instance.activeWarrior.warriorCard);
            if (selectIndex < 0)
            {
                return;
            }
            teamChangePanel.CenterOn(selectIndex);
            teamChangePanel.SetChanged();
        }
    }

    /// <summary>
    /// Direct-click switch: slot 0, pause, out-of-range slots, empty slots and cards with combat hp
    /// of zero or below are all ignored.
    /// </summary>
    public void OnClickWarriorBtn(int index)
    {
        if (index == 0)
            return;

        if (FightMgr.pause)
            return;

        if (index >= FightMgr.Instance.listSelfTeamEx.Count)
            return;

        WarriorCard card = FightMgr.Instance.listSelfTeamEx[index];
        if (card == null)
            return;

        GameUnitCombatData combatData = LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1.0f);
        if (combatData.hp <= 0)
            return;

        FightMgr.Instance.SwitchWarrior(card, false, false);
    }

    /// <summary>
    /// Slots past the end of listSelfTeamEx are hidden, while a null card skips its slot and leaves
    /// that button as it was; a null or empty list touches no button at all.
    /// </summary>
    private void UpdateWarriorBtns()
    {

        if (FightMgr.pause)
            return;

        LevelBase levelData = LevelLoader.Instance.CurLevel;
        if (levelData == null)
            return;

        if (FightMgr.Instance.listSelfTeamEx != null && FightMgr.Instance.listSelfTeamEx.Count > 0)
        {
            for (int i = 0; i < warriorBtns.Count; i++)
            {
                if (i < FightMgr.Instance.listSelfTeamEx.Count)
                {
                    WarriorCard card = FightMgr.Instance.listSelfTeamEx[i];
                    if (card == null) continue;
                    GameUnitCombatData combatData = levelData.GetWarriorCombatData(card, 1.0f);

                    Warrior warrior = FightMgr.Instance.GetSelfWarrior(card);

                    // Current hp always comes from the level's combat data, but max hp comes from
                    // the spawned Warrior when there is one; the next-to-last flag is true only
                    // for the active warrior's card.
                    warriorBtns[i].ShowBtn(combatData.hp, warrior == null ? combatData.maxHp : warrior.maxHp, card.warriorIcon,
                        card.level, string.Empty, card.stars, card.quality, ControllerUtility.GetWarriorSwitchCD(card),
                        card.finalProperty.cooldown, (0 == i), card.warriorJobIcon, FightMgr.Instance.activeWarrior == null 
                        || FightMgr.Instance.activeWarrior.warriorCard != card ? false : true ,0);              
                }
                else
                {
                    warriorBtns[i].HideBtn();
                    continue;
                }
            }
        }
    }

    /// <summary>
    /// Mirrors UpdateWarriorBtns for the first enemy team only, but also runs during pause and
    /// reads current hp from the spawned enemy Warrior when one exists.
    /// </summary>
    private void UpdateEnemyWarriorBtns()
    {
        LevelBase levelData = LevelLoader.Instance.CurLevel;
        if (levelData == null)
            return;

        if (FightMgr.Instance.listEnemyTeam != null && FightMgr.Instance.listEnemyTeam.Count > 0)
        {
            for (int i = 0; i < enemywarriorBtns.Count; i++)
            {
                if (i < FightMgr.Instance.listEnemyTeam[0].warriors.Count)
                {
                    WarriorCard card = FightMgr.Instance.listEnemyTeam[0].warriors[i];
                    if (card == null) continue;
                    GameUnitCombatData combatData = levelData.GetWarriorCombatData(card, 1.0f);

                    Warrior warrior = FightMgr.Instance.GetEnemyWarrior(card);

                    enemywarriorBtns[i].ShowBtn(warrior == null ? combatData.hp : warrior.hp, warrior == null ? combatData.maxHp : warrior.maxHp, card.warriorIcon, card.level, string.Empty,
                   card.stars, card.quality, ControllerUtility.GetWarriorSwitchCD(card),
                    card.finalProperty.cooldown, 0 == i, card.warriorJobIcon, FightMgr.Instance.activeWarrior == null
                        || FightMgr.Instance.activeWarrior.warriorCard != card ? false : true, 0);
                }
                else
                {
                    enemywarriorBtns[i].HideBtn();
                    continue;
                }
            }
        }
    }

    protected override void OnOpen()
    {
        // Each button gets its slot number and a back-reference, so its callbacks can report which
        // slot was pressed; enemy buttons are numbered from 0 in their own list.
        for (int i = 0; i < warriorBtns.Count; ++i)
        {
            warriorBtns[i].index = i;
            warriorBtns[i].panel = this;
        }

        for (int i = 0; i < enemywarriorBtns.Count; ++i)
        {
            enemywarriorBtns[i].index = i;
            enemywarriorBtns[i].panel = this;
        }
    }

    protected override void OnClose()
    {

    }

    /// <summary>
    /// Cleared at the end of the first Update that gets past the early returns, so the one-shot
    /// label fills run once per instance.
    /// </summary>
    private bool firstInit = true;

    private void Update()
    {
        if (controller == null && controllerPK == null && controllerPVP == null && controllerPkBattle == null)
        {
            UIUtility.HidePanel("PvpFightPanel");
            return;
        }

        // While the game is over or no warrior is active, nothing below runs and firstInit stays
        // true.
        if (FightMgr.IsGameOver || FightMgr.Instance.activeWarrior == null)
            return;

        UpdateEnemyWarriorBtns();
        UpdateWarriorBtns();

        if (timeLabel != null)
        {
            // Example: leftSecs 125 gives 125/60 = 2.08, cast to 2, and 125 % 60 = 5, shown as
            // 02:05. The PK branch reads FightMgr._Instance instead, and when only
            // controllerPkBattle is set the label is left alone.
            if (controller != null)
            {
                timeLabel.text = string.Format("{0:00}:{1:00}", (int)(controller.leftSecs / 60.0f), (int)(controller.leftSecs % 60.0f));
            }
            else if (controllerPK != null)
            {
                timeLabel.text = string.Format("{0:00}:{1:00}", (int)(FightMgr._Instance.leftSecs / 60.0f), (int)(FightMgr._Instance.leftSecs % 60.0f));
            }
            else if (controllerPVP != null)
            {
                timeLabel.text = string.Format("{0:00}:{1:00}", (int)(controllerPVP.leftSecs / 60.0f), (int)(controllerPVP.leftSecs % 60.0f));
            }
        }

        if (objTip != null && firstInit)
        {
            int myLv = FightMgr.Instance.listSelfTeam[0].areslv;
            lblFightMyLv.text = myLv.ToString();

            if (FightMgr.Instance.listEnemyTeam != null)
            {
                int enemyLv = FightMgr.Instance.listEnemyTeam[0].areslv;
                lblFightEnemyLv.text = enemyLv.ToString();
            }
        }

        if (objPK != null)
        {
            // Visibility of the PK block follows ControllerPK.Instance every frame, but its labels
            // are filled only on the first frame.
            if (ControllerPK.Instance != null)
            {
                objPK.SetActive(true);
                if (firstInit)
                {
                    UpdatePKInfo();
                }
            }
            else
            {
                objPK.SetActive(false);
            }
        }

        if (firstInit)
        {
            firstInit = false;
        }
    }

    /// <summary>
    /// PK战斗信息刷新
    /// </summary>
    public void UpdatePKInfo()
    {
        // Reads the first player entry of each team, so both lists must be non-empty.
        FightPlayer fpMy = FightMgr.Instance.listSelfTeam[0];
        FightPlayer fpEnemy = FightMgr.Instance.listEnemyTeam[0];

        if (lblMyPKFightPower != null)
        {
            lblMyPKFightPower.text = fpMy.fightPower.ToString();
        }

        if (lblMyPKScore != null)
        {
            lblMyPKScore.text = fpMy.pkScore.ToString();
        }

        if (lblMyPKBuff != null)
        {
            // A non-negative pkRecord is formatted with pkBuffDesc2 as is; a negative one uses
            // pkBuffDesc1 with its absolute value, so -3 is shown as 3. The enemy block below
            // follows the same rule.
            if (fpMy.pkRecord >= 0)
            {
                lblMyPKBuff.text = string.Format(TemplateLuaData.GetMessageFromLua("pkBuffDesc2"), fpMy.pkRecord, fpMy.pkBuffLv);
            }
            else
            {
                lblMyPKBuff.text = string.Format(TemplateLuaData.GetMessageFromLua("pkBuffDesc1"), -fpMy.pkRecord, fpMy.pkBuffLv);
            }
            
        }

        if (lblEnemyPKFightPower != null)
        {
            lblEnemyPKFightPower.text = fpEnemy.fightPower.ToString();
        }

        if (lblEnemyPKScore != null)
        {
            lblEnemyPKScore.text = fpEnemy.pkScore.ToString();
        }

        if (lblEnemyPKBuff != null)
        {
            if (fpEnemy.pkRecord >= 0)
            {
                lblEnemyPKBuff.text = string.Format(TemplateLuaData.GetMessageFromLua("pkBuffDesc2"), fpEnemy.pkRecord, fpEnemy.pkBuffLv);
            }
            else
            {
                lblEnemyPKBuff.text = string.Format(TemplateLuaData.GetMessageFromLua("pkBuffDesc1"), -fpEnemy.pkRecord, fpEnemy.pkBuffLv);
            }           
        }

        if (lblEnemyPKNameServer != null)
        {
            lblEnemyPKNameServer.text = FightMgr.Instance.listEnemyTeam[0].nickname + string.Format(TemplateLuaData.GetMessageFromLua("pkServer1"), fpEnemy.pkServer);
        }
    }

    /// <summary>
    /// Toggles the tip panel and rebuilds its text on every click, including the click that hides
    /// it.
    /// </summary>
    public void OnClickTip()
    {
        if (objTip != null)
        {
            objTip.SetActive(!objTip.activeSelf);

            #region 等级属性百分比的提示文字
            int iMyLv = FightMgr.Instance.listSelfTeam[0].areslv;
            int iEnemyLv = FightMgr.Instance.listEnemyTeam[0].areslv;

            // Example: own level 50 and enemy 45 give 5, shown through FightLvDesc1 with 5; the
            // reverse gives -5, shown through FightLvDesc2 with 5; equal levels use FightLvDesc3
            // without arguments.
            int iLvDifValue = iMyLv - iEnemyLv;

            if (iLvDifValue > 0)
            {
                lblFightLvDesc.text = string.Format(TemplateLuaData.GetMessageFromLua("FightLvDesc1"), iLvDifValue);
            }
            else if (iLvDifValue < 0)
            {
                lblFightLvDesc.text = string.Format(TemplateLuaData.GetMessageFromLua("FightLvDesc2"), -iLvDifValue);
            }
            else
            {
                lblFightLvDesc.text = TemplateLuaData.GetMessageFromLua("FightLvDesc3");
            }

            // The Lua function GetPVPFightAttrDesc receives the difference floored at 0, so a
            // lower own level passes 0; its first return value is formatted into FightAttrDesc.
            lblFightAttrDesc.text = string.Format(TemplateLuaData.GetMessageFromLua("FightAttrDesc"), LuaSystem.Instance().CacheCall("GetPVPFightAttrDesc", new object[] { (iLvDifValue < 0 ? 0 : iLvDifValue) })[0].ToString());
            #endregion
        }
    }
}
