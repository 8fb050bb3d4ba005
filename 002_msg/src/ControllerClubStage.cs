/*
 * The club boss stage's fight: a PvE fight of the player's team against the club's boss, whose hp
 * the server keeps for all club members. It marks the fight as a club stage (Instance).
 */
public class ControllerClubStage : ControllerPvE
{
    public static new ControllerClubStage Instance;

    protected override void Awake()
    {
        base.Awake();
        Instance = this;
    }

    protected override void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        base.OnDestroy();
    }
}
