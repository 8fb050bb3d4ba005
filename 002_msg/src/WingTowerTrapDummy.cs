/*
 * The unseen owner of the PvP2 wing-tower traps: a creature that carries the traps' combat
 * properties (combatPropId from the map difficulty), so their damage has a source. It stands on
 * the creature team, against both sides, and is never a target itself.
 */
public class WingTowerTrapDummy : Creature
{
    protected override void Awake()
    {
        base.Awake();
        team = (int)CombatUnitTeams.Creature;
        invincible = true;
        alwaysHideHpBar = true;
    }
}
