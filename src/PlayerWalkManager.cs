/*
 * Tracks other players who are broadcast as walking in shared scenes and drives their on-screen
 * warriors. PlayerWalkManager is a lazily created singleton that maps each user ID to a
 * PlayerWalkObject. That object holds the current and previous PlayerWalkInfo plus the warrior
 * loaded for it. New or changed info passes through CheckWarrior, which starts an asynchronous
 * load that returns in CreateWalkWarrior; position updates then move the loaded warrior in
 * UpdateWalkWarrior. Scene changes, reconnects and reloads clear models or entries, and CheckLogin
 * sends the login-ready message once the main city is reached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using msg;
using System.Runtime.InteropServices;

/// <summary>
/// PlayerWalk，广播玩家PVE,PVP,PVW 移动信息
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public class PlayerWalkInfo
{
    /// <summary>
    /// Sequential layout with one-byte packing and a fixed 32-character name give the record a
    /// fixed marshalled size.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string name;
    public long userID;
    public int posX;
    public int posY;
    public int posZ;
    public ushort usLv;
    public ushort usVipLv;
	public int cardIndex;
	public ushort starLv;
    public ushort itemStarLv;
    public int title;
    public int wing;
    public int funnel;
    public ushort awaken;
    public AvatarIDs avatarIDs;

    public PlayerWalkInfo()
    {
        userID = 0;
        posX = 0;
        posY = 0;
        posZ = 0;
		cardIndex = 0;
		starLv = 0;
        itemStarLv = 0;
        title = 0;
        wing = 0;
        funnel = 0;
        awaken = 0;
    }

    public PlayerWalkInfo(PlayerWalkInfo info)
    {
        name = info.name;
        userID = info.userID;
        posX = info.posX;
        posY = info.posY;
        posZ = info.posZ;
        usLv = info.usLv;
        usVipLv = info.usVipLv;
		cardIndex = info.cardIndex;
		starLv = info.starLv;
        itemStarLv = info.itemStarLv;
        title = info.title;
        wing = info.wing;
        funnel = info.funnel;
        avatarIDs = info.avatarIDs;
        awaken = info.awaken;
    }

    /// <summary>
    /// Compares only identity and appearance fields. Position, level, VIP level and title are left
    /// out, so differences there do not count as a change and the loaded warrior is kept.
    /// </summary>
    public bool IsChanged(PlayerWalkInfo info)
    {
        return !(name == info.name && userID == info.userID && cardIndex == info.cardIndex && starLv == info.starLv && itemStarLv == info.itemStarLv && wing == info.wing && funnel == info.funnel && awaken == info.awaken && avatarIDs.Equals(info.avatarIDs));
    }

    public bool IsTitleChanged(PlayerWalkInfo info)
    {
        return !(title == info.title);
    }
}

public class PlayerWalkObject
{
    public PlayerWalkInfo walkInfo;
    public PlayerWalkInfo lastWalkInfo;
    public Warrior warrior;
    public bool bInit;

    public PlayerWalkObject()
    {
    }

    /// <summary>
    /// 要替换WalkInfo的时候调用，lastWalkInfo会被备份。
    /// </summary>
    public PlayerWalkObject Switch(PlayerWalkInfo info)
    {
        // Both the current and the incoming info are copied, so later edits to the caller's object
        // do not reach the stored one.
        PlayerWalkInfo old = new PlayerWalkInfo(walkInfo);
        PlayerWalkInfo _new = new PlayerWalkInfo(info);
        lastWalkInfo = old;
        walkInfo = _new;
        return this;
    }
}

public class PlayerWalkManager
{
    private static PlayerWalkManager instance = null;
    /// <summary>
    /// Walk objects keyed by user ID; at most maxPlayerNum new IDs are admitted.
    /// </summary>
    private Dictionary<Int64, PlayerWalkObject> m_mapPlayerWalkInfo = new Dictionary<long, PlayerWalkObject>();
    /// <summary>
    /// Every warrior handed to CreateWalkWarrior is added here, including ones deleted right away,
    /// so that ClearWarrior can delete them all.
    /// </summary>
    private List<Warrior> mListWarrior = new List<Warrior>();
    public static int maxPlayerNum = 25;
	private CTimer timer = new CTimer();

    private bool bVisible = true;
    private bool isSceneChanged = true;
   
    /// <summary>
    /// Creates the root object that all walk warriors are attached to. It survives scene loads, and
    /// hiding it hides every warrior at once.
    /// </summary>
    private PlayerWalkManager()
    {
        if (instance != null)
        {
            Debug.Log("There is already an instance of " + this.GetType() + "!");
            return;
        }
        instance = this;
        objWarriorRoot = new GameObject("WarriorRoot");
        GameObject.DontDestroyOnLoad(objWarriorRoot);
        Init();
    }

    public void Init()
    {
    }

    public static PlayerWalkManager Instance()
    {
        if (instance == null)
        {
            new PlayerWalkManager();
        }
        return instance;
    }

    /// <summary>
    /// Registers or refreshes one broadcast player. A new ID gets an entry and a load attempt. A
    /// known ID whose appearance changed loses its warrior and is reloaded; otherwise only the
    /// title and position are applied to the existing warrior.
    /// </summary>
    public void AddPlayerWalkInfo(PlayerWalkInfo info)
    {
        // Once 25 players are tracked, infos for new IDs are dropped, while known IDs still
        // update.
        if (info == null || (m_mapPlayerWalkInfo.Count >= maxPlayerNum && !m_mapPlayerWalkInfo.ContainsKey(info.userID)))
            return;
        long id = info.userID;
        if (!m_mapPlayerWalkInfo.ContainsKey(id))
        {
            PlayerWalkObject obj = new PlayerWalkObject();
            obj.lastWalkInfo = null;
            obj.walkInfo = info;
            m_mapPlayerWalkInfo[id] = obj;
            obj.bInit = false;
            CheckWarrior(id);
        }
        else
        {
            PlayerWalkObject obj = m_mapPlayerWalkInfo[id];
            if (obj.walkInfo.IsChanged(info))
            {
                if (obj.warrior != null)
                {
                    DeleteWalkWarrior(obj.warrior);
                }
                obj.warrior = null;
                obj.bInit = false;
                obj.Switch(info);
                CheckWarrior(id);
            }
            else
            {
                if (obj.walkInfo.IsTitleChanged(info))
                {
                    // Title changes are written straight to the loaded player without rebuilding
                    // the warrior.
                    if (obj.warrior != null)
                        (obj.warrior.warriorCard.player as Player).title.level = info.title;
                }
                obj.Switch(info);
                UpdateWalkWarrior(id);
            }
        }
    }

    /// <summary>
    /// 广播对象更新位置信息
    /// </summary>
    public void UpdatePlayerWalkInfo(long id, int posX, int posY, int posZ)
    {
        if (!m_mapPlayerWalkInfo.ContainsKey(id))
            return;
        PlayerWalkObject obj = m_mapPlayerWalkInfo[id];
        // Works on a copy so only the three coordinates change. It then tries a load, in case the
        // warrior is not yet created, before moving it.
        PlayerWalkInfo info = new PlayerWalkInfo(obj.walkInfo);
        info.posX = posX;
        info.posY = posY;
        info.posZ = posZ;
        obj.Switch(info);
        CheckWarrior(id);
        UpdateWalkWarrior(id);
    }

    /// <summary>
    /// 删除广播角色信息
    /// </summary>
    public void DeletePlayerWalkInfo(long id)
    {
        if (!m_mapPlayerWalkInfo.ContainsKey(id))
            return;
        PlayerWalkObject obj = m_mapPlayerWalkInfo[id];
        if (obj != null && obj.warrior != null)
        {
            DeleteWalkWarrior(obj.warrior);
        }
        m_mapPlayerWalkInfo.Remove(id);
    }

    /// <summary>
    /// Returns false and leaves obj untouched when the ID is unknown.
    /// </summary>
    public bool GetPlayerWalkObject(long id, ref PlayerWalkObject obj)
    {
        if (!m_mapPlayerWalkInfo.ContainsKey(id))
            return false;
        obj = m_mapPlayerWalkInfo[id];
        return true;
    }

    public bool IsPlayerWalkInfoExist(long id)
    {
        return m_mapPlayerWalkInfo.ContainsKey(id) ? true : false;
    }

    public void Clear()
    {
        foreach (PlayerWalkObject obj in m_mapPlayerWalkInfo.Values)
        {
            if (obj.warrior != null)
            {
                DeleteWalkWarrior(obj.warrior);
            }
        }
        m_mapPlayerWalkInfo.Clear();
    }

    public int GetMapPlayerWalkInfoCount()
    {
        return m_mapPlayerWalkInfo.Count;
    }

    /// <summary>
    /// Drops every loaded walk warrior but keeps the entries, resetting bInit so that CheckWarrior
    /// will load them again. Warriors are removed from mListWarrior before deletion, so the second
    /// loop only deletes warriors that no entry owns.
    /// </summary>
    public void ClearWarrior()
    {
        foreach (PlayerWalkObject obj in m_mapPlayerWalkInfo.Values)
        {
            if (obj.warrior != null)
            {
                mListWarrior.Remove(obj.warrior);
                DeleteWalkWarrior(obj.warrior);
            }
            obj.warrior = null;
            obj.bInit = false;
        }
        foreach (Warrior warrior in mListWarrior)
        {
            if (warrior != null)
            {
                DeleteWalkWarrior(warrior);
            }
        }
        mListWarrior.Clear();
    }

    public void ShowAll(bool show)
    {
        if (show)
        {
            if (!objWarriorRoot.activeSelf)
                objWarriorRoot.SetActive(true);
        }
        else
        {
            if (objWarriorRoot.activeSelf)
                objWarriorRoot.SetActive(false);
        }
    }

    private bool bSceneInit = false;
    private GameObject objWarriorRoot;
    /// <summary>
    /// Waits up to 8 seconds, one frame at a time, for loads in flight to finish (bInit set but no
    /// warrior yet). Then, if the scene is unchanged, it drops all walk warriors and loads them
    /// again.
    /// </summary>
    public System.Collections.IEnumerator ReloadWarrior()
    {
        int oldSceneID = Scene.entry;
        CTimer timer = new CTimer();
        timer.StartUp(8f);
        while (!timer.IsTimeOut())
        {
            bool isOk = true;
            foreach (var obj in m_mapPlayerWalkInfo.Values)
            {
                if (obj.bInit && obj.warrior == null)
                {
                    isOk = false;
                    break;
                }
            }
            if (!isOk)
                yield return null;
            else
                break;
        }

        // A scene change during the wait ends the reload without touching anything.
        if(oldSceneID != Scene.entry)
            yield break;
        
        ClearWarrior();
        CheckAllWarrior();
    }

    /// <summary>
    /// Callback for WarriorLoader. If the ID was removed while loading, the new warrior is deleted
    /// at once. Otherwise it replaces any existing warrior, joins the peace team under the shared
    /// root, and gets a HUD panel that is destroyed outside the city and world boss scenes.
    /// </summary>
    public void CreateWalkWarrior(long id, Warrior warrior)
    {
        if (warrior == null)
            return;
        mListWarrior.Add(warrior);
        if (!m_mapPlayerWalkInfo.ContainsKey(id))
        {
            DeleteWalkWarrior(warrior);
        }
        else
        {
            PlayerWalkObject obj = m_mapPlayerWalkInfo[id];
            if (obj.warrior != null)
                DeleteWalkWarrior(obj.warrior);
            obj.warrior = warrior;
            warrior.team = (int)CombatUnitTeams.Peace;

            warrior.transform.AttachTo(objWarriorRoot.transform, false);
            HudTarget hudTarget = warrior.hudTarget;
            if (hudTarget != null)
            {
                hudTarget.CreateHudPanel("playerinfo_hud",
                    (HudPanelLogic hudpanel) => {
                        if(!Scene.IsInCity() && !Scene.IsInWorldBoss())
                            GameObject.Destroy(hudpanel.gameObject);
                    }
                );
                hudTarget.enabled = bVisible;
            }
        }
    }

    /// <summary>
    /// The ID must already be in the map, because it is read with the indexer.
    /// </summary>
    public void UpdateWalkWarrior(long id)
    {
        PlayerWalkObject obj = m_mapPlayerWalkInfo[id];
        if (obj != null && obj.warrior != null)
        {
            PlayerBase player = obj.warrior.warriorCard.player;
            player.level = (int)obj.walkInfo.usLv;
            player.vipLevel = (int)obj.walkInfo.usVipLv;

            // Server positions are integers in ten-thousandths, so posX 123456 becomes 12.3456.
            Vector3 vec = new Vector3(((float)obj.walkInfo.posX / 10000), ((float)obj.walkInfo.posY / 10000), ((float)obj.walkInfo.posZ / 10000));
            Vector3 dis = vec - obj.warrior.transform.position;
            dis.y = 0;
            // Only horizontal distance counts. Beyond 0.8 the warrior runs there when the root is
            // visible and is placed directly when it is hidden; closer than that, it just stops.
            if (dis.magnitude > 0.8)
            {
                if (objWarriorRoot.activeSelf)
                    obj.warrior.RunTo(vec, 1f, false);
                else
                    obj.warrior.SetPosition(vec, true);
            }
            else
            {
                obj.warrior.Stop();
            }
            HudTarget t = obj.warrior.hudTarget;
            if (t)
                t.enabled = bVisible;
        }
    }

    public void DeleteWalkWarrior(Warrior warrior)
    {
        if (warrior != null)
        {
            WarriorLoader.DeleteWalkWarrior(warrior);
        }
    }

    public System.Collections.IEnumerator CheckAllWarriorEx()
    {
        while (Player.mainPlayer == null || (CityWarriorController.instance == null && (LevelWorldBossScript.Instance == null || LevelWorldBossScript.Instance.ActiveWarrior == null) && LevelScript.Instance == null))
        {
            yield return null;
        }
        CheckAllWarrior();
    }

    public void CheckAllWarrior()
    {
        foreach (long id in m_mapPlayerWalkInfo.Keys)
        {
            CheckWarrior(id);
        }
    }

    /// <summary>
    /// 加载角色
    /// </summary>
    /// <param name="id"></param>
    public void CheckWarrior(long id)
    {
        // Loads need the main player and at least one of the city, active world boss or level
        // controllers; otherwise the call does nothing. CheckAllWarriorEx waits for the same
        // condition before calling CheckAllWarrior.
        if (Player.mainPlayer == null || (CityWarriorController.instance == null && (LevelWorldBossScript.Instance == null || LevelWorldBossScript.Instance.ActiveWarrior == null) && LevelScript.Instance == null))
            return;
        PlayerWalkObject info = m_mapPlayerWalkInfo[id];
        // bInit is set before the asynchronous request so repeat calls do not load twice. A zero
        // card index or zero level means nothing is loaded.
        if (!info.bInit && info.walkInfo.cardIndex != 0 && info.warrior == null && info.walkInfo.usLv != 0)
        {
            info.bInit = true;
            WarriorLoader.CreateWalkWarrior(id, CreateWalkWarrior);
        }
    }

    /// <summary>
    /// Stores the flag so warriors created later use it too, then applies it to loaded warriors and
    /// requests their HUD panel again.
    /// </summary>
    public void SetHudVisible(bool flag)
    {
        bVisible = flag;
        foreach (PlayerWalkObject obj in m_mapPlayerWalkInfo.Values)
        {
            if (obj.warrior != null)
            {
                HudTarget t = obj.warrior.hudTarget;
                t.enabled = bVisible;
                t.CreateHudPanel("playerinfo_hud");
            }
        }
    }

    /// <summary>
    /// A throttle that returns true at most once per interval: 0.8 seconds in the world boss scene
    /// and 0.5 elsewhere. The timer restarts each time it fires.
    /// </summary>
    public bool IsNeedUpdate()
    {
        if (timer.IsTimeOut())
        {
            timer.StartUp(Scene.entry == Scene.WBOSS_ID ? 0.8f : 0.5f);
            return true;
        }

        return false;
    }

    /// <summary>
    /// The world boss scene counts as the main city only while its fight is not running.
    /// </summary>
    public bool IsMainCity()
    {
        return Scene.entry == Scene.CITY_ID || (Scene.entry == Scene.WBOSS_ID && LevelWorldBoss.current != null && !LevelWorldBoss.current.isFighting);
    }

    /// <summary>
    /// Marks the scene as changed so the next OnWarriorLoad sends the player's own position. After
    /// the first login-ready, leaving a scene reports the new scene and drops all entries.
    /// CheckLogin(true) only sends login-ready when it has never been sent.
    /// </summary>
    public void OnSceneChanged()
    {
        isSceneChanged = true;

        if (bSceneInit)
        {
            if(GameClient.isLogin)
                MsgWalk.SendChangeScene(Scene.entry);
            Clear();
        }
        CheckLogin(true);
    }

    public void OnReconnect()
    {
        ClearWarrior();
        Clear();
    }

    /// <summary>
    /// Sends the login-ready message once, or again when bCheck is false. It only does so in the
    /// main city with an open connection while logged in, and bSceneInit stays false until it is
    /// sent.
    /// </summary>
    public void CheckLogin(bool bCheck=true)
    {
        if (!bSceneInit || !bCheck)
        {
            if (IsMainCity())
            {
                if (!NetManager.Instance().IsClose() && GameClient.isLogin)
                {
                    MsgLogin msg = new MsgLogin();
                    msg.CreateReady(GameProcedure.GetAccount(), GameProcedure.GetSession());
                    msg.SendMsg();
                    bSceneInit = true;
                }
            }
        }
    }

    /// <summary>
    /// After a scene change, sends the loaded warrior's position once the main city is reached,
    /// then clears the flag.
    /// </summary>
    public void OnWarriorLoad(Warrior warrior, WarriorCard card)
    {
        if(isSceneChanged)
        {
            if(IsMainCity())
            {
                MsgWalk.SendWalk(warrior.transform.position);
                isSceneChanged = false;
            }
        }
    }

    /// <summary>
    /// The main player's own chat is shown on the city warrior; other players' chat appears only
    /// when their warrior is loaded.
    /// </summary>
    public void OnPlayerChat(long id, string text)
    {
        if (id == Player.mainPlayer.pid)
        {
            if (CityWarriorController.warrior != null)
                CityWarriorController.warrior.ShowFloatingChat(text);
            return;
        }

        if (!m_mapPlayerWalkInfo.ContainsKey(id))
            return;

        if (m_mapPlayerWalkInfo[id].warrior == null)
            return;

        m_mapPlayerWalkInfo[id].warrior.ShowFloatingChat(text);
    }
}

/// <summary>
/// 登陆
/// </summary>
public class Account
{
    public int id;
    public string name = string.Empty;
    public string password = string.Empty;
    public int pid;

    public int serverId;
    public int type;
    public int status;
    public Account()
    {
    }
}
