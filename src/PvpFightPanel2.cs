/*
 * Simpler PvP battle HUD bound to one static ControllerPvP: each frame, once a main player exists,
 * it updates the countdown and pushes the controller's full own-team card list into the button
 * array, pairing each card with its spawned Warrior if any. A null controller hides the panel
 * registered as PvpFightPanel.
 */
using System.Collections.Generic;
using UnityEngine;

public class PvpFightPanel2 : PanelLogic
{
    public static ControllerPvP controller;

    public PvpFightPanel2WarriorBtn[] buttons;
    public UILabel timeLabel;

    protected override void OnOpen()
    {
        if (timeLabel == null)
        {
            timeLabel = transform.FindComponent<UILabel>("Time/LblTime");
        }
    }

    protected override void OnClose()
    {

    }

    private void Update()
    {
        if (Player.mainPlayer == null)
        {
            return;
        }

        if (controller == null)
        {
            UIUtility.HidePanel("PvpFightPanel");
            return;
        }

        if (timeLabel != null)
        {
            timeLabel.text = string.Format("{0:00}:{1:00}", (int)(controller.leftSecs / 60.0f), (int)(controller.leftSecs % 60.0f));
        }

        UpdateWarriorBtns();
    }

    private void UpdateWarriorBtns()
    {
        LevelBase levelData = LevelLoader.Instance.CurLevel;

        // Slot i shows card i of selfWarriorsAll, and extra buttons get a null card and show as
        // empty. The spawned Warrior is found by a linear search matching its card, and combat
        // data is looked up only for real cards.
        List<WarriorCard> cardsInOrder = new List<WarriorCard>(controller.selfWarriorsAll);

        for (int i = 0; i < buttons.Length; ++i)
        {
            WarriorCard card = i < cardsInOrder.Count ? cardsInOrder[i] : null;

            Warrior warrior = null;
            foreach (Warrior w in controller.GetSelfWarriors())
            {
                if (w != null && w.warriorCard == card)
                {
                    warrior = w;
                    break;
                }
            }

            GameUnitCombatData combatData = null;
            if (card != null)
            {
                combatData = levelData.GetWarriorCombatData(card, 1.0f);
            }

            buttons[i].UpdateButton(card, warrior, combatData, controller.manualUltimateSpell);
        }
    }
}
