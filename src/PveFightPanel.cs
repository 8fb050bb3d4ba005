/*
 * Drives the in-battle HUD for PvE, GvE, world-stage and club-stage fights. Each frame, Update
 * reads the static current-level objects and FightMgr to refresh the countdown or elapsed timer,
 * the boss star countdown, the collection counter, the boss health bar, the warrior buttons and
 * the ping lights. Nothing in this class adds to the static bossList. Update keeps per-boss hp
 * snapshots in bossHpList and uses drops in hp to decide which boss the bar tracks. The static
 * instance and controller are set or used while the panel is open and cleared in OnClose, while
 * controllerGvE, set through SetControllerGvE, switches the warrior buttons to the per-player GvE
 * layout. The boss star countdown runs from OnBossSpawn until OnBossDead, or until the two-star
 * time passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fight HUD panel; PanelLogic calls OnOpen and OnClose when the panel is shown and closed, and
/// Unity calls Start and Update.
/// </summary>
public class PveFightPanel : PanelLogic
{
    /// <summary>
    /// Set in OnOpen and cleared in OnClose; the static PlayUIEffectAtBtn does nothing while it is
    /// null.
    /// </summary>
    public static PveFightPanel instance;

    // current target boss
    TargetBoss targetBoss;

    /// <summary>
    /// OnOpen writes each button's list position into its index, so the position in this list is
    /// the team slot the button reports back.
    /// </summary>
    public List<FightPanelWarriorBtn> warriorBtns;//战士按钮
    /// <summary>
    /// In the GvE layout the main player's own warrior always goes on element 0, and teammates fill
    /// elements from 1 upward.
    /// </summary>
    public List<FightPanelWarriorBtn> warriorGVEBtns;//战士按钮(gve主角头像按钮)
    public PveFightPanelBossInfo bossInfo;

    public GameObject stageTarget;              // 关卡目标窗口
    public UILabel stageLabel;                  // 关卡目标
    public UITexture stageTexture;              // 目标图标

    public GameObject wifiGreen;                // 绿灯
    public GameObject wifiYellow;               // 黄灯
    public GameObject wifiRed;                  // 红灯
    public UILabel lblping;                     // 延迟label

    public GameObject ObjHit;                   // Combo文字父节点
    public UILabel LabelHitNum;                 // Combo

    public GameObject objNormal;                // 剩余时间

    public UILabel lblProgress;                 // 进度
    public UILabel lblLeftTime;                 // 剩余时间
    public UILabel lblElapsedTime;              // 已过时间

    public GameObject objBossStart;             // Boss出现星级提示
    public GameObject objStar3;                 // 3星通关：显示通关星级
    public GameObject objStar2;                 // 2星通关：显示通关星级
    public UISlider sliderTime;                 // 星级进度条
    public UILabel lblsliderTime;               // 倒计时
    /// <summary>
    /// The three boss star values stay null until OnBossSpawn sets them, and UpdateBossStar does
    /// nothing unless all three have values; the star times are seconds counted from the spawn,
    /// because they are compared with bossStarTimePass.
    /// </summary>
    float? bossStar3Time = null;
    float? bossStar2Time = null;                // 能2星通关的时间
    float? bossStartTime = null;                // Boss出现的时间
    /// <summary>
    /// Seconds since the last OnBossSpawn, built up from Time.deltaTime; it is reset to 0 on spawn
    /// and handed back by OnBossDead.
    /// </summary>
    float bossStarTimePass = 0;                 // 3星通关时间流逝
    public bool isUpdatePing = false;
    public GameObject objStar3Effect;
    public GameObject objStar2Effect;

    /// <summary>
    /// Keyed with the same keys as bossList; holds each boss's hp as seen on the previous frame, so
    /// Update can tell which boss just lost health.
    /// </summary>
    Dictionary<int, BossHp> bossHpList = new Dictionary<int, BossHp>();
    /// <summary>
    /// Counts frames in which the targeted boss has no creature; it starts at 1, so the first such
    /// frame marks the boss dead, and it is set to 3 after a new target is picked.
    /// </summary>
    int deadCoolDown = 1;

    /// <summary>
    /// Started for 0.2 s in OnOpen; OnClickPauseBtn ignores presses until it times out.
    /// </summary>
    CTimer pauseDelay = new CTimer();

    /// <summary>
    /// Static, so other code can reach it without the panel; Update skips the frame while it exists
    /// but is disabled, and OnClickWarriorBtn does nothing while it is null.
    /// </summary>
    public static ControllerPvE controller = null;
    /// <summary>
    /// Shared boss registry read by Update, CheckBossAlive and ClearBossList; Start and OnClose
    /// empty it.
    /// </summary>
    public static Dictionary<int, BossCreature> bossList = new Dictionary<int, BossCreature>();

    //gve Controller
    private static ControllerGvE controllerGvE = null;
    public static void SetControllerGvE(ControllerGvE controller)
    {
        controllerGvE = controller;
    }

    //世界副本
    private GameObject goWorldStageScore;
    /// <summary>
    /// OnOpen fills the world-stage score references from the "StriveBuff/BtnBuff" children;
    /// UdpateFightScore writes through them.
    /// </summary>
    private UILabel lblWorldStageScore;
    private GameObject goWorldStageScoreSub;

    /// <summary>
    /// Gates three things: the progress label filled in OnOpen, the collect-item widget, and the
    /// per-frame collection counter.
    /// </summary>
    public bool isUseNewUiRule = false;
    public GameObject objCollectItem;
    public UITexture collectIcon;
    public UILabel collectLabel;

    /// <summary>
    /// Hides the ping lights and the boss star prompt; Update and YieldShow turn them on when they
    /// apply.
    /// </summary>
    public void Start()
    {
        // Started by name, so the delayed target display can also be stopped by the same name.
        StartCoroutine("ShowTarget");
        // Empties the shared static boss registry, so no bosses from an earlier fight are tracked.
        bossList.Clear();

        if (wifiGreen != null)
        {
            wifiGreen.SetActive(false);
        }

        if (wifiYellow != null)
        {
            wifiYellow.SetActive(false);
        }

        if (wifiRed != null)
        {
            wifiRed.SetActive(false);
        }

        if (lblping != null)
        {
            lblping.gameObject.SetActive(false);
        }

        if (objBossStart != null)
        {
            objBossStart.SetActive(false);
        }
    }

    /// <summary>
    /// Waits 1.5 s before showing the stage target.
    /// </summary>
    IEnumerator ShowTarget()
    {
        yield return new WaitForSeconds(1.5f);

        InitStage();
    }

    /// <summary>
    /// Expects stageTarget to hold "icon|number". For "icons/target|30" the texture loads from
    /// "icons/target" and the label shows "30"; parts after the second are ignored.
    /// </summary>
    public void InitStage()
    {
        LevelPvE level = LevelPvE.current;
        if (level == null)
        {
            return;
        }

        string[] result = level.stageTarget.Split('|');
        // With fewer than two parts the target window is never activated.
        if (result == null || result.Length < 2)
        {
            Debug.LogWarning("result.Length < 2 or null");
            return;
        }
        string stageText = result[0];
        string scoreNum = result[1];
        // A count of "-1" is treated as a bad entry, and the window stays hidden.
        if (scoreNum == "-1")
        {
            Debug.LogWarning("Configuration error 0|-1");
            return;
        }

        if (stageTarget != null)
        {
            stageTarget.SetActive(true);
        }

        if (stageLabel != null)
        {
            stageLabel.text = scoreNum;
        }

        if (stageTexture != null)
        {
            stageTexture.MainTexture = new TextureEx(stageText);
        }
    }

    /// <summary>
    /// Registers this panel as the static instance, then numbers both button lists and links each
    /// button back to this panel, so its clicks can call OnClickWarriorBtn or OnCheckWarriorBtn
    /// with the right slot.
    /// </summary>
    protected override void OnOpen()
    {
        instance = this;

        int i = 0;
        for (; i < warriorBtns.Count; i++)
        {
            warriorBtns[i].index = i;
            warriorBtns[i].panel = this;
        }
        int j = 0;
        for (; j < warriorGVEBtns.Count; j++)
        {
            warriorGVEBtns[j].index = j;
            warriorGVEBtns[j].panel = this;
        }

        //世界副本
        Transform goWorldScStar = transform.Find("StriveBuff");
        // The "StriveBuff" child is optional; when it is absent, the world-stage score fields stay
        // unset.
        if(goWorldScStar != null)
        {
            goWorldStageScore = goWorldScStar.gameObject;
            Transform goWorldStageScoreBtn = goWorldStageScore.transform.Find("BtnBuff");
            lblWorldStageScore = goWorldStageScoreBtn.Find("Label").GetComponent<UILabel>();
            goWorldStageScoreSub = goWorldStageScoreBtn.Find("Sprite").gameObject;

            // Starts hidden; UdpateFightScore activates it again and is called at once when a
            // world stage is current.
            goWorldStageScore.SetActive(false);
            if(LevelWorldStage.current != null)
            {
                UdpateFightScore(LevelWorldStage.current.fFightScore);
            }            
        }

        //新UI规范，小副本进度
        if (isUseNewUiRule)
        {
            // Fills the progress label from the current level's scene index; UdpateWaveProgress
            // overwrites it later with wave numbers.
            UpdateLevelProgress();
        }

        // The boss bar starts hidden until Update finds a living boss.
        if (bossInfo != null && bossInfo.gameObject != null)
        {
            bossInfo.gameObject.SetActive(false);
        }

        //是否采集
        if(isUseNewUiRule && BuffLoader.Instance != null 
            && BuffLoader.Instance.isCollectItem)
        {
            // Shown only when the new UI rule is on and BuffLoader reports a collect item; the
            // label starts empty, and UpdateCollection fills it each frame.
            if(objCollectItem != null)
            {
                objCollectItem.SetActive(true);
            }

            if(collectIcon != null)
            {
                collectIcon.MainTexture = new TextureEx(BuffLoader.Instance.collectItemPath);
            }

            if(collectLabel != null)
            {
                collectLabel.text = string.Empty;
            }
        }
        else
        {
            if (objCollectItem != null)
            {
                objCollectItem.SetActive(false);
            }
        }

        // In a club stage both timer labels start hidden; the club branch of UpdateLeftTime turns
        // the elapsed label back on once it is reached.
        if (LevelClubStage.current != null)
        {
            lblLeftTime.gameObject.SetActive(false);
            lblElapsedTime.gameObject.SetActive(false);
        }

        // Blocks the pause button for 0.2 s after opening.
        pauseDelay.StartUp(0.2f);
    }

    /// <summary>
    /// Updates the level progress.
    /// 目前：普通关卡 隐藏关卡 普通GvE关卡 规划副本通用
    /// </summary>
    private void UpdateLevelProgress()
    {
        // GvE is checked before PvE. curLevelIndex is zero-based, so index 1 with SceneCount 3
        // gives "2/3"; level types other than the ones tested below leave the label as it was.
        if(LevelGvE.current != null)
        {
            int index = LevelGvE.current.curLevelIndex + 1;
            string maxNumber = index.ToString() + "/" + LevelGvE.current.SceneCount.ToString();
            if(LevelGvE.current is LevelGvEStage)
            {
                LevelGvEStage stageTemp = LevelGvE.current as LevelGvEStage;
                string message = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), stageTemp.title, maxNumber);

                lblProgress.gameObject.SetActive(true);
                lblProgress.text = message;
            }
        }
        else if(LevelPvE.current != null)
        {
            int index = LevelPvE.current.curLevelIndex + 1;
            string maxNumber = index.ToString() + "/" + LevelPvE.current.SceneCount.ToString();
            if(LevelPvE.current is LevelStage)
            {
                LevelStage stageTemp = LevelPvE.current as LevelStage;
                string message = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), stageTemp.title, maxNumber);

                lblProgress.gameObject.SetActive(true);
                lblProgress.text = message;
            }
            else if(LevelPvE.current is LevelTreasureStage)
            {
                LevelTreasureStage stageTemp = LevelPvE.current as LevelTreasureStage;
                // Treasure stages show only their title, with no scene count.
                string message = stageTemp.title;

                lblProgress.gameObject.SetActive(true);
                lblProgress.text = message;
            }
        }
        else
        {
            // With no current PvE or GvE level, the label is hidden.
            lblProgress.gameObject.SetActive(false);
            return;
        }
    }

    /// <summary>
    /// Drops the static references, so static helpers and a later panel do not reach this closed
    /// one.
    /// </summary>
    protected override void OnClose()
    {
        instance = null;
        controller = null;
        bossList.Clear();
    }

    #region CheckBoss
    /// <summary>
    /// 清除死亡Boss血量,隐藏血条
    /// </summary>
    public static void ClearBossList()
    {
        // Drops the creature of each boss whose hp is 0 or less but keeps its entry; Update then
        // skips it, and CheckBossAlive no longer counts it.
        foreach (var boss in bossList.Values)
        {
            if (null != boss.creature)
            {
                if (0 >= boss.creature.hp)
                {
                    boss.creature = null;
                }
            }
        }
    }

    /// <summary>
    /// True as soon as any entry still has a creature and is not flagged dead; entries whose
    /// creature was set to null count as not alive.
    /// </summary>
    bool CheckBossAlive()
    {
        foreach (var boss in bossList.Values)
        {
            if (boss != null && null != boss.creature && boss.dead == false)
            {
                return true;
            }
        }
        return false;
    }
    #endregion
    #region PauseBtn
    /// <summary>
    /// Checks run in order: player level against the Lua constant (with a tip), mission complete,
    /// the open delay, then a 0.5 s quick-click guard; only then does the pause panel open.
    /// </summary>
    public void OnClickPauseBtn()
    {
        int pauseFuncReqLv = (int)TemplateLuaData.GetConstFromLua("PauseFuncReqLv");
        if (Player.mainPlayer.level < pauseFuncReqLv)
        {
            MessageBoxPanel.ShowMessage(TemplateLuaData.GetMessageFromLua("QuitFightTip"), 1f);
            return;
        }
        if (LevelPvE.current != null && LevelPvE.current.missionComplete)
        {
            return;
        }
        // A timer that was never started does not block the press.
        if (pauseDelay.IsActive() && !pauseDelay.IsTimeOut())
        {
            return;
        }

        if (LuaHelp.CheckQuickClickTime(0.5f))
            return;

        UIUtility.ShowPanel("LevelPausedPanel");
    }
    #endregion

    /// <summary>
    /// Writes "collected/full", for example 3 and 10 give "3/10".
    /// </summary>
    private void UpdateCollection()
    {
        if(BuffLoader.Instance != null && isUseNewUiRule)
        {
            this.collectLabel.text = CollectionsTrap.collectNum.ToString() + "/" + BuffLoader.Instance.fullNum;
        }
    }

    /// <summary>
    /// Runs in a fixed order after the guards: timer, boss stars, collection, boss bar, warrior
    /// buttons, and last the ping display, which can end the frame early.
    /// </summary>
    void Update()
    {
        if (Player.mainPlayer == null)
        {
            return;
        }

        if (FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        // Skips the whole HUD refresh while either controller exists but is disabled.
        if ((controller != null && !controller.enabled) || (controllerGvE != null && !controllerGvE.enabled))
        {
            return;
        }

        if (LevelLoader.Instance.CurLevel == null)
        {
            return;
        }

        // UpdateLeftTimeLbl
        UpdateLeftTime();

        UpdateBossStar();

        UpdateCollection();

        // The boss bar block runs only while at least one registered boss still has a live,
        // not-dead creature.
        if (bossList != null && bossHpList != null && bossList.Count > 0 && CheckBossAlive())
        {
            // Holds the last boss, in key order, whose hp dropped this frame.
            TargetBoss changedBoss = new TargetBoss();
            bool changedBossDead = false;
            bool changed = false;
            foreach (int index in bossList.Keys)
            {
                if (bossList[index].creature == null)
                {
                    continue;
                }
                // First time a boss is seen: seeds targetBoss with it if there is no target yet,
                // stores its hp snapshot and registers its creatureEntry in bossInfo's two caches.
                if (!bossHpList.ContainsKey(index))
                {
                    targetBoss = targetBoss == null ? new TargetBoss(bossList[index].creature.creatureEntry, index, bossList[index].priority) : targetBoss;

                    BossHp bossHp = new BossHp(bossList[index].creature.creatureEntry, bossList[index].creature.hp);
                    bossHpList.Add(index, bossHp);

                    if (!bossInfo.lastHp.ContainsKey(bossList[index].creature.creatureEntry))
                    {
                        bossInfo.lastHp.Add(bossList[index].creature.creatureEntry, bossList[index].creature.hp);
                    }

                    // Among newly seen bosses, higher priority wins and a tie goes to the lower
                    // creatureEntry. For example, a target with priority 1 and entry 500, plus a
                    // new boss with priority 1 and entry 300, makes 300 the target.
                    if (bossList[index].priority > targetBoss.priority || (bossList[index].priority == targetBoss.priority && bossList[index].creature.creatureEntry < targetBoss.entry))
                    {
                        targetBoss.entry = bossList[index].creature.creatureEntry;
                        targetBoss.index = index;
                        targetBoss.priority = bossList[index].priority;
                    }

                    if (!bossInfo.bossHpCache2.ContainsKey(bossList[index].creature.creatureEntry))
                    {
                        // Seeded with 1 the first time an entry appears; later sightings leave it
                        // alone.
                        bossInfo.bossHpCache2.Add(bossList[index].creature.creatureEntry, 1);
                    }
                }
                else
                {
                    // A drop since last frame makes this boss a retarget candidate; if it is
                    // already the target, changedBossDead is set so the target is kept.
                    if (bossList[index].creature.hp < bossHpList[index].hp)
                    {
                        changed = true;
                        changedBoss.index = index;
                        changedBoss.entry = bossList[index].creature.creatureEntry;

                        if (changedBoss.index == targetBoss.index)
                        {
                            changedBossDead = true;
                        }
                    }
                    // The snapshot is refreshed every frame, so only drops within one frame are
                    // noticed.
                    bossHpList[index].hp = bossList[index].creature.hp;
                }
            }

            if (changed)
            {
                // If the current target was hit this frame it stays; otherwise the bar moves to
                // the last boss that was hit. With target 0 and only boss 2 hit, the target
                // becomes 2; if both were hit, it stays 0.
                targetBoss.index = changedBossDead?targetBoss.index:changedBoss.index;
                targetBoss.entry = changedBossDead?targetBoss.entry:changedBoss.entry;
            }

            if (bossList[targetBoss.index] != null)
            {
                if (null == bossList[targetBoss.index].creature) //等于Null 可能boss没死，只是镜头外
                {
                    // deadCoolDown goes down on each frame the target's creature is null and is
                    // reset only when a new target is found.
                    if (--deadCoolDown <= 0)
                    {
                        bossList[targetBoss.index].dead = true;
                        // Moves the target to the first boss in key order that has a creature with
                        // hp above 0; if none is found, the target stays on the dead entry.
                        foreach (int index in bossList.Keys)
                        {
                            if (null != bossList[index].creature && bossList[index].creature.hp > 0)
                            {
                                targetBoss.index = index;
                                targetBoss.entry = bossList[index].creature.creatureEntry;
                                deadCoolDown = 3;
                                bossInfo.boss = bossList[targetBoss.index].creature;
                                // Lowering hp by 1 makes next frame's snapshot comparison see a
                                // drop on the new target, so it is kept as the target.
                                bossList[index].creature.hp -= 1;
                                break;
                            }
                        }
                    }
                }
            }
            // While a boss bar is shown, the normal timer group is hidden.
            bossInfo.gameObject.SetActive(true);
            if (objNormal != null && objNormal.activeSelf)
            {
                objNormal.SetActive(false);
            }

            // bossInfo.boss may become null here while the cooldown is still running, because the
            // target's creature is null.
            BossCreature bc = bossList[targetBoss.index];
            if (bc != null)
            {
                bossInfo.boss = bc.creature;
            }
        }
        else
        {
            // With no living boss the bar hides and the normal timer group comes back.
            bossInfo.gameObject.SetActive(false);
            if (objNormal != null && !objNormal.activeSelf)
            {
                objNormal.SetActive(true);
            }
        }

        //战士按钮刷新
        if (controllerGvE != null)
        {
            // With a GvE controller the buttons show one warrior per player; otherwise they show
            // the local team.
            UpdateGvEWarriorBtns();
        }
        else
        {
            UpdateWarriorBtns();
        }

        // The ping display runs only when it is enabled, outside guide levels, and when the
        // FPS/ping source exists.
        if (!isUpdatePing || (LevelBase.IsGuideLevel) || GuiShowFps.GetInstance() == null)
        {
            return;
        }

        if (lblping == null || wifiGreen == null || wifiYellow == null || wifiRed == null)
        {
            return;
        }

        if (!lblping.gameObject.activeSelf)
        {
            lblping.gameObject.SetActive(true);
        }

        // On timeout only the text changes, and the lights keep their previous state.
        if (GuiShowFps.GetInstance().isPingTimeOut)
        {
            lblping.text = "timeout";
            return;
        }
        lblping.text = GuiShowFps.GetInstance().pps + " ms";
        // Below 100 is green, 100 to 200 is yellow, and above 200 is red; for example, 150 shows
        // yellow.
        if (GuiShowFps.GetInstance().pps < 100)
        {
            wifiGreen.SetActive(true);
            wifiYellow.SetActive(false);
            wifiRed.SetActive(false);
        }
        else if (GuiShowFps.GetInstance().pps <= 200)
        {
            wifiGreen.SetActive(false);
            wifiYellow.SetActive(true);
            wifiRed.SetActive(false);
        }
        else
        {
            wifiGreen.SetActive(false);
            wifiYellow.SetActive(false);
            wifiRed.SetActive(true);
        }
    }

    /// <summary>
    /// Tries to switch to the warrior in the given slot. If any check fails or SwitchWarrior
    /// returns false, the TeamChange carousel is centred back on the active warrior; on success
    /// nothing else happens here.
    /// </summary>
    public void OnCheckWarriorBtn(int index)//切换人物
    {
        TeamChange tc = this.gameObject.GetComponentInChildren<TeamChange>();

        // An index past the team size gives a null card, which takes the snap-back path.
        WarriorCard warriorCard = index >= FightMgr.Instance.listSelfTeamEx.Count ? null : FightMgr.Instance.listSelfTeamEx[index];
        if (tc == null)
        {
            return;
        }

        // The conditions short-circuit, so SwitchWarrior is called only after every earlier check
        // passes, and its false result also leads to the snap-back.
        if (!FightMgr.Instance.canSwitchNow || controller == null || ((ControllerPvE.Instance != null && !GameMode.IsPveCanSwitchHero) || FightMgr.pause || controllerGvE != null || LevelGuardScript.IsInTDStage() || warriorCard == null || LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard, 1f).hp <= 0 || !FightMgr.Instance.SwitchWarrior(warriorCard, false, false)))
        {
            if (FightMgr.Instance.activeWarrior == null)
            {
                return;
            }
            // Finds the active warrior's slot; if it is not in listSelfTeamEx, the carousel is
            // left alone.
            int i = FightMgr.Instance.listSelfTeamEx.IndexOf(FightMgr.Instance.activeWarrior.warriorCard);
            if (i < 0)
            {
                return;
            }

            tc.CenterOn(i);
            tc.SetChanged();
        }
    }

	/// <summary>
	/// Button-driven switch: needs a PvE controller, no pause, no GvE controller and a target
	/// warrior with hp above 0. The result of SwitchWarrior is not used, and nothing snaps back.
	/// </summary>
	public void OnClickWarriorBtn(int index)
    {
        if (controller == null)
        {
            return;
        }

        if (FightMgr.pause)
        {
            return;
        }

        if (index == 0)     // 切换英雄中切换自己直接返回
        {
            return;
        }

        if (controllerGvE != null)
        {
            return;
        }

        WarriorCard warriorCard = FightMgr.Instance.listSelfTeamEx[index];
        if (warriorCard == null)
        {
            return;
        }

        GameUnitCombatData gucd = LevelLoader.Instance.CurLevel.GetWarriorCombatData(warriorCard, 1.0f);
        if (gucd.hp <= 0)
        {
            return;
        }

        FightMgr.Instance.SwitchWarrior(warriorCard, false, false);
    }

    /// <summary>
    /// nCur is zero-based: LevelStage with nCur 0 and nTotal 3 shows "1/3" after the title, GvE and
    /// world stages pass nCur+1 and nTotal to a Lua message template, and treasure stages show only
    /// the title.
    /// </summary>
    public void UdpateWaveProgress(int nCur, int nTotal)
    {
        if (lblProgress == null)
        {
            return;
        }

        if (LevelGvE.current != null)           //主角Gve副本
        {
            if (LevelGvE.current != null)
            {
                string maxNumber = string.Format(TemplateLuaData.GetMessageFromLua("ui_gve_stage_progress_info"), nCur + 1, nTotal);
                if(LevelGvE.current is LevelGvEStage)
                {
                    LevelGvEStage stageTemp = LevelGvE.current as LevelGvEStage;
                    string message = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), stageTemp.title, maxNumber);

                    lblProgress.gameObject.SetActive(true);
                    lblProgress.text = message;
                }
            }
        }
        else if (LevelPvE.current != null)      //普通关卡
        {
            string maxNumber = (nCur + 1).ToString() + "/" + nTotal.ToString();
            if (LevelPvE.current is LevelStage)
            {
                LevelStage stageTemp = LevelPvE.current as LevelStage;
                string message = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), stageTemp.title, maxNumber);

                lblProgress.gameObject.SetActive(true);
                lblProgress.text = message;
            }
            else if(LevelPvE.current is LevelTreasureStage)
            {
                LevelTreasureStage stageTemp = LevelPvE.current as LevelTreasureStage;
                string message = stageTemp.title;

                lblProgress.gameObject.SetActive(true);
                lblProgress.text = message;
            }
            else if(LevelPvE.current is LevelWorldStage)
            {
                string maxNumber2 = string.Format(TemplateLuaData.GetMessageFromLua("ui_gve_stage_progress_info"), nCur + 1, nTotal);
                LevelWorldStage worldStageTemp = LevelPvE.current as LevelWorldStage;
                string message = string.Format(GameLocalization.GetValue("ui_stage_progress_info"), worldStageTemp.title, maxNumber2);

                lblProgress.gameObject.SetActive(true);
                lblProgress.text = message;
            }
        }
        else
        {
            if (lblProgress != null && lblProgress.gameObject != null)
            {
                lblProgress.gameObject.SetActive(false);
            }
            return;
        }
    }

    /// <summary>
    /// GvE及多人战斗更新按钮ui
    /// </summary>
    private void UpdateGvEWarriorBtns()
    {
        // The first loop puts the main player's entry on button 0 and stops; it hides button i
        // only when i is past the team size.
        if (FightMgr.IsGameOver)
        {
            return;
        }

        LevelBase level = LevelLoader.Instance.CurLevel;

        //主角放在最前面
        for (int i = 0; i < warriorGVEBtns.Count; i++)
        {
            if (i < FightMgr.Instance.listSelfTeam.Count)
            {
                // Only the first warrior of each player's team entry is shown.
                WarriorCard warriorCard = FightMgr.Instance.listSelfTeam[i].warriors[0];
                if (warriorCard == null)
                {
                    continue;
                }
                if (Player.mainPlayer == null || FightMgr.Instance.listSelfTeam[i].pid != Player.mainPlayer.pid)
                {
                    continue;
                }
                GameUnitCombatData gucd = level.GetWarriorCombatData(warriorCard, 1.0f);
                Warrior warrior = FightMgr.Instance.activeWarrior;
                // The main player's button uses the active Warrior's live hp and maxHp, not the
                // combat data.
                warriorGVEBtns[0].ShowBtn(warrior.hp,
                                     warrior.maxHp,
                						warriorCard.warriorIcon, warriorCard.level, warriorCard.fightplayer.nickname,
                                        warriorCard.stars,
                                        warriorCard.quality,
                                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                        warriorCard.finalProperty.cooldown, true, warriorCard.warriorJobIcon, FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard, 0);
                break;
            }
            warriorGVEBtns[i].HideBtn();
        }

        // The second loop packs the other players onto buttons 1, 2 and so on; the main player's
        // entry and null cards do not advance j, and slots past the team size hide button j.
        int j = 1;
        for (int i = 0; i < warriorGVEBtns.Count; i++)
        {
            if (i < FightMgr.Instance.listSelfTeam.Count)
            {
                WarriorCard warriorCard = FightMgr.Instance.listSelfTeam[i].warriors[0];
                if (warriorCard == null)
                {
                    continue;
                }
                if (Player.mainPlayer == null || FightMgr.Instance.listSelfTeam[i].pid == Player.mainPlayer.pid)
                {
                    continue;
                }

                GameUnitCombatData gucd = level.GetWarriorCombatData(warriorCard, 1.0f);
                Warrior warrior = FightMgr.Instance.GetSelfWarrior(warriorCard);
                // Teammates show combat-data hp, with the spawned warrior's maxHp when it exists
                // and the combat-data maxHp otherwise.
                warriorGVEBtns[j].ShowBtn(gucd.hp,
                                        (warrior != null ? warrior.maxHp : gucd.maxHp),
                                        warriorCard.warriorIcon, warriorCard.level, warriorCard.fightplayer.nickname,
                                        warriorCard.stars,
                                        warriorCard.quality,
				                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                        warriorCard.finalProperty.cooldown, 0 == j, warriorCard.warriorJobIcon, FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard, 0);
            }
            else
            {
                warriorGVEBtns[j].HideBtn();
            }
            j++;
        }
    }

    /// <summary>
    /// 更新战士按钮
    /// </summary>
    void UpdateWarriorBtns()
    {
        // Button i shows card i when i is inside the team and either i is 0 or single-warrior mode
        // is off; otherwise it is hidden. With single-warrior mode and a team of 3, only button 0
        // shows.
        if (FightMgr.IsGameOver)
        {
            return;
        }

        LevelBase level = LevelLoader.Instance.CurLevel;
        if (level == null)
        {
            return;
        }

        // With a null or empty team, the buttons keep whatever they showed before.
        if (FightMgr.Instance.listSelfTeamEx != null && FightMgr.Instance.listSelfTeamEx.Count > 0)
        {
            for (int i = 0; i < warriorBtns.Count; i++)
            {
                if (i < FightMgr.Instance.listSelfTeamEx.Count && (i <= 0 || !GameMode.IsOnlyOneWarior))
                {
                    WarriorCard warriorCard = FightMgr.Instance.listSelfTeamEx[i];
                    if (warriorCard == null)
                    {
                        // A null card skips its button without hiding it.
                        continue;
                    }

                    GameUnitCombatData gucd = level.GetWarriorCombatData(warriorCard, 1.0f);
                    Warrior warrior = FightMgr.Instance.GetSelfWarrior(warriorCard);
                    warriorBtns[i].ShowBtn(gucd.hp,
                                        (warrior != null ? warrior.maxHp : gucd.maxHp),
                                        warriorCard.warriorIcon, warriorCard.level, string.Empty,
                                        warriorCard.stars,
                                        warriorCard.quality,
                                        ControllerUtility.GetWarriorSwitchCD(warriorCard),
                                        warriorCard.finalProperty.cooldown, 0 == i, warriorCard.warriorJobIcon, FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior.warriorCard == warriorCard, warriorCard.career);
                }
                else
                {
                    warriorBtns[i].HideBtn();
                }
            }
        }
    }

    /// <summary>
    /// Static entry point; it does nothing when no panel is open or the index is outside
    /// warriorBtns.
    /// </summary>
    public static void PlayUIEffectAtBtn(int index, int effId)
    {
        if (instance == null)
        {
            return;
        }

        if (index >= 0 && index < instance.warriorBtns.Count)
        {
            instance.warriorBtns[index].PlayEffect(effId);
        }
    }

    #region Combo

    /// <summary>
    /// A positive count shows the combo node and replays tween group 1 on every change; 0 or less
    /// hides it and clears the text.
    /// </summary>
    public void OnHitChange(int nHitNum)
    {
        if (ObjHit == null)
        {
            return;
        }

        if (nHitNum > 0)
        {
            if (!ObjHit.activeSelf)
            {
                ObjHit.SetActive(true);

                //设置label
                LabelHitNum.text = nHitNum.ToString();
                NGUITools.PlayGroupTween(LabelHitNum.gameObject, 1);
            }
            else
            {
                LabelHitNum.text = nHitNum.ToString();
                NGUITools.PlayGroupTween(LabelHitNum.gameObject, 1);
            }
        }
        else
        {
            if (ObjHit.activeSelf)
            {
                ObjHit.SetActive(false);
            }

            LabelHitNum.text = string.Empty;
        }
    }
    #endregion

    #region ProgressBar and Time

    /// <summary>
    /// World stage is checked first and returns. The PvE branch does not return, so the GvE/club
    /// block still runs afterwards, and when a GvE level is current its output replaces the PvE
    /// one.
    /// </summary>
    void UpdateLeftTime()
    {
        if (lblLeftTime == null || lblElapsedTime == null)
        {
            return;
        }


        if(LevelWorldStage.current != null)        //世界副本
        {
            if (LevelWorldStage.current != null && LevelWorldStage.current.levelTime.IsActive())
            {
                // While the world stage is paused, the label keeps its last value.
                if (LevelWorldStage.current.IsPaused)
                {
                    return;
                }
                
                // Negative remaining time is clamped to 0. Then mm:ss:cc, with cc as
                // milliseconds/10: 75.456 s gives "01:15:45". Minutes is the minute component
                // only, so whole hours do not appear.
                TimeSpan ts = TimeSpan.FromSeconds(LevelWorldStage.current.levelTime.GetLeftSecond());
                if (ts.TotalSeconds < 0)
                {
                    ts = TimeSpan.FromSeconds(0);
                }

                int ms = ts.Milliseconds / 10;
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", ts.Minutes, ts.Seconds, ms);

                if (!lblLeftTime.gameObject.activeSelf)
                {
                    lblLeftTime.gameObject.SetActive(true);
                }

                if (lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(false);
                }
            }
            else if (LevelPvE.current.missionLeftTime >= 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(LevelPvE.current.fmissionLeftTime);
                int ms = ts.Milliseconds / 10;

                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", ts.Minutes, ts.Seconds, ms);


                if (!lblLeftTime.gameObject.activeSelf)
                {
                    lblLeftTime.gameObject.SetActive(true);
                }

                if (lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(false);
                }
            }
            else
            {
                lblLeftTime.gameObject.SetActive(false);

                // Untimed missions show elapsed time as mm:ss; for example, 125 s gives "02:05".
                TimeSpan ts = TimeSpan.FromSeconds(LevelWorldStage.current.ElapsedTimeF);
                lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);


                if (!lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(true);
                }
            }
            return;
        }
        else if (LevelPvE.current != null)      //普通关卡
        {
            // Same timed-or-elapsed choice as the world-stage branch, without the level timer
            // check.
            if (LevelPvE.current.missionLeftTime >= 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(LevelPvE.current.fmissionLeftTime);
                int ms = ts.Milliseconds / 10;

                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", ts.Minutes, ts.Seconds, ms);


                if (!lblLeftTime.gameObject.activeSelf)
                {
                    lblLeftTime.gameObject.SetActive(true);
                }

                if (lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(false);
                }
            }
            else
            {
                lblLeftTime.gameObject.SetActive(false);

                TimeSpan ts = TimeSpan.FromSeconds(LevelPvE.current.ElapsedTimeF);
                lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);


                if (!lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(true);
                }
            }
        }

        if(LevelGvE.current != null)            //主角Gve副本
        {
            // A GvE mission time limit takes precedence over the stage level timer.
            if(LevelGvE.current.missionLeftTime >= 0)
            {
                TimeSpan ts = TimeSpan.FromSeconds(LevelGvE.current.fmissionLeftTime);
                int ms = ts.Milliseconds / 10;

                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", ts.Minutes, ts.Seconds, ms);


                if (!lblLeftTime.gameObject.activeSelf)
                {
                    lblLeftTime.gameObject.SetActive(true);
                }

                if (lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(false);
                }
            }
            else if(LevelGvEStage.current != null && LevelGvEStage.current.levelTime.IsActive())
            {
                TimeSpan ts = TimeSpan.FromSeconds(LevelGvEStage.current.levelTime.GetLeftSecond());
                // Remaining time below 0 is clamped to 0 before formatting.
                if (ts.TotalMilliseconds < 0)
                {
                    ts = TimeSpan.FromSeconds(0);
                }

                int ms = ts.Milliseconds / 10;
                lblLeftTime.text = string.Format("{0:D2}:{1:D2}:{2:00}", ts.Minutes, ts.Seconds, ms);

                if (!lblLeftTime.gameObject.activeSelf)
                {
                    lblLeftTime.gameObject.SetActive(true);
                }

                if (lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(false);
                }
            }
            else
            {
                lblLeftTime.gameObject.SetActive(false);

                TimeSpan ts = TimeSpan.FromSeconds(LevelGvE.current.ElapsedTimeF);
                lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);


                if (!lblElapsedTime.gameObject.activeSelf)
                {
                    lblElapsedTime.gameObject.SetActive(true);
                }
            }
        }
        else if (LevelClubStage.current != null)    //俱乐部副本
        {
            // Club stages always show elapsed time and never a countdown.
            lblLeftTime.gameObject.SetActive(false);

            TimeSpan ts = TimeSpan.FromSeconds(LevelClubStage.current.ElapsedTimeF);
            lblElapsedTime.text = string.Format("{0:D2}:{1:D2}", ts.Minutes, ts.Seconds);

            if (!lblElapsedTime.gameObject.activeSelf)
            {
                lblElapsedTime.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Before the 3-star time the slider counts it down; between the 3- and 2-star times it counts
    /// the gap down; after the 2-star time the stars drop. For example, with 30 and 60, t=10 gives
    /// 0.667 and "20.0", and t=45 gives 0.5 and "15.0".
    /// </summary>
    void UpdateBossStar()
    {
        if (!bossStar3Time.HasValue || !bossStar2Time.HasValue || !bossStartTime.HasValue)
        {
            return;
        }

        // The clock does not advance while isActionMove is set.
        if (GameMode.isActionMove)
        {
            return;
        }

        bossStarTimePass += Time.deltaTime;
        // Past the 2-star time every frame returns here; the times are cleared only if
        // Star2ToStar1 finds objBossStart.
        if (bossStarTimePass > bossStar2Time.Value)  //BOSS没死，隐藏
        {
            if (curStar == 2)
			{
				curStar = 1;
				Star2ToStar1();
			}
            return;
        }

        if (bossStarTimePass < bossStar3Time.Value)        //3星通关倒计时
        {
            if (objStar2 != null && !objStar2.activeSelf)
            {
                objStar2.SetActive(true);
            }

            if (objStar3 != null && !objStar3.activeSelf)
            {
                objStar3.SetActive(true);
            }

            if (sliderTime != null)
            {
				// The star2Time minus star3Time divisor used in the next phase needs star2Time to
				// be greater than star3Time.
				sliderTime.value = (bossStar3Time.Value - bossStarTimePass) / bossStar3Time.Value;
            }

            if (lblsliderTime != null)
            {
                lblsliderTime.text = (bossStar3Time.Value - bossStarTimePass).ToString("0.0");
            }
        }
        else if (bossStarTimePass < bossStar2Time.Value)   //2星通关倒计时
        {
			// curStar makes the 3-to-2 transition fire once, on the first frame of this phase.
			if (curStar == 3)
			{
				curStar = 2;
				Star3ToStar2();
			}

            if (sliderTime != null)
            {
                sliderTime.value = (bossStar2Time.Value - bossStarTimePass) / (bossStar2Time.Value - bossStar3Time.Value);
            }

            if (lblsliderTime != null)
            {
                lblsliderTime.text = (bossStar2Time.Value - bossStarTimePass).ToString("0.0");
            }
        }
    }

    /// <summary>
    /// Plays tween group 0 on the 3-star object and shows its effect; the 2-star object stays
    /// visible.
    /// </summary>
    void Star3ToStar2()
    {
        if (objStar2 != null && !objStar2.activeSelf)
        {
            objStar2.SetActive(true);
        }

        if (objStar3 != null)
        {
            NGUITools.PlayGroupTween(objStar3, 0);
        }

        if(objStar3Effect != null)
        {
            objStar3Effect.SetActive(true);
        }
    }

    /// <summary>
    /// Tracks the star level currently shown, stepping 3 to 2 to 1; OnBossSpawn resets it to 3.
    /// </summary>
    int curStar = 3;

    /// <summary>
    /// Everything depends on objBossStart; when it is null, nothing changes and the times stay set.
    /// </summary>
    void Star2ToStar1()
    {
        if (objBossStart != null)
        {
            if (objStar2 != null)
            {
                NGUITools.PlayGroupTween(objStar2, 0);
            }

            if (objStar3 != null && objStar3.activeSelf)
            {
                objStar3.SetActive(false);
            }

            if (objStar2Effect != null)
            {
                objStar2Effect.SetActive(true);
            }

            // YieldHide removes the prompt after a delay; the times are cleared right away, so
            // UpdateBossStar stops on the next frame.
            StartCoroutine(YieldHide());

            this.bossStar3Time = null;
            this.bossStar2Time = null;
            this.bossStartTime = null;
        }
    }

    /// <summary>
    /// Starts a new star countdown from zero; startTime is only stored, and its presence is one of
    /// UpdateBossStar's checks.
    /// </summary>
    public void OnBossSpawn(float star3Time, float star2Time, float startTime)
    {
        bossStar3Time = star3Time;
        bossStar2Time = star2Time;
        bossStartTime = startTime;
        bossStarTimePass = 0;
        curStar = 3;

        StartCoroutine(YieldShow());

        // The label starts at the full 3-star time, for example 30 shows "30.0".
        lblsliderTime.text = bossStar3Time.Value.ToString("0.0");
    }

    /// <summary>
    /// Stops the countdown and returns the seconds since spawn; bossStarTimePass itself stays until
    /// the next spawn.
    /// </summary>
    public void OnBossDead(out float? bossPassTime)
    {
        this.bossStartTime = null;
        this.bossStar2Time = null;
        this.bossStar3Time = null;
        bossPassTime = bossStarTimePass;
    }

    /// <summary>
    /// Waits 1.5 s, plays tween group 2, then deactivates the prompt.
    /// </summary>
    IEnumerator YieldHide()
    {
        yield return new WaitForSeconds(1.5f);

        if (objBossStart != null)
        {
            NGUITools.PlayGroupTween(objBossStart, 2);
            yield return new WaitForSeconds(0.8f);  // 等0.8s 保证动画播放完毕
            objBossStart.SetActive(false);
        }
    }

    /// <summary>
    /// Polls once per frame until loading ends, then shows the prompt with tween group 1.
    /// </summary>
    IEnumerator YieldShow()
    {
        //等待进入动画播放完毕
        while (LoadingPanel.isLoading)
        {
            yield return null;
        }

        if (objBossStart != null)
        {
            objBossStart.SetActive(true);
            NGUITools.PlayGroupTween(objBossStart, 1);
        }
    }
    #endregion

    /// <summary>
    /// Needs the score objects found in OnOpen. The score is cast to int, so 1234.9 shows "1234".
    /// </summary>
    public void UdpateFightScore(float fFightScore)
    {
        goWorldStageScore.SetActive(true);
        this.lblWorldStageScore.text = ((int)fFightScore).ToString();
        // The first return value of the Lua call decides whether the upgrade marker shows with its
        // tweens running or hides with them stopped.
        if ((bool)LuaSystem.Instance().CacheCall("CanUpgradeBuffLevel")[0])
        {
            goWorldStageScoreSub.SetActive(true);
            NGUITools.PlayAllGroupTween(goWorldStageScore);
        }
        else
        {
            goWorldStageScoreSub.SetActive(false);
            NGUITools.StopUITween(goWorldStageScore);
        }
    }

    /// <summary>
    /// One boss's hp from the previous frame; Update looks it up by bossList key, not by entry.
    /// </summary>
    public class BossHp
    {
        public int entry;
        public float hp;

        public BossHp(int p_entry = 0, float p_hp = 0)
        {
            entry = p_entry;
            hp = p_hp;
        }
    }

    /// <summary>
    /// The boss the health bar follows: index is its bossList key, and entry and priority are used
    /// to compare it with newly seen bosses.
    /// </summary>
    public class TargetBoss
    {
        public int entry;
        public int index;
        public int priority;

        public TargetBoss(int p_entry = 0, int p_index = 0, int p_priority = 0)
        {
            entry = p_entry;
            index = p_index;
            priority = p_priority;
        }
    }
}
