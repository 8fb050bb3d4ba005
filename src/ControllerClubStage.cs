// The club boss stage's fight.
public class ControllerClubStage : ControllerPvE
{
    /// <summary>
    /// Hides the base's Instance; set after the base's Awake and cleared only if it still points to
    /// this stage.
    /// </summary>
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
