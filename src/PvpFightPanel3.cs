/*
 * Drives the in-fight HUD for several fight modes. Each frame it reads whichever static controller
 * is set, shows a countdown, and fills two rows of FightPanelWarriorBtn with hp, cooldown and
 * active state taken from FightMgr. Update runs the enemy row first, then the own row, then sets
 * the name labels. The firstInit flag makes the first qualifying frame call ShowBtn, and every
 * later frame calls UpdateHP. In PK mode the rows and names can trade sides, so the local team is
 * drawn on the enemy side. OnGameOver requests one last enemy-row refresh after the fight ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class PvpFightPanel3 : PanelLogic
{
    /// <summary>
    /// Assigned in Start rather than OnOpen, so it stays unset until Unity has called Start on this
    /// panel.
    /// </summary>
    public static PvpFightPanel3 Instance;
    /// <summary>
    /// The four controllers are static and are only read here. Update hides the panel as soon as
    /// all four are null, and the time label uses the first non-null source in a fixed order.
    /// </summary>
    public static ControllerPvP4 controller;
    public static ControllerPvP controllerPVP;
    public static ControllerPvE controllerPVE;
    public static ControllerPK controllerPk;
    // 武将按钮
    public List<FightPanelWarriorBtn> warriorBtns;
    // 敌方武将按钮
    public List<FightPanelWarriorBtn> enemywarriorBtns;

    // 时间
    public UILabel timeLabel;
    public UILabel lblFightMyName;
    public UILabel lblFightEnemyName;

    // 暂停延迟
    private CTimer pauseDelay = new CTimer();
    /// <summary>
    /// Stays true until the first Update that gets past the name block: a frame that is not paused,
    /// or any frame while a PvE controller is set. While it is true, both rows are rebuilt with
    /// ShowBtn instead of UpdateHP.
    /// </summary>
    private bool firstInit = true;
    //刷新血量
    private bool lastUpdateHp = false;
    /// <summary>
    /// When true, the PK side swap in Update, UpdateWarriorBtns and UpdateEnemyWarriorBtns is
    /// turned off, and each team stays on its own side.
    /// </summary>
    public bool isPkAllLeft { get; set; }
    // 初始化
    protected override void OnOpen()
    {
        // 获取武将
        for (int i = 0; i < warriorBtns.Count; i++)
        {
            // Each button gets its list position and a back-reference to this panel. Both lists
            // are read through Count directly, so they must be non-null before OnOpen runs.
            warriorBtns[i].index = i;
            warriorBtns[i].panel = this;
        }

        for (int j = 0; j < enemywarriorBtns.Count; j++)
        {
            enemywarriorBtns[j].index = j;
            enemywarriorBtns[j].panel = this;
        }
        // Read from a Lua constant on each open, so a change on the Lua side takes effect the next
        // time the panel opens.
        isPkAllLeft = TemplateLuaData.GetConstBoolFromLua("isPkAllLeft");
    }
    private void Start()
    {
        Instance = this;
        // Only in ControllerPvP fights, the active object named "Bottom" is switched off.
        // GameObject.Find skips inactive objects, so once it is hidden a later lookup returns null
        // and the null check covers that case.
        if (ControllerPvP.Instance != null)
        {
            GameObject go = GameObject.Find("Bottom");
            if (go != null)
            {
                go.SetActive(false);
            }
        }
        // Clears any pending game-over refresh when the panel starts.
        lastUpdateHp = false;
    }
    protected override void OnClose()
    {
    }


    // 更新
    void Update()
    {
        // With no controller of any mode set, the panel hides itself by its panel name and skips
        // all other work for this frame.
        if (controller == null && controllerPVP == null && controllerPVE == null  && controllerPk ==null)
        {
            UIUtility.HidePanel("CJYX2_PvpFightPanel");
            return;
        }
        // After game over the rows stop updating. The only work left is one enemy-row redraw when
        // OnGameOver has set lastUpdateHp, and clearing that flag makes the redraw happen once.
        if (FightMgr.IsGameOver)
        {
            if (lastUpdateHp == true) 
            {
                UpdateEnemyWarriorBtns();
                lastUpdateHp = false;
            }
            return;
        }
        // Until FightMgr has an active warrior, neither the time, the buttons nor the names are
        // touched, so firstInit stays true.
        if(FightMgr.Instance.activeWarrior == null)
            return;
        // 更新剩余时间
        if (timeLabel != null)
        {
            // The time source is the first match in this order: ControllerPvP4 leftSecs,
            // ControllerPvP leftSecs, the expedition's fmissionLeftTime, then FightMgr's leftSecs
            // for PK. The int cast truncates, so 12.9 seconds shows "12".
            if (controller != null)
                timeLabel.text = ((int)controller.leftSecs).ToString();
            else if (controllerPVP != null)
                timeLabel.text = ((int)controllerPVP.leftSecs).ToString();
            else if (LevelExpedition.current != null && controllerPVE.bIsExpedition)
                timeLabel.text = ((int)LevelExpedition.current.fmissionLeftTime).ToString();
            else if (controllerPk != null)
                timeLabel.text = ((int)FightMgr._Instance.leftSecs).ToString();
        }

        // The enemy row has no pause check, while the own row does. Both run before firstInit is
        // cleared below, so on the first qualifying frame both get a full ShowBtn pass.
        UpdateEnemyWarriorBtns();

        // 更新武将信息
        UpdateWarriorBtns();

        // This uses the same pause condition that lets UpdateWarriorBtns run. As a result,
        // firstInit is cleared only on a frame where the own row has been built with ShowBtn.
        if (firstInit && !(FightMgr.pause && controllerPVE == null))
        {
            // With an empty self-team list the labels keep their current text, but firstInit is
            // still cleared below, so the names are not filled on any later frame.
            if (FightMgr.Instance.listSelfTeam.Count > 0)
            {
                // In PK, a player who is not the leader (and when isPkAllLeft is off) sees the
                // enemy team's first nickname on the own label and the own team's on the enemy
                // label. Note that this swap depends on IsLeader, while the button rows swap on
                // controllerPk.isTeamLeft.
                if (controllerPk != null && !FightMgr.Instance.IsLeader && !(this.isPkAllLeft))
                {
                    if (lblFightMyName != null && FightMgr.Instance.listEnemyTeam != null)
                        lblFightMyName.text = FightMgr.Instance.listEnemyTeam[0].nickname;
                    if (lblFightEnemyName != null && FightMgr.Instance.listSelfTeam != null)
                        lblFightEnemyName.text = FightMgr.Instance.listSelfTeam[0].nickname;
                }
                else {
                    if (lblFightMyName != null)
                        lblFightMyName.text = FightMgr.Instance.listSelfTeam[0].nickname;
                    if (lblFightEnemyName != null && FightMgr.Instance.listEnemyTeam != null)
                        lblFightEnemyName.text = FightMgr.Instance.listEnemyTeam[0].nickname;
                }

            }
            // From here on, both rows use UpdateHP, which passes only hp, max hp, cooldowns and
            // the active flag. The icon, level, stars, quality and career stay as ShowBtn set
            // them.
            firstInit = false;

        }
    }
    public void OnClickTip()
    {
    }
    // 更新武将
    private void UpdateWarriorBtns()
    {
        // 暂停过
        if (FightMgr.pause && controllerPVE == null)
        {
            // While FightMgr is paused and no PvE controller is set, the own row freezes and keeps
            // its last values.
            return;
        }

        // 目前关卡
        LevelBase currentLevel = LevelLoader.Instance.CurLevel;
        // Without a loaded level no combat data can be built, so the row is left as it is.
        if (currentLevel == null)
        {
            return;
        }
        // PK swap case: the own-side buttons show the warriors of the first enemy team. Otherwise
        // they show listSelfTeamEx in order.
        if (controllerPk != null && !controllerPk.isTeamLeft && !(this.isPkAllLeft))
        {
            if (FightMgr.Instance.listEnemyTeam != null)
            {
                if (FightMgr.Instance.listEnemyTeam.Count > 0)
                {
                    for (int i = 0; i < warriorBtns.Count; i++)
                    {
                        // Slot i shows warrior i. With 5 buttons and 3 warriors, buttons 0 to 2
                        // are drawn and 3 to 4 are hidden. A null card skips its button and leaves
                        // it in its previous state.
                        if (i < FightMgr.Instance.listEnemyTeam[0].warriors.Count)
                        {
                            WarriorCard warriorCard = FightMgr.Instance.listEnemyTeam[0].warriors[i];
                            if (warriorCard == null) continue;

                            // 获得武将最大血量
                            GameUnitCombatData warriorCombatData = currentLevel.GetWarriorCombatData(warriorCard, 1.0f);
                            // Both hp and max hp come from the live enemy unit when
                            // GetEnemyWarrior finds one. Otherwise they come from the level's
                            // combat data at factor 1.0.
                            Warrior unit = FightMgr.Instance.GetEnemyWarrior(warriorCard);
                            //远征血量取值有差异
                            if (controllerPVE != null && controllerPVE.bIsExpedition)
                            {
                                // For an expedition, the combat-data hp is replaced by the hp of
                                // the unit looked up with i + 1 (slot 0 asks for 1). This only
                                // shows when no live unit was found, since the live unit's hp
                                // takes precedence below.
                                GameUnit newUnit = FightMgr.Instance.GetUnit(i + 1);
                                if (newUnit != null) { warriorCombatData.hp = newUnit.hp; }
                            }

                            if (firstInit)
                            {
                                // This is the full build on the first frame. The active flag is
                                // true only for the card of FightMgr's current active warrior.
                                warriorBtns[i].ShowBtn(unit != null ? unit.hp : warriorCombatData.hp,
                                                        unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                        warriorCard.warriorIcon,
                                                        warriorCard.level,
                                                        string.Empty,
                                                        warriorCard.stars,
                                                        warriorCard.fixedQuality,
                                                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                        warriorCard.finalProperty.cooldown,
                                                        false,
                                                        warriorCard.warriorJobIcon,
                                                        FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard,
                                                        warriorCard.career);
                            }
                            else
                            {
                                warriorBtns[i].UpdateHP(unit != null ? unit.hp : warriorCombatData.hp,
                                                            unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                            ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                            warriorCard.finalProperty.cooldown,
                                                            false,
                                                            FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard);
                            }

                        }
                        else
                        {
                            warriorBtns[i].HideBtn();
                        }
                    }
                }
            }
        }
        else
        {
            // Normal layout: the own-side buttons follow listSelfTeamEx by index.
            if (FightMgr.Instance.listSelfTeamEx != null)
            {
                if (FightMgr.Instance.listSelfTeamEx.Count > 0)
                {
                    for (int i = 0; i < warriorBtns.Count; i++)
                    {
                        if (i < FightMgr.Instance.listSelfTeamEx.Count)
                        {
                            WarriorCard warriorCard = FightMgr.Instance.listSelfTeamEx[i];
                            if (warriorCard == null) continue;

                            // 获得武将最大血量
                            GameUnitCombatData warriorCombatData = currentLevel.GetWarriorCombatData(warriorCard, 1.0f);
                            // For own-team cards, the shown hp is always the level's combat-data
                            // hp, while max hp prefers the live unit returned by GetSelfWarrior.
                            Warrior unit = FightMgr.Instance.GetSelfWarrior(warriorCard);

                            if (firstInit)
                            {
                                warriorBtns[i].ShowBtn(warriorCombatData.hp,
                                                        unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                        warriorCard.warriorIcon,
                                                        warriorCard.level,
                                                        string.Empty,
                                                        warriorCard.stars,
                                                        warriorCard.fixedQuality,
                                                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                        warriorCard.finalProperty.cooldown,
                                                        false,
                                                        warriorCard.warriorJobIcon,
                                                        FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard,
                                                        warriorCard.career);
                            }
                            else
                            {
                                warriorBtns[i].UpdateHP(warriorCombatData.hp,
                                                            unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                            ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                            warriorCard.finalProperty.cooldown,
                                                            false,
                                                            FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard);
                            }

                        }
                        else
                        {
                            warriorBtns[i].HideBtn();
                        }
                    }
                }
            }

        }
    }

    /// <summary>
    /// Enemy-row counterpart of UpdateWarriorBtns, without a pause check. In the PK swap case it
    /// shows listSelfTeamEx, using combat-data hp. Otherwise it shows the first enemy team's
    /// warriors, using the live unit's hp when one is found. It is also the only refresh that still
    /// runs after game over.
    /// </summary>
    private void UpdateEnemyWarriorBtns() {
        // 目前关卡
        LevelBase currentLevel = LevelLoader.Instance.CurLevel;
        if (currentLevel == null)
        {
            return;
        }
        // This is the same swap condition as in UpdateWarriorBtns, so the two rows always trade
        // sources together.
        if (controllerPk != null && !controllerPk.isTeamLeft && !(this.isPkAllLeft))
        {
            if (FightMgr.Instance.listSelfTeamEx != null)
            {
                if (FightMgr.Instance.listSelfTeamEx.Count > 0)
                {
                    for (int i = 0; i < enemywarriorBtns.Count; i++)
                    {
                        if (i < FightMgr.Instance.listSelfTeamEx.Count)
                        {
                            WarriorCard warriorCard = FightMgr.Instance.listSelfTeamEx[i];
                            if (warriorCard == null) continue;

                            // 获得武将最大血量
                            GameUnitCombatData warriorCombatData = currentLevel.GetWarriorCombatData(warriorCard, 1.0f);
                            Warrior unit = FightMgr.Instance.GetSelfWarrior(warriorCard);

                            if (firstInit)
                            {
                                enemywarriorBtns[i].ShowBtn(warriorCombatData.hp,
                                                        unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                        warriorCard.warriorIcon,
                                                        warriorCard.level,
                                                        string.Empty,
                                                        warriorCard.stars,
                                                        warriorCard.fixedQuality,
                                                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                        warriorCard.finalProperty.cooldown,
                                                        false,
                                                        warriorCard.warriorJobIcon,
                                                        FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard,
                                                        warriorCard.career);
                            }
                            else
                            {
                                enemywarriorBtns[i].UpdateHP(warriorCombatData.hp,
                                                            unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                            ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                            warriorCard.finalProperty.cooldown,
                                                            false,
                                                            FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard);
                            }

                        }
                        else
                        {
                            enemywarriorBtns[i].HideBtn();
                        }
                    }
                }
            }
        }
        else
        {
            if (FightMgr.Instance.listEnemyTeam != null)
            {
                if (FightMgr.Instance.listEnemyTeam.Count > 0)
                {
                    for (int i = 0; i < enemywarriorBtns.Count; i++)
                    {
                        // Only listEnemyTeam[0] is read, so any further enemy teams have no
                        // buttons here.
                        if (i < FightMgr.Instance.listEnemyTeam[0].warriors.Count)
                        {
                            WarriorCard warriorCard = FightMgr.Instance.listEnemyTeam[0].warriors[i];
                            if (warriorCard == null) continue;

                            // 获得武将最大血量
                            GameUnitCombatData warriorCombatData = currentLevel.GetWarriorCombatData(warriorCard, 1.0f);
                            Warrior unit = FightMgr.Instance.GetEnemyWarrior(warriorCard);
                            //远征血量取值有差异
                            if (controllerPVE != null && controllerPVE.bIsExpedition)
                            {
                                GameUnit newUnit = FightMgr.Instance.GetUnit(i + 1);
                                if (newUnit != null) { warriorCombatData.hp = newUnit.hp; }
                            }

                            if (firstInit)
                            {
                                enemywarriorBtns[i].ShowBtn(unit != null ? unit.hp : warriorCombatData.hp,
                                                        unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                        warriorCard.warriorIcon,
                                                        warriorCard.level,
                                                        string.Empty,
                                                        warriorCard.stars,
                                                        warriorCard.fixedQuality,
                                                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                        warriorCard.finalProperty.cooldown,
                                                        false,
                                                        warriorCard.warriorJobIcon,
                                                        FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard,
                                                        warriorCard.career);
                            }
                            else
                            {
                                enemywarriorBtns[i].UpdateHP(unit != null ? unit.hp : warriorCombatData.hp,
                                                            unit != null ? unit.maxHp : warriorCombatData.maxHp,
                                                            ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                                            warriorCard.finalProperty.cooldown,
                                                            false,
                                                            FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard);
                            }
                        }
                        else
                        {
                            enemywarriorBtns[i].HideBtn();
                        }
                    }
                }
            }
        }
        
    }

    // 暂停
    public void OnClickPauseBtn()
    {
        //战斗暂停展示
        int	playerLevel = (int)TemplateLuaData.GetConstFromLua("PauseFuncReqLv"); 
      
        // Players below the Lua constant PauseFuncReqLv get a one-second message and no pause.
        if ((Player.mainPlayer.level < playerLevel)) 
        {
            MessageBoxPanel.ShowMessage(TemplateLuaData.GetMessageFromLua("QuitFightTip"), 1f);
            return;
        }

        // Pausing is refused once the current PvE mission is complete.
        if (LevelPvE.current != null && LevelPvE.current.missionComplete)
            return;

        // The button is blocked while pauseDelay is running. A timer that was never started, or
        // has run out, lets the click through.
        if (pauseDelay.IsActive() && !pauseDelay.IsTimeOut())
        {
            // 暂停按钮延迟中
            return;
        }

        // 暂停防连点
        if (LuaHelp.CheckQuickClickTime(0.5f))
        {
            return;
        }

        // All checks have passed, so the pause panel is opened by name. This method does not set
        // FightMgr.pause itself.
        UIUtility.ShowPanel("LevelPausedPanel");
    }

    public void OnGameOver()
    {
        // If FightMgr.IsGameOver is already true, the flag makes the next Update redraw the enemy
        // row once. The Lua side of the panel is then notified through a script call.
        lastUpdateHp = true;
        // 游戏结束
        LuaSystem.Instance().RunScript("GetUIClass('CJYX2_PvpFightPanel'):OnGameOver()");
    }
}
