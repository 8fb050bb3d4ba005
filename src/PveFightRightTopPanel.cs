/*
 * Drives the top-right HUD of PvE-style fights. On open it finds its child widgets, picks which
 * blocks (gold, loot, fight score, timers, progress) apply to the current level type, and fills
 * the progress text once. Update then refreshes the countdown or elapsed timer and the gold and
 * item counters every frame. It reads whichever of LevelGvE.current, LevelWorldStage.current or
 * LevelPvE.current is set, checking GvE first. The static controller is assigned from outside this
 * class, and both statics are cleared on close.
 */
using System;
using UnityEngine;

public class PveFightRightTopPanel : PanelLogic
{
    /// <summary>
    /// Update's invite refresh and the invite click both dereference this, so it must be set before
    /// either runs; OnClose resets it to null.
    /// </summary>
    public static ControllerPvE controller;

    /// <summary>
    /// Set to this panel in OnOpen and reset to null in OnClose.
    /// </summary>
    public static PveFightRightTopPanel Instance;

    public UILabel coinLabel;
    public UILabel treasureLabel;
    public UITexture treasureIcon;

    public UITexture friendIconTex;
    public UILabel inviteLeftTimeLabel;
    public GameObject inviteFriendBtn;
    public GameObject friendCanInvitedEffect;

    public UILabel lblLeftTime;
    public GameObject goLeftTime;
    public UILabel lblProgress;
    public UILabel lblElapsedTime;
    public GameObject goElapsedTime;

    /// <summary>
    /// These are found by child path in OnOpen, not assigned in the inspector; the score block is
    /// hidden by default and shown by UdpateFightScore.
    /// </summary>
    private GameObject goWorldStageScore;
    private UILabel lblWorldStageScore;
    private GameObject goWorldStageScoreSub;

    private GameObject goMoney;
    private GameObject goLootItem;
    private BuffLoader bfLoader;

    protected override void OnOpen()
    {
        Instance = this;
        isShowCollectItem = false;

        // The lookups expect the hierarchy StriveBuff/BtnBuff/Label and StriveBuff/BtnBuff/Sprite;
        // if a child is missing, Find returns null and the chained calls throw.
        goWorldStageScore = transform.Find("StriveBuff").gameObject;
        var btnBuff = goWorldStageScore.transform.Find("BtnBuff");
        lblWorldStageScore = btnBuff.Find("Label").GetComponent<UILabel>();
        goWorldStageScoreSub = btnBuff.Find("Sprite").gameObject;
        // The gold, loot and progress blocks are the parents of their labels, so toggling a block
        // hides the icon and the label together.
        goMoney = coinLabel.transform.parent.gameObject;
        goLootItem = treasureLabel.transform.parent.gameObject;
        levelProgressObj = lblProgress.transform.parent.gameObject;
        goWorldStageScore.SetActive(false);
        // World stages replace gold and loot with the fight score block. The guard and
        // collect-item checks run after this, so they can turn gold or loot back on.
        if (LevelWorldStage.current != null)
        {
            goMoney.SetActive(false);
            goLootItem.SetActive(false);
            UdpateFightScore(LevelWorldStage.current.fFightScore);
        }
        if(LevelScript.Instance != null)
        {
            if(LevelScript.Instance is LevelGuardScript)
            {
                LevelGuardScript guard = LevelScript.Instance as LevelGuardScript;
                // Gold becomes visible again only when the guard level both reports gold and asks
                // for it to be shown.
                if (guard.isGoldRep && guard.showGold)
                {
                    goMoney.SetActive(true);
                }
            }

            // PK battle levels show neither timer nor wave progress.
            if (LevelScript.Instance is LevelPKBattleScript)
            {
                goLeftTime.SetActive(false);
                goElapsedTime.SetActive(false);
                if (levelProgressObj != null)
                    levelProgressObj.SetActive(false);
            }

            bfLoader = BuffLoader.Instance;
            // In collect-item mode the loot block becomes a collected/total counter, which Update
            // writes while isShowCollectItem is true; the icon texture is built from the loader's
            // path.
            if (bfLoader != null && bfLoader.isCollectItem )
            {
                goLootItem.SetActive(true);
                isShowCollectItem = true;

                if (treasureIcon != null)
                {
                    treasureIcon.MainTexture = new TextureEx(bfLoader.collectItemPath, null);
                }
            }
        }

        // UdpateWaveProgress writes the same label, so it can replace the text set here later.
        UpdateFriendBtn();
        UpdateLevelProgress();

        // OnClickPauseBtn drops clicks while this timer is active and not timed out, so a pause
        // tap right after opening, within the 0.2f started here, is ignored.
        pauseDelay.StartUp(0.2f);
    }

    /// <summary>
    /// Set after the first accepted invite request and never cleared in this class, so one panel
    /// instance sends the request at most once.
    /// </summary>
    private bool inviteClicked;
    /// <summary>
    /// Reset in OnOpen; when true, Update shows collected/total instead of the level's item count.
    /// </summary>
    private bool isShowCollectItem;

    protected override void OnClose()
    {
        controller = null;
        Instance = null;
    }

    private GameObject levelProgressObj;

    private CTimer pauseDelay = new CTimer();

    /// <summary>
    /// Per-frame refresh; it does nothing while a PK battle controller exists or before a main
    /// player exists.
    /// </summary>
    private void Update()
    {
        if (ControllerPKBattle.Instance != null)
        {
            return;
        }

        if(Player.mainPlayer == null)
        {
            return;
        }

        // GvE levels take priority; they skip the invite button and the collect-item counter.
        var levelGvE = LevelGvE.current;
        if (levelGvE != null)
        {
            UpdateLeftTime();

            coinLabel.text = levelGvE.collectedGold.ToString();
            treasureLabel.text = levelGvE.collectedItemCount.ToString();
            return;
        }

        var level = LevelPvE.current;
        if (level == null)
        {
            return;
        }
        UpdateInviteFriendBtn();
        UpdateLeftTime();

        coinLabel.text = level.collectedGold.ToString();
        treasureLabel.text = level.collectedItemCount.ToString();
        // This overrides the count just written; for example, collectNum 3 and fullNum 10 give
        // 3/10.
        if (isShowCollectItem && bfLoader != null)
        {
            treasureLabel.text = CollectionsTrap.collectNum.ToString() + "/"+ bfLoader.fullNum;
        }
        
    }

    private void UpdateFriendBtn()
    {
    }

    private void UpdateInviteFriendBtn()
    {
        var level = LevelPvE.current;

        // && binds tighter than ||, so an expired invite hides the button even when there is no
        // friend warrior.
        if (controller.activeFriendWarrior != null && controller.activeFriendWarrior.isDead|| level.inviteExpired) {
            inviteFriendBtn.SetActive(false);
            return;
        }

        if (level.inviting) {
            float leftTime = level.invitePlayerFightLeftTime;
            inviteLeftTimeLabel.gameObject.SetActive(true);
            // {0:0} rounds to whole seconds, so 7.6 seconds left shows as 8.
            inviteLeftTimeLabel.text = string.Format("{0:0}", leftTime);
            return;
        }
        inviteLeftTimeLabel.gameObject.SetActive(false);
    }

    public void UdpateFightScore(float fFightScore)
    {
        goWorldStageScore.SetActive(true);
        // The score is truncated toward zero, so 1234.9 reads 1234.
        lblWorldStageScore.text = ((int)fFightScore).ToString();
        // The first value returned by the Lua function CanUpgradeBuffLevel is cast to bool. True
        // shows the upgrade marker and plays the block's tweens; false hides the marker and stops
        // them.
        if ((bool)LuaSystem.Instance().CacheCall("CanUpgradeBuffLevel", new object[0])[0])
        {
            goWorldStageScoreSub.SetActive(true);
            NGUITools.PlayAllGroupTween(goWorldStageScore);
            
        }
        else
        {
            goWorldStageScoreSub.SetActive(false);
            NGUITools.StopUITween(goWorldStageScore , false);
        }
    }
    /// <summary>
    /// nCur is zero-based, so nCur 2 with nTotal 5 becomes 3/5. Under GvE only LevelGvEStage writes
    /// text, and other GvE levels leave the label as it was. With no PvE level the label is hidden.
    /// Stage levels use the localized template with title and index, treasure stages show only the
    /// title, and world stages format the index through the Lua template.
    /// </summary>
    public void UdpateWaveProgress(int nCur, int nTotal)
    {
        if (lblProgress == null)
            return;
        
        var gve = LevelGvE.current;
        if (gve != null)
        {
            string strLngTemplate = string.Format(TemplateLuaData.GetMessageFromLua("ui_gve_stage_progress_info"), nCur+1, nTotal);
            if (gve is LevelGvEStage)
            {
                var gveStage = gve as LevelGvEStage;
                string strLng = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), gveStage.title, strLngTemplate);
                lblProgress.gameObject.SetActive(true);
                lblProgress.text = strLng;
            }
            return;
        }
        var level = LevelPvE.current;
        if (level == null)
        {
            if (lblProgress != null && lblProgress.gameObject != null)
                lblProgress.gameObject.SetActive(false);
            return;
        }

        string strIndex = (nCur+1).ToString() + '/' + nTotal.ToString();
        if (level is LevelStage)
        {
            var stage = level as LevelStage;
            string strLng = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), stage.title, strIndex);
            lblProgress.gameObject.SetActive(true);
            lblProgress.text = strLng;
        }
        else if(level is LevelTreasureStage)
        {
            var treasureStage = level as LevelTreasureStage;
            string strLng = treasureStage.title;
            lblProgress.gameObject.SetActive(true);
            lblProgress.text = strLng;
        }
        else if (level is LevelWorldStage)
        {
            // 此处文本为GVE代码修改，请注意GVE副本升级
            strIndex = string.Format(TemplateLuaData.GetMessageFromLua("ui_gve_stage_progress_info"), nCur+1, nTotal);
            var ws = level as LevelWorldStage;
            string strLng = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), ws.title, strIndex);
            lblProgress.gameObject.SetActive(true);
            lblProgress.text = strLng;
        }
    }
    /// <summary>
    /// This branches the same way as UdpateWaveProgress, but the index comes from the level's own
    /// curLevelIndex and SceneCount, so index 0 of 3 scenes gives 1/3. Unlike that method it reads
    /// lblProgress with no null check.
    /// </summary>
    private void UpdateLevelProgress()
    {
        var gve = LevelGvE.current;
        if (gve != null)
        {
            string strIndex = (gve.curLevelIndex + 1).ToString() + '/' + gve.SceneCount.ToString();
            if (gve is LevelGvEStage)
            {
                var gveStage = gve as LevelGvEStage;
                string strLng = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), gveStage.title, strIndex);
                lblProgress.gameObject.SetActive(true);
                lblProgress.text = strLng;
            }
            return;
        }

        var level = LevelPvE.current;
        if (level == null)
        {
            lblProgress.gameObject.SetActive(false);
            return;
        }

        string strIndex1 = (level.curLevelIndex + 1).ToString() + '/' + level.SceneCount.ToString();
        if (level is LevelStage)
        {
            var stage = level as LevelStage;
            string strLng = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), stage.title, strIndex1);
            lblProgress.gameObject.SetActive(true);
            lblProgress.text = strLng;
        }
        else if(level is LevelTreasureStage)
        {
            var treasureStage = level as LevelTreasureStage;
            string strLng = treasureStage.title;
            lblProgress.gameObject.SetActive(true);
            lblProgress.text = strLng;
        }
        else if (level is LevelWorldStage)
        {
            // 此处文本为GVE代码修改，请注意GVE副本升级
            var ws = level as LevelWorldStage;
            strIndex1 = string.Format(TemplateLuaData.GetMessageFromLua("ui_gve_stage_progress_info"),
                ws.curLevelIndex + 1, ws.SceneCount.ToString());
            string strLng = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), ws.title, strIndex1);
            lblProgress.gameObject.SetActive(true);
            lblProgress.text = strLng;
        }
    }

    public void OnClickInviteFriendBtn()
    {
        var curStage = LevelPvE.current;
        // A zero id leaves no one to invite, so the click does nothing.
        if (curStage.invitePlayerId == 0)
        {
            return;
        }

        if (!inviteClicked)
        {
            // The callback starts the invite on the stage captured at click time and hides the
            // can-invite effect. inviteClicked is set right after the request, not inside the
            // callback, so repeat clicks are ignored even before the callback runs.
            controller.InviteFriend(delegate(Warrior warrior)
            {
                curStage.StartInvite();
                friendCanInvitedEffect.SetActive(false);
            });
            inviteClicked = true;
        }
    }

    public void OnClickPauseBtn()
    {
        // Checks run in this order: a player below the Lua constant PauseFuncReqLv gets a message
        // instead, a completed mission ignores the click, then the opening delay and the 0.5
        // quick-click guard drop taps.
        int pauseReqLv = (int)TemplateLuaData.GetConstFromLua("PauseFuncReqLv");
        if (Player.mainPlayer.level < pauseReqLv)
        {
            MessageBoxPanel.ShowMessage(TemplateLuaData.GetMessageFromLua("QuitFightTip"), 1);
            return;
        }
        if (LevelPvE.current != null && LevelPvE.current.missionComplete)
            return;
        if (pauseDelay.IsActive() && !pauseDelay.IsTimeOut())
            return;
        if (LuaHelp.CheckQuickClickTime(0.5f))
            return;
        
        UIUtility.ShowPanel("LevelPausedPanel");
    }

    /// <summary>
    /// Chooses the timer source: GvE first, then a world stage, otherwise the plain PvE level. A
    /// countdown shows minutes:seconds:hundredths, so 75.456 s gives 01:15:45; with no countdown it
    /// shows elapsed minutes:seconds. TimeSpan.Minutes is only the minutes part, so hours are not
    /// shown. The elapsed block is toggled only when its state differs.
    /// </summary>
    private void UpdateLeftTime()
    {
        if(LevelGvE.current != null)
        {
            // The sign test reads missionLeftTime while the text uses fmissionLeftTime; a negative
            // value falls through to the stage timer or to elapsed time.
            if (LevelGvE.current.missionLeftTime >= 0)
            {
                var time = TimeSpan.FromSeconds(LevelGvE.current.fmissionLeftTime);
                int milliSec = time.Milliseconds / 10;
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", time.Minutes, time.Seconds, milliSec);
                goLeftTime.SetActive(true);
                if (goElapsedTime.activeSelf)
                {
                    goElapsedTime.SetActive(false);
                }
            }
            else if(LevelGvEStage.current != null && LevelGvEStage.current.levelTime.IsActive())
            {
                var time = TimeSpan.FromSeconds(LevelGvEStage.current.levelTime.GetLeftSecond());
                // Negative remaining time is clamped to zero, so the label shows 00:00:00 instead
                // of a negative span.
                if (time.TotalMilliseconds < 0)
                {
                    time = TimeSpan.FromSeconds(0);
                }
                int milliSec = time.Milliseconds / 10;
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", time.Minutes, time.Seconds, milliSec);
                goLeftTime.SetActive(true);
                if (goElapsedTime.activeSelf)
                {
                    goElapsedTime.SetActive(false);
                }
            }
            else
            {
                goLeftTime.SetActive(false);
                var time = TimeSpan.FromSeconds(LevelGvE.current.ElapsedTimeF);
                lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
                if (!goElapsedTime.activeSelf)
                {
                    goElapsedTime.SetActive(true);
                }
            }

            return;
        }

        if (LevelWorldStage.current != null)
        {
            if (LevelWorldStage.current != null && LevelWorldStage.current.levelTime.IsActive())
            {
                // While paused, the label keeps its last text and visibility.
                if (LevelWorldStage.current.IsPaused)
                    return;
                var time = TimeSpan.FromSeconds(LevelWorldStage.current.levelTime.GetLeftSecond());
                if (time.TotalSeconds < 0)
                {
                    time = TimeSpan.FromSeconds(0);
                }
                int milliSec = time.Milliseconds / 10;
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", time.Minutes, time.Seconds, milliSec);
                goLeftTime.SetActive(true);
                if (goElapsedTime.activeSelf)
                {
                    goElapsedTime.SetActive(false);
                }
            }
            else if (LevelPvE.current.missionLeftTime >= 0)
            {
                var time = TimeSpan.FromSeconds(LevelPvE.current.fmissionLeftTime);
                int milliSec = time.Milliseconds / 10;
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", time.Minutes, time.Seconds, milliSec);
                goLeftTime.SetActive(true);
                if (goElapsedTime.activeSelf)
                {
                    goElapsedTime.SetActive(false);
                }
            }
            else
            {
                goLeftTime.SetActive(false);
                var time = TimeSpan.FromSeconds(LevelWorldStage.current.ElapsedTimeF);
                lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
                if (!goElapsedTime.activeSelf)
                {
                    goElapsedTime.SetActive(true);
                }
            }
            return;
        }

        // Update only reaches this plain PvE path when LevelPvE.current is non-null.
        if (LevelPvE.current.missionLeftTime >= 0)
        {
            var time = TimeSpan.FromSeconds(LevelPvE.current.fmissionLeftTime);
            int milliSec = time.Milliseconds / 10;
            lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", time.Minutes, time.Seconds, milliSec);
            goLeftTime.SetActive(true);
            if (goElapsedTime.activeSelf)
            {
                goElapsedTime.SetActive(false);
            }
        }
        else
        {
            goLeftTime.SetActive(false);

            var time = TimeSpan.FromSeconds(LevelPvE.current.ElapsedTimeF);
            lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            if (!goElapsedTime.activeSelf)
            {
                goElapsedTime.SetActive(true);
            }
        }

    }
}
