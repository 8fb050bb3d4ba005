/*
 * Runs the PvP2 fight HUD. Each frame it copies the controller's attending warriors onto a fixed
 * list of buttons and shows the remaining match time and both kill counts from the controller's
 * level script. The panel hides itself whenever the static controller is null, as it is after
 * OnClose. The minimap button opens the minimap panel and passes it the same controller.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pvp2FightPanel : PanelLogic
{
    public static ControllerPvP2 controller;

    public List<FightPanelWarriorBtn> warriorBtns;
    public UILabel remainTimeLbl;
    public UILabel myKillNumLbl;
    public UILabel enemyKillNumLbl;

    protected override void OnOpen()
    {
        // Each button is given this panel and its slot index.
        for (int i = 0; i < warriorBtns.Count; i++)
        {
            warriorBtns[i].panel = this;
            warriorBtns[i].index = i;
        }
    }

    protected override void OnClose()
    {
        controller = null;
    }

    private void Update()
    {
        if (controller == null)
        {
            UIUtility.HidePanel("Pvp2FightPanel");
            return;
        }
        if (controller.activeWarrior == null)
        {
            return;
        }

        UpdateWarriorBtns();
        UpdateRemainTime();
        UpdateKillNum();
    }

    private void UpdateWarriorBtns()
    {
        for (int i = 0; i < warriorBtns.Count; i++)
        {
            // Slots beyond the attending warriors, and null warriors, are hidden. A warrior
            // without a card is skipped, so its button keeps whatever it last showed. The slot
            // equal to activeIndex is passed true.
            if (i < controller.warriorsAttending.Count)
            {
                var warrior = controller.warriorsAttending[i];

                if (warrior == null)
                {
                    warriorBtns[i].HideBtn();
                    continue;
                }

                var wc = warrior.warriorCard;
                if (wc == null)
                {
                    continue;
                }

                warriorBtns[i].ShowBtn(
                    warrior.hp,
                    warrior.maxHp,
                    wc.warriorIcon,
                    wc.level,
                    string.Empty,
                    wc.stars,
                    wc.quality,
                    ControllerUtility.GetWarriorSwitchCD(wc),
                    wc.finalProperty.cooldown,
                    controller.activeIndex == i,
                    wc.warriorJobIcon,
                    true,
                    0
                );
            }
            else
            {
                warriorBtns[i].HideBtn();
            }
        }
    }

    public void OnClickWarriorBtn(int index)
    {
        // Clicking the active slot, an empty slot or a warrior without a card does nothing.
        if (index == controller.activeIndex)
        {
            return;
        }
        Warrior warrior = controller.warriorsAttending[index];
        if (warrior == null)
        {
            return;
        }
        WarriorCard card = warrior.warriorCard;
        if (card == null)
        {
            return;
        }

        controller.SwitchWarrior(index);
    }

    public void OnClickMiniMapBtn()
    {
        UIUtility.ShowPanel("Pvp2MiniMapPanel");
        Pvp2MiniMapPanel.controller = controller;
    }

    private void UpdateRemainTime()
    {
        if (remainTimeLbl != null)
        {
            float remainTime = controller.levelScript.remainTime;
            string second,minute;
            // Seconds are formatted as mm:ss with truncation, so 125.7 gives 02:05; minutes are
            // not capped, so 3700 gives 61:40.
            int mod = (int)(remainTime % 60);
            second = mod.ToString("00");
            minute = ((int)(remainTime / 60)).ToString("00");
            remainTimeLbl.text = string.Format("{0}:{1}", minute, second);
        }
    }
    private void UpdateKillNum()
    {
        if(myKillNumLbl != null)
        {
            myKillNumLbl.text = controller.levelScript.myKillNum.ToString();
        }
        if (enemyKillNumLbl != null)
        {
            enemyKillNumLbl.text = controller.levelScript.enemyKillNum.ToString();
        }
    }
}
