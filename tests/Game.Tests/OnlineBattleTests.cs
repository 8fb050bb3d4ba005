using System;
using UnityEngine;
using Xunit;

// the battle kinds entered from Lua as the game enters them after login
[Collection("PlayerLoop")]
public class OnlineBattleTests
{
    static void BootToLogin(string name)
    {
        FreshGame.ToLoginPanel(name);
        Player.mainPlayer = new Player { pid = 1, level = 1 };
        GameClient.pid = 1;
    }

    // the arena against the rival's copy, which the AI runs: the player's stronger hero wins and Lua hears the result
    [Fact]
    public void TheArenaAgainstTheRivalsCopyEndsWithTheResultHook()
    {
        BootToLogin("GameTournamentTests");
        LuaHelp.SetFightPlayers("{\"leaderid\":1,\"_FightPlayers\":[{\"pid\":1,\"_warriors\":[{\"entry\":1,\"pid\":11}]," +
            "\"_warriorsproperty\":[{\"HP\":500,\"Damage\":40,\"CritDmg\":1500}]}],\"_EnemyFightPlayers\":[{\"pid\":2," +
            "\"_warriors\":[{\"entry\":1,\"pid\":21}],\"_warriorsproperty\":[{\"HP\":100,\"Damage\":10,\"CritDmg\":1500}]}]}");
        LuaInterface.LuaTable result = LuaSystem.GetTable("BattleResult");

        LuaHelp.EnterTournamentStage(LevelTournamentScript.JJC_ENTRY);
        Assert.True(PlayerLoop.RunUntil(() => ControllerPvP4.Instance != null && FightMgr.Instance.activeWarrior != null, 600));
        Warrior hero = FightMgr.Instance.activeWarrior;
        // the player presses the attack button (PveFightBottomPanel's normal spell) while the rival's copy comes on
        Assert.True(PlayerLoop.RunUntil(() =>
        {
            if (!hero.isSpellProcessing)
                hero.GetWarriorController().NormalSpell(null);
            return result["tournamentWin"] != null;
        }, 3000));
        Assert.Equal(true, result["tournamentWin"]);
        Assert.False(hero.isDead);
    }

    // the server stand-in on free ports, the player logged in to it over TCP and in the city as the login leaves it,
    // then the team for the fight: the player's hero (its unit id is the player's pid) and the rivals' players
    static void Online(string account, string enemies, Action fight)
    {
        BootToLogin("Game" + account + "Tests");
        int http = NetworkTests.FreePort(), tcp = NetworkTests.FreePort();
        var server = NetworkTests.StartServer(http, tcp);
        try
        {
            using (var client = new System.Net.Http.HttpClient())
            {
                var login = System.Text.Json.JsonDocument.Parse(client.GetStringAsync(string.Format("http://127.0.0.1:{0}/login.php?uid={1}", http, account)).Result).RootElement;
                GameClient.account.name = account;
                GameClient.token = login.GetProperty("token").GetString();
                Player.mainPlayer.pid = (int)login.GetProperty("account").GetProperty("pid").GetInt64();
                GameClient.pid = Player.mainPlayer.pid;
            }
            GameClient.isLogin = false;
            LuaHelp.ConnectTcp("127.0.0.1", tcp);
            RealTime(() => GameClient.isLogin, 300);
            Assert.True(GameClient.isLogin);
            // the login ends in the city with the player's heroes and team
            LuaSystem.Instance().RunScript("LuaHelp.SetWarriors('{\"_warriors\":[{\"entry\":1}],\"_warriorsproperty\":[{\"HP\":500}]}')" +
                " LuaHelp.SetTeam({1}) Scene.LoadScene(Scene.CITY_ID, function() end)");
            Assert.True(RealTime(() => CityScript.IsCityReady() && !LoadingPanel.isLoading, 600));
            long pid = Player.mainPlayer.pid;
            LuaHelp.SetFightPlayers("{\"leaderid\":" + pid + ",\"_FightPlayers\":[{\"pid\":" + pid + ",\"_warriors\":[{\"entry\":1,\"pid\":" + pid + "}]," +
                "\"_warriorsproperty\":[{\"HP\":500,\"Damage\":40,\"CritDmg\":1500}]}]" + enemies + "}");
            fight();
        }
        finally
        {
            NetManager.Instance().Close();
            server.Kill();
        }
    }

    static bool RealTime(Func<bool> done, int frames)
    {
        PlayerLoop.realTime = true;
        try
        {
            return PlayerLoop.RunUntil(done, frames);
        }
        finally
        {
            PlayerLoop.realTime = false;
        }
    }

    // a GvE stage after the login: the hero's hits go to the server, whose damage kills the wave's wolf by its unit id,
    // and the cleared stage ends with the win hook
    [Fact]
    public void AGvEStageIsWonByTheServersDamage()
    {
        Online("GvE", "", () =>
        {
            LuaHelp.EnterGveStage(901, 0, "");
            Assert.True(RealTime(() => FightMgr.Instance.activeWarrior != null && UnityEngine.Object.FindObjectOfType<Creature>() != null, 300));
            Creature wolf = UnityEngine.Object.FindObjectOfType<Creature>();
            LuaHelp.SetAutoFight(true);

            LuaInterface.LuaTable result = LuaSystem.GetTable("BattleResult");
            Assert.True(RealTime(() => result["gveWin"] != null, 900));
            Assert.True(wolf.isDead);
            Assert.Equal(0f, wolf.hp);
            Assert.Equal(901.0, Convert.ToDouble(result["finished"]));
        });
    }

    // a PK after the login against a robot rival that the AI runs: the hits of both go through the server, whose hp
    // fells the player's idle hero; the client reports the fallen side and the server's result ends the fight
    [Fact]
    public void APKAgainstARobotEndsWithTheServersResult()
    {
        Online("PK", ",\"_EnemyFightPlayers\":[{\"pid\":-5,\"_warriors\":[{\"entry\":1,\"pid\":-5}]," +
            "\"_warriorsproperty\":[{\"HP\":300,\"Damage\":40,\"CritDmg\":1500}]}]", () =>
        {
            LuaHelp.EnterPKStage(700006);
            Assert.True(RealTime(() => ControllerPK.Instance != null && FightMgr.Instance.activeWarrior != null, 300));
            Warrior hero = FightMgr.Instance.activeWarrior;
            Warrior robot = FightMgr.Instance.GetUnit(-5) as Warrior;

            Assert.True(RealTime(() => FightMgr.IsGameOver, 1500));
            Assert.True(hero.isDead);
            Assert.False(robot.isDead);
            Assert.False(ControllerPK.Instance.enabled);
        });
    }

    // the club stage after the login: the server sends the club's boss into the scene, the auto fight's hits go to the
    // server, and the boss's death by the server's hp wins the stage
    [Fact]
    public void TheClubStagesBossFromTheServerFallsAndTheStageIsWon()
    {
        Online("ClubStage", "", () =>
        {
            LuaHelp.EnterClubStage(801);
            Assert.True(RealTime(() => FightMgr.Instance.activeWarrior != null && LevelClubStageScript.clubBoss != null, 300));
            Creature boss = LevelClubStageScript.clubBoss;
            Assert.Same(boss, FightMgr.Instance.GetUnit(800001));
            LuaHelp.SetAutoFight(true);

            // the level hands OnBattleWin its time alone
            LuaSystem.Instance().RunScript("local win = OnBattleWin function OnBattleWin(secs, ...) BattleResult.secs = secs win(secs, ...) end");
            LuaInterface.LuaTable result = LuaSystem.GetTable("BattleResult");
            Assert.True(RealTime(() => result["secs"] != null, 900));
            Assert.True(boss.isDead);
        });
    }

    // the world battle after the login: the server puts the player in a camp and tells it where it stands; Lua brings
    // the hero back elsewhere and leaves the battle for the city
    [Fact]
    public void TheWorldBattleTakesTheServersCampAndLetsLuaReviveAndLeave()
    {
        Online("WorldBattle", "", () =>
        {
            LuaHelp.EnterPKBattle(701);
            Assert.True(RealTime(() => ControllerPKBattle.Instance != null && FightMgr.Instance.activeWarrior != null, 300));
            Warrior hero = FightMgr.Instance.activeWarrior;
            Assert.Equal(1, FightMgr.Instance.GetWorldBattleInfo(Player.mainPlayer.pid).camp);
            Assert.Equal(1, ControllerPKBattle.Instance.camp);
            Assert.Equal(new Vector3(-4, 0, 0), hero.transform.position);
            Assert.True(UIUtility.IsPanelShowing("WorldBattleFightInfoPanel"));

            LuaHelp.RelivePkBattle(1, 0, 2);
            Assert.Equal(new Vector3(1, 0, 2), hero.transform.position);
            LuaHelp.LeaveWorldBattle();
            Assert.True(RealTime(() => Scene.entry == Scene.CITY_ID && ControllerPKBattle.Instance == null && CityScript.IsCityReady() && !LoadingPanel.isLoading, 600));
        });
    }

    // the world boss after the login: the joystick runs the hall's hero to the boss and the fight begins with the team
    // set in the hall; its hits go to the server, whose hp fells the boss and ranks the player first
    [Fact]
    public void TheWorldBossFallsByTheServersHpAndRanksThePlayerFirst()
    {
        Online("WorldBoss", "", () =>
        {
            LuaHelp.EnterWorldBoss();
            Assert.True(RealTime(() => LevelWorldBossScript.Instance != null && LevelWorldBossScript.Instance.ActiveWarrior != null && LevelWorldBossScript.worldBoss != null, 300));
            Creature boss = LevelWorldBossScript.worldBoss;
            // the hall clears the fight's team; the player sets it there
            long pid = Player.mainPlayer.pid;
            LuaHelp.SetFightPlayers("{\"leaderid\":" + pid + ",\"_FightPlayers\":[{\"pid\":" + pid + ",\"_warriors\":[{\"entry\":1,\"pid\":" + pid + "}]," +
                "\"_warriorsproperty\":[{\"HP\":500,\"Damage\":40,\"CritDmg\":1500}]}]}");
            Assert.True(RealTime(() => KofJoystickEvent.IsShow(), 100));
            GameObject stick = GameObject.Find("_System/Joystick/Move_Turn_Joystick");
            stick.SendMessage("OnDrag", new Vector2(1, 0));
            Assert.True(RealTime(() => LuaHelp.IsWorldBossFighting, 1200));
            stick.SendMessage("OnDrag", Vector2.zero);
            // the player taps the auto button once the fight panel shows it
            Assert.True(RealTime(() => GameObject.Find("_UIRoot/DefaultScreen/PveFightBottomPanel/inactiveAutoObjectiveBtn") != null, 300));
            GameObject.Find("_UIRoot/DefaultScreen/PveFightBottomPanel/inactiveAutoObjectiveBtn").SendMessage("OnClick");

            Assert.True(RealTime(() => boss.isDead && Player.mainPlayer.WBHP == 0 && Player.mainPlayer.WBDmg == 100f, 1500));
            Assert.Equal(1, Player.mainPlayer.WBRank);
        });
    }
}
