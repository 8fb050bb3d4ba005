/*
 * Drives the guide-stage fight HUD. Static Show and Hide record the wanted visibility, then either
 * open the panel by name or toggle the live instance. OnOpen registers the instance and applies
 * that stored visibility, so Show or Hide may be called before the panel exists. Each frame,
 * Update refreshes the warrior buttons from the first self team in FightMgr and from the current
 * level's combat data. Other code reaches the live panel through the static instance, which
 * OnClose clears.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideStageFightPanel : PanelLogic
{
    public static GuideStageFightPanel instance;
    /// <summary>
    /// Static, so a Hide issued before the panel has finished opening is still applied when OnOpen
    /// runs.
    /// </summary>
    static bool visible = false;

    public GameObject spellBtnsPanelObj;
    public PveFightPanelBossInfo bossInfo;
    public UITable warriorTable;
    public List<FightPanelWarriorBtn> warriorBtns = new List<FightPanelWarriorBtn>();
    public List<FightPanelSpellBtn> spellBtns = new List<FightPanelSpellBtn>();

    public GuideStageFightPanel()
    {
    }

    public static void Show()
    {
        visible = true;
        // With no live instance the panel is opened by name, and OnOpen later applies the stored
        // visibility.
        if (instance == null)
            UIUtility.ShowPanel("GuideStageFightPanel");
        else
            instance.gameObject.SetActive(visible);
    }

    public static void Hide()
    {
        visible = false;
        if (instance != null)
            instance.gameObject.SetActive(visible);
    }

    public static void Close()
    {
        UIUtility.HidePanel("GuideStageFightPanel");
    }

    protected override void OnClose()
    {
        // Once this is cleared, later Show calls reopen the panel by name and PlayUIEffectAtBtn
        // does nothing.
        instance = null;
    }

    protected override void OnOpen()
    {
        instance = this;
        instance.gameObject.SetActive(visible);
        // Boss info stays hidden until SetBoss supplies a creature.
        bossInfo.gameObject.SetActive(false);
        if (spellBtnsPanelObj != null)
            spellBtnsPanelObj.SetActive(false);
    }

    public void SetBoss(Creature boss)
    {
        bossInfo.boss = boss;
        bossInfo.gameObject.SetActive(true);
    }

    void Update()
    {
        UpdateWarriorBtns();
        UpdateSpellBtns();
    }

    void UpdateWarriorBtns()
    {
        // Nothing is refreshed while no warrior is active or no level is loaded, so the buttons
        // keep their last state.
        if (FightMgr.Instance.activeWarrior == null)
            return;
        var curLevel = LevelLoader.Instance.CurLevel;
        if (curLevel == null)
            return;

        if (FightMgr.Instance.listSelfTeam != null && FightMgr.Instance.listSelfTeam.Count > 0)
        {
            for (int i = 0; i < warriorBtns.Count; ++i)
            {
                // Buttons beyond the first team's warrior count are hidden; for example, with 5
                // buttons and 3 warriors, buttons 3 and 4 hide.
                if (i >= FightMgr.Instance.listSelfTeam[0].warriors.Count)
                    warriorBtns[i].HideBtn();
                else
                {
                    var card = FightMgr.Instance.listSelfTeam[0].warriors[i];
                    // A null card slot skips its button without hiding it, leaving whatever that
                    // button last showed.
                    if (card == null)
                        continue;

                    GameUnitCombatData data = curLevel.GetWarriorCombatData(card);
                    Warrior warrior = FightMgr.Instance.GetSelfWarrior(card);
                    // A button is shown only when the matching listSelfWarriorTeam entry exists
                    // and is non-null. Max HP prefers the live warrior's value over the level
                    // data, and only index 0 is passed true for the flag that follows the
                    // cooldown.
                    if (i < FightMgr.Instance.listSelfWarriorTeam.Count && FightMgr.Instance.listSelfWarriorTeam[i] != null)
                    {
                        warriorBtns[i].ShowBtn(
                            data.hp,
                            warrior != null ? warrior.maxHp : data.maxHp,
                            card.warriorIcon,
                            card.level,
                            string.Empty,
                            card.stars,
                            card.quality,
                            ControllerUtility.GetWarriorSwitchCD(card),
                            card.finalProperty.cooldown,
                            0 == i,
                            card.warriorJobIcon,
                            true);
                    } else {
                        warriorBtns[i].HideBtn();
                    }
                }
            }
        }
    }

    public void ShowSpellBtn() {
        spellBtnsPanelObj.SetActive(true);
    }

    void UpdateSpellBtns()
    {
    }

    public static void PlayUIEffectAtBtn(int index, int effId)
    {
        if (instance == null)
            return;
        // Out-of-range indices are ignored instead of throwing.
        if (index < 0 || index >= instance.warriorBtns.Count)
            return;
        instance.warriorBtns[index].PlayEffect(effId);
    }
}
