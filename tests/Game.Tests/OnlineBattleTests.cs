using System;
using System.IO;
using UnityEngine;
using Xunit;

// the battle kinds entered from Lua as the game enters them after login
[Collection("PlayerLoop")]
public class OnlineBattleTests
{
    static void BootToLogin(string name)
    {
        string persistent = Path.Combine(Path.GetTempPath(), name);
        if (Directory.Exists(persistent))
            Directory.Delete(persistent, true);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", persistent);
        PlayerLoop.Reset();
        Launcher.Program.BuildBootScene();
        Assert.True(PlayerLoop.RunUntil(() => UIUtility.IsPanelShowing(UIUtility.DEFAULT_SCREEN, "LoginPanel") && !LoadingPanel.isLoading, 3000));
        Player.mainPlayer = new Player { pid = 1 };
        GameClient.pid = 1;
    }

    // the arena against the rival's copy, which the AI runs: the stronger team wins and Lua hears the result
    [Fact]
    public void TheArenaAgainstTheRivalsCopyEndsWithTheResultHook()
    {
        BootToLogin("GameTournamentTests");
        LuaHelp.SetFightPlayers("{\"leaderid\":1,\"_FightPlayers\":[{\"pid\":1,\"_warriors\":[{\"entry\":1,\"pid\":11}]," +
            "\"_warriorsproperty\":[{\"HP\":500,\"Damage\":40,\"CritDmg\":1500}]}],\"_EnemyFightPlayers\":[{\"pid\":2," +
            "\"_warriors\":[{\"entry\":1,\"pid\":21}],\"_warriorsproperty\":[{\"HP\":100,\"Damage\":10,\"CritDmg\":1500}]}]}");
        LuaSystem.Instance().RunScript("Tournament = {} function OnTournamentResult(win) Tournament.win = win end");
        LuaInterface.LuaTable result = LuaSystem.GetTable("Tournament");

        LuaHelp.EnterTournamentStage(LevelTournamentScript.JJC_ENTRY);
        PlayerLoop.Run(300);
        Assert.True(LevelTournament.current != null, "level");
        Assert.True(ControllerPvP4.Instance != null, "controller");
        Assert.True(FightMgr.Instance.activeWarrior != null, "warrior");
        Warrior hero = FightMgr.Instance.activeWarrior;
        Assert.True(PlayerLoop.RunUntil(() => result["win"] != null, 3000),
            string.Format("hero {0} at {1}", hero.hp, hero.transform.position));
        Assert.Equal(true, result["win"]);
        Assert.False(hero.isDead);
    }
}
