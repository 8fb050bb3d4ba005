// The unseen owner of the PvP2 wing-tower traps.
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
