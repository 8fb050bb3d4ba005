/*
 * Shows the 3v3 camp scores and remaining time. Start copies the timer, scores and started flag
 * from ControllerPKBattle. The score setters push values straight into the labels, and Update
 * counts the timer down once per second while the game is started. The static Instance is set on
 * open and start and cleared on close.
 */
using System;
using UnityEngine;

public class PK3v3InfoPanel : PanelLogic
{
    public static PK3v3InfoPanel Instance;

    public UILabel lblCamp1Score;
    public UILabel lblCamp2Score;
    public UILabel lblLeftTime;
    public GameObject objTipsWait;

    private bool _isGameStart = false;
    /// <summary>
    /// Setting true hides the waiting tip; setting false does not show it again.
    /// </summary>
    public bool isGameStart
    {
        get
        {
            return _isGameStart;
        }
        set
        {
            _isGameStart = value;
            if (_isGameStart && objTipsWait != null)
            {
                objTipsWait.SetActive(false);
            }
        }
    }

    private float timer = 0f;
    public float timer3v3 = 0f;
    private int _camp13v3Score = 0;
    public int camp13v3Score
    {
        set
        {
            _camp13v3Score = value;
            if (lblCamp1Score != null)
            {
                lblCamp1Score.text = _camp13v3Score.ToString();
            }
        }
    }

    private string textLeftTime;

    private int _camp23v3Score = 0;
    public int camp23v3Score
    {
        set
        {
            _camp23v3Score = value;
            if (lblCamp2Score != null)
            {
                lblCamp2Score.text = _camp23v3Score.ToString();
            }

        }
    }

    protected override void OnOpen()
    {
        Instance = this;
    }

    protected override void OnClose()
    {
        Instance = null;
    }

    void Start()
    {
        if (UIUtility.IsPanelShowing("WorldBattleRelivePanel"))
        {
            UIUtility.HidePanel("WorldBattleRelivePanel");
        }

        Instance = this;
        textLeftTime = TemplateLuaData.GetMessageFromLua("WB_RemainTime");
        if (ControllerPKBattle.Instance != null)
        {
            timer3v3 = ControllerPKBattle.Instance.timer3v3;
            camp13v3Score = ControllerPKBattle.Instance.camp13v3Score;
            camp23v3Score = ControllerPKBattle.Instance.camp23v3Score;
            if (ControllerPKBattle.Instance.isGameStart)
            {
                isGameStart = true;
                if (objTipsWait != null)
                {
                    objTipsWait.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Accumulates frame time and, once a second has passed, resets to 0 and subtracts one second.
    /// For example, 125 becomes 124, which is shown as minute 2 and second 4 through the
    /// WB_RemainTime format. Countdown and label updates stop at 0.
    /// </summary>
    void Update()
    {
        if (!isGameStart)
        {
            return;
        }
        timer += Time.deltaTime;
        if (timer < 1)
        {
            return;
        }
        timer = 0;
        if (timer3v3 <= 0)
        {
            return;
        }
        else
        {
            --timer3v3;
        }

        if (lblLeftTime != null)
        {
            int min = (int)timer3v3 / 60;
            int sec = (int)timer3v3 % 60;
            lblLeftTime.text = String.Format(textLeftTime, min, sec);
        }
    }
}
