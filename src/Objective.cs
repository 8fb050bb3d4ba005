/*
 * Tracks one stage objective through a counter, CurNum, which is compared with TargetNum under a
 * comparison mode to decide completion or failure. Behaviour for each objective type is found by
 * reflection. Methods tagged ObjectiveInitAttribute read the constructor's param, and methods
 * tagged ObjectiveHandlerAttribute move the counter when game code calls Handle with event
 * arguments. The first constructor call builds the two static type-to-method tables, which every
 * instance shares. Setting Status to Complete or Failed raises the completed or failed event, and
 * every real change of the counter raises the update event.
 */
using System.Runtime.CompilerServices;
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;


/// <summary>
/// Doing is the starting status. The counter's comparison runs only while Doing, so Complete and
/// Failed are never left through CurNum.
/// </summary>
public enum ObjectiveStatus
{
    Doing,
    Complete,
    Failed
}


/// <summary>
/// Param for KillMonsterById: unitEntry is matched against a killed Creature's creatureEntry, and
/// killCount becomes TargetNum.
/// </summary>
[Serializable]
public class ObjectiveKillMonsterByIdParam
{
    public int unitEntry;
    public int killCount;
}

public class Objective
{
    public delegate void OnCompleted(Objective objective);

    public delegate void OnFailed(Objective objective);

    public delegate void OnUpdate(Objective objective);

    //玩家死亡
    [ObjectiveInitAttribute(ObjectiveTypes.WarriorDead)]
    void InitObjectiveWarriorDead(object param)
    {
        // The param must be a string, or the cast throws. Spaces are trimmed and unparsable text
        // leaves TargetNum at 0; for example, " 3 " gives 3.
        string targetNum = ((string)param).Trim();
        int num = 0;
        int.TryParse(targetNum, out num);
        TargetNum = num;
    }
    [ObjectiveHandlerAttribute(ObjectiveTypes.WarriorDead)]
    void HandleObjectiveWarriorDead(Warrior warrior)
    {
        // Each handled call adds one; the warrior argument is not read.
        CurNum += 1;
    }


    //死亡次数
    [ObjectiveInitAttribute(ObjectiveTypes.KillCount)]
    void InitObjectiveKillCount(object param)
    {
        string targetNum = ((string)param).Trim();
        int num = 0;
        int.TryParse(targetNum, out num);
        TargetNum = num;
    }
    [ObjectiveHandlerAttribute(ObjectiveTypes.KillCount)]
    void HandleObjectiveKillCount(GameUnit unit)
    {
        // Every handled unit counts, whatever its kind.
        CurNum += 1;
    }


    //关卡游玩时间
    [ObjectiveInitAttribute(ObjectiveTypes.StagePlayTime)]
    void InitObjectiveStagePlayTime(object param)
    {
        string targetNum = ((string)param).Trim();
        int num = 0;
        int.TryParse(targetNum, out num);
        TargetNum = num;
    }
    [ObjectiveHandlerAttribute(ObjectiveTypes.StagePlayTime)]
    void HandleObjectiveStagePlayTime(int elapsedTime)
    {
        // The counter is replaced, not incremented, so the handler expects a running total:
        // Handle(45) sets CurNum to 45.
        CurNum = elapsedTime;
    }


    [ObjectiveInitAttribute(ObjectiveTypes.KillMonsterById)]
    void InitObjectiveKillMonsterById(object param)
    {
        // Param must be an ObjectiveKillMonsterByIdParam. It is kept in this.param so the handler
        // can read unitEntry later.
        ObjectiveKillMonsterByIdParam objectiveParam = (ObjectiveKillMonsterByIdParam)param;
        TargetNum = objectiveParam.killCount;
        this.param = objectiveParam;
    }
    [ObjectiveHandlerAttribute(ObjectiveTypes.KillMonsterById)]
    void HandleObjectiveKillMonsterById(GameUnit unit)      //Event
    {
        // Units that are not a Creature, and null, are ignored.
        Creature creature = unit as Creature;
        if (creature == null)
            return;
        ObjectiveKillMonsterByIdParam objectiveParam = (ObjectiveKillMonsterByIdParam)param;
        if (creature.creatureEntry == objectiveParam.unitEntry)
        {
            CurNum += 1;
        }
    }


    //killunit , mon ref
    [ObjectiveInitAttribute(ObjectiveTypes.KillMonsterByRef)]
    void InitObjectiveKillMonsterByRef(object param)
    {
        // Exactly one specific unit has to die, so the target is 1 and param holds that unit.
        TargetNum = 1;
        this.param = param;
    }
    [ObjectiveHandlerAttribute(ObjectiveTypes.KillMonsterByRef)]
    void HandleObjectiveKillMonsterByRef(GameUnit unit)
    {
        // Compares by reference with the unit stored at init.
        if (unit == (GameUnit)this.param)
        {
            CurNum += 1;
        }
    }




    /// <summary>
    /// Selects which init and handler methods the reflection tables give this objective.
    /// </summary>
    public ObjectiveTypes type;
    protected ObjectiveStatus status;
    /// <summary>
    /// Default only; the constructor always overwrites it.
    /// </summary>
    protected ObjectiveCmpTypes cmpType = ObjectiveCmpTypes.GreatEqual;
    /// <summary>
    /// Backing field for CurNum. Writing it directly, as the constructor does, skips the status
    /// checks and the update event.
    /// </summary>
    int curNum = 0;
    public int TargetNum { get; protected set; }

	public object param;



    public ObjectiveStatus Status
    {
        get
        {
            // For Less and LessEqual the aim is to stay under the limit, so an objective still
            // Doing reads as Complete. It reads Failed only after the counter has crossed the
            // limit.
            if (cmpType == ObjectiveCmpTypes.Less || cmpType == ObjectiveCmpTypes.LessEqual)
            {
                if (status == ObjectiveStatus.Doing)
                {
                    return ObjectiveStatus.Complete;
                }
            }
            return status;
        }
        set
        {
            status = value;
            if (status == ObjectiveStatus.Complete)
            {
                if (OnCompletedEvent != null)
                    OnCompletedEvent(this);
            }
            else if (status == ObjectiveStatus.Failed)
            {
                if (OnFailedEvent != null)
                    OnFailedEvent(this);
            }
        }
    }

    public int CurNum
    {
        get { return curNum; }
        set
        {
            // Assigning the current value does nothing: no check runs and no update event fires.
            if (curNum != value)
            {
                curNum = value;
                // Checks run only while Doing, so a finished objective keeps its status, though
                // later changes still raise the update event.
                if (status == ObjectiveStatus.Doing)
                {
                    switch (cmpType)
                    {
                        // Less fails on reaching the target: with TargetNum 3, CurNum 3 fails,
                        // while LessEqual fails only at 4.
                        case ObjectiveCmpTypes.Less:
                            if (curNum >= TargetNum)
                            {
                                Status = ObjectiveStatus.Failed;
                            }
                            break;

                        case ObjectiveCmpTypes.LessEqual:
                            if (curNum > TargetNum)
                            {
                                Status = ObjectiveStatus.Failed;
                            }
                            break;

                        // Equal completes only on an exact hit. A counter that jumps past the
                        // target, such as StagePlayTime going from 9 to 11 with a target of 10,
                        // does not complete.
                        case ObjectiveCmpTypes.Equal:
                            if (curNum == TargetNum)
                            {
                                Status = ObjectiveStatus.Complete;
                            }
                            break;

                        case ObjectiveCmpTypes.Great:
                            if (curNum > TargetNum)
                            {
                                Status = ObjectiveStatus.Complete;
                            }
                            break;

                        case ObjectiveCmpTypes.GreatEqual:
                            if (curNum >= TargetNum)
                            {
                                Status = ObjectiveStatus.Complete;
                            }
                            break;
                    }
                }
                if (OnUpdateEvent != null)
                    OnUpdateEvent(this);
            }
        }
    }


    /// <summary>
    /// The tables are static: built once and shared by every objective.
    /// </summary>
    static bool bInitTable = false;
    static Dictionary<ObjectiveTypes, MethodInfo> initTable = new Dictionary<ObjectiveTypes, MethodInfo>();
    static Dictionary<ObjectiveTypes, MethodInfo> handlerTable = new Dictionary<ObjectiveTypes, MethodInfo>();

    public static void InitTable()
    {
        // With DeclaredOnly and Instance, only this class's own instance methods are scanned,
        // private ones included.
        MethodInfo[] methods = typeof(Objective).GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly | BindingFlags.InvokeMethod);
        foreach (var m in methods)
        {
            var inits = m.GetCustomAttributes(typeof(ObjectiveInitAttribute), false) as ObjectiveInitAttribute[];
            foreach (var init in inits)
            {
                // When a type is tagged twice, the first method found is kept and later ones are
                // skipped with a warning.
                if (initTable.ContainsKey(init.objectiveType))
                {
                    Debug.LogWarning("Opcode " + init.objectiveType + "{0} has duplicated init.");
                    continue;
                }
                initTable.Add(init.objectiveType, m);
            }
            {
                var handlers = m.GetCustomAttributes(typeof(ObjectiveHandlerAttribute), false) as ObjectiveHandlerAttribute[];
                foreach (var handler in handlers)
                {
                    if (handlerTable.ContainsKey(handler.objectiveType))
                    {
                        Debug.LogWarning("Opcode " + handler.objectiveType + "{0} has duplicated handler.");
                        continue;
                    }
                    handlerTable.Add(handler.objectiveType, m);
                }
            }
        }
        bInitTable = true;
    }

    public Objective(ObjectiveTypes type, ObjectiveCmpTypes cmpType, object param)
    {
        // The shared tables are built lazily on the first construction.
        if (!bInitTable)
            InitTable();
        this.type = type;
        this.cmpType = cmpType;
        // 尝试获取这个类型Objective的初始化函数，并调用。
        status = ObjectiveStatus.Doing;
        // The status and counter are set through their fields, so no events fire during
        // construction.
        curNum = 0;
        MethodInfo init;
        // A type with no init method keeps TargetNum at 0 and leaves param unset.
        if (initTable.TryGetValue(type, out init))
        {
            init.Invoke(this, new object[] { param });
        }
    }

    /// <summary>
    /// True only while Doing; callers can use it to stop feeding events to a finished objective.
    /// </summary>
    public bool CanUpdate()
    {
        if (status != ObjectiveStatus.Doing)
            return false;

        return true;
    }



    public event OnCompleted OnCompletedEvent;
    public event OnUpdate OnUpdateEvent;
    public event OnFailed OnFailedEvent;


    /// <summary>
    /// objs must match the handler's parameters in count and type, for example one GameUnit for
    /// KillMonsterById or one int for StagePlayTime, or Invoke throws. Handle does not check the
    /// status itself.
    /// </summary>
    public void Handle(params object[] objs)
    {
        MethodInfo handler;
        if (handlerTable.TryGetValue(type, out handler))
        {
            handler.Invoke(this, objs);
        }
        else
        {
            Debug.LogWarning("No hander for Objective type: " + type);
        }
    }

}


/// <summary>
/// Marks the method that reads the constructor param for one objective type; InitTable collects
/// these into initTable.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
class ObjectiveInitAttribute : Attribute
{
    public ObjectiveInitAttribute(ObjectiveTypes objectiveType) { this.objectiveType = objectiveType; }
    public ObjectiveTypes objectiveType { get; protected set; }
}

/// <summary>
/// Marks the method that Handle invokes for one objective type.
/// </summary>
[AttributeUsage(AttributeTargets.Method, Inherited = false, AllowMultiple = false)]
class ObjectiveHandlerAttribute : Attribute
{
    public ObjectiveHandlerAttribute(ObjectiveTypes objectiveType) { this.objectiveType = objectiveType; }
    public ObjectiveTypes objectiveType { get; protected set; }
}
