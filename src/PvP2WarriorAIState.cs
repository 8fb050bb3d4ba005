/*
 * Defines the PvP2 warrior AI states, each built on a shared state manager that supplies damage
 * history, unit lists and the movement controller. Only the push-line and defend states carry
 * logic. CalcWeight scores a state, and Do picks one destination per call and returns a text label
 * of its decision. Defend handles threats around its protected goal first and falls back to
 * push-line behaviour. Push-line follows the cluster of regular units farthest from the primary
 * objective at a randomized offset and reacts to damage, weak enemies and unit counts. The other
 * states only pass the manager to the base class.
 */
using UnityEngine;

//Statemanager是总的，StateDefault下的是所有有可能继承的一切函数，再往下分状态进入子节点state
public class PvP2WarriorStormState : PvP2WarriorAIStateBase
{
    public PvP2WarriorStormState(PvP2WarriorAIStateManager mgr) : base(mgr)//刚出城状态
    {
    }
}

public class PvP2WarriorDefendState : PvP2WarriorPushLineState//warrior保护城楼，发现附近敌兵时清兵
{   
    public PvP2WarriorDefendState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
    }
    public override float CalcWeight()
    {
        // The weight is 1 only while the manager's primary objective, queried with true, is a
        // LevelPvP2Goal, and 0 otherwise.
        if (stateMgr.GetPrimaryObjective(true) is LevelPvP2Goal)
            return 1f;
        return 0f;
    }

    public override string Do()
    {
        LevelPvP2Goal goal = stateMgr.GetPrimaryObjective(true) as LevelPvP2Goal;
        if (goal == null)
        {
            return "no building to protect";
        }
        // A living source that damaged the goal within the last 3 seconds sends the warrior to its
        // own spawner position, ahead of every other check.
        if (goal.lastGetDmgFrom != null && goal.lastGetDmgFrom.isDead == false &&
            Time.time - goal.lastGetDmgTime < 3f)
        {
            stateMgr.warriorController.SetDestPoint(stateMgr.GetWarriorSpawner().transform.position);
            return "defend building";//伤害来源是否存在&&伤害来源是否死了&&伤害时间检测
        }

        GameUnit[] units = stateMgr.GetRegularUnits(false);
        //自己是否受到攻击
        if (stateMgr.lastGetDmgFrom != null && !(stateMgr.lastGetDmgFrom is LevelPvP2Building) &&
            Time.time - stateMgr.lastGetDmgTime < 2.5f)
        {
            // Each unit from GetRegularUnits(false) within 10 units gets the help message with the
            // attacker as its argument; DontRequireReceiver lets units without a handler ignore
            // it.
            foreach (GameUnit unit in units)
            {
                Vector3 offset = unit.transform.position - stateMgr.gameunit.transform.position;
                if (offset.magnitude < 10f)
                    unit.SendMessage("LevelPvP2WarriorCallHelp", stateMgr.lastGetDmgFrom, SendMessageOptions.DontRequireReceiver);//呼叫附近友方支援
            }
            stateMgr.warriorController.SetDestPoint(stateMgr.lastGetDmgFrom.transform.position);//强制去击杀
            return "defend self";
        }


        System.Collections.Generic.List<GameUnit> list = new System.Collections.Generic.List<GameUnit>
        (stateMgr.GetRegularUnits(true));
        GameUnit closestUnit = null;
        float minDist = float.MaxValue;
        // Finds the unit from GetRegularUnits(true) nearest the goal. It is chased only when under
        // 20 units away: one at 18 is targeted, while one at 25 falls through to the push-line
        // logic.
        foreach (var unit in list)
        {
            float dist = (unit.transform.position - goal.transform.position).magnitude;
            if (dist < minDist)
            {
                minDist = dist;
                closestUnit = unit;
            }
        }
        if (closestUnit != null && minDist < 20f)
        {
            stateMgr.warriorController.SetDestPoint(closestUnit.transform.position);
            return "kill enemy near base";
        }
        return base.Do();
    }
}
public class PvP2WarriorFarmBossState : PvP2WarriorAIStateBase
{
    public PvP2WarriorFarmBossState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
    }
}
public class PvP2WarriorGankState : PvP2WarriorAIStateBase
{
    public PvP2WarriorGankState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
    }
}
public class PvP2WarriorFarmMobState : PvP2WarriorAIStateBase
{
    public PvP2WarriorFarmMobState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
    }
}
public class PvP2WarriorTriggerTrapState : PvP2WarriorAIStateBase
{
    public PvP2WarriorTriggerTrapState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
    }
}
public class PvP2WarriorSupportState : PvP2WarriorAIStateBase
{
    public PvP2WarriorSupportState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
    }
}
public class PvP2WarriorPushLineState : PvP2WarriorAIStateBase
{
    /// <summary>
    /// Holds two candidate follow offsets, Z along the cluster direction and X sideways. Do
    /// alternates between index 0 and 1 so the warrior shifts position over time.
    /// </summary>
    readonly float[] followOffestZ = new float[2];//跟随随机偏移量
    readonly float[] followOffsetX = new float[2];
    float switchFollowOffsetTimer = 0f;
    float switchFollowOffsetTime = 1f;
    int followIndex = 0;
    public PvP2WarriorPushLineState(PvP2WarriorAIStateManager mgr) : base(mgr)
    {
        Reset();
    }
    /// <summary>
    /// Re-rolls both offsets and the 1.5 to 3 second switching interval, then restarts on index 0;
    /// the constructor calls this so every new state starts randomized.
    /// </summary>
    public override void Reset()
    {
        followOffestZ[0] = Random.Range(2.5f, 4f);
        followOffestZ[1] = Random.Range(2.5f, 4f);
        followOffsetX[0] = Random.Range(-3f, 3f);
        followOffsetX[1] = Random.Range(-3f, 3f);
        switchFollowOffsetTime = Random.Range(1.5f, 3f);
        switchFollowOffsetTimer = 0f;
        followIndex = 0;
    }
    public override float CalcWeight()
    {
        // A constant weight of 1 keeps this state always a candidate.
        return 1f;
    }
    public override string Do()
    {
        //步一：如果被建筑攻击
        if (stateMgr.lastGetDmgFrom != null && stateMgr.lastGetDmgFrom is LevelPvP2Building &&
            Time.time - stateMgr.lastGetDmgTime < 5f)
        {
            stateMgr.warriorController.SetDestPoint(stateMgr.GetRegularUnitSpawner().transform.position);
            return "get damage from building.";
        }

        System.Collections.Generic.List<GameUnit> list = new System.Collections.Generic.List<GameUnit>(stateMgr.GetRegularUnits());
        GameUnit primaryTarget = stateMgr.GetPrimaryObjective();

        //步二：没有进攻目标（没有兵）
        if (primaryTarget == null || list.Count == 0)
        {
            // With no objective or no units, a warrior below 90% HP goes to its own spawner;
            // otherwise it waits at the regular-unit spawner.
            if (stateMgr.gameunit.hp / stateMgr.gameunit.maxHp < 0.9f)
            {
                stateMgr.warriorController.SetDestPoint(stateMgr.GetWarriorSpawner().transform.position);
            }
            else
            {
                stateMgr.warriorController.SetDestPoint(stateMgr.GetRegularUnitSpawner().transform.position);
            }

            return "no regular targets to follow";
        }
        //步三：将目标按距离排序
        list.Sort((GameUnit a, GameUnit b) =>
        {
            return (a.transform.position - primaryTarget.transform.position).sqrMagnitude.CompareTo((b.transform.position -
                primaryTarget.transform.position).sqrMagnitude);
        });
        //步四：为靠近基地的小兵组分队
        GameUnit closestUnit = null;
        int friendCount = 0;
        Vector3 friendsCenter = Vector3.zero;
        //从兵线的后方开始遍历小兵
        for (int j = list.Count - 1; j >= 0; j--)
        {
            friendCount = 1;
            friendsCenter = list[j].transform.position;
            //每个小兵的位置和其他小兵对比，距离10米内聚集为小队，取第一个成队的小兵
            for (int i = j - 1; i >= 0; i--)//距离近的加入
            {
                Vector3 offset = list[j].transform.position - list[i].transform.position;
                if (offset.magnitude < 10f)
                {
                    friendCount++;
                    friendsCenter += list[i].transform.position;
                }
            }
            if (friendCount > 1)
            {
                closestUnit = list[j];
                break;
            }
        }
        //没有成队的小兵就撤退
        if (closestUnit == null)
        {
            if (stateMgr.gameunit.hp / stateMgr.gameunit.maxHp < 0.9f)
            {
                stateMgr.warriorController.SetDestPoint(stateMgr.GetWarriorSpawner().transform.position);
            }
            else
            {
                stateMgr.warriorController.SetDestPoint(stateMgr.GetRegularUnitSpawner().transform.position);
            }
            return "too few regular units to follow";
        }
        //步五：计算重心以及与簇的偏离向量，计算目标点
        switchFollowOffsetTimer += Time.deltaTime;
        // Every switchFollowOffsetTime seconds, the index toggles between the two random offsets.
        if (switchFollowOffsetTimer > switchFollowOffsetTime)
        {
            switchFollowOffsetTimer = 0f;
            followIndex = followIndex == 1 ? 0 : 1;
        }
        Vector3 friendsCenterPos = friendsCenter / (float)friendCount;
        // The direction runs from the followed unit toward the cluster center, and crossing it
        // with up gives the horizontal sideways axis. If the two positions coincide, both vectors
        // become zero and the target is just the center.
        Vector3 toTarget = friendsCenterPos - closestUnit.transform.position;
        Vector3 toTargetDir = toTarget.normalized;
        Vector3 toTargetDir2 = Vector3.Cross(Vector3.up, toTargetDir);
        Vector3 ortherDir2 = toTargetDir2.normalized;
        // The target point lies 2.5 to 4 units beyond the center along that direction and up to 3
        // units to either side.
        Vector3 targetPos = toTargetDir * followOffestZ[followIndex] + ortherDir2 * followOffsetX[followIndex] + friendsCenterPos;//从当前小队前移一点点位置作为warrior行进方向
        float dist = (stateMgr.gameunit.transform.position - targetPos).magnitude;
        //步七：太远了，往上靠
        if (dist > 10f)
        {
            stateMgr.warriorController.SetDestPoint(targetPos, true);
            return "follow regular targets";
        }

        GameUnit[] friendUnits = stateMgr.FastGetRegularUnitsInRadius(10f);
        // The flag selects the second list. The counts of the two lists drive the retreat, support
        // and push choices below.
        GameUnit[] enemyUnits = stateMgr.FastGetRegularUnitsInRadius(10f, true);
        //步十一：受到攻击，对面太多了，往回走
        if (stateMgr.lastGetDmgFrom != null && !(stateMgr.lastGetDmgFrom is LevelPvP2Building) &&
            Time.time - stateMgr.lastGetDmgTime < 2.5f)
        {
            foreach (GameUnit unit in friendUnits)
            {
                unit.SendMessage("LevelPvP2WarriorCallHelp", stateMgr.lastGetDmgFrom, SendMessageOptions.DontRequireReceiver);
            }
            // After recent non-building damage, units in the first list are called for help. The
            // warrior fights back when that list is at least as large as the other, and otherwise
            // retreats: 3 vs 3 fights, 2 vs 3 retreats.
            if (friendUnits.Length >= enemyUnits.Length)
            {
                stateMgr.warriorController.SetDestPoint(stateMgr.lastGetDmgFrom.transform.position);
                return "defend self";
            }
            stateMgr.warriorController.SetDestPoint(stateMgr.GetWarriorSpawner().transform.position);
            return "retreat";
        }

        //步十二：对面有特别弱的小兵就去杀
        GameUnit minhpUnit = null;//最小血量
        float minHp = float.MaxValue;
        // Picks the unit with the lowest absolute HP from the flagged list and chases it at once
        // when it is below 15% of its max HP.
        foreach (GameUnit unit in enemyUnits)
        {
            if (unit.hp < minHp)
            {
                minHp = unit.hp;
                minhpUnit = unit;
            }
        }
        if (minhpUnit != null && minhpUnit.hp / minhpUnit.maxHp < 0.15f)//最小血量小于15%
        {
            stateMgr.warriorController.SetDestPoint(minhpUnit.transform.position);//直接去杀
            return "attack min hp enemy";
        }
        //步十三：数量不如对方，去支援
        if (minhpUnit != null && friendUnits.Length < enemyUnits.Length)
        {
            stateMgr.warriorController.SetDestPoint(minhpUnit.transform.position);
            return "too many enemy, kill more";
        }

        //步十四：双倍于对方，进击
        if (minhpUnit != null && friendUnits.Length >= enemyUnits.Length * 2)
        {
            stateMgr.warriorController.SetDestPoint(minhpUnit.transform.position);
            return "push push push!";
        }
        //步十五：攻击所跟随小兵的目标
        WarriorController wc = closestUnit.GetComponent<WarriorController>();
        if (wc != null)
        {
            if (wc.target != null && !wc.target.isDead && wc.target is Warrior)
            {
                stateMgr.warriorController.SetDestPoint(wc.target.transform.position);
                return "attack warrior";
            }
            if (wc.target != null && wc.target is LevelPvP2Building)
            {
                stateMgr.warriorController.SetDestPoint(wc.target.transform.position);
                return "attack tower";
            }
        }
        //步十六：什么都不需要干就跟着小队吧
        if (dist > 2.5f)
        {
            stateMgr.warriorController.SetDestPoint(targetPos, true);
            return "adjust position";
        }
        return "do nothing";
    }
}
