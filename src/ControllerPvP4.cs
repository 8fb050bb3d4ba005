// The arena (JJC).
public class ControllerPvP4 : ControllerPvP3
{
    /// <summary>
    /// Hides ControllerPvP3.Instance; this Awake sets only this field, so an arena controller does
    /// not fill ControllerPvP3.Instance.
    /// </summary>
    public static new ControllerPvP4 Instance;

    protected override void Awake()
    {
        Instance = this;
    }

    protected override void ShowUI()
    {
        // Registers only with PvpFightPanel3 and always opens the CJYX2 panel; slots and team
        // numbers come from ControllerPvP3 unchanged.
        PvpFightPanel3.controller = this;
        UIUtility.ShowPanel("CJYX2_PvpFightPanel");
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
    }

    protected override void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        PvpFightPanel3.controller = null;
    }
}
