using System;
using LuaInterface;
using UnityEngine;
using Xunit;

// The offline battle kinds, each entered by its Lua line as the Launcher hands it in after login, with a team set as
// for stage 101, and fought under auto fight to the result hook the kind's level calls.
[Collection("PlayerLoop")]
public class BattleKindTests
{
    const string Team = "{\"leaderid\":1,\"_FightPlayers\":[{\"pid\":1,\"_warriors\":[{\"entry\":1}]," +
        "\"_warriorsproperty\":[{\"HP\":5000,\"Damage\":100,\"CritDmg\":1500}]}]}";

    // the login scene, the player and the team, then the kind's entry line
    static LuaTable Enter(string entry)
    {
        FreshGame.ToLoginPanel("GameBattleKindTests");
        LuaSystem.Instance().RunScript("BattleResult = {} PlayerUtility.CreatePlayer({uid=1, token='t', idservice=1, wbid=1, title=1, level=1})");
        LuaHelp.SetFightPlayers(Team);
        LuaSystem.Instance().RunScript(entry);
        return LuaSystem.GetTable("BattleResult");
    }

    // the hero stands in the loaded scene; auto fight is switched on from Lua
    static void AutoFight()
    {
        Assert.True(PlayerLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && UIUtility.IsPanelShowing("PveFightBottomPanel") && !LoadingPanel.isLoading, 600));
        LuaSystem.Instance().RunScript("LuaHelp.SetAutoFight(true)");
    }

    static object Lua(string expression)
    {
        LuaSystem.Instance().RunScript("function TestValue() return " + expression + " end");
        return LuaSystem.Instance().CacheCall("TestValue")[0];
    }

    [Fact]
    public void ATreasureStageEndsWithTheTreasureWinHook()
    {
        LuaTable result = Enter("LuaHelp.EnterTreasureStage(102, '1', 0, '')");
        AutoFight();
        Assert.True(PlayerLoop.RunUntil(() => result["treasure"] != null, 6000));
        Assert.Equal(1.0, Convert.ToDouble(result["treasure"]));
        Assert.IsType<LevelTreasureStageScript>(LevelSelector.CurLevelSript);
    }

    // the boss spawns after the script's intro and walks its waypoints; killed on its way, it wins the treasure hook
    [Fact]
    public void AGoldStageBossKilledOnItsWayWinsTheTreasureHook()
    {
        LuaTable result = Enter("LuaHelp.EnterTreasureStage(106, '1', 0, '')");
        AutoFight();
        Assert.True(PlayerLoop.RunUntil(() => result["treasure"] != null, 6000));
        Assert.Equal(1.0, Convert.ToDouble(result["treasure"]));
        Assert.IsType<LevelGoldStageScript>(LevelSelector.CurLevelSript);
    }

    // each part's wolf scores its loot; Lua's OnNextWorldStage goes on to the next part and finishes after the last
    [Fact]
    public void AWorldStageClearsItsPartsInTurnAndWins()
    {
        LuaTable result = Enter("LuaHelp.EnterWorldStage(103, 0, '')");
        AutoFight();
        Assert.True(PlayerLoop.RunUntil(() => result["win"] != null, 1000000));
        Assert.Equal(103.0, Convert.ToDouble(result["finished"]));
        Assert.Equal(20.0, Convert.ToDouble(Lua("WorldStage.fightScore")));
        Assert.Equal(20f, LevelWorldStage.current.fFightScore);
    }

    [Fact]
    public void AnExpeditionIsFoughtAgainstTheEnemyTeamLuaNames()
    {
        LuaTable result = Enter("LuaHelp.EnterExpeditionStage(105, 0, '')");
        AutoFight();
        Assert.True(ControllerPvE.Instance.bIsExpedition);
        Assert.Equal("Rival", FightMgr.Instance.listEnemyTeam[0].nickname);
        Assert.True(UIUtility.IsPanelShowing("CJYX2_PvpFightPanel"));
        Assert.True(PlayerLoop.RunUntil(() => result["win"] != null, 6000));
        Assert.Equal(105.0, Convert.ToDouble(result["finished"]));
    }

    // the guide's team comes with its scene; its exit trigger's Lua line ends the guide, whose callback runs then
    [Fact]
    public void TheGuideStageRunsItsCallbackAtItsEnd()
    {
        Enter("LuaHelp.EnterGuideStage(function() GuideDone = true end)");
        Assert.True(PlayerLoop.RunUntil(() => Lua("GuideDone") != null, 3000));
        Assert.NotNull(FightMgr.Instance.activeWarrior);
        Assert.Null(LevelLoader.Instance.CurLevel);
    }

    // the idle fighter's spell calls StageManager at its start, hit and finish; after the last round the stage ends
    [Fact]
    public void ALuaStageFightsItsRoundsAndEndsThroughLua()
    {
        LuaTable result = Enter("LuaHelp.EnterLuaStage(1)");
        Assert.True(PlayerLoop.RunUntil(() => result["luaStage"] != null, 3000));
        Assert.Equal(1.0, Convert.ToDouble(result["luaStage"]));
        Assert.Equal(2.0, Convert.ToDouble(Lua("LuaStage.rounds")));
        Assert.True(Convert.ToDouble(Lua("LuaStage.hits")) >= 2);
        Assert.Null(LevelLoader.Instance.CurLevel);
    }

    [Fact]
    public void AGuardStageIsWonWhenItsLastWaveFalls()
    {
        LuaTable result = Enter("LuaHelp.EnterStage(107, 0, '')");
        AutoFight();
        Assert.True(PlayerLoop.RunUntil(() => result["guard"] != null, 6000));
        Assert.Equal(true, result["guard"]);
        Assert.Equal(2.0, Convert.ToDouble(Lua("TDStage.wave")));
        Assert.False(((LevelGuardScript)LevelSelector.CurLevelSript).vecSelfTower[0].isDead);
    }

    // the hero takes the enemy's towers in turn, then its base
    [Fact]
    public void APvEMobaStageIsWonWhenTheEnemyBaseFalls()
    {
        LuaTable result = Enter("LuaHelp.EnterStage(108, 0, '')");
        AutoFight();
        Assert.True(PlayerLoop.RunUntil(() => result["win"] != null, 6000));
        Assert.Equal(108.0, Convert.ToDouble(result["finished"]));
        LevelPvEMOBAScript moba = (LevelPvEMOBAScript)LevelSelector.CurLevelSript;
        Assert.True(moba.enemyBase.destroyed);
        Assert.False(moba.selfBase.destroyed);
    }

    // the hero on the ship runs ahead; the ship sails with it and the islands ahead are loaded in turn
    [Fact]
    public void TheSeaBattlesShipSails()
    {
        Enter("Scene.LoadScene(900003, function() end)");
        Assert.True(PlayerLoop.RunUntil(() => LevelSeaScript.Instance != null && FightMgr.Instance.activeWarrior != null, 600));
        Transform ship = LevelSeaScript.Instance.shipTransformParent;
        Assert.True(PlayerLoop.RunUntil(() => ship.position.magnitude > 2 * LevelSeaScript.Instance.distance, 3000));
        Assert.Same(ship, FightMgr.Instance.activeWarrior.transform.parent);
        Assert.Equal(4, LevelSeaScript.Instance.islandTransformParent.childCount);
    }
}
