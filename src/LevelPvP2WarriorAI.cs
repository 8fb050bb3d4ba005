/*
 * Runs a warrior's AI as a layered state machine. Every 0.2 s LevelPvP2WarriorAI asks
 * PvP2WarriorAIStateManager for the winning state and runs its Do. The manager groups states into
 * five priority levels: flee, chase, objectives such as storm or defend, farming or support, and
 * pushing the lane. Every state reads shared data through the manager: the unit, its controller,
 * the level script, and the most recent attacker and hit time. The manager also offers
 * team-relative queries for warriors, regular units, spawners and the next objective. Pausing
 * resets all states, and finishing the level disables this component and the controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelPvP2WarriorAI : MonoBehaviour {
	public bool debugThis;
	
	private bool _pause = false;
	public bool pause
	{
		get { return _pause; }
		set
		{
			// States are reset only on the change from running to paused, not on repeated sets or
			// on unpausing.
			if (value != _pause)
			{
                if (value)
                {
                    ResetAI();
                }
            }
			_pause = value;
		}
	}
	
	private WarriorController warriorController;
	private GameUnit gameunit;
	private float updateTimer = 0.0f;
    private PvP2WarriorAIStateManager stateMgr = null;
	
	void Awake()
	{
		warriorController = NGUITools.AddMissingComponent<WarriorController>(gameObject);
        gameunit = gameObject.GetComponent<GameUnit>();
        if (gameunit == null)
		{
			enabled = false;
			return;
		}

        // The state manager is built once here and reused for the component's lifetime.
        stateMgr = new PvP2WarriorAIStateManager(gameunit, warriorController, LevelScript.Instance as LevelPvP2Script);
	}
	
	// Update is called once per frame
	public void Update () {

        // When the level finishes, this component stops the unit and disables itself and the
        // controller.
        if ((LevelScript.Instance as LevelPvP2Script).finish)
		{
            gameunit.InterruptCurrentSpell();
            gameunit.Stop();
            warriorController.enabled = false;
            enabled = false;
			return;
		}
		
		if (pause) return;

		updateTimer -= Time.deltaTime;
		if (updateTimer > 0) return;

		updateTimer = 0.2f;

        PvP2WarriorAIStateBase topState = stateMgr.GetTopState();
        if (topState != null)
        {
            // Do returns a short description, which is logged only when debugThis is set.
            string desc = topState.Do();
            if (debugThis) Debug.Log(string.Format("[AI][{0}][{1}]{2}", this.GetInstanceID(), topState.ToString(), desc));
        }
	}
	
	void OnDead()
	{
		enabled = false;
	}
	
	void OnHostileSpell (GameUnit source)
	{
        // Records the attacker and the time for states that react to recent damage, such as flee's
        // counterattack.
        stateMgr.lastGetDmgTime = Time.time;
        stateMgr.lastGetDmgFrom = source;
    }

    public void ResetAI()
    {
        stateMgr.ResetStates();
    }

}

public class PvP2WarriorAIStateManager
{
    public GameUnit gameunit;
    public WarriorController warriorController;
    public LevelPvP2Script levelScript;
    public float lastGetDmgTime = 0.0f;
    private System.Func<GameUnit> lastGetDmgFromRefGetter = null;

    /// <summary>
    /// Maps each priority level to its candidate states; higher numbers are checked first.
    /// </summary>
    private Dictionary<int, List<PvP2WarriorAIStateBase>> allStates = new Dictionary<int, List<PvP2WarriorAIStateBase>>();
    private const int STATE_LEVEL_0 = 0;
    private const int STATE_LEVEL_1 = 1;
    private const int STATE_LEVEL_2 = 2;
    private const int STATE_LEVEL_3 = 3;
    private const int STATE_LEVEL_4 = 4;
    /// <summary>
    /// A radius for calling regular units, exposed for use outside this class.
    /// </summary>
    public const float callRegularUnitRadius = 10f;

    public PvP2WarriorAIStateManager(GameUnit gameunit, WarriorController warriorController, LevelPvP2Script levelScript)
    {
        this.gameunit = gameunit;
        this.warriorController = warriorController;
        this.levelScript = levelScript;

        List<PvP2WarriorAIStateBase> stateList = null;

        stateList = new List<PvP2WarriorAIStateBase>();
        stateList.Add(new PvP2WarriorFleeState(this));
        allStates[STATE_LEVEL_4] = stateList;

        stateList = new List<PvP2WarriorAIStateBase>();
        stateList.Add(new PvP2WarriorChaseState(this));
        allStates[STATE_LEVEL_3] = stateList;

        stateList = new List<PvP2WarriorAIStateBase>();
        stateList.Add(new PvP2WarriorStormState(this));
        stateList.Add(new PvP2WarriorDefendState(this));
        stateList.Add(new PvP2WarriorFarmBossState(this));
        stateList.Add(new PvP2WarriorGankState(this));
        allStates[STATE_LEVEL_2] = stateList;

        stateList = new List<PvP2WarriorAIStateBase>();
        stateList.Add(new PvP2WarriorFarmMobState(this));
        stateList.Add(new PvP2WarriorTriggerTrapState(this));
        stateList.Add(new PvP2WarriorSupportState(this));
        allStates[STATE_LEVEL_1] = stateList;

        stateList = new List<PvP2WarriorAIStateBase>();
        stateList.Add(new PvP2WarriorPushLineState(this));
        allStates[STATE_LEVEL_0] = stateList;
    }

    public GameUnit lastGetDmgFrom
    {
        get 
        {
            var target = lastGetDmgFromRefGetter == null ? null : lastGetDmgFromRefGetter();
            // A dead attacker reads as null, so states never chase a corpse.
            if (target != null && target.isDead) return null;
            return target;
        }
        set { lastGetDmgFromRefGetter = value == null ? null : value.MakeSafeRef(); }
    }

    public PvP2WarriorAIStateBase GetTopState()
    {
        // 遍历所有状态
        for (int level = STATE_LEVEL_4; level >= STATE_LEVEL_0; level--)
        {
            // Starting at level 4, the first level with any positive weight wins, and the highest
            // weight in it is chosen. Ties go to the earlier state because the comparison is
            // strict. Example: weights 0, 0.5, 0.5 at level 2 select index 1. With every weight at
            // or below 0, nothing is chosen and null is returned. Every state's CalcWeight down to
            // the winning level runs, even at levels that lose.
            float[] stateWeights = new float[allStates[level].Count];
            float maxWeight = 0;
            int maxWeightIdx = -1;
            for (int i = 0; i < allStates[level].Count; i++)
            {
                stateWeights[i] = allStates[level][i].CalcWeight();
                if (stateWeights[i] > maxWeight)
                {
                    maxWeight = stateWeights[i];
                    maxWeightIdx = i;
                }
            }
            if (maxWeightIdx != -1)
            {
                return allStates[level][maxWeightIdx];
            }
        }
        return null;
    }

    public void ResetStates()
    {
        for (int level = STATE_LEVEL_4; level >= STATE_LEVEL_0; level--)
        {
            for (int i = 0; i < allStates[level].Count; i++)
            {
                allStates[level][i].Reset();
            }
        }
    }

	
	public List<GameUnit> GetWarriors (bool oppsite = false)
	{
        List<GameUnit> units = new List<GameUnit>();

        // The XOR flips the side: a warrior on selfBase's team gets selfWarriors by default and
        // enemyWarriors when oppsite is true. Null, dead and own entries are skipped.
        if ((gameunit.team == levelScript.selfBase.team) ^ oppsite)
        {
            levelScript.selfWarriors.ForEach(warrior => {
                if (warrior != null && !warrior.isDead && warrior!=this.gameunit) units.Add(warrior);
            });
        }
        else
        {
            levelScript.enemyWarriors.ForEach(warrior => {
                if (warrior != null && !warrior.isDead && warrior != this.gameunit) units.Add(warrior);
            });
        }

        return units;
	}
	
	public Transform GetWarriorSpawner ()
	{
        if (gameunit.team == levelScript.selfBase.team)
        {
            return levelScript.selfSpawner.transform;
        }
        else
        {
            return levelScript.enemySpawner.transform;
        }
	}

    public Transform GetRegularUnitSpawner()
    {
        if (gameunit.team == levelScript.selfBase.team)
        {
            return levelScript.selfRegularUnitSpawner.transform;
        }
        else
        {
            return levelScript.enemyRegularUnitSpawner.transform;
        }
    }

	public GameUnit[] GetRegularUnits (bool oppsite = false)
	{
        // Uses the same team rule as GetWarriors, but entries are not filtered for null or dead
        // units.
        if ((gameunit.team == levelScript.selfBase.team) ^ oppsite)
		{
            return levelScript.selfRegularUnits.ToArray();
        }
        else
        {
            return levelScript.enemyRegularUnits.ToArray();
        }
	}

    // 获得位置在己方warrior范围内的小怪。 
    public GameUnit[] FastGetRegularUnitsInRadius(float radius, bool oppsite = false)
    {
        // Compares squared distances to avoid square roots; radius 10 means a squared distance
        // under 100.
        List<GameUnit> regularUnits = new List<GameUnit>();

        GameUnit[] units = GetRegularUnits(oppsite);
        foreach (var unit_ in units)
        {
            Creature regularUnit = unit_ as Creature;

            float squareDist = (regularUnit.transform.position - this.gameunit.transform.position).sqrMagnitude;
            if (squareDist < radius * radius)
            {
                regularUnits.Add(regularUnit);
            }
        }

        return regularUnits.ToArray();
    }

	public GameUnit GetPrimaryObjective (bool oppsite = false)
	{
        LevelPvP2Script script = LevelScript.Instance as LevelPvP2Script;
        // Follows GetWarriors' side rule, with oppsite asking which structure the other side
        // should attack. Tower0 is checked, then tower1, then the base; null means all three are
        // destroyed.
        if ((script.selfBase.team == gameunit.team) ^ oppsite)
        {
            if (script.enemyTower0 != null && !script.enemyTower0.destroyed) return script.enemyTower0;
            if (script.enemyTower1 != null && !script.enemyTower1.destroyed) return script.enemyTower1;
            if (!script.enemyBase.destroyed) return script.enemyBase;
        }
        else
        {
            if (script.selfTower0 != null && !script.selfTower0.destroyed) return script.selfTower0;
            if (script.selfTower1 != null && !script.selfTower1.destroyed) return script.selfTower1;
            if (!script.selfBase.destroyed) return script.selfBase;
        }
		return null;
	}
}

public abstract class PvP2WarriorAIStateBase
{
    protected PvP2WarriorAIStateManager stateMgr;
    protected PvP2WarriorAIStateBase(PvP2WarriorAIStateManager mgr)
    {
        stateMgr = mgr;
    }

    /// <summary>
    /// The default weight 0 means a state is never chosen unless a subclass overrides it.
    /// </summary>
    public virtual float CalcWeight()
    {
        return 0;
    }

    public virtual string Do()
    {
        return string.Empty;
    }

    public virtual void Reset()
    {

    }
}

/// <summary>
/// Highest-priority state: retreats to the warrior spawner when hp is low or falling fast, and
/// stays active until healed.
/// </summary>
public class PvP2WarriorFleeState : PvP2WarriorAIStateBase
{
    protected bool inFleeState = false;
    protected Queue<float> hpHistory = new Queue<float>();
    protected float lastRecordTime = 0;

    public PvP2WarriorFleeState(PvP2WarriorAIStateManager mgr)
        : base(mgr)
    {

    }

    public override float CalcWeight()
    {

        // Samples hp at least 0.5 s apart and keeps the last six samples, so the oldest covers a
        // few seconds of history.
        if (Time.time - lastRecordTime > 0.5f)
        {
            hpHistory.Enqueue(stateMgr.gameunit.hp);
            lastRecordTime = Time.time;
        }
        while (hpHistory.Count > 6)
            hpHistory.Dequeue();

        // Once fleeing, this state holds the top weight until Do clears the flag.
        if (inFleeState) return 1.0f;

        // Above 70% hp it never starts fleeing; below 35% it always does.
        float curHpPer = stateMgr.gameunit.hp / stateMgr.gameunit.maxHp;
        if (curHpPer > 0.7f) return 0f;
        if (curHpPer < 0.35f) return 1f;

        if (hpHistory.Count > 1)
        {
            float hpHistory0 = hpHistory.Peek();
            float deltaHp = stateMgr.gameunit.hp - hpHistory0;
            // 每秒掉血预期
            float deltaHp2 = deltaHp / 3f;
            // This projects hp as the current value plus its change since the oldest sample.
            // Example: max 100, oldest 60, now 45 gives a projection of 30, which is 0.30 and not
            // enough; now 44 gives 28, so the unit flees.
            if ((stateMgr.gameunit.hp + deltaHp2 * 3) / stateMgr.gameunit.maxHp < 0.3f) return 1f;
        }

        return 0f;
    }

    public override string Do()
    {
        inFleeState = true;

        float curHpPer = stateMgr.gameunit.hp / stateMgr.gameunit.maxHp;
        Vector3 distVector = stateMgr.gameunit.transform.position - stateMgr.GetWarriorSpawner().position;
        // Within 4 units of the spawner the warrior waits there and ends the flee only above 95%
        // hp.
        if (distVector.magnitude < 4f)
        {
            if (curHpPer > 0.95f)
            {
                inFleeState = false;
                return "finish flee state";
            }
            else
            {
                // 反击
                if (stateMgr.lastGetDmgFrom != null)
                {
                    // It fights back only if it was hit in the last 3 s by an attacker within 3
                    // units.
                    if (Time.time - stateMgr.lastGetDmgTime < 3f)
                    {
                        if ((stateMgr.lastGetDmgFrom.transform.position - stateMgr.gameunit.transform.position).magnitude < 3f)
                        {
                            stateMgr.warriorController.SetDestPoint(stateMgr.lastGetDmgFrom.transform.position);
                            return "defend self";
                        }
                    }
                }
            }
        }
        else
        {
            // Away from the spawner it keeps heading there, but drops the flee early once hp is
            // over 80%.
            stateMgr.warriorController.SetDestPoint(stateMgr.GetWarriorSpawner().position);
            if (curHpPer > 0.8f)
            {
                inFleeState = false;
                return "interrupt flee state";
            }
        }
        return "continue flee state";
    }

    public override void Reset()
    {
        inFleeState = false;
        hpHistory.Clear();
        lastRecordTime = 0;
    }
}

public class PvP2WarriorChaseState : PvP2WarriorAIStateBase
{
    private System.Func<GameUnit> chasingTargetRefGetter = null;
    protected Queue<float> chasingDistHistory = new Queue<float>();
    protected float lastRecordTime = 0;
    private GameUnit chasingTarget
    {
        get { return chasingTargetRefGetter == null ? null : chasingTargetRefGetter(); }
        set { chasingTargetRefGetter = value == null ? null : value.MakeSafeRef(); }
    }

    public PvP2WarriorChaseState(PvP2WarriorAIStateManager mgr)
        : base(mgr)
    {

    }

    public override void Reset()
    {
        chasingTarget = null;
        chasingDistHistory.Clear();
        lastRecordTime = 0;
    }

    /// <summary>
    /// Chooses the nearest opposing warrior under 15% hp, but returns weight 1 only if that warrior
    /// is within 6 units. Example: warriors at 5 and 8 units, both below 15%, select the one at 5.
    /// Otherwise the target is cleared.
    /// </summary>
    public override float CalcWeight()
    {
        List<GameUnit> warriors = stateMgr.GetWarriors(true);

        GameUnit target = null;
        float distVector = float.MaxValue;
        foreach (var warrior in warriors)
        {
            float hpPer = warrior.hp / warrior.maxHp;
            float tmp_distVector = (warrior.transform.position - this.stateMgr.gameunit.transform.position).magnitude;
            if (hpPer < 0.15f && tmp_distVector < distVector)
            {
                target = warrior;
                distVector = tmp_distVector;
            }
        }

        if (target != null && distVector < 6f)
        {
            chasingTarget = target;
            return 1f;
        }
        else
        {
            chasingTarget = null;
        }

        return 0f;
    }

    public override string Do()
    {
        // CalcWeight sets the target on every tick this state is evaluated, so Do normally finds
        // one.
        if (chasingTarget == null) return "no chasing target";

        this.stateMgr.warriorController.SetDestPoint(chasingTarget.transform.position);

        return "chasing";
    }
}
