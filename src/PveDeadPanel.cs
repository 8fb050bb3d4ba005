
/// <summary>
/// Runs a timed revive prompt over a paused level. Opening pauses the level, switches music, turns
/// on the gray screen effect and starts a 15-second countdown in real time. Update counts down only
/// while no message box or VIP panel is open; at zero it hides the panel, keeps the gray effect and
/// summarizes the level. The restart and abort buttons each ask a yes/no question before destroying
/// the level. Closing resumes the level and replays the saved music.
/// </summary>
public class PveDeadPanel : PanelLogic
{
    public static readonly float REVIVE_LEFT_TIME = 15f;
    public UILabel lblCost;
    public UILabel lblLeftTime;
    public UISlider sldLeftTime;

    private float leftTime;
    private float lastInterval;

    /// <summary>
    /// Holds the id returned by PlayMusic on open, which OnClose passes back to PlayMusic; it is -1
    /// before the first open.
    /// </summary>
    private int lastMusic = -1;
    /// <summary>
    /// Once set by expiry, this stays true, so every later close leaves the gray effect on.
    /// </summary>
    private bool keepInDead = false;

    int reviveCost
    {
        get
        {
            // The cost rises with each revive already used: the per-count constant times
            // (ReviveCount + 1). For example, a constant of 10 with 2 prior revives gives 30.
            return (int)ConstantTemplateData.GetValue("REVIVE_COST_PER_COUNT") * (LevelLoader.Instance.CurLevel.ReviveCount + 1);
        }
    }

    protected override void OnOpen()
    {
        lastMusic = SoundManager.PlayMusic(97, false);

        LevelLoader.Instance.PauseLevel();
        lblCost.text = "x" + reviveCost;
        leftTime = REVIVE_LEFT_TIME;
        lblLeftTime.text = ((int)leftTime).ToString();
        // This seeds the reference time, so the first Update subtracts only the time since
        // opening.
        lastInterval = UnityEngine.Time.realtimeSinceStartup;

        GrayEffect.SetEnable(true);
    }

    protected override void OnClose()
    {
        LevelLoader.Instance.ResumeLevel();
        SoundManager.PlayMusic(lastMusic, true);
        if (!keepInDead)
        {
            GrayEffect.SetEnable(false);
        }
    }

    private void Update()
    {
        float time = UnityEngine.Time.realtimeSinceStartup;
        // While either dialog is open, the countdown freezes. lastInterval still advances below,
        // so that time is never subtracted later.
        if (!MessageBoxPanel.IsShowing() && !UIUtility.IsPanelShowing("VipPanel"))
        {
            leftTime -= (time - lastInterval);
            if (leftTime >= 0)
            {
                // The cast truncates, so 14.9 shows as 14 and the final partial second shows as 0.
                lblLeftTime.text = ((int)leftTime).ToString();
            }
            else
            {
                // 如果超过复活时间，直接end
                keepInDead = true;
                UIUtility.HidePanel("PveDeadPanel");
                LevelLoader.Instance.SummarizeLevel(null);
            }
        }
        // This runs on every frame, frozen or not, which is what keeps frozen time out of the
        // countdown.
        lastInterval = time;
    }

    public void OnClickRevive()
    {
    }

    /// <summary>
    /// This handler is built once and kept in a static field that every panel instance shares. It
    /// reads no instance state.
    /// </summary>
    static MessageBoxPanel.MessageBoxHandle _handleRestart = null;
    public void OnClickRestart()
    {
        string message = GameLocalization.GetValue("ui_stage_restart");
        string title = string.Empty;
        MessageBoxButtonTypes buttonType = MessageBoxButtonTypes.YesNo;

        if (_handleRestart == null)
        {
            _handleRestart = delegate(MessageBoxResultTypes result)
            {
                if (result == MessageBoxResultTypes.Yes)
                {
                    // Only Yes acts; No leaves the panel and the countdown as they were.
                    UIUtility.HidePanel("PveDeadPanel");
                    LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Retry);
                }
            };
        }

        MessageBoxPanel.Show(message, title, buttonType, _handleRestart);
    }

    static MessageBoxPanel.MessageBoxHandle _handleAbort = null;
    public void OnClickAbort()
    {
        string message = GameLocalization.GetValue("ui_stage_abort");
        string title = string.Empty;
        MessageBoxButtonTypes buttonType = MessageBoxButtonTypes.YesNo;

        if (_handleAbort == null)
        {
            _handleAbort = delegate(MessageBoxResultTypes result)
            {
                if (result == MessageBoxResultTypes.Yes)
                {
                    UIUtility.HidePanel("PveDeadPanel");
                    // The abort path leaves with LeaveTypes.Leave, where restart uses Retry.
                    LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
                }
            };
        }

        MessageBoxPanel.Show(message, title, buttonType, _handleAbort);
    }
}
