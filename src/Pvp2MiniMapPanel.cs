/*
 * Shows the PvP2 minimap overlay. On open it builds one card widget per pivot for each side and
 * fills them from the level script's own and enemy warriors. Each frame it refreshes the remaining
 * time and both kill counts. The static controller is read on open and every frame, and is cleared
 * on close.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pvp2MiniMapPanel : PanelLogic
{
    public static ControllerPvP2 controller;
    public ItemCardItem cardItemPrefab;

    public UILabel remainTimeLbl;
    public UILabel myKillNumLbl;
    public UILabel enemyKillNumLbl;

    public GameObject[] myCardPivots;
    [HideInInspector]
    public ItemCardItem[] myCards;
    public GameObject[] enemyCardPivots;
    [HideInInspector]
    public ItemCardItem[] enemyCards;

    protected override void OnOpen()
    {
        InitCardSlots();
        UpdateCardSlots();
    }

    protected override void OnClose()
    {
        controller = null;
    }

    private void InitCardSlots()
    {
        // The card arrays are built only when empty, so reopening the same panel reuses the cards
        // already parented under the pivots.
        if (myCards == null || myCards.Length == 0)
        {
            myCards = new ItemCardItem[myCardPivots.Length];
            for (int i = 0; i < myCardPivots.Length; i++)
            {
                if (myCards[i] == null)
                {
                    ItemCardItem card = Instantiate(cardItemPrefab) as ItemCardItem;
                    card.transform.AttachTo(myCardPivots[i].transform);
                    myCards[i] = card;
                }
            }
        }

        if (enemyCards == null || enemyCards.Length == 0)
        {
            enemyCards = new ItemCardItem[enemyCardPivots.Length];
            for (int i = 0; i < enemyCardPivots.Length; i++)
            {
                if (enemyCards[i] == null)
                {
                    ItemCardItem card = Instantiate(cardItemPrefab) as ItemCardItem;
                    card.transform.AttachTo(enemyCardPivots[i].transform);
                    enemyCards[i] = card;
                }
            }
        }
    }

    /// <summary>
    /// Cards are filled once per open, so later changes to the warrior lists are not reflected.
    /// Index i addresses the card arrays directly, so each side needs at least as many pivots as
    /// warriors.
    /// </summary>
    private void UpdateCardSlots()
    {
        {
            List<Warrior> warriors = controller.levelScript.selfWarriors;
            List<WarriorCard> cards = warriors.ConvertAll(w => w.warriorCard);

            for (int i = 0; i < cards.Count; i++)
            {
                myCards[i].SetWarriorCard(cards[i]);
            }
        }

        {
            List<Warrior> warriors = controller.levelScript.enemyWarriors;
            List<WarriorCard> cards = warriors.ConvertAll(w => w.warriorCard);

            for (int i = 0; i < cards.Count; i++)
            {
                enemyCards[i].SetWarriorCard(cards[i]);
            }
        }
    }

    private void Update()
    {
        UpdateRemainTime();
        UpdateKillNum();
    }

    private void UpdateRemainTime()
    {
        if (remainTimeLbl != null)
        {
            float remainTime = controller.levelScript.remainTime;
            string second, minute;
            // Uses the same mm:ss truncation as the fight panel, so 59.9 gives 00:59.
            int mod = (int)(remainTime % 60);
            second = mod.ToString("00");
            minute = ((int)(remainTime / 60)).ToString("00");
            remainTimeLbl.text = string.Format("{0}:{1}", minute, second);
        }
    }
    private void UpdateKillNum()
    {
        if (myKillNumLbl != null)
        {
            myKillNumLbl.text = controller.levelScript.myKillNum.ToString();
        }
        if (enemyKillNumLbl != null)
        {
            enemyKillNumLbl.text = controller.levelScript.enemyKillNum.ToString();
        }
    }
}
