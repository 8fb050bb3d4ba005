using System;
using UnityEngine;
using Xunit;

// Stage 101 from the start, as a player's taps and the game's Lua run it: the fight HUD, its buttons and panels,
// a team of two, and the swing that reaches a target standing where the spells count it in range.
[Collection("PlayerLoop")]
public class StageFightTests
{
    static void Click(string path)
    {
        GameObject target = GameObject.Find("_UIRoot/DefaultScreen/" + path);
        Assert.NotNull(target);
        target.SendMessage("OnClick");
        PlayerLoop.Step();
    }

    // the login scene, the player and the team, then the stage entered from Lua until the hero and the wolf stand
    static Creature EnterStage(string team)
    {
        FreshGame.ToLoginPanel("GameStageFightTests");
        LuaSystem.Instance().RunScript("BattleResult = {} PlayerUtility.CreatePlayer({uid=1, token='t', idservice=1, wbid=1, title=1, level=1})");
        LuaHelp.SetFightPlayers("{\"leaderid\":1,\"_FightPlayers\":[{\"pid\":1," + team + "}]}");
        LuaHelp.EnterStage(101, 0, "");
        Creature wolf = null;
        Assert.True(PlayerLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && (wolf = UnityEngine.Object.FindObjectOfType<Creature>()) != null
            && UIUtility.IsPanelShowing("PveFightBottomPanel") && !LoadingPanel.isLoading, 600));
        PlayerLoop.Step();
        return wolf;
    }

    [Fact]
    public void TheFightHudAnswersTapsAndShowsHpBarsAndDamageText()
    {
        Creature wolf = EnterStage("\"_warriors\":[{\"entry\":1}],\"_warriorsproperty\":[{\"HP\":500,\"Damage\":40,\"CritDmg\":1500}]");
        Warrior hero = FightMgr.Instance.activeWarrior;
        Assert.NotNull(hero.hudTarget.hudPanel);
        Assert.NotNull(wolf.hudTarget.hudPanel);
        Assert.NotNull(hero.hudTarget.hudObj.transform.Find("HpBar"));

        // the pause button opens the pause panel, which pauses the level; continue closes it (both buttons take no
        // tap within half a second of real time after the last)
        System.Threading.Thread.Sleep(600);
        Click("PveFightRightTopPanel/pauseBtn");
        Assert.True(PlayerLoop.RunUntil(() => LevelLoader.Instance.CurLevel.IsPaused, 60));
        System.Threading.Thread.Sleep(600);
        Click("LevelPausedPanel/Normal/btnContinue");
        Assert.True(PlayerLoop.RunUntil(() => !LevelLoader.Instance.CurLevel.IsPaused, 60));

        // the spell button casts the hero's active spell, which hits the wolf with floating damage text
        NormalSpellBase spell = hero.spellFilter.slot0;
        LuaHelp.OpenSkill(0);
        Click("PveFightBottomPanel/Spells/Spell0");
        Assert.True(spell.isProcessing);
        Assert.True(PlayerLoop.RunUntil(() => wolf.hp < wolf.maxHp, 300));
        Assert.True(spell.IsCooling());
        string damage = ((int)(wolf.maxHp - wolf.hp)).ToString();
        Assert.Contains(wolf.hudTarget.hudObj.GetComponentsInChildren<UILabel>(), label => label.text == damage);

        // the auto button hands the fight to the AI
        Click("PveFightBottomPanel/inactiveAutoObjectiveBtn");
        Assert.True(FightMgr.autoObjectiveWorking);
        Assert.True(GameObject.Find("_UIRoot/DefaultScreen/PveFightBottomPanel/activeAutoObjectiveBtn").activeSelf);
    }

    [Fact]
    public void ATeamOfTwoSwitchesHeroAndLosesOnlyAfterTheLastThenRevives()
    {
        EnterStage("\"_warriors\":[{\"pid\":11,\"entry\":1},{\"pid\":12,\"entry\":1}]," +
            "\"_warriorsproperty\":[{\"HP\":30,\"Damage\":0,\"CritDmg\":1500},{\"HP\":30,\"Damage\":0,\"CritDmg\":1500}]");
        Warrior second = FightMgr.Instance.activeWarrior;
        Warrior first = FightMgr.Instance.listSelfWarriorTeam[1];
        // the second hero's button brings it in
        Click("PveFightPanel/WarriorBtns/WarriorBtn1");
        Assert.Same(first, FightMgr.Instance.activeWarrior);
        LuaHelp.SetAutoFight(true);
        LuaInterface.LuaTable result = LuaSystem.GetTable("BattleResult");

        // the first to fall hands the fight to the other; the loss comes with the last
        Assert.True(PlayerLoop.RunUntil(() => first.isDead || second.isDead, 3000));
        Warrior last = first.isDead ? second : first;
        Assert.True(PlayerLoop.RunUntil(() => FightMgr.Instance.activeWarrior == last, 60));
        Assert.Null(result["lose"]);
        Assert.True(PlayerLoop.RunUntil(() => result["lose"] != null, 3000));
        Assert.True(last.isDead);
        Assert.True(UIUtility.IsPanelShowing("PveDeadPanel"));

        LuaSystem.Instance().RunScript("UIUtility.HidePanel('PveDeadPanel') LuaHelp.Revive()");
        Assert.True(PlayerLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior != last && !FightMgr.pause, 300));
        Assert.False(FightMgr.Instance.activeWarrior.isDead);
    }

    // the hero stops where the spell counts the wolf in range (its body within range + RANGE_FIX); the swing hits it
    [Fact]
    public void ASwingHitsATargetThatTheSpellCountsInRange()
    {
        PlayerLoop.Reset();
        new GameObject("LevelLoader").AddComponent<LevelLoader>();
        var hero = new GameObject("hero").AddComponent<Warrior>();
        hero.team = (int)CombatUnitTeams.MainPlayer;
        var wolf = new GameObject("wolf").AddComponent<Creature>();
        wolf.team = (int)CombatUnitTeams.Creature;
        wolf.transform.position = new Vector3(2.55f, 0, 0);
        SimpleAttackSpell attack = hero.gameObject.AddComponent<SimpleAttackSpell>();
        PlayerLoop.Step();

        Assert.True(attack.IsTargetInRange(wolf));
        Assert.Contains(wolf, hero.FindEnemiesInSector(attack.range, 180));
    }
}
