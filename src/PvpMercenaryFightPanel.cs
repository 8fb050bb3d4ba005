/*
 * Fight HUD for the mode driven by ControllerPvP3. Each frame it shows that controller's remaining
 * seconds and fills the own and enemy rows of FightPanelWarriorBtn from FightMgr, then sets the
 * two name labels once. The firstInit flag makes the first unpaused frame build the buttons with
 * ShowBtn, and later frames push only hp, cooldowns and the active flag through UpdateHP. Sides
 * are never swapped, and nothing is redrawn after game over.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PvpMercenaryFightPanel : PanelLogic
{
    /// <summary>
    /// Static and only read here. When it is null, the panel hides itself by its panel name on the
    /// next Update.
    /// </summary>
    public static ControllerPvP3 controller;
    // 武将按钮
    public List<FightPanelWarriorBtn> warriorBtns;
    // 敌方武将按钮
    public List<FightPanelWarriorBtn> enemywarriorBtns;

    // 时间
    public UILabel timeLabel;
    public UILabel lblFightMyName;
    public UILabel lblFightEnemyName;

    private bool firstInit = true;

    // 初始化
    protected override void OnOpen()
    {
        // 获取武将
        for (int i = 0; i < warriorBtns.Count; i++)
        {
            // Each button gets its list position and a back-reference to this panel, and both
            // lists must be non-null before OnOpen runs.
            warriorBtns[i].index = i;
            warriorBtns[i].panel = this;
        }

        for (int j = 0; j < enemywarriorBtns.Count; j++)
        {
            enemywarriorBtns[j].index = j;
            enemywarriorBtns[j].panel = this;
        }
    }
    protected override void OnClose()
    {
    }


    // 更新
    void Update()
    {
        if (controller == null)
        {
            UIUtility.HidePanel("CJYX2_PvpMercenaryFightPanel");
            return;
        }
        // Once the fight is over, or before FightMgr has an active warrior, the time, buttons and
        // names keep their last state.
        if (FightMgr.IsGameOver || FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        // 更新剩余时间
        if (timeLabel != null)
        {
            // The int cast truncates, so 9.8 seconds shows "9".
            timeLabel.text = ((int)controller.leftSecs).ToString();
        }
        // The enemy row runs before the own row, and both run before firstInit is cleared below,
        // so both get a ShowBtn pass on the first unpaused frame.
        UpdateEnemyWarriorBtns();

        // 更新武将信息
        UpdateWarriorBtns();

        // Names are written once, on the first unpaused frame. The labels read index 0 of both
        // team lists, so each list needs at least one entry by then.
        if (firstInit && !FightMgr.pause)
        {
            if (lblFightMyName != null)
                lblFightMyName.text = FightMgr.Instance.listSelfTeam[0].nickname;
            if (lblFightEnemyName != null)
                lblFightEnemyName.text = FightMgr.Instance.listEnemyTeam[0].nickname;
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
        if (FightMgr.pause)
        {
            // While paused, the own row freezes and firstInit stays true. The enemy row has no
            // such check and keeps updating.
            return;
        }


        // 目前关卡
        LevelBase currentLevel = LevelLoader.Instance.CurLevel;
        if (currentLevel == null)
        {
            return;
        }
        if (FightMgr.Instance.listSelfTeamEx != null)
        {
            if (FightMgr.Instance.listSelfTeamEx.Count > 0)
            {
                for (int i = 0; i < warriorBtns.Count; i++)
                {
                    // Slot i shows card i. With 4 buttons and 2 cards, buttons 0 to 1 are drawn
                    // and 2 to 3 are hidden. A null card skips its button and leaves it in its
                    // previous state.
                    if (i < FightMgr.Instance.listSelfTeamEx.Count)
                    {
                        WarriorCard warriorCard = FightMgr.Instance.listSelfTeamEx[i];
                        if (warriorCard == null) continue;

                        // 获得武将最大血量
                        GameUnitCombatData warriorCombatData = currentLevel.GetWarriorCombatData(warriorCard, 1.0f);
                        // For own-team cards, the shown hp always comes from the level's combat
                        // data, while max hp prefers the live unit when GetSelfWarrior finds one.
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
    //更新敌人武将
    private void UpdateEnemyWarriorBtns()
    {
        // 目前关卡
        LevelBase currentLevel = LevelLoader.Instance.CurLevel;
        if (currentLevel == null)
        {
            return;
        }
        if (FightMgr.Instance.listEnemyTeam != null)
        {
            if (FightMgr.Instance.listEnemyTeam.Count > 0)
            {
                for (int i = 0; i < enemywarriorBtns.Count; i++)
                {
                    // Only the first enemy team's warriors are shown.
                    if (i < FightMgr.Instance.listEnemyTeam[0].warriors.Count)
                    {
                        WarriorCard warriorCard = FightMgr.Instance.listEnemyTeam[0].warriors[i];
                        if (warriorCard == null) continue;

                        // 获得武将最大血量
                        GameUnitCombatData warriorCombatData = currentLevel.GetWarriorCombatData(warriorCard, 1.0f);
                        // For enemy cards, both hp and max hp prefer the live unit and fall back
                        // to the level's combat data at factor 1.0.
                        Warrior unit = FightMgr.Instance.GetEnemyWarrior(warriorCard);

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
