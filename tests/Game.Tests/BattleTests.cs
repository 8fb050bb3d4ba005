/*
 * Drives combat through the stepped PlayerLoop. Most tests reset the loop, add a LevelLoader and
 * build units as bare GameObjects with combat data bound. They step once, then damage, cast, buff
 * or let AI and Lua play out, and check hit points, death, targeting and the Lua hooks. Units sit
 * on the x axis, so distances, targets and hit ranges follow from the numbers given. The stage
 * tests write a small Lua script whose hooks store their arguments in a results table that the
 * asserts read back through CacheCall, while the last test starts at the login panel and lets the
 * game's own Lua enter the stage.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the PlayerLoop collection run one after another under xUnit, since they share the
/// static PlayerLoop and the game's singletons.
/// </summary>
[Collection("PlayerLoop")]
public class BattleTests
{
    /// <summary>
    /// hp and maxHp both start at the given hp, and the crit damage ratio is fixed at 1.5.
    /// </summary>
    static GameUnitCombatData Data(float hp, float damage)
    {
        var data = new GameUnitCombatData();
        data.hp = hp;
        data.maxHp = hp;
        data.damage = damage;
        data.critDmgRatio = 1.5f;
        return data;
    }

    // a unit as a prefab brings it: the unit component (with its required agent and controller), its team and combat data
    // the boot scene's loader, kept over every scene
    static void Boot()
    {
        // Reset comes before anything is created, so the test starts from an empty loop.
        PlayerLoop.Reset();
        new GameObject("LevelLoader").AddComponent<LevelLoader>();
    }

    /// <summary>
    /// Position, team and combat data are all set before the test steps the loop.
    /// </summary>
    static T Unit<T>(string name, CombatUnitTeams team, Vector3 pos, float hp, float damage) where T : GameUnit
    {
        var go = new GameObject(name);
        go.transform.position = pos;
        T unit = go.AddComponent<T>();
        // team is stored as an int, so the CombatUnitTeams value is cast.
        unit.team = (int)team;
        unit.BindCombatData(Data(hp, damage));
        return unit;
    }

    [Fact]
    public void DamageLowersHpAndALethalHitKillsOnce()
    {
        Boot();
        Warrior hero = Unit<Warrior>("hero", CombatUnitTeams.MainPlayer, Vector3.zero, 100, 30);
        Creature wolf = Unit<Creature>("wolf", CombatUnitTeams.Creature, new Vector3(2, 0, 0), 50, 5);
        int deaths = 0;
        // The proxy's death event counts deaths, so a repeated death would show up as 2.
        wolf.gameObject.AddComponent<GameUnitMessageProxy>().onDeadEvent += () => deaths++;
        GameUnit killed = null;
        hero.onKillTarget += u => killed = u;
        // One step lets the new units start before they are hit.
        PlayerLoop.Step();

        // 50 - 30 leaves 20 hp, and the wolf is still alive.
        hero.DamageTarget(wolf, 30);
        Assert.Equal(20f, wolf.hp);
        Assert.False(wolf.isDead);

        // 20 - 30 would be -10, but hp stops at 0, the wolf dies, the proxy fires once and the
        // hero's onKillTarget passes the wolf.
        hero.DamageTarget(wolf, 30);
        Assert.Equal(0f, wolf.hp);
        Assert.True(wolf.isDead);
        Assert.Equal(1, deaths);
        Assert.Same(wolf, killed);

        // Hitting a unit that is already dead raises no second death.
        hero.DamageTarget(wolf, 30);
        Assert.Equal(1, deaths);
    }

    [Fact]
    public void NearestEnemyIsTheClosestLivingUnitOfAnotherTeam()
    {
        Boot();
        Warrior hero = Unit<Warrior>("hero", CombatUnitTeams.MainPlayer, Vector3.zero, 100, 30);
        Warrior friend = Unit<Warrior>("friend", CombatUnitTeams.MainPlayer, new Vector3(1, 0, 0), 100, 30);
        Creature near = Unit<Creature>("near", CombatUnitTeams.Creature, new Vector3(3, 0, 0), 10, 5);
        Creature far = Unit<Creature>("far", CombatUnitTeams.Creature, new Vector3(6, 0, 0), 10, 5);
        Unit<Creature>("beyond", CombatUnitTeams.Creature, new Vector3(60, 0, 0), 10, 5);
        PlayerLoop.Step();

        // With a radius of 20, friend is skipped for being on the same team and beyond at 60 is
        // out of range, so near at 3 beats far at 6.
        Assert.Same(near, hero.FindNearestEnemy(20));
        // From near's side the enemies are hero, 3 away, and friend, 2 away, so friend is nearest.
        Assert.Same(friend, near.FindNearestEnemy(20));

        // 100 damage kills near's 10 hp, so it drops out and far becomes the nearest.
        hero.DamageTarget(near, 100);
        Assert.Same(far, hero.FindNearestEnemy(20));
        // An invincible unit is no longer a candidate, and beyond is still out of range, so
        // nothing is found.
        far.invincible = true;
        Assert.Null(hero.FindNearestEnemy(20));
    }

    // the model's animator sends the hit event half way through the attack state
    static SimpleAttackSpell Attack(GameUnit unit, float dmgBase, float dmgRatio)
    {
        Animator animator = unit.gameObject.AddComponent<Animator>();
        var events = unit.gameObject.AddComponent<MecanimEventData>();
        var hit = new MecanimEvent { functionName = "HitTarget", normalizedTime = 0.5f };
        // The entry is keyed by the hash of the full path Base Layer.Spell0, so only that state
        // raises HitTarget.
        events.data = new[] { new MecanimEventDataEntry { stateNameHash = Animator.StringToHash("Base Layer.Spell0"), events = new[] { hit } } };
        var emitter = unit.gameObject.AddComponent<MecanimEventEmitterWithData>();
        emitter.animator = animator;
        emitter.data = events;
        SimpleAttackSpell attack = unit.gameObject.AddComponent<SimpleAttackSpell>();
        // dmgBase and dmgRatio set the damage that the tests below check.
        attack.dmgBase = dmgBase;
        attack.dmgRatio = dmgRatio;
        return attack;
    }

    [Fact]
    public void CastSpellHitsItsTargetOnTheAnimationsHitEvent()
    {
        Boot();
        Warrior hero = Unit<Warrior>("hero", CombatUnitTeams.MainPlayer, Vector3.zero, 100, 30);
        Creature wolf = Unit<Creature>("wolf", CombatUnitTeams.Creature, new Vector3(1.5f, 0, 0), 100, 5);
        Attack(hero, 10f, 2f);
        PlayerLoop.Step();

        // Cast returns true when spell slot 0 starts on the wolf.
        Assert.True(hero.Cast(0, wolf));
        // The loop gets up to 60 steps for the hit event to land.
        Assert.True(PlayerLoop.RunUntil(() => wolf.hp < 100, 60));
        // 100 - 70 = 30, which matches dmgBase 10 plus dmgRatio 2 times the hero's damage of 30.
        Assert.Equal(30f, wolf.hp);
        // The spell is still running after its hit, because the hit comes half way through the
        // state.
        Assert.True(hero.isSpellProcessing);
    }

    [Fact]
    public void SleepStunsTheUnitUntilItsTimeRunsOut()
    {
        Boot();
        Warrior hero = Unit<Warrior>("hero", CombatUnitTeams.MainPlayer, Vector3.zero, 100, 30);
        Creature wolf = Unit<Creature>("wolf", CombatUnitTeams.Creature, new Vector3(2, 0, 0), 100, 5);
        PlayerLoop.Step();

        // The buff is added with the hero as its source and then given one second through Init,
        // and the stun holds from that point.
        SleepBuff sleep = wolf.AddBuff<SleepBuff>(hero);
        sleep.Init(1f);
        Assert.True(wolf.stun);
        // 15 steps do not use up the sleep.
        PlayerLoop.Run(15);
        Assert.True(wolf.stun);

        // Within 30 more steps the time runs out, the stun lifts and the buff is marked expired.
        Assert.True(PlayerLoop.RunUntil(() => !wolf.stun, 30));
        Assert.True(sleep.expired);
    }

    [Fact]
    public void CreatureAIWalksToItsTargetAndAttacksIt()
    {
        Boot();
        Warrior hero = Unit<Warrior>("hero", CombatUnitTeams.MainPlayer, Vector3.zero, 100, 30);
        Creature wolf = Unit<Creature>("wolf", CombatUnitTeams.Creature, new Vector3(5.05f, 0, 0), 100, 10);
        // The AI gets an active warrior to go after and an unpaused fight.
        FightMgr.Instance.activeWarrior = hero;
        FightMgr.pause = false;
        Attack(wolf, 5f, 1f);
        // the stand-in animator has no root motion to close the last steps: a stride of 0.2 stops it inside the hit range
        var ai = wolf.gameObject.AddComponent<NormalCreatureAI>();
        ai.ChaseRate = 100;
        ai.moveSpeed = 6f;
        PlayerLoop.Step();

        // Starting at x 5.05, the wolf must get below 4 within 200 steps, and the hero is still
        // untouched at that point.
        Assert.True(PlayerLoop.RunUntil(() => wolf.transform.position.x < 4f, 200));
        Assert.Equal(100f, hero.hp);
        // 15 damage matches dmgBase 5 plus dmgRatio 1 times the wolf's damage of 10.
        Assert.True(PlayerLoop.RunUntil(() => hero.hp < 100, 300));
        Assert.Equal(85f, hero.hp);
    }

    /// <summary>
    /// Written as mainandroid.lua: StageRow returns the row the stage reads, and each end-of-battle
    /// hook stores what it gets in results, where Result reads it back; OnBattleWin stores stars
    /// and starResult joined as 'stars:starResult'.
    /// </summary>
    const string Main = @"
results = {}
function StageRow() return { rewardGold = 0, isTrivial = 0, timeLimit = -1, scoreTimeList = { '1' } } end
function OnFinishStage(entry) results.finished = entry end
function OnBattleWin(secs, stars, starResult) results.win = stars .. ':' .. starResult end
function OnBattleLose(canRevive) results.lose = canRevive end
function Result(name) return results[name] end
";

    static LuaSystem StartLua()
    {
        // A new folder for each call, named with a Guid, keeps runs from reading each other's
        // script; the trailing slash matters because file names are joined to the root by plain
        // concatenation.
        string root = Path.Combine(Path.GetTempPath(), "battle-" + Guid.NewGuid().ToString("N")) + "/";
        Directory.CreateDirectory(root);
        File.WriteAllText(root + "mainandroid.lua", Main);
        // The Lua root points at the folder before LuaSystem.Instance() is asked for the Lua
        // system.
        GameAssetConfig.assetLuaRoot = root;
        return LuaSystem.Instance();
    }

    // the stage as LevelLoader holds it, and the scene's logic prefab: a LevelSelector with the stage's LevelScript
    static LevelStage EnterStage(LuaSystem lua)
    {
        // The fight manager is cleared of any earlier stage before the level is created.
        FightMgr.Instance.Clear();
        var stage = new LevelStage(101, 0, new int[0], null);
        // The stage's Lua row is the first value StageRow returns.
        stage.luatemplate = (LuaInterface.LuaTable)lua.CacheCall("StageRow")[0];
        LevelLoader.Instance.CreateLevel(stage);
        stage.InitStartTime();
        stage.IsStart = true;
        FightMgr.pause = false;
        var logic = new GameObject("Logic");
        // The logic object stays inactive while its child and LevelSelector are set up, so the
        // selector's levels are filled before activation runs its Awake.
        logic.SetActive(false);
        var script = new GameObject("Stage101").AddComponent<LevelScript>();
        script.transform.parent = logic.transform;
        logic.AddComponent<LevelSelector>().levels = new[] { new LevelSelector.LevelEntry { type = LevelTypes.Stage, entry = 101, level = script } };
        logic.SetActive(true);
        PlayerLoop.Step();
        return stage;
    }

    [Fact]
    public void LosingTheLastHeroTakesTheLossPath()
    {
        Boot();
        LuaSystem lua = StartLua();
        EnterStage(lua);
        // A camera tagged MainCamera exists before ControllerPvE is added to the current level
        // script.
        var camera = new GameObject("Camera").AddComponent<Camera>();
        camera.tag = "MainCamera";
        ControllerPvE controller = LevelSelector.CurLevelSript.gameObject.AddComponent<ControllerPvE>();
        PlayerLoop.Step();
        // the team of one hero, as the spawn leaves it
        var card = new WarriorCard();
        var player = new FightPlayer();
        player._warriors = new System.Collections.Generic.List<WarriorCard> { card };
        FightMgr.Instance.listSelfTeam = new System.Collections.Generic.List<FightPlayer> { player };
        Warrior hero = Unit<Warrior>("hero", CombatUnitTeams.MainPlayer, Vector3.zero, 100, 30);
        hero.warriorCard = card;
        FightMgr.Instance.activeWarrior = hero;
        Creature wolf = Unit<Creature>("wolf", CombatUnitTeams.Creature, new Vector3(2, 0, 0), 50, 500);
        PlayerLoop.Step();

        // 500 damage on 100 hp kills the only hero outright.
        wolf.DamageTarget(hero, 500);
        // The loop gets up to 200 steps for OnBattleLose to store its canRevive argument.
        Assert.True(PlayerLoop.RunUntil(() => lua.CacheCall("Result", "lose")[0] != null, 200));
        Assert.Equal(true, lua.CacheCall("Result", "lose")[0]);
        // After the loss the fight is paused, and the win hook never ran.
        Assert.True(FightMgr.pause);
        Assert.Null(lua.CacheCall("Result", "win")[0]);
    }

    // the stage as the game's Lua enters it after login: the team, then LuaHelp.EnterStage; the stage scene's
    // logic prefab spawns the hero and the wave's wolf, and auto fight lets the hero kill it
    [Fact]
    public void AStageEnteredFromLuaSpawnsTheTeamAndTheWaveAndEndsWithTheWinHook()
    {
        // Starting from the login panel rather than Boot means the game's own Lua runs the stage.
        FreshGame.ToLoginPanel("GameBattleTests");
        Player.mainPlayer = new Player { pid = 1 };
        // One fight player, pid 1 like the main player, has one warrior whose HP of 500 is checked
        // below.
        LuaHelp.SetFightPlayers("{\"leaderid\":1,\"_FightPlayers\":[{\"pid\":1,\"_warriors\":[{\"entry\":1}]," +
            "\"_warriorsproperty\":[{\"HP\":500,\"Damage\":40,\"CritDmg\":1500}]}]}");

        LuaHelp.EnterStage(101, 0, "");
        Creature wolf = null;
        // The loop runs until both the active hero and a creature exist, and the assignment inside
        // the lambda keeps the creature it found.
        Assert.True(PlayerLoop.RunUntil(() => FightMgr.Instance.activeWarrior != null && (wolf = UnityEngine.Object.FindObjectOfType<Creature>()) != null, 600));
        Warrior hero = FightMgr.Instance.activeWarrior;
        Assert.Equal(500f, hero.hp);
        Assert.Equal(300f, wolf.hp);
        LuaHelp.SetAutoFight(true);

        // BattleResult is a table of the game's Lua, filled by its hooks.
        LuaInterface.LuaTable result = LuaSystem.GetTable("BattleResult");
        // Auto fight gets up to 3000 steps to win.
        Assert.True(PlayerLoop.RunUntil(() => result["win"] != null, 3000));
        Assert.True(wolf.isDead);
        Assert.False(hero.isDead);
        Assert.True(LevelStage.current.missionComplete);
        // Lua numbers come back as double, so they are converted before comparing.
        Assert.Equal(101.0, Convert.ToDouble(result["finished"]));
        Assert.Null(result["lose"]);
        // the kill reached its Lua hook, and the wolf's gold was dropped and picked up
        Assert.Equal(1.0, Convert.ToDouble(result["killed"]));
        // Gold pickup can finish after the win, so it gets its own wait.
        Assert.True(PlayerLoop.RunUntil(() => LevelStage.current.collectedGold == 100, 300));
    }
}
