// The team arena (ZYZD).
using System.Collections.Generic;
using UnityEngine;

public class ControllerPvP3 : ControllerPvP
{
    /// <summary>
    /// Hides ControllerPvP.Instance; the Awake override sets only this field and does not call
    /// base.Awake.
    /// </summary>
    public static new ControllerPvP3 Instance;

    protected override void Awake()
    {
        Instance = this;
    }

    // one slot per card, at the spawn points in turn
    protected override void BuildSlots(List<WarriorSlot> slots, Transform[] points, bool self, int cardCount)
    {
        // Slots wrap over the points: with 3 points and 5 cards the spawn points used are 0, 1, 2,
        // 0, 1; a null or empty array yields no slots.
        for (int i = 0; points != null && points.Length > 0 && i < cardCount; i++)
        {
            AddSlot(slots, points[i % points.Length], self);
        }
    }

    protected override int TeamOf(bool self, int index)
    {
        // Each slot gets its own team number counted up from its side's first team, e.g. index 2
        // on the enemy side is PvpEnemy1 + 2.
        return (int)(self ? CombatUnitTeams.PvpMainPlayer1 : CombatUnitTeams.PvpEnemy1) + index;
    }

    protected override void ShowUI()
    {
        PvpFightPanel.controller = this;
        PvpMercenaryFightPanel.controller = this;
        UIUtility.ShowPanel(GameMode.IsInNewCJYX ? "CJYX2_PvpMercenaryFightPanel" : "PvpFightPanel");
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
    }

    // whether a living unit of the caster's camp has less than ratio of its hp left
    public bool AnyUnitInTeamHealthBelow(GameUnit caster, float ratio)
    {
        foreach (GameUnit u in FightMgr.Instance.GetFightUnits().Values)
        {
            // Camps are compared by team / 10, so with integer teams 11 and 15 are one camp; the
            // caster itself counts, units with zero maxHp are skipped, and 300 of 1000 hp against
            // ratio 0.5 gives 0.3 and returns true.
            if (u != null && !u.isDead && u.team / 10 == caster.team / 10 && u.maxHp > 0f && u.hp / u.maxHp < ratio)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        // Both panel links are cleared whether or not they still point to this controller.
        PvpFightPanel.controller = null;
        PvpMercenaryFightPanel.controller = null;
    }
}
