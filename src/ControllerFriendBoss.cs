// A fight of the player's heroes against a friend's boss.
using System.Collections.Generic;

public class ControllerFriendBoss : ControllerPvP
{
    public float bossOriginHp;

    FriendBossCreature boss;

    protected override void Awake()
    {
    }

    protected override List<WarriorCard> EnemyCards()
    {
        // No enemy heroes are loaded; the only opponent is the boss found in the scene.
        return new List<WarriorCard>();
    }

    protected override void ShowUI()
    {
        FriendBossFightPanel.controller = this;
        UIUtility.ShowPanel("FriendBossFightPanel");
        PveFightBottomPanel.Show(() => enabled, () => FightMgr.Instance.activeWarrior, v => FightMgr.autoObjectiveWorking = v, () => FightMgr.autoObjectiveWorking, true);
    }

    protected override bool EnemiesDefeated()
    {
        // The boss is searched for on each check until one exists; the first find records its
        // starting hp and hands it to the panel. Victory comes when that boss is dead.
        if (boss == null)
        {
            boss = FindObjectOfType<FriendBossCreature>();
            if (boss == null)
            {
                return false;
            }
            bossOriginHp = boss.hp;
            FriendBossFightPanel.boss = boss;
        }
        return boss.isDead;
    }

    protected override void Finish(bool isWinner)
    {
        finished = true;
        // Stops every unit and hides the joystick before reporting to Lua.
        FightMgr.IsGameOver = true;
        FightMgr.StopAllUnits();
        KofJoystickEvent.SetVisible(false);
        if (isWinner)
        {
            // Elapsed time goes to Lua cut down to a whole number.
            LuaSystem.Instance().CacheCall("OnBattleWin", (int)elapsed);
        }
        else
        {
            LuaSystem.Instance().CacheCall("OnBattleLose", false);
        }
    }

    protected override void OnDestroy()
    {
        // Clears the panel's controller only if no other fight has taken it.
        if (FriendBossFightPanel.controller == this)
        {
            FriendBossFightPanel.controller = null;
        }
    }
}
