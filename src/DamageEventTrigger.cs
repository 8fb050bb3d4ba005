/*
 * Fires one damage event after every kill objective for the listed units is complete. Awake builds
 * one KillMonsterByRef objective per listed unit, and each one calls back when it completes.
 * Start, through the Doodad base, registers with the current level so objective updates reach
 * HandleObjective. It then checks straight away in case the objectives are already done. Opening
 * fires the event and enables this object's collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DamageEventTrigger : Doodad
{
    public DamageEventBase objEvent;
    public GameUnit[] KillTargetList;
    public bool IsDeadTrigger;

    public override void Awake()
    {
        Close();

        if (KillTargetList != null)
        {
            foreach (GameUnit target in KillTargetList)
            {
                // One objective per listed unit, so the trigger opens only after all of them are
                // killed.
                Objective objective = new Objective(ObjectiveTypes.KillMonsterByRef, ObjectiveCmpTypes.GreatEqual, target);
                objective.OnCompletedEvent += OnObjectiveCompleted;
                objectives.Add(objective);
            }
        }

        if (objEvent == null)
        {
            // If no event is assigned in the inspector, an event component on the same object is
            // used instead.
            objEvent = gameObject.GetComponent<DamageEventBase>();
        }
    }

    void OnObjectiveCompleted(Objective objective)
    {
        CheckConditionAndOpen();
    }

    void CheckConditionAndOpen()
    {
        if (objectives == null)
            return;

        // With no kill targets the method returns here, so an empty list never opens the trigger.
        if (objectives.Count <= 0)
            return;

        foreach (Objective objective in objectives)
        {
            // The first unfinished objective ends the check; the next completion callback runs it
            // again.
            if (objective.Status != ObjectiveStatus.Complete)
            {
                return;
            }
        }

        StartCoroutine(Open());
    }

    IEnumerator Open()
    {
        if (objEvent != null)
        {
            objEvent.OnFire();
        }

        // The collider is enabled only after the event has fired.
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

    /// <summary>
    /// This path opens directly, skipping the objective check, and only when IsDeadTrigger is set.
    /// </summary>
    protected void OnDeadImmediate()
    {
        if (IsDeadTrigger)
        {
            StartCoroutine(Open());
        }
    }
}
