/*
 * A fight of the player's heroes against a friend's boss: the heroes come in slot by slot as in
 * the arena, the boss is the FriendBossCreature of the scene, and the panel shows the damage done
 * since the boss came in (bossOriginHp). The boss's death wins, the loss of all heroes loses;
 * either goes to Lua (OnBattleWin, OnBattleLose).
 */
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
        FightMgr.IsGameOver = true;
        FightMgr.StopAllUnits();
        KofJoystickEvent.SetVisible(false);
        if (isWinner)
        {
            LuaSystem.Instance().CacheCall("OnBattleWin", (int)elapsed);
        }
        else
        {
            LuaSystem.Instance().CacheCall("OnBattleLose", false);
        }
    }

    protected override void OnDestroy()
    {
        if (FriendBossFightPanel.controller == this)
        {
            FriendBossFightPanel.controller = null;
        }
    }
}
