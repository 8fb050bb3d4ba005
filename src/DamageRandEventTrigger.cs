/*
 * Works like a kill-objective trigger, but once every objective for the listed units is complete
 * it fires one event picked at random from the array. Awake builds the objectives, and Start
 * checks them once after the Doodad base has registered with the level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageRandEventTrigger : Doodad
{
    public DamageEventBase[] objEvent;
    public GameUnit[] KillTargetList;

    public override void Awake()
    {
        Close();

        if (KillTargetList != null)
        {
            foreach (GameUnit target in KillTargetList)
            {
                Objective objective = new Objective(ObjectiveTypes.KillMonsterByRef, ObjectiveCmpTypes.GreatEqual, target);
                objective.OnCompletedEvent += OnObjectiveCompleted;
                objectives.Add(objective);
            }
        }
    }

    void OnObjectiveCompleted(Objective objective)
    {
        CheckConditionAndOpen();
    }

    void CheckConditionAndOpen()
    {
        // With no kill targets the loop finds nothing incomplete, so the call from Start opens the
        // trigger at once.
        foreach (Objective objective in objectives)
        {
            if (objective.Status != ObjectiveStatus.Complete)
            {
                return;
            }
        }

        StartCoroutine(Open());
    }

    IEnumerator Open()
    {
        if (objEvent != null && objEvent.Length > 0)
        {
            // The int overload of Random.Range excludes the maximum, so idx runs from 0 to Length
            // - 1. With three events, each one has a one-in-three chance.
            int idx = UnityEngine.Random.Range(0, objEvent.Length);
            objEvent[idx].OnFire();
        }

        // The collider is enabled whether or not any event was fired.
        this.collider.enabled = true;
        yield return null;
    }

    void Close()
    {
    }

    public override void Start()
    {
        base.Start();
        CheckConditionAndOpen();
    }

    public override void OnEnter(GameObject other)
    {

    }
}
