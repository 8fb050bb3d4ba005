/*
 * Shows the 3v3 end-of-match result from the static message that Show stores before opening the
 * panel. Start picks the win, lose or draw banner, hides all banners for a battle GM, then fills
 * two columns of score, names, member scores and warrior icons. The first column always shows the
 * camp numbered 1, taking the win or lose list depending on data.camp1. LeaveBattle restores
 * joystick actions and tears down the level.
 */
using UnityEngine;
using LuaInterface;

public class PK3v3SummaryPanel : PanelLogic
{
    public GameObject objWin = null;
    public GameObject objLose = null;
    public GameObject objDraw = null;

    public UILabel lblCamp1Score;
    public UILabel lblCamp1Member1Name;
    public UILabel lblCamp1Member1Score;
    public UITexture texCamp1Member1Icon;
    public UILabel lblCamp1Member2Name;
    public UILabel lblCamp1Member2Score;
    public UITexture texCamp1Member2Icon;
    public UILabel lblCamp1Member3Name;
    public UILabel lblCamp1Member3Score;
    public UITexture texCamp1Member3Icon;
    public UILabel lblCamp2Score;
    public UILabel lblCamp2Member1Name;
    public UILabel lblCamp2Member1Score;
    public UITexture texCamp2Member1Icon;
    public UILabel lblCamp2Member2Name;
    public UILabel lblCamp2Member2Score;
    public UITexture texCamp2Member2Icon;
    public UILabel lblCamp2Member3Name;
    public UILabel lblCamp2Member3Score;
    public UITexture texCamp2Member3Icon;

    private static msg.GAMEOVER_SCROE data;

    public static void Show(msg.GAMEOVER_SCROE st)
    {
        data = st;
        UIUtility.ShowPanel("PK3V3SummaryPanel");
    }

    protected override void OnOpen()
    {

    }

    protected override void OnClose()
    {

    }

    void Start()
    {
        // Joystick actions stay hidden while the summary is up; LeaveBattle turns them back on.
        KofJoystickEvent.isActionHide = true;
        // Outside a 3v3 level the panel keeps its prefab state and fills nothing.
        if (ControllerPKBattle.Instance == null || !ControllerPKBattle.Instance.Is3v3Level)
        {
            return;
        }

        // Equal scores mean a draw. Otherwise the player wins only when their camp equals
        // data.camp1, so data.camp1, score1 and the win list are all treated as the winning side.
        bool isDraw = data.score1 == data.score2;
        bool isCamp1 = ControllerPKBattle.Instance.camp == data.camp1;
        if (objWin != null)
        {
            objWin.SetActive(isCamp1 && !isDraw);
        }
        if (objLose != null)
        {
            objLose.SetActive(!isCamp1 && !isDraw);
        }
        if (objDraw != null)
        {
            objDraw.SetActive(isDraw);
        }

        // A battle GM sees no banner, whatever the result.
        if (Player.mainPlayer.IsBattleGM())
        {
            objWin.SetActive(false);
            objLose.SetActive(false);
            objDraw.SetActive(false);
        }

        // One template variable is reused for every member slot.
        WarriorCardTemplate wct = null;
        // When camp 1 won, column 1 gets score1 and the win list; otherwise, for example when
        // data.camp1 is 2, the else branch puts score2 and the lose list in column 1.
        if (data.camp1 == 1)
        {
            if (lblCamp1Score != null)
            {
                lblCamp1Score.text = data.score1.ToString();
            }

            // Each slot fills only when its name label exists and the list has that many members.
            // The score label and icon texture are then set too, and the icon is left unchanged
            // when no card template matches.
            if (lblCamp1Member1Name != null && data.win.Length > 0)
            {
                lblCamp1Member1Name.text = data.win[0].name;
                lblCamp1Member1Score.text = data.win[0].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.win[0].icon);
                if(wct != null)
                {
                    texCamp1Member1Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp1Member2Name != null && data.win.Length > 1)
            {
                lblCamp1Member2Name.text = data.win[1].name;
                lblCamp1Member2Score.text = data.win[1].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.win[1].icon);
                if (wct != null)
                {
                    texCamp1Member2Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp1Member3Name != null && data.win.Length > 2)
            {
                lblCamp1Member3Name.text = data.win[2].name;
                lblCamp1Member3Score.text = data.win[2].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.win[2].icon);
                if (wct != null)
                {
                    texCamp1Member3Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp2Score != null)
            {
                lblCamp2Score.text = data.score2.ToString();
            }

            if (lblCamp2Member1Name != null && data.lose.Length > 0)
            {
                lblCamp2Member1Name.text = data.lose[0].name;
                lblCamp2Member1Score.text = data.lose[0].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.lose[0].icon);
                if (wct != null)
                {
                    texCamp2Member1Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp2Member2Name != null && data.lose.Length > 1)
            {
                lblCamp2Member2Name.text = data.lose[1].name;
                lblCamp2Member2Score.text = data.lose[1].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.lose[1].icon);
                if (wct != null)
                {
                    texCamp2Member2Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp2Member3Name != null && data.lose.Length > 2)
            {
                lblCamp2Member3Name.text = data.lose[2].name;
                lblCamp2Member3Score.text = data.lose[2].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.lose[2].icon);
                if (wct != null)
                {
                    texCamp2Member3Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

        }
        else
        {
            // Camp 1 lost here, so column 1 takes the losing score and the lose list.
            if (lblCamp1Score != null)
            {
                lblCamp1Score.text = data.score2.ToString();
            }

            if (lblCamp1Member1Name != null && data.lose.Length > 0)
            {
                lblCamp1Member1Name.text = data.lose[0].name;
                lblCamp1Member1Score.text = data.lose[0].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.lose[0].icon);
                if (wct != null)
                {
                    texCamp1Member1Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp1Member2Name != null && data.lose.Length > 1)
            {
                lblCamp1Member2Name.text = data.lose[1].name;
                lblCamp1Member2Score.text = data.lose[1].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.lose[1].icon);
                if (wct != null)
                {
                    texCamp1Member2Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp1Member3Name != null && data.lose.Length > 2)
            {
                lblCamp1Member3Name.text = data.lose[2].name;
                lblCamp1Member3Score.text = data.lose[2].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.lose[2].icon);
                if (wct != null)
                {
                    texCamp1Member3Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp2Score != null)
            {
                lblCamp2Score.text = data.score1.ToString();
            }

            // Column 2 shows the winning camp's members in this branch.
            if (lblCamp2Member1Name != null && data.win.Length > 0)
            {
                lblCamp2Member1Name.text = data.win[0].name;
                lblCamp2Member1Score.text = data.win[0].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.win[0].icon);
                if (wct != null)
                {
                    texCamp2Member1Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp2Member2Name != null && data.win.Length > 1)
            {
                lblCamp2Member2Name.text = data.win[1].name;
                lblCamp2Member2Score.text = data.win[1].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.win[1].icon);
                if (wct != null)
                {
                    texCamp2Member2Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }

            if (lblCamp2Member3Name != null && data.win.Length > 2)
            {
                lblCamp2Member3Name.text = data.win[2].name;
                lblCamp2Member3Score.text = data.win[2].score.ToString();
                wct = TemplateDict<int, WarriorCardTemplate>.GetTemplate(data.win[2].icon);
                if (wct != null)
                {
                    texCamp2Member3Icon.MainTexture = new TextureEx(wct.GetWarriorIcon(0));
                }
            }
        }
    }

    /// <summary>
    /// Restores joystick actions before destroying the level with the Leave type.
    /// </summary>
    public void LeaveBattle()
    {
        KofJoystickEvent.isActionHide = false;
        LevelLoader.Instance.DestroyLevel(LevelBase.LeaveTypes.Leave);
    }
}
