/*
 * Shows the world-battle overlay in one of two modes. In the normal mode it shows a boss
 * countdown, then damage shares and rank. In the mime war mode it shows camp scores and a row of
 * occupation icons. Start copies the current numbers from ControllerPKBattle.Instance and picks
 * the mode. In the normal mode, Update counts bossTime down, clears the damage numbers when it
 * reaches zero, and UpdateBossInfo then looks for the boss unit to bind its hp bar. BoosDie and
 * the mime methods change the display from outside the frame loop.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WorldBattleFightInfoPanel : PanelLogic
{
    /// <summary>
    /// Set in OnOpen and again in Start, and cleared in OnClose.
    /// </summary>
    public static WorldBattleFightInfoPanel Instance;
    [HideInInspector]
    public int sendNum = 0;

    public GameObject objBossAppearTime;
    public GameObject objRank;

    public UILabel lblCamp1Dmg;
    public UILabel lblCamp2Dmg;
    public UILabel lblmyDmg;

    public UILabel lblmyRank;
    public UILabel lblBossTime;

    public UILabel lblBossLv;
    /// <summary>
    /// Starts at 0 and is written only through the bossLv setter, which skips equal values.
    /// </summary>
    private int _bossLv;

    public PveFightPanelBossInfo bossHpInfo;

    [HideInInspector]
    public Creature boss;

    [HideInInspector]
    public int camp1Dmg = 0;
    [HideInInspector]
    public int camp2Dmg = 0;

    [HideInInspector]
    public int myDmg = 0;
    [HideInInspector]
    public int myRank = 0;

    [HideInInspector]
    public float bossTime = 0;

    /// <summary>
    /// False until the boss bar has been refreshed once, or until ClearContent has run. While it is
    /// false, a newly found boss gets its max hp and hp copied from ControllerPKBattle.
    /// </summary>
    bool isInitHp = false;

    /// <summary>
    /// Starts at 0.9 so that the first Update already passes the 0.2 second throttle and fills the
    /// labels at once.
    /// </summary>
    float lastUp = 0.9f;

    /// <summary>
    /// Started for 4 seconds by BoosDie. UpdateBossInfo hides the hp window once it runs out, but
    /// only checks it while bossTime is above zero.
    /// </summary>
    CTimer delayHideTimer = new CTimer();

    //--------------------------杀戮奇美拉需求--------------
    public GameObject objNormal;//正常模式，非杀戮奇美拉
    public GameObject objMime;//杀戮奇美拉红蓝争夺模式

    public UILabel lblCamp1prg;//红队分数
    public Transform camp1AddMime;//红队单次得分
    public UILabel lblCamp2prg;//蓝队分数
    public Transform camp2AddMime;//蓝队单次得分

    int maxKillPoint;
    int mimeMaxScore;
    /// <summary>
    /// Slot i shows one occupation icon, and both OnMimeCampChange overloads index into it.
    /// </summary>
    public UITexture[] occupyList;//上限个
    
    int lastCamp1Num = 0;//已经显示过的数量
    int lastCamp2Num = 0;//已经显示过的数量
    /// <summary>
    /// Cache for the array overload, fixed at 5 entries. Arrays passed there must hold at most 5
    /// values, and occupyList needs at least that many slots.
    /// </summary>
    int[] lastDatas = new int[5];//已经显示过的数量
    string camp1IconPath;
    string camp2IconPath;
    bool isInMimeWar = false;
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
        // Without a ControllerPKBattle instance, nothing is copied and no mode object is switched,
        // so the prefab's defaults stay in place.
        if (ControllerPKBattle.Instance != null)
        {
            camp1Dmg = ControllerPKBattle.Instance.camp1Dmg;
            camp2Dmg = ControllerPKBattle.Instance.camp2Dmg;
            myDmg = ControllerPKBattle.Instance.myDmg;
            myRank = ControllerPKBattle.Instance.myRank;
            bossTime = ControllerPKBattle.Instance.bossTime;
            // This goes through the setter, so the level label changes only when the value differs
            // from the stored one.
            bossLv = ControllerPKBattle.Instance.bossLv;
            isInMimeWar = ControllerPKBattle.Instance.isInMimeWar;

            maxKillPoint = (int)TemplateLuaData.GetConstFromLua("WB_MaxKillPoint");

            // Each camp's icon path is the first return value of a Lua call made with camp 1 or 2.
            var table = LuaSystem.Instance().CacheCall("Template.GetWBCampIconPathByCamp", new object[] { 1 });
            camp1IconPath = (string)table[0];
            table = LuaSystem.Instance().CacheCall("Template.GetWBCampIconPathByCamp", new object[] { 2 });
            camp2IconPath = (string)table[0];

            // The hp window starts hidden. UpdateBossInfo shows it once a boss unit is found.
            bossHpInfo.gameObject.SetActive(false);
            if (isInMimeWar)
            {
                objMime.SetActive(true);
                objRank.SetActive(false);
                objNormal.SetActive(false);

                mimeMaxScore = (int)TemplateLuaData.GetConstFromLua("WB_MIMEMAX");
                // Scores are shown as current over maximum; for example, 3 and 10 gives "3/10".
                lblCamp1prg.text = ControllerPKBattle.Instance.camp1Score + "/" + mimeMaxScore;
                lblCamp2prg.text = ControllerPKBattle.Instance.camp2Score + "/" + mimeMaxScore;
                this.OnMimeCampChange(ControllerPKBattle.Instance.mimesData);
            }
            else
            {
                objMime.SetActive(false);
                objNormal.SetActive(true);
                // Calling Update directly fills the labels now instead of a frame later. It also
                // subtracts one deltaTime from bossTime.
                this.Update();
            }
        }

        Instance = this;

        
    }

    void Update()
    {
        // In mime mode there is no countdown, and the display changes only through the mime
        // methods.
        if (isInMimeWar)
        {
            return;
        }
        // 更新剩余时间
        if (bossTime > 0 && bossTime - Time.deltaTime <= 0)
        {
            ClearContent();
        }
        bossTime -= Time.deltaTime;


        lastUp += Time.deltaTime;

        UpdateBossInfo();

        // Labels refresh at most every 0.2 seconds, while UpdateBossInfo above still runs every
        // frame.
        if (lastUp < 0.2f)
        {
            return;
        }
        lastUp = 0;


        if (bossTime > 0)
        {
            objBossAppearTime.SetActive(true);
            objRank.SetActive(false);
            if (lblBossTime != null)
            {
                // Example: with bossTime 3725.4, hour is 1, min is (int)125.4 / 60 = 2, and
                // seconds are 3725 % 60 = 5, which gives "01:02:05".
                int hour = (int)bossTime / 3600;
                int min = (int)(bossTime - hour * 3600) / 60;
                lblBossTime.text = string.Format("{0:00}:{1:00}:{2:00}", hour, min, (int)bossTime % 60);
            }

        }
        else
        {
            objBossAppearTime.SetActive(false);
            objRank.SetActive(true);


            if (lblmyDmg != null)
            {
                // The stored value is divided by 100 and shown with "%", so 1234 shows "12.34%".
                lblmyDmg.text = (1.0 * myDmg / 100).ToString() + "%";
            }

            if (lblmyRank != null)
            {
                lblmyRank.text = myRank.ToString();
            }

            if (lblCamp1Dmg != null)
            {
                lblCamp1Dmg.text = (1.0 * camp1Dmg / 100).ToString() + "%";
            }

            if (lblCamp2Dmg != null)
            {
                lblCamp2Dmg.text = (1.0 * camp2Dmg / 100).ToString() + "%";
            }

          
        }
    }

    float lastUpdate;
    /// <summary>
    /// 更新Boss血量
    /// </summary>
    private void UpdateBossInfo()
    {
        // Boss出现
        if (bossTime > 0)
        {
            // During the countdown, this method only handles the delayed hiding of the hp window.
            if (bossHpInfo != null && bossHpInfo.gameObject.activeSelf)
            {
                // Boss血量窗口停留
                if (delayHideTimer.IsTimeOut())
                {
                    bossHpInfo.gameObject.SetActive(false);
                }
            }
            return;
        }

        if (bossHpInfo == null)
        {
            return;
        }

        // The boss search runs at most every 0.2 seconds, using lastUpdate. It takes the first
        // unit in FightMgr's units that is a Creature with IsBoss, and later matches are ignored.
        if (boss == null)
        {
            if (Time.time - lastUpdate < 0.2f)
            {
                return;
            }
            
            Dictionary<long, GameUnit> dict = FightMgr.Instance.GetFightUnits();
            foreach (KeyValuePair<long, GameUnit> kvp in dict)
            {
                if (kvp.Value is Creature)
                {
                    if (kvp.Value.IsBoss)
                    {
                        boss = kvp.Value as Creature;
                        break;
                    }

                }
            }

            if (boss != null)
            {
                
                // Hp is seeded only while isInitHp is false. Because ClearContent sets it to true,
                // a boss that appears after this panel's countdown has run out keeps its own hp.
                if (!isInitHp)
                {
                    boss.SetMaxHp(ControllerPKBattle.Instance.bossMaxHp);
                    boss.hp = ControllerPKBattle.Instance.bossHp;
                }

                bossHpInfo.gameObject.SetActive(true);
                bossHpInfo.boss = boss;
                bossHpInfo.CheckUpdate();
            }
            lastUpdate = Time.time;
        }
        else
        {
            
            // On the frame after the bar is bound, it is refreshed once more and isInitHp is set,
            // so no later boss gets reseeded.
            if (!isInitHp && bossHpInfo != null && bossHpInfo.boss != null)
            {
                bossHpInfo.CheckUpdate();
                isInitHp = true;
            }
        }
    }

    public void ClearContent()
    {
        camp1Dmg = 0;
        camp2Dmg = 0;
        myDmg = 0;
        myRank = 0;

        // Setting isInitHp here also stops a boss found later from being seeded from
        // ControllerPKBattle.
        isInitHp = true;
    }

    public void BoosDie()
    {
        // The hp window stays visible for 4 seconds after the boss dies, as long as a countdown is
        // running.
        delayHideTimer.StartUp(4.0f);

        ClearContent();
        // FindObjectsOfType returns only active objects, and each warning indicator found is
        // destroyed with its GameObject.
        GameUnitWarningIndicatorBase[] warningList = GameObject.FindObjectsOfType<GameUnitWarningIndicatorBase>();
        for (int i = 0; i < warningList.Length; ++i)
        {
            if (warningList[i].gameObject != null)
            {
                GameObject.Destroy(warningList[i].gameObject);
            }
        }
    }

    //杀戮奇美拉模式

    public void OnMimeCampChange(int camp1Num,int camp2Num)
    {
        // Nothing happens when both counts are unchanged. Example with 5 slots and counts 2 and 1:
        // slots 0 to 1 get the camp 1 icon, slot 2 gets the camp 2 icon, and slots 3 to 4 are
        // hidden.
        if (camp1Num == this.lastCamp1Num && camp2Num == this.lastCamp2Num)
        {
            return;
        }
        for (int i = 0; i < camp1Num; ++i)
        {
            if (i < occupyList.Length && occupyList[i] != null)
            {
                occupyList[i].gameObject.SetActive(true);
                occupyList[i].MainTexture = new TextureEx(this.camp1IconPath, null);               
            }   

        }
        for (int i = camp1Num; i < (camp1Num + camp2Num); ++i)
        {
            if (i < occupyList.Length && occupyList[i] != null)
            {
                occupyList[i].gameObject.SetActive(true);
                occupyList[i].MainTexture = new TextureEx(this.camp2IconPath, null);
            }
        }
        for (int i = (camp1Num + camp2Num) ; i < occupyList.Length; ++i)
        {
            if (i < occupyList.Length && occupyList[i] != null)
            {
                occupyList[i].gameObject.SetActive(false);
            }
        }
        this.lastCamp1Num = camp1Num;
        this.lastCamp2Num = camp2Num;
    }
    /// <summary>
    /// Per-slot form: a value of 0 hides the slot, 1 shows the camp 1 icon, and any other value
    /// shows the camp 2 icon. Only slots whose value changed are touched. Since lastDatas starts at
    /// zero, a 0 on the first call leaves that slot as it was.
    /// </summary>
    public void OnMimeCampChange(int[] datas)
    {
        for (int i = 0; i < datas.Length; ++i)
        {
            if (datas[i] != this.lastDatas[i])
            {
                this.lastDatas[i] = datas[i];
                if (this.lastDatas[i] == 0)
                {
                    occupyList[i].gameObject.SetActive(false);
                }
                else
                {
                   
                    occupyList[i].gameObject.SetActive(true);
                    occupyList[i].MainTexture = new TextureEx((this.lastDatas[i] == 1 ? this.camp1IconPath : this.camp2IconPath), null);
                }
            }
        
        }
       

    }
    /// <summary>
    /// 显示+1飘动的文本
    /// </summary>
    /// <param name="camp">1红队 2蓝队</param>
    /// <param name="value">值</param>
    public void ShowAddMimeText(int camp,int value)
    {
        // Camp values other than 1 and 2 are ignored. The text, for example "+3" for a value of 3,
        // is shown at the world position of that camp's anchor.
        if (camp != 1 && camp != 2)
        {
            return;
        }
        if (camp == 1 && camp1AddMime != null)
        {
            Vector3 position = camp1AddMime.position;
            string value1 = ("+" + value);
            MessageBoxPanel.ShowMessage(value1, position);
        }
        if (camp == 2 && camp2AddMime != null)
        {
            Vector3 position = camp2AddMime.position;
            string value1 = ("+" + value);
            MessageBoxPanel.ShowMessage(value1, position);
        }
        
    }
    /// <summary>
    /// Write-only property: the level label is written only when the value changes.
    /// </summary>
    public int bossLv
    {
        set
        {
            if (value != _bossLv)
            {
                _bossLv = value;
                if (lblBossLv != null)
                {
                    lblBossLv.text = _bossLv.ToString();
                }
            }
        }
    }
}


/// <summary>
/// Groups one rank row's widgets. Serializable lets Unity save it and show its fields in the
/// inspector when it is used as a field.
/// </summary>
[Serializable]
public class BossRankCtrl
{
    public GameObject objRank;
    public UILabel lblRank;
    public UILabel lblName;
    public UILabel lblPercent;
}
