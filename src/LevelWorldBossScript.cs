/*
 * This drives the world boss scene. It spawns the player's captain as a peace-team warrior in a
 * waiting area and places a sphere trigger at the boss that sends a begin-fight message;
 * OnBeginFight switches to combat. Entering combat removes the waiting warrior, hides UI, adds a
 * ControllerWorldBoss at the fight spawner, and turns the boss hostile once an active warrior
 * exists. ReEnter reverses this and respawns the warrior with revive invincibility. Each frame,
 * Update either runs the revive lockout, which disables joystick control, or checks auto-join once
 * preparation ends. The static Instance must be set by Init before worldBoss is assigned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelWorldBossScript : LevelScript
{
    public static LevelWorldBossScript Instance;

    public Transform spawner;
    public GameObject ObstacleAndEffect;
    public float zPosition;
    public Transform Fightspawner;
    public int bosshpNum = 5;
    public GameObject[] vecStage;

    private Warrior mainWarrior;

    public Warrior ActiveWarrior
    {
        get
        {
            return mainWarrior;
        }
    }

    public bool isNewWorldBossRule = false;
    private ControllerWorldBoss controller;

    /// <summary>
    /// This is built on the first worldBoss assignment and then reused. Because it is static, it
    /// persists across re-entries and later script instances.
    /// </summary>
    static MessageFuncTrigger toFightTrigger = null;
    static Creature _worldBoss = null;
    public static Creature worldBoss
    {
        get
        {
            return _worldBoss;
        }
        set
        {
            _worldBoss = value;
            // The trigger is built only once, at the first boss's position, with Instance as its
            // message target.
            if (toFightTrigger == null)
            {
                GameObject go = new GameObject("FightTigger");
                go.transform.position = _worldBoss.transform.position;
                toFightTrigger = go.AddComponent<MessageFuncTrigger>();
                toFightTrigger.target = Instance.gameObject;
                toFightTrigger.messageFunc = "OnEnterFightTrigger";
                SphereCollider trigger = go.collider as SphereCollider;
                trigger.radius = 7f;
            }
            if(_worldBoss!=null){
                // While waiting, the boss sits on the peace team. DelaySetBossTeam moves it to the
                // creature team once the fight starts.
                _worldBoss.team = (int)CombatUnitTeams.Peace;
            }
        }

    }
    public override void Init()
    {
        // Instance is set first, before base.Init runs and before the worldBoss setter can need
        // it.
        Instance = this;
        KofJoystickEvent.isForceHide = false;
        FightMgr.Instance.Clear();
        base.Init();

        ObstacleAndEffect.SetActive(true);
        LookTargetCamera cameralook = Camera.main.GetComponent<LookTargetCamera>();
        if(cameralook != null)
        {
            // Moves the camera to the spawn point before the warrior finishes loading.
            cameralook.UpdateTargetPosImmediate(spawner.position);
        }
        SpawnWarrior(Player.mainPlayer,true);
        Player.mainPlayer.BindWarriorCaptainChanged(this);
        ShowUI();
        // A revive cooldown still running in player data is restored, keeping control disabled
        // until it ends.
        if(Player.mainPlayer.WBReviveCD>0){
            SetReviveCD(Player.mainPlayer.WBReviveCD);
        }
        tCheck.StartUp(0.3f);
    }

    void OnEnterFightTrigger()
    {
        // Only sends the begin-fight message. Combat setup happens in OnBeginFight.
        msg.MsgWorldBoss.SendBeginFight();
    }
    public void OnBeginFight()
    {
        // Ignored outside a world boss level or while already fighting, so repeated calls do
        // nothing.
        if (LevelWorldBoss.current == null)
        { return; }
        if (LevelWorldBoss.current.isFighting)
        { return; }
        // Disabling the collider stops further begin-fight triggers during the fight.
        // ReEnterConroute enables it again.
        toFightTrigger.collider.enabled = false;

        PlayerWalkManager.Instance().Clear();

        if (mainWarrior != null)
        {
            Object.Destroy(mainWarrior.gameObject);
        }

        // The boss turns hostile only once the fight has an active warrior; see DelaySetBossTeam.
        StartCoroutine(DelaySetBossTeam());

        HideUI();

        UIScreen screen = UIUtility.GetScreen(UIUtility.DEFAULT_SCREEN);
        if(screen != null){
            screen.Destroy();
        }
        PanelStack.Clear();

        UIEffect.PlayAt(23103102, 0, 0);

        // The controller is added to this object and destroyed again in ReEnterConroute.
        controller = gameObject.AddComponent<ControllerWorldBoss>();
        controller.spawnPosition = Fightspawner.position;
        controller.spawnRotation = Fightspawner.rotation;
        controller.isNewWorldBossRule = isNewWorldBossRule;

        LevelWorldBoss.current.isFighting = true;

        if(worldBoss!=null)
        {
            WorldBossTimerSpell WBts = worldBoss.gameObject.GetComponent<WorldBossTimerSpell>();
            if(WBts!=null){
                WBts.BeginWorldBossFight();
            }else{
                Debug.LogWarning("WorldBossTimerSpell can not find");
            }
        }
    }
    IEnumerator DelaySetBossTeam()
    {
        // Polls every frame with no timeout until both the boss and an active warrior exist.
        while(true)
        {
            if(_worldBoss != null && FightMgr.Instance.activeWarrior != null)
            {
                _worldBoss.team = (int)CombatUnitTeams.Creature;
                break;
            }
            yield return null;
        }
    }

    IEnumerator ReEnterConroute()
    {
        // Teardown runs in this order: mark not fighting, destroy the boss and every self-team
        // warrior, clear the fight manager, remove the controller, and respawn the waiting
        // warrior. The UI returns one second later.
        msg.MsgWorldBoss.SendReEnterFight();
        KofJoystickEvent.isForceHide = true;
        UIEffect.PlayAt(23103102, 0, 0);

        // Cleared before the respawn so that CheckAutoFight can run again.
        LevelWorldBoss.current.isFighting = false;
        if (worldBoss != null)
        {
            Object.Destroy(worldBoss.gameObject);
        }
        for (int i = 0; i < FightMgr.Instance.listSelfWarriorTeam.Count; i++)
        {
            if (FightMgr.Instance.listSelfWarriorTeam[i] != null)
            {
                Object.Destroy(FightMgr.Instance.listSelfWarriorTeam[i].gameObject);
            }
        }
        FightMgr.Instance.Clear();
        if (controller != null)
        {
            Object.Destroy(controller);
        }

        // Revive set to true gives the respawned warrior invincibility for ReviveCD seconds.
        SpawnWarrior(Player.mainPlayer,true,true);

        if(toFightTrigger != null)
        {
            toFightTrigger.enabled = true;
            toFightTrigger.collider.enabled = true;
        }

        if(worldBoss!=null)
        {
            worldBoss.team = (int)CombatUnitTeams.Peace;
        }
        
        yield return new WaitForSeconds(1f);
        ShowUI();
        KofJoystickEvent.isForceHide = false;
    }

    
    /// <summary>
    /// 复活保护时间配置
    /// </summary>
    private int _ReviveCD = -1;
    public int ReviveCD
    {
        get
        {
            // Fetched from the Lua constant on first use and then cached; -1 means not yet read.
            if (_ReviveCD < 0)
            {
                _ReviveCD = (int)TemplateLuaData.GetConstFromLua("WBDeadReviveTime");
            }
            return _ReviveCD;
        }
    }

    /// <summary>
    /// 复活保护剩余时间
    /// </summary>
    public int ReviveLeftTime
    {
        get
        {
            return (int)reviveTimer.GetLeftSecond();
        }
    }

    public CTimer reviveTimer = new CTimer();
    /// <summary>
    /// Starts the full revive lockout. Update re-enables control when the timer runs out.
    /// </summary>
    public void OnRevive()
    {
        reviveTimer.StartUp(ReviveCD);
        
        KofJoystickEvent.IsEnableControl = false;
    }

    /// <summary>
    /// A CD of 0 or less ends any lockout at once, calls RecoverInvincibleEffect on the warrior and
    /// restores control. A positive CD restarts the timer with that many seconds.
    /// </summary>
    public void SetReviveCD(int CD){
        if(CD <= 0){
            if (mainWarrior != null) {
                mainWarrior.RecoverInvincibleEffect();
            }
            KofJoystickEvent.IsEnableControl = true;
            reviveTimer.Clear();
        }else{
            reviveTimer.StartUp(CD);
            KofJoystickEvent.IsEnableControl = false;
        }
    }
    CTimer tCheck = new CTimer();

    void Update()
    {
        if(Scene.isLoading)
        {
            return;
        }
        // Auto-join checks pause while the revive timer is active. The frame on which it times out
        // only clears it.
        if (reviveTimer.IsActive())
        {
            if (reviveTimer.IsTimeOut())
            {
                reviveTimer.Clear();
                KofJoystickEvent.IsEnableControl = true;
            }
        }
        else
        {
            CheckAutoFight();
        }
    }

    private void CheckAutoFight()
    {
        if (LevelWorldBoss.current == null) { return; }
        if (LevelWorldBoss.current.isFighting) { return; }

        if (mainWarrior == null)
        {
            return;
        }

        // With no event time (-1) or the event closed, an auto-joining warrior is stopped and
        // nothing else runs.
        if (LevelWorldBoss.current.missionLeftTime < 0 || Player.mainPlayer.isWBOpen == false)
        {
            if (LevelWorldBoss.current.isAutoJoinFight)
            {
                mainWarrior.Stop();
            }
            return;
        }

        //加上0.2s间隔,避免每帧检测和附近对象碰撞带来的性能消耗
        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
        {
            return;
        }
        updateTimer = 0.2f;

        // During preparation the obstacle is kept on, and auto-join waits.
        if (LevelWorldBoss.current.realFightLeftTime > 0)
        {
            if (!ObstacleAndEffect.activeSelf)
            {
                ObstacleAndEffect.SetActive(true);
            }
            return;
        }

        //允许战斗，关闭备战区
        if (ObstacleAndEffect.activeSelf)
        {
            ObstacleAndEffect.SetActive(false);
        }

        if (UIUtility.IsPanelShowing("TeamManagementPanel"))
            return;
        // Auto-join walks toward the fight trigger only while the joystick is idle, so manual
        // input takes priority.
        if (LevelWorldBoss.current.isAutoJoinFight && !KofJoystickEvent.IsWorking())
        {
            mainWarrior.RunTo(toFightTrigger.transform.position, 1.5f, false);
        }
    }

    /// <summary>
    /// This is the countdown for the 0.2 s throttle. It starts at 0, so the first check runs at
    /// once.
    /// </summary>
    float updateTimer = 0f;

    public void ReEnter()
    {
        // Only valid during a fight; otherwise the call is ignored.
        if (!LevelWorldBoss.current.isFighting)
        { return; }
        StartCoroutine(ReEnterConroute());
    }

    void ShowUI()
    {
        UIUtility.ShowPanel(UIUtility.RESERVED_SCREEN, "WorldBossFightPanel");
        ChatPanel.Show();
    }

    void HideUI()
    {
        UIUtility.HidePanel("ChatPanel");
        UIUtility.HidePanel(UIUtility.RESERVED_SCREEN, "MainPanel");
        UIUtility.HidePanel("ToolbarPanel");
    }

    public void OnWarriorCaptainChanged(Player playerWhich)
    {
        SpawnWarrior(playerWhich,true);
    }

    public void OnTimerChanged(float delta)
    {
        if (reviveTimer.IsActive())
        {
            if (!reviveTimer.IsTimeOut())
            {
                // Shifts the revive countdown by delta, so 5 s left with a delta of 2 leaves 3 s.
                // If it would reach 0, it restarts at 0.1 s, so Update's timeout path still
                // restores control.
                float left = reviveTimer.GetLeftSecond() - delta;
                reviveTimer.StartUp(left > 0 ? left : 0.1f);
            }
        }
        if(LevelWorldBoss.current != null)
        {
            LevelWorldBoss.current.OnTimerChanged(delta);
        }
    }

    private void SpawnWarrior(Player player, bool mountImmediately = false, bool Revive = false)
    {
        // Only the captain is spawned. A player without one gets no warrior, and mainWarrior stays
        // unchanged.
        WarriorCard warriorCard = player.captainWarriorCard;
        if (warriorCard == null)
        {
            Debug.Log("Cant find captain warrior.");
            return;
        }

        Vector3 position = spawner.position;
        Quaternion rotation = spawner.rotation;
        // An existing warrior's place is reused, so a respawn or captain change keeps the player's
        // position.
        if (mainWarrior != null)
        {
            position = mainWarrior.transform.position;
            rotation = mainWarrior.transform.rotation;
        }

        WarriorLoader.LoadWarriorAsync(warriorCard, position, rotation, delegate(Warrior warr)
        {
            if (warr == null)
                return;
            PlayerBase player2 = warr.warriorCard.player;

            if (player2.isMainPLayer)
            {
                // The old warrior is unmounted and destroyed only after the new one has loaded, so
                // the player is never left without a warrior in between.
                if (mainWarrior != null)
                {
                    mainWarrior.Unmount();
                    mainWarrior.DismissMount();
                    mainWarrior.UnequipWeaponSoul();
                    Object.Destroy(mainWarrior.gameObject);
                }

                mainWarrior = warr;
                // The waiting warrior is on the peace team, like the boss before the fight.
                mainWarrior.team = (int)CombatUnitTeams.Peace;
                WorldBossWarriorController wbWarriorCtrl = mainWarrior.gameObject.AddComponent<WorldBossWarriorController>();
                wbWarriorCtrl.zPosition = zPosition;
                wbWarriorCtrl.gameCamera = Camera.main;

                mainWarrior.EquipWeaponSoul();

                PlayerWalkManager.Instance().CheckAllWarrior();

                // Only at player level 1 does spawning cast the warrior's prologue spell.
                if (Player.mainPlayer.level == 1 && warr.spellFilter != null && warr.spellFilter.prologueSpell != null)
                {
                    warr.spellFilter.prologueSpell.Cast(null);
                }
            }

            // Only a captain of a player who owns a mount is mounted. Init spawns it mounted at
            // once; the recall path is used otherwise.
            if (warriorCard.isCaptain && warriorCard.player.mountCard != null)
            {
                if (mountImmediately)
                {
                    warr.MountImmediately(false);
                }
                else
                {
                    warr.RecallMount(true);
                }
            }


            if (Revive)
            {
                warr.StartInvincibleEffect(ReviveCD);
            }

            HudTarget hudTarget = warr.hudTarget;
            if (hudTarget != null)
            {
                hudTarget.CreateHudPanel("playerinfo_hud", 3, null, null);
            }

            warr.EquipWeaponSoul();

            //Only load main player's warrior network objects.
            if (player2.isMainPLayer)
            {
                PlayerWalkManager.Instance().OnWarriorLoad(warr, warriorCard);
            }
        });
    }
}
