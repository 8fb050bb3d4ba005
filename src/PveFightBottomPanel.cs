/*
 * Drives the bottom battle HUD: spell, ultimate, dodge and basic-attack buttons for the active
 * warrior, the auto-fight and hang-up toggles, a combo counter, go and KO prompts, a
 * last-ten-seconds countdown, a pet-command cooldown and a ping indicator. Callers open it through
 * the static Show, which stores four delegates and three flags in static fields that
 * ShowByHeroLevel, Update and the click handlers later read. Start and OnOpen hide the prompt
 * nodes and cache label parents. Start also wires the PvP3 toggles and runs ShowByHeroLevel to
 * decide which buttons are unlocked. Each frame Update stops during loading, after game over or
 * when isEnableFunc returns false. Otherwise it calls InitSpellBtns until it succeeds, then only
 * refreshes cooldowns and the other widgets.
 */
using UnityEngine;
using System.Collections.Generic;

public class PveFightBottomPanel : PanelLogic
{
    /// <summary>
    /// Start and OnOpen set this to the panel that most recently came up. Neither OnClose nor
    /// OnDestroy resets it.
    /// </summary>
    public static PveFightBottomPanel instance;

    /// <summary>
    /// Show fills these static delegates, so they outlive any single panel instance. Update invokes
    /// isEnableFunc every frame, so Show has to run before the panel first updates. OnClose nulls
    /// isEnableFunc and getActiveWarriorFunc but leaves the auto getter and setter in place.
    /// </summary>
    static System.Func<bool> isEnableFunc, getAutoFunc;
    static System.Action<bool> setAutoFunc;
    static System.Func<Warrior> getActiveWarriorFunc;

    /// <summary>
    /// These two objects are a pair. When auto fight is unlocked and allowed, only the one matching
    /// getAutoFunc is visible. Otherwise both are hidden.
    /// </summary>
    public GameObject inactiveAutoObjectiveBtn;
    public GameObject activeAutoObjectiveBtn;

    /// <summary>
    /// hangUpBtn is the container for the hang-up button. The inactive and active children are
    /// swapped by the callback that OnClickHangUp passes to the PK battle controller.
    /// </summary>
    public GameObject hangUpBtn;
    public GameObject inactiveHangUpBtn;
    public GameObject activeHangUpBtn;

    /// <summary>
    /// The list is indexed like normalSpells: 0 to 2 are regular slots, 3 is the basic attack and 4
    /// is the ultimate. The code indexes [4] directly, so the list needs at least five entries.
    /// </summary>
    public List<FightPanelSpellBtn> spellBtns;
    public FightPanelUltimateSpellBtn ultimateSpellBtn;
    /// <summary>
    /// Bound to the warrior's escape spell in InitSpellBtns. Its cooldown is refreshed in
    /// UpdateSpellBtns only while isDodgeBtnFunOpend is true.
    /// </summary>
    public FightPanelSpellBtn DodgeBtn; // 闪避按钮

    /// <summary>
    /// These combo widgets are driven only by OnHitChange. Update never touches them.
    /// </summary>
    public GameObject ObjHit;     // 连击节点
    public GameObject ObjHitTexture;    // 星星        
    public UILabel LabelHitNum;   // 连击数
    public GameObject ObjHitSlider; // 连击节点

    public GameObject GoGoGo;        // GoGoGo
    public GameObject KO;            // KO节点
    public GameObject BtnConditionList; // 3个条件按钮

    /// <summary>
    /// Found by child name in Start rather than assigned in the inspector. Its text is chosen each
    /// frame in Update.
    /// </summary>
    UILabel lblRecommed;            // 推荐属性职业label

    public UILabel lblCountDown;

    /// <summary>
    /// Located in Start through the child path CountDown2/Label. It shows the next-level countdown
    /// of world-stage go levels.
    /// </summary>
    private UILabel lblCountDown2;

    /// <summary>
    /// These hold the parents of the two countdown labels. They are used as tween and visibility
    /// targets, while the labels themselves only carry the digits.
    /// </summary>
    GameObject objCountDown;
    GameObject objCountDown2;

    public UILabel lblPetBattleOpCD;

    /// <summary>
    /// The parent of lblPetBattleOpCD. OnClickPetBattleOp activates it and plays its tween on every
    /// accepted click.
    /// </summary>
    GameObject objPetBattleOpCD;
    public GameObject objPetBattleOpAuto;
    public GameObject objPetBattleOpFollow;

    public GameObject objPassCondition;
    public GameObject btnView;

    /// <summary>
    /// Update shows only one of the three icons: green under 100 ms, yellow from 100 to 200 ms, red
    /// above 200 ms.
    /// </summary>
    public GameObject wifiGreen;
    public GameObject wifiYellow;
    public GameObject wifiRed;
    public UILabel lblping;

    /// <summary>
    /// Start sets its OnContinue to DummyNormalSpell, so a sustained press on it issues basic
    /// attacks.
    /// </summary>
    public UIPressContinueEvent longPressEvent;

    public List<FightPanelHelperSpellBtn> helperBtns;

    public GameObject guideText;
    public GameObject lblGuideText;
    public GameObject guidePic;

    [HideInInspector]
    public UILabel textGuide;
    [HideInInspector]
    public UITexture iconGuide;

    /// <summary>
    /// Show sets this flag. ShowByHeroLevel forces it to false for battle GMs before it decides the
    /// hang-up button's visibility.
    /// </summary>
    public static bool isShowHangUp = false;

    /// <summary>
    /// 技能过滤器
    /// </summary>
    SpellFilter spellFilter;

    //PVP3专用变量
    public GameObject objWorldBattle;
    /// <summary>
    /// These PvP3 toggles are wired in Start only when a ControllerPKBattle instance exists. The
    /// hide and show objects are icons that mirror the current hide state.
    /// </summary>
    public UIButton btnModel;
    public UIButton btnEffect;
    public GameObject hideModel;
    public GameObject showModel;
    public GameObject hideEffect;
    public GameObject showEffect;

    /// <summary>
    /// 在Show中设置
    /// 是否显示auto按钮
    /// </summary>
    public static bool isShowAutoFight = true;

    /// <summary>
    /// 在Show中设置
    /// 是否可以使用
    /// </summary>
    public static bool isEnableUse = true;

    /// <summary>
    /// 是否在导大招的时候可以闪避
    /// </summary>
    public bool isUltimateCanUseDodge;

    /// <summary>
    /// 刷新按钮的频率
    /// </summary>
    CTimer tCountDownCheck = new CTimer();

    /// <summary>
    /// The next digit to show in the final ten-second countdown. UpdateCountDown decrements it
    /// after each display and may resync it from the world-stage timer. It starts at 9.
    /// </summary>
    int COUNTDOWN = 9;

    /// <summary>
    /// Runs a 3-second lockout after each pet-command toggle. UpdatePetBattleOpCD reads it for the
    /// countdown label.
    /// </summary>
    CTimer tPetBattleOpCD = new CTimer();

    [HideInInspector]
    public bool isUpdateHelpBtns = true;
    /// <summary>
    /// When false, ShowByHeroLevel hides every helper button and UpdateHelperBtns returns at once.
    /// </summary>
    public bool isCanUseHelperSkill = true;

    public bool isCanUpdatePing = true;

    /// <summary>
    /// Matches the ultimate's slot in normalSpells and spellBtns. It is used only to lock the
    /// ultimate when heroes are switched without a main player.
    /// </summary>
    private static int UltimateSpellIdx = 4;

    public static void Show(
        System.Func<bool> isEnableFunc, System.Func<Warrior> getActiveWarriorFunc,
        System.Action<bool> setAutoFunc, System.Func<bool> getAutoFunc, bool isShowAutoFight = true, bool isEnableUse = true, bool isShowHangUp = false)
    {
        // If any delegate is null, the error is logged and the panel is not opened. The static
        // values from the previous Show then stay as they were.
        if (isEnableFunc == null || getActiveWarriorFunc == null || setAutoFunc == null || getAutoFunc == null)
        {
            UnityEngine.Debug.LogError("PveFightBottomPanel::Show() wrong arguements.");
            return;
        }

        // The flags are stored before ShowPanel because ShowByHeroLevel and the click handlers
        // read these statics once the panel is up.
        PveFightBottomPanel.isEnableFunc = isEnableFunc;
        PveFightBottomPanel.setAutoFunc = setAutoFunc;
        PveFightBottomPanel.getAutoFunc = getAutoFunc;
        PveFightBottomPanel.getActiveWarriorFunc = getActiveWarriorFunc;
        PveFightBottomPanel.isShowAutoFight = isShowAutoFight;

        PveFightBottomPanel.isEnableUse = isEnableUse;

        PveFightBottomPanel.isShowHangUp = isShowHangUp;

        UIUtility.ShowPanel("PveFightBottomPanel");
    }

    /// <summary>
    /// Releases references to scene objects. The static delegates and the static instance are left
    /// untouched.
    /// </summary>
    void OnDestroy()
    {
        ObjHit = null;
        ObjHitTexture = null;
        LabelHitNum = null;
        ObjHitSlider = null;
        GoGoGo = null;
        KO = null;
        BtnConditionList = null;

        lblRecommed = null;

        lblCountDown = null;
        lblCountDown2 = null;

        objCountDown = null;
        objCountDown2 = null;

        objPetBattleOpAuto = null;
        objPetBattleOpFollow = null;

        objPassCondition = null;
        btnView = null;

        longPressEvent = null;
    }

    void Start()
    {

        instance = this;
        // In PvP3 and PvP4 the separate right-bottom description panel is looked up by name and
        // hidden.
        if (ControllerPvP3.Instance != null || ControllerPvP4.Instance != null)
        {
            GameObject objDescPanel = GameObject.Find("PveFightRightBottomPanel");
            if (objDescPanel != null) objDescPanel.SetActive(false);
        }

        if (GoGoGo != null)
        {
            GoGoGo.SetActive(false);
        }

        if (KO != null)
        {
            KO.SetActive(false);
        }

        if (ObjHit != null)
        {
            ObjHit.SetActive(false);
        }

        if (lblCountDown != null)
        {
            // Caches the label's parent as the tween target for the countdown digits, and starts
            // with an empty label.
            objCountDown = lblCountDown.transform.parent.gameObject;
            lblCountDown.text = string.Empty;
        }
        // Unlike most widgets, this label is resolved by path instead of through an inspector
        // field.
        lblCountDown2 = NGUITools.FindChild(gameObject, "CountDown2").Find("Label").GetComponent<UILabel>();
        Transform objRecommed = NGUITools.FindChild(gameObject, "labelRecommed");
        if (objRecommed != null)
        {
            lblRecommed = objRecommed.GetComponent<UILabel>();
            lblRecommed.gameObject.SetActive(true);
        }

        objCountDown2 = lblCountDown2.transform.parent.gameObject;
        lblCountDown2.text = string.Empty;

        if (lblPetBattleOpCD != null)
        {
            objPetBattleOpCD = lblPetBattleOpCD.transform.parent.gameObject;
            lblPetBattleOpCD.text = string.Empty;
        }

        if (longPressEvent != null)
        {
            // Holding this button is routed to the same basic attack that spellBtns[3] issues on
            // click.
            longPressEvent.OnContinue = DummyNormalSpell;
        }

        // The ping readout only exists in PK and PK battle. Everywhere else the icons and label
        // are hidden and Update skips ping handling through isCanUpdatePing.
        if (ControllerPK.Instance != null || ControllerPKBattle.Instance != null)
        {
            isCanUpdatePing = true;
        }
        else
        {
            isCanUpdatePing = false;
            if (wifiGreen != null) wifiGreen.SetActive(false);
            if (wifiYellow != null) wifiYellow.SetActive(false);
            if (wifiRed != null) wifiRed.SetActive(false);
            if (lblping != null) lblping.gameObject.SetActive(false);
        }
        if (lblGuideText != null)
        {
            textGuide = lblGuideText.GetComponent<UILabel>();
        }

        if (guidePic != null)
        {
            iconGuide = guidePic.GetComponent<UITexture>();
        }
        if (btnView != null)
        {
            // The view button appears only on MOBA PvE levels. OnClickViewChange casts the level
            // script under that same assumption.
            if (LevelSelector.CurLevelSript is LevelPvEMOBAScript)
            {
                btnView.SetActive(true);
            }
            else
            {
                btnView.SetActive(false);
            }
        }
        #region pvp3 special code
        // Each toggle first shows the icon for the current state: hideEffect is visible while
        // effects are shown, and showEffect while they are hidden. The click lambdas read the flag
        // again from the controller on each click instead of using the captured isHide, so the
        // icons stay in step with the controller.
        if (ControllerPKBattle.Instance != null && objWorldBattle != null)
        {
            objWorldBattle.SetActive(true);

            if (btnEffect != null)
            {
                bool isHide = ControllerPKBattle.Instance.isHideEffect;
                if (hideEffect != null)
                {
                    hideEffect.SetActive(!isHide);
                }
                if (showEffect != null)
                {
                    showEffect.SetActive(isHide);
                }
                EventDelegate clickeffect = new EventDelegate(() =>
                {
                    bool hide = ControllerPKBattle.Instance.isHideEffect;
                    hide = !hide;
                    ControllerPKBattle.Instance.isHideEffect = hide;

                    if (hideEffect != null)
                    {
                        hideEffect.SetActive(!hide);
                    }
                    if (showEffect != null)
                    {
                        showEffect.SetActive(hide);
                    }
                });
                btnEffect.onClick.Add(clickeffect);
            }
            if (btnModel != null)
            {
                // The warrior toggle applies its new state through HideWarriors, while the effect
                // toggle assigns isHideEffect directly.
                bool isHide = ControllerPKBattle.Instance.isHideWarriors;
                if (hideModel != null)
                {
                    hideModel.SetActive(!isHide);
                }
                if (showModel != null)
                {
                    showModel.SetActive(isHide);
                }
                EventDelegate clickmodel = new EventDelegate(() =>
                {
                    bool hide = ControllerPKBattle.Instance.isHideWarriors;
                    hide = !hide;
                    ControllerPKBattle.Instance.HideWarriors(hide);

                    if (hideModel != null)
                    {
                        hideModel.SetActive(!hide);
                    }
                    if (showModel != null)
                    {
                        showModel.SetActive(hide);
                    }
                });
                btnModel.onClick.Add(clickmodel);
            }
        }
        #endregion
        // Runs after the PvP3 block, so that for a battle GM it can hide objWorldBattle right
        // after the block enabled it.
        ShowByHeroLevel();
    }

    LuaInterface.LuaFunction _isfuncOpen;
    /// <summary>
    /// Looks up the Lua function IsFunctionOpened on first use and caches it for the later gate
    /// checks.
    /// </summary>
    LuaInterface.LuaFunction isfuncOpen
    {
        get
        {
            if (_isfuncOpen == null)
            {
                _isfuncOpen = LuaScriptMgr.Instance.GetLuaFunction("IsFunctionOpened");
            }
            return _isfuncOpen;
        }
    }

    bool isAutoBtnFunOpened;
    [HideInInspector]
    public bool isDodgeBtnFunOpend;
    bool isStarBtnFunOpend;
    bool isBattleGM;

    private void ShowByHeroLevel()
    {
        // Each gate reads a level constant from Lua, passes it to IsFunctionOpened as a double and
        // casts the first return value to bool.
        isAutoBtnFunOpened = (bool)isfuncOpen.Call((double)TemplateLuaData.GetConstFromLua("AutoFightFunReqLv"))[0];
        isDodgeBtnFunOpend = (bool)isfuncOpen.Call((double)TemplateLuaData.GetConstFromLua("DodgeBtnShowReqLv"))[0];
        isStarBtnFunOpend = (bool)isfuncOpen.Call((double)TemplateLuaData.GetConstFromLua("StarDescShowReqLv"))[0];

        isBattleGM = Player.mainPlayer != null && Player.mainPlayer.IsBattleGM();

        // For a battle GM all gates are forced off, and the parents of every spell and helper
        // button are hidden. Only the controls that do not depend on these gates stay.
        if (isBattleGM)
        {
            isAutoBtnFunOpened = false;
            isDodgeBtnFunOpend = false;
            isStarBtnFunOpend = false;
            isShowHangUp = false;
            foreach (var item in spellBtns)
            {
                if (item != null)
                {
                    item.gameObject.transform.parent.gameObject.SetActive(false);
                }
            }
            foreach (var item in helperBtns)
            {
                if (item != null)
                {
                    item.gameObject.transform.parent.gameObject.SetActive(false);
                }
            }
            if (objWorldBattle != null) objWorldBattle.SetActive(false);
        }


        // The auto pair is visible only when the feature is unlocked and Show allowed it. Its
        // state then mirrors getAutoFunc.
        if (isAutoBtnFunOpened && isShowAutoFight)
        {
            bool isAuto = getAutoFunc.Invoke();
            if (inactiveAutoObjectiveBtn != null) inactiveAutoObjectiveBtn.SetActive(!isAuto);
            if (activeAutoObjectiveBtn != null) activeAutoObjectiveBtn.SetActive(isAuto);
        }
        else
        {
            if (inactiveAutoObjectiveBtn != null) inactiveAutoObjectiveBtn.SetActive(false);
            if (activeAutoObjectiveBtn != null) activeAutoObjectiveBtn.SetActive(false);
        }

        // When shown, the hang-up button always starts in its inactive state.
        if (isShowHangUp)
        {
            if (hangUpBtn != null) hangUpBtn.SetActive(true);
            if (inactiveHangUpBtn != null) inactiveHangUpBtn.SetActive(true);
            if (activeHangUpBtn != null) activeHangUpBtn.SetActive(false);
        }
        else if (hangUpBtn != null)
        {
            hangUpBtn.SetActive(false);
        }

        if (DodgeBtn != null) DodgeBtn.gameObject.SetActive(isDodgeBtnFunOpend);

        // The pass-condition button ends up visible only when the star feature is unlocked and a
        // current, non-trivial stage exists. In every other case it stays hidden.
        if (objPassCondition != null)
        {
            objPassCondition.SetActive(false);
            if (!isStarBtnFunOpend)
            {
                objPassCondition.SetActive(false);
            }
            if (LevelStage.current != null && objPassCondition != null)
            {
                if (LevelStage.current.IsTrivial)
                {
                    objPassCondition.SetActive(false);
                }
                else
                {
                    objPassCondition.SetActive(isStarBtnFunOpend);
                }
            }
        }

        // Helper buttons are hidden here once. UpdateHelperBtns then never re-enables them,
        // because it returns early under the same flag.
        if (isCanUseHelperSkill == false && helperBtns != null)
        {
            for (int index = 0; index < helperBtns.Count; ++index)
            {
                if (helperBtns[index] != null)
                    helperBtns[index].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Uses the same null-argument basic attack as the click action bound to spellBtns[3].
    /// </summary>
    void DummyNormalSpell()
    {
        FightMgr.Instance.activeWarrior.GetWarriorController().NormalSpell(null);
    }

    /// <summary>
    /// Repeats Start's resets, so that reopening the panel starts with the prompts hidden and the
    /// countdown labels empty.
    /// </summary>
    protected override void OnOpen()
    {
        instance = this;
        if (GoGoGo != null)
        {
            GoGoGo.SetActive(false);
        }

        if (KO != null)
        {
            KO.SetActive(false);
        }

        ObjHit.SetActive(false);


        if (lblCountDown != null)
        {
            objCountDown = lblCountDown.transform.parent.gameObject;
            lblCountDown.text = string.Empty;
        }
        if (lblCountDown2 != null)
        {
            objCountDown2 = lblCountDown2.transform.parent.gameObject;
            lblCountDown2.text = string.Empty;
        }
    }


    /// <summary>
    /// Only these two delegates are cleared. A later Show must supply them again before Update
    /// runs.
    /// </summary>
    protected override void OnClose()
    {
        isEnableFunc = null;
        getActiveWarriorFunc = null;
    }


    public void OnClickAutoObjectiveBtn()
    {
        // PvP3 and PvP4 show a message instead of toggling, and the auto state is left alone.
        if (ControllerPvP3.Instance != null || ControllerPvP4.Instance != null)
        {
            string strMsg = TemplateLuaData.GetMessageFromLua("JJC_AUTO_FIGHT");
            MessageBoxPanel.ShowMessage(strMsg);
            return;
        }


        if (!isAutoBtnFunOpened) return;

        // Toggles by inverting the current value through the Show-supplied getter and setter.
        setAutoFunc.Invoke(!getAutoFunc.Invoke());

        // The state is read again instead of reusing the inverted value, so the buttons show
        // whatever the setter actually applied.
        bool isAuto = getAutoFunc.Invoke();

        inactiveAutoObjectiveBtn.SetActive(!isAuto);
        activeAutoObjectiveBtn.SetActive(isAuto);

        FightMgr.RecordAutoBtnState();
    }

    public void OnClickHangUp()
    {
        // Clicks within 0.5 seconds of each other are dropped. Only PK battle reacts, and its
        // callback receives the new auto state that the two hang-up icons follow.
        if (LuaHelp.CheckQuickClickTime(0.5f) == true)
        {
            return;
        }
        if (ControllerPKBattle.Instance != null)
        {
            ControllerPKBattle.Instance.OnClickAutoFight((isAuto) =>
            {
                if (inactiveHangUpBtn != null) inactiveHangUpBtn.SetActive(!isAuto);
                if (activeHangUpBtn != null) activeHangUpBtn.SetActive(isAuto);
            });
            return;
        }
    }

    public void OnClickPetBattleOp()
    {
        // While the 3-second lockout runs, clicks are ignored.
        if (tPetBattleOpCD.IsActive() && !tPetBattleOpCD.IsTimeOut()) return;

        // The command toggles between AUTO and FOLLOW, and the matching icon is shown. Any other
        // value leaves the command unchanged, but the cooldown node is still shown and tweened.
        if (FightMgr.petBattleOp == PET_BATTLE_OP.AUTO)
        {
            FightMgr.petBattleOp = PET_BATTLE_OP.FOLLOW;
            objPetBattleOpAuto.SetActive(false);
            objPetBattleOpFollow.SetActive(true);
            tPetBattleOpCD.StartUp(3);
        }
        else if (FightMgr.petBattleOp == PET_BATTLE_OP.FOLLOW)
        {
            FightMgr.petBattleOp = PET_BATTLE_OP.AUTO;
            objPetBattleOpAuto.SetActive(true);
            objPetBattleOpFollow.SetActive(false);
            tPetBattleOpCD.StartUp(3);
        }

        objPetBattleOpCD.SetActive(true);
        LuaHelp.PlayGroupTween(objPetBattleOpCD, 0);
    }

    public void OnClickPassConditionBtn()
    {
        // Flips the visibility of the condition list on each click.
        if (BtnConditionList.activeSelf)
        {
            BtnConditionList.SetActive(false);
        }
        else
        {
            BtnConditionList.SetActive(true);
        }
    }

    public void OnClickViewChange()
    {
        // Valid only on MOBA PvE levels. Start shows btnView only there.
        LevelPvEMOBAScript levelSelector = LevelSelector.CurLevelSript as LevelPvEMOBAScript;
        levelSelector.OnViewChange();
    }

    public void OnClickSwitchHero()
    {
    }

    public void OnNextGoStage()
    {
        // GvE and world stages never show the go prompt. Elsewhere Update hides it again once the
        // warrior reaches the level's border.
        if (ControllerGvE.Instance != null || LevelWorldStage.current != null) return;

        if (GoGoGo != null)
        {
            GoGoGo.SetActive(true);
            NGUITools.PlayGroupTween(GoGoGo, 0);
        }
    }

    public void OnKO()
    {
        // Plays the KO node's tween when the node is assigned. The UI effect below is only a
        // fallback for a panel without a KO node.
        if (KO != null)
        {
            KO.SetActive(true);
            NGUITools.PlayGroupTween(KO, 0);
            return;
        }

        UIEffect.PlayAt(23103149, 0, 0);
    }

    void UpdateAutoObjectiveBtns()
    {
        // Runs every frame. It keeps the auto pair in step with getAutoFunc, so a change made
        // outside the button is shown on the next frame.
        if (Player.mainPlayer == null) return;

        if (!isAutoBtnFunOpened || !isShowAutoFight)
        {
            inactiveAutoObjectiveBtn.SetActive(false);
            activeAutoObjectiveBtn.SetActive(false);
        }
        else
        {
            bool isAuto = getAutoFunc.Invoke();
            inactiveAutoObjectiveBtn.SetActive(!isAuto);
            activeAutoObjectiveBtn.SetActive(isAuto);
        }
    }

    /// <summary>
    /// 是否已经初始化技能图片, 初始化完了之后, 由注册的函数刷新
    /// </summary>
    bool bIsInitSpell = false;

    /// <summary>
    /// Setting this to false from outside makes the next Update rebuild the buttons through
    /// InitSpellBtns.
    /// </summary>
    public bool IsInitSpell
    {
        get { return bIsInitSpell; }
        set { this.bIsInitSpell = value; }
    }
    /// <summary>
    /// Slots 0 to 2 hold the filter's regular spells, slot 3 the prologue spell and slot 4 the
    /// ultimate. Slot 3 is never bound to a button, because button 3 is the basic attack.
    /// </summary>
    NormalSpellBase[] normalSpells = new NormalSpellBase[5];

    public void OnActiveWarriorChange()
    {
        // Passing bySwitchHero changes only the lock rules used when there is no main player.
        InitSpellBtns(true);
    }

    void InitSpellBtns(bool bySwitchHero = false)
    {
        int heroLevel = FightMgr.Instance.activeWarrior.Level;
        spellFilter = FightMgr.Instance.activeWarrior.spellFilter;
        // Without a spell filter the flag stays false, so Update retries on the next frame.
        if (spellFilter == null)
        {
            bIsInitSpell = false;
            return;
        }

        normalSpells[0] = spellFilter.slot0;
        normalSpells[1] = spellFilter.slot1;
        normalSpells[2] = spellFilter.slot2;
        normalSpells[3] = spellFilter.prologueSpell;
        normalSpells[4] = spellFilter.ultimateSpell;

        NormalSpellBase esspell = spellFilter.escapeSpell;
        if (esspell != null)
        {
            // Marks the escape spell before any button is bound to it.
            esspell.isEsSpell = true;
        }

        //初始化technique的技能按钮
        for (int i = 0; i < normalSpells.Length; ++i)
        {
            // Index 3 is skipped here and bound further down as the basic attack.
            if (i == 3)
                continue;

            // The button is activated even when its spell is null. UpdateSpellBtns hides empty
            // slots 0 to 2 on later frames.
            spellBtns[i].gameObject.SetActive(true);
            var spell = normalSpells[i];
            if (spell == null) continue;
            //技能

            //设置onclick
            var onclick = new System.Action(() =>
            {
                FightMgr.Instance.activeWarrior.GetWarriorController().SetSpell(spell);
            });
            // The highlight reflects the controller's selected spell at build time.
            var isSelected = spell == FightMgr.Instance.activeWarrior.GetWarriorController().selectedSpell;
            spellBtns[i].SetOnClickPro(onclick);

            spellBtns[i].UpdateSpellIcon(spell.icon, spell.tagIcon, isSelected);

            // A charge spell in slot 0 replaces the generic click. A tap fires at once with
            // isFired true, but only if no spell is processing. Holding starts the spell uncharged
            // once it is off cooldown and idle. Releasing while it charges sets isFired.
            if (i == 0 && spell is ShapedChargeSpell)
            {
                var onclickForq = new System.Action(() =>
                {
                    if (!FightMgr.Instance.activeWarrior.isSpellProcessing)
                    {
                        //非持续按压，不蓄力
                        var tSpell = (ShapedChargeSpell)spell;
                        tSpell.isFired = true;
                        FightMgr.Instance.activeWarrior.GetWarriorController().SetSpell(spell);
                    }
                });
                spellBtns[i].SetOnClickPro(onclickForq);

                //设置提按处理
                var ev = spellBtns[i].btnSkill.gameObject.GetComponent<UIPressContinueEvent>();
                // Without a UIPressContinueEvent on the button, only the tap behaviour applies.
                if (ev != null)
                {
                    ev.OnPressRelease = () =>
                    {
                        var tSpell = (ShapedChargeSpell)spell;
                        if (tSpell.isCharging)
                        {
                            tSpell.isFired = true;
                        }
                    };
                    ev.OnContinue = () =>
                    {
                        var tSpell = (ShapedChargeSpell)spell;
                        // Holding does nothing while the spell is still on cooldown or already
                        // running.
                        if (tSpell.cdRemain > 0) return;
                        if (tSpell.isProcessing) return;
                        tSpell.isFired = false;
                        FightMgr.Instance.activeWarrior.GetWarriorController().SetSpell(spell);
                    };
                }
            }

            // With no main player, a first build locks every button, while a hero switch locks
            // only the ultimate. Otherwise the required level is compared: a spell that needs
            // level 20 on a level-15 hero gets OnLevelSatisfied(20, false).
            if (null == Player.mainPlayer)
            {
                if (!bySwitchHero)
                    spellBtns[i].SetLock(true);
                else if (i == UltimateSpellIdx)
                    spellBtns[i].SetLock(true);
            }
            else if (spell.skillneedlevel > heroLevel)
            {
                spellBtns[i].OnLevelSatisfied(spell.skillneedlevel, false);
            }
            else
            {
                spellBtns[i].OnLevelSatisfied(spell.skillneedlevel, true);
            }

        }

        //DodgeBtn闪避键
        if (DodgeBtn != null)
        {
            if (this.isDodgeBtnFunOpend)
            {
                DodgeBtn.gameObject.SetActive(true);
            }

            // With no main player, a first build shows the dodge button even when the dodge gate
            // is closed.
            if (null == Player.mainPlayer && !bySwitchHero)
            {
                DodgeBtn.gameObject.SetActive(true);
            }


            if (esspell != null)
            {
                // The warrior's dodgeCd is taken from the escape spell's cooldown.
                FightMgr.Instance.activeWarrior.dodgeCd = esspell.cooldown;
            }

            // A dodge needs at least one dodge point and is refused during an ultimate unless
            // isUltimateCanUseDodge is set. It does nothing while the escape spell itself is
            // running. Otherwise it triggers the before-dodge buff, interrupts the current spell
            // and casts. A point is spent only in the success callback: with 1 point a successful
            // dodge leaves 0, and later clicks do nothing until dodgePoint rises again.
            var onclick = new System.Action(() =>
            {
                if (FightMgr.Instance.activeWarrior.dodgePoint > 0)
                {
                    if (FightMgr.Instance.isActiveWarriorUltimating == false || isUltimateCanUseDodge)
                    {
                        if (FightMgr.Instance.activeWarrior.isSpellProcessing &&
                            FightMgr.Instance.activeWarrior.curNormalSpells == esspell) return;

                        FightMgr.Instance.activeWarrior.TriggerBeforeDodgeBuff();
                        FightMgr.Instance.activeWarrior.InterruptCurrentSpell();
                        FightMgr.Instance.activeWarrior.GetWarriorController().SetSpell(esspell, (success) =>
                        {
                            if (success)
                            {
                                FightMgr.Instance.activeWarrior.dodgePoint -= 1;
                                //闪避器
                                DodgeBtn.OnSpellSucc();
                            }
                        }, false, true);
                    }
                }
            });

            //闪避器
            DodgeBtn.SetOnClickPro(onclick);

            // The dodge button follows the same lock rule as the spell buttons, but it is locked
            // on a first build without a main player even after a hero switch.
            if (null == Player.mainPlayer && !bySwitchHero)
            {
                DodgeBtn.SetLock(true);
            }
            else if (esspell != null)
            {
                if (esspell.skillneedlevel > heroLevel)
                {
                    DodgeBtn.OnLevelSatisfied(esspell.skillneedlevel, false);
                }
                else
                {
                    DodgeBtn.OnLevelSatisfied(esspell.skillneedlevel, true);
                }
            }
        }

        // Button 3 is always the basic attack, whatever spell the filter holds in slot 3.
        if (spellBtns.Count > 3)
        {
            spellBtns[3].gameObject.SetActive(true);
            var onclick = new System.Action(() =>
            {
                FightMgr.Instance.activeWarrior.GetWarriorController().NormalSpell(null);
            });
            spellBtns[3].SetOnClickPro(onclick);
        }

        // A successful ultimate cast passes 5 to FightMgr.SetUltimateSpellsCCD. Without an
        // ultimate, button 4 is hidden.
        if (spellFilter.ultimateSpell != null && spellBtns[4] != null)
        {
            var spell = spellFilter.ultimateSpell;
            //技能
            spellBtns[4].gameObject.SetActive(true);
            //设置onclick
            var onclick = new System.Action(() =>
            {
                FightMgr.Instance.activeWarrior.GetWarriorController().SetSpell(spell, (success) =>
                {
                    if (success)
                    {
                        FightMgr.Instance.SetUltimateSpellsCCD(5);
                    }
                });
            });
            var isSelected = spell == FightMgr.Instance.activeWarrior.GetWarriorController().selectedSpell;
            spellBtns[4].SetOnClickPro(onclick);
            spellBtns[4].UpdateSpellIcon(spell.icon, spell.tagIcon, isSelected);
        }
        else
        {
            spellBtns[4].gameObject.SetActive(false);
        }

        // Set only after every binding has been made. From now on Update calls UpdateSpellBtns
        // instead.
        bIsInitSpell = true;
    }




    /// <summary>
    /// 刷新所有技能按钮CD, 由update调用
    /// </summary>
    void UpdateSpellBtns()
    {
        // Without an active warrior all spell buttons are hidden, and the cached spells are not
        // read.
        if (FightMgr.Instance.activeWarrior == null)
        {
            spellBtns.ForEach((btn) =>
            {
                btn.gameObject.SetActive(false);
            });
            return;
        }

        // Only slots 0 to 2 get cooldown updates. The basic-attack button has no cooldown display.
        for (int i = 0; i < 3; ++i)
        {
            if (normalSpells[i] == null)
            {
                spellBtns[i].gameObject.SetActive(false);
                continue;
            }

            spellBtns[i].gameObject.SetActive(true);
            var spell = normalSpells[i];
            spellBtns[i].UpdateCD(spell.cdRemain, spell.cooldown);
        }

        if (spellFilter.ultimateSpell != null && spellBtns[4] != null)
        {
            spellBtns[4].gameObject.SetActive(true);
            // The ultimate's cooldown bar uses its CD value, while the other buttons pass
            // cooldown.
            spellBtns[4].UpdateCD(spellFilter.ultimateSpell.cdRemain, spellFilter.ultimateSpell.CD);
        }

        // The dodge cooldown is refreshed only when the escape spell exists and the dodge gate is
        // open.
        if (spellFilter.escapeSpell != null && DodgeBtn != null && isDodgeBtnFunOpend)
        {
            DodgeBtn.gameObject.SetActive(true);
            DodgeBtn.UpdateCD(spellFilter.escapeSpell.cdRemain, spellFilter.escapeSpell.cooldown);
        }
    }

    public void SetSkillEnable(bool isEnable)
    {
        // Returns without touching any button when there is no fight manager or active warrior.
        if (FightMgr.Instance == null || FightMgr.Instance.activeWarrior == null)
        {
            return;
        }

        int heroLevel = FightMgr.Instance.activeWarrior.Level;
        for (int i = 0; i < spellBtns.Count; ++i)
        {
            if (spellBtns[i] != null && spellBtns[i].btnSkill != null)
            {
                // Any ongoing press is released first, so a charge in progress ends before the
                // button is disabled.
                UIPressContinueEvent ev = spellBtns[i].btnSkill.gameObject.GetComponent<UIPressContinueEvent>();
                if (ev != null)
                {
                    ev.OnContinueRelease();
                }
                spellBtns[i].btnSkill.isEnabled = isEnable;
                // A disabled button is fully greyed (fill 1), and an enabled one is not greyed
                // (fill 0).
                spellBtns[i].iconTex.greyFillAmount = isEnable ? 0 : 1;
            }

            // After the enable flag is written, spells above the hero's level get
            // OnLevelSatisfied(level, false) again.
            if (normalSpells[i] != null && spellBtns[i] != null && normalSpells[i].skillneedlevel > heroLevel)
            {
                spellBtns[i].OnLevelSatisfied(normalSpells[i].skillneedlevel, false);
            }
        }

        if (DodgeBtn != null && DodgeBtn.btnSkill != null)
        {
            DodgeBtn.btnSkill.isEnabled = isEnable;
        }

        // Both auto buttons take the same visibility here. When they are enabled,
        // UpdateAutoObjectiveBtns hides the wrong one on the next frame.
        if (inactiveAutoObjectiveBtn != null && activeAutoObjectiveBtn != null)
        {
            inactiveAutoObjectiveBtn.SetActive(isEnable);
            activeAutoObjectiveBtn.SetActive(isEnable);
        }
    }

    //处理连击显示

    public void OnHitChange(int nHitNum)
    {
        // A positive count shows the combo node. The first hit after hiding plays the star tween
        // and the number tween, while later hits replay only the number tween, and the slider
        // tween restarts on every positive count. Example: 1 shows the node, 2 only updates the
        // label, 0 hides the node and clears the text.
        if (ObjHit == null) return;

        if (nHitNum > 0)
        {
            if (!ObjHit.activeSelf)
            {
                ObjHit.SetActive(true);
                ObjHitTexture.SetActive(true);
                NGUITools.PlayGroupTween(ObjHitTexture, 0);
                LabelHitNum.text = nHitNum.ToString();
                NGUITools.PlayGroupTween(LabelHitNum.gameObject, 1);
            }
            else
            {
                LabelHitNum.text = nHitNum.ToString();
                NGUITools.PlayGroupTween(LabelHitNum.gameObject, 1);
            }

            NGUITools.PlayGroupTween(ObjHitSlider, 0);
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

    void UpdatePetBattleOpCD()
    {
        if (lblPetBattleOpCD != null)
        {
            // The remaining seconds are truncated for display: 2.7 seconds left shows "2", and 0.4
            // shows "0". Once the timer has no time left, the label is cleared.
            if (tPetBattleOpCD.IsActive() && tPetBattleOpCD.GetLeftSecond() > 0)
            {
                int nLeftSecond = (int)(tPetBattleOpCD.GetLeftSecond());
                lblPetBattleOpCD.text = nLeftSecond.ToString();
            }
            else
            {
                lblPetBattleOpCD.text = string.Empty;
            }
        }
    }

    void UpdateCountDown()
    {
        if (lblCountDown2 != null)
        {
            lblCountDown2.text = string.Empty;
        }

        // Tournament levels show no countdown at all.
        if (LevelTournament.current != null)
        {
            return;
        }

        // On world-stage go levels an active next-level timer takes over. Its seconds are
        // truncated and increased by 1, so 2.4 seconds shows "3", and the main countdown is
        // skipped for that frame.
        if (LevelScript.Instance != null && LevelScript.Instance is LevelWorldStageGoScript)
        {
            LevelWorldStageGoScript script = LevelScript.Instance as LevelWorldStageGoScript;
            CTimer nextLevelTimer = script.GetNextTimer();
            if (nextLevelTimer.IsActive())
            {
                objCountDown2.SetActive(true);
                lblCountDown.text = string.Empty;
                if (lblCountDown2 != null)
                {
                    lblCountDown2.text = ((int)(nextLevelTimer.GetLeftSecond()) + 1).ToString();
                }
                return;
            }
            else
            {
                objCountDown2.SetActive(false);
            }
        }
        else
        {
            if (lblCountDown2 != null)
            {
                lblCountDown2.text = string.Empty;
            }
            objCountDown2.SetActive(false);
        }

        // While the 1-second checker is idle, the mission's remaining time is read, or the
        // world-stage timer when that timer is active. Once it falls below 10, the first digit (9)
        // is shown, COUNTDOWN is decremented and the checker starts. Digits run down to 1, and
        // once COUNTDOWN reaches 0 neither branch runs.
        if (tCountDownCheck.IsActive() == false && COUNTDOWN > 0)
        {
            int leftTime = LevelLoader.Instance.CurLevel.missionLeftTime;
            if (LevelWorldStage.current != null)
            {
                if (LevelWorldStage.current.levelTime.IsActive())
                {
                    leftTime = (int)LevelWorldStage.current.levelTime.GetLeftSecond();
                }
            }
            if (leftTime >= 0 && leftTime < 10)
            {
                lblCountDown.text = COUNTDOWN.ToString();
                --COUNTDOWN;
                NGUITools.PlayGroupTween(objCountDown, 0);
                tCountDownCheck.StartUp(1);
            }
            else
            {
                lblCountDown.text = string.Empty;
            }
        }
        else if (COUNTDOWN > 0 && tCountDownCheck.IsActive() && tCountDownCheck.ToNextTime())
        {
            // On each checker tick a world stage resyncs COUNTDOWN from its timer: values 1 to 9
            // are used as they are, and 10 becomes 9. Anything else resets COUNTDOWN to 9 and
            // clears the checker, so counting restarts when the time drops below 10 again.
            // Example: 6.3 seconds left gives 7, the label shows 7 and COUNTDOWN becomes 6.
            if (LevelWorldStage.current != null)
            {
                if (LevelWorldStage.current.levelTime.IsActive())
                {
                    // While the stage is paused, neither the digit nor the tween is updated.
                    if (LevelWorldStage.current.IsPaused) return;

                    var leftTime = (int)LevelWorldStage.current.levelTime.GetLeftSecond() + 1; //因为时间的精度不够，所以向后操作+1
                    if (leftTime > 0 && leftTime < 10)
                    {
                        COUNTDOWN = leftTime;
                    }
                    else if (leftTime == 10)
                    {
                        COUNTDOWN = 9;
                    }
                    else
                    {
                        COUNTDOWN = 9;
                        tCountDownCheck.Clear();
                        return;
                    }
                }
            }

            lblCountDown.text = COUNTDOWN.ToString();
            NGUITools.PlayGroupTween(objCountDown, 0);
            --COUNTDOWN;
        }
    }

    //下方表示伙伴技碾的图片
    public void UpdateHelperBtns()
    {
        if (isCanUseHelperSkill == false)
        {
            return;
        }
        // Helper buttons are driven only in hero-join-sequence mode. Helper button k shows team
        // member k+1, so the team's first entry is skipped. Example: with a team of 3, buttons 0
        // and 1 show members 1 and 2, and button 2 is left as it was. A null member hides its
        // button.
        if (GameMode.IsHeroJoinSeq)
        {
            LevelBase curLevel = LevelLoader.Instance.CurLevel;
            if (curLevel == null)
            {
                return;
            }

            if (FightMgr.Instance.listSelfWarriorTeam != null && FightMgr.Instance.listSelfWarriorTeam.Count > 0)
            {
                for (int index = 0; index < helperBtns.Count; ++index)
                {
                    if (index + 1 < FightMgr.Instance.listSelfWarriorTeam.Count)
                    {
                        Warrior war = FightMgr.Instance.listSelfWarriorTeam[index + 1];
                        if (war == null)
                        {
                            if (helperBtns[index].gameObject.activeSelf)
                                helperBtns[index].gameObject.SetActive(false);
                        }
                        else
                        {
                            if (!helperBtns[index].gameObject.activeSelf)
                                helperBtns[index].gameObject.SetActive(true);

                            helperBtns[index].UpdateByWarrior(war);
                        }
                    }
                }
            }
        }
    }

    void Update()
    {

        // Nothing is updated while a scene loads or after the game is over.
        if (Scene.isLoading) return;

        if (FightMgr.IsGameOver == true)
        {
            return;
        }

        // Without an active warrior only the spell buttons are hidden, and the frame ends before
        // any other widget is refreshed.
        if (FightMgr.Instance.activeWarrior == null)
        {
            spellBtns.ForEach((btn) =>
            {
                btn.gameObject.SetActive(false);
            });
            return;
        }

        // 如果当前处于不能使用技能或战斗ui的状态, 隐藏并直接返回
        if (isEnableFunc.Invoke() == false)
        {
            UIUtility.HidePanel("PveFightBottomPanel");
            return;
        }


        if (LevelLoader.Instance.CurLevel == null) return;

        // The go prompt hides once the warrior is within 2.1 units of the level's OldBorderPos.
        // Distance ignores z when the camera's yAngle is zero, and ignores x otherwise. Example:
        // warrior at (10,0,5), border at (11.5,0,-3), yAngle 0: the distance is 1.5, so the prompt
        // hides.
        if (GoGoGo.activeSelf == true && LevelSelector.CurLevelSript is LevelGoScript)
        {
            LevelGoScript goScript = LevelSelector.CurLevelSript as LevelGoScript;
            Vector3 position = FightMgr.Instance.activeWarrior.transform.position;
            Vector3 newBorderPos = goScript.OldBorderPos;
            if (Mathf.Abs(ControllerPvE.Instance.cameraController.yAngle) < float.Epsilon)
            {
                position.z = 0f;
                newBorderPos.z = 0f;
                if (Vector3.Distance(position, newBorderPos) < 2.1f)
                {
                    GoGoGo.SetActive(false);
                }
            }
            else
            {
                position.x = 0f;
                newBorderPos.x = 0f;
                if (Vector3.Distance(position, newBorderPos) < 2.1f)
                {
                    GoGoGo.SetActive(false);
                }
            }
        }

        // Guide stages use the same test with a 10-unit threshold and the guide controller's
        // camera angle.
        if (GoGoGo.activeSelf == true && LevelSelector.CurLevelSript is LevelGuideStageScript)
        {
            LevelGuideStageScript goScript = LevelSelector.CurLevelSript as LevelGuideStageScript;
            Vector3 position = FightMgr.Instance.activeWarrior.transform.position;
            Vector3 newBorderPos = goScript.OldBorderPos;
            ControllerGuideStage controll = LevelGuideStage.controller;
            if (Mathf.Abs(controll.cameraController.yAngle) < float.Epsilon)
            {
                position.z = 0f;
                newBorderPos.z = 0f;
                if (Vector3.Distance(position, newBorderPos) < 10f)
                {
                    GoGoGo.SetActive(false);
                }
            }
            else
            {
                position.x = 0f;
                newBorderPos.x = 0f;
                if (Vector3.Distance(position, newBorderPos) < 10f)
                {
                    GoGoGo.SetActive(false);
                }
            }
        }

        if (isCanUpdatePing && !LevelBase.IsGuideLevel)
        {
            if (GuiShowFps.GetInstance() != null)
            {
                if (lblping.gameObject.activeSelf == false)
                    lblping.gameObject.SetActive(true);

                // On a timeout the label reads "timeout" and the icons keep their previous state.
                // Otherwise pps is shown in ms: 150, for example, lights the yellow icon.
                if (GuiShowFps.GetInstance().isPingTimeOut)
                {
                    lblping.text = "timeout";
                }
                else
                {
                    lblping.text = GuiShowFps.GetInstance().pps + " ms";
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
            }
        }



        if (lblRecommed != null)
        {
            // No hint is shown when there is no stage, when the recommended type is 2 or when it
            // equals the active warrior's job. Otherwise the Lua message key is "recommendAtk"
            // followed by the type, so type 1 reads "recommendAtk1".
            if (LevelStage.current == null || LevelStage.current.recommendatktype == 2 || LevelStage.current.recommendatktype == FightMgr.Instance.activeWarrior.warriorCard.job)
            {
                lblRecommed.text = string.Empty;
            }
            else
            {
                lblRecommed.text = TemplateLuaData.GetMessageFromLua("recommendAtk" + LevelStage.current.recommendatktype.ToString());
            }
        }

        // 初始化按钮
        if (bIsInitSpell == false)
        {
            // Retried every frame until a spell filter is available. After that, only the
            // cooldowns are refreshed.
            InitSpellBtns();
        }
        else
        {
            UpdateSpellBtns();
        }

        UpdateAutoObjectiveBtns();

        UpdateCountDown();

        UpdatePetBattleOpCD();

        // Other code can clear isUpdateHelpBtns to freeze the helper buttons without hiding them.
        if (this.isUpdateHelpBtns == true)
        {
            UpdateHelperBtns();
        }
    }
}
