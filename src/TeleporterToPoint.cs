/*
 * A teleporter that stays hidden until all its kill objectives are complete, then opens a second
 * later. When the active warrior enters, it moves the whole party to target and switches the
 * camera to 360 view within boxbound. It also detaches LastStage's children to the scene root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TeleporterToPoint : Doodad
{
    public GameObject Appearance;
    public ObjectiveKillMonsterByIdParam[] KillTargetList;
    public Transform target;
    public BoxCollider boxbound;
    public GameObject LastStage;

    /// <summary>
    /// Added in Awake, registered with the PvE controller when one exists, and marked complete once
    /// the teleporter is used.
    /// </summary>
    AutoObjective ao;

    public override void Awake()
    {
        // Starts closed, with the appearance hidden and the collider off, so entering does nothing
        // yet.
        Close();

        if(KillTargetList != null)
        foreach (ObjectiveKillMonsterByIdParam cmdKillMonsterById in KillTargetList)
        {
            Objective objective = new Objective(ObjectiveTypes.KillMonsterById, ObjectiveCmpTypes.GreatEqual, cmdKillMonsterById);
            objective.OnCompletedEvent += OnObjectiveCompleted;
            objectives.Add(objective);
        }

        ao = NGUITools.AddMissingComponent<AutoObjective>(gameObject);
        if (ControllerPvE.Instance != null) ControllerPvE.Instance.AutoObjectiveMgr.Add(ao);
    }

    void OnObjectiveCompleted(Objective objective)
    {
        CheckConditionAndOpen();
    }

    /// <summary>
    /// Any incomplete objective keeps it closed; with no objectives at all, it opens from Start.
    /// </summary>
    void CheckConditionAndOpen()
    {
        foreach (Objective objective in objectives)
        {
            if (objective.Status != ObjectiveStatus.Complete)
                return;
        }
        StartCoroutine(Open());
    }

    IEnumerator Open()
    {
        yield return new WaitForSeconds(1.0f);

        if (Appearance != null)
        {
            Appearance.SetActive(true);
        }
        collider.enabled = true;
    }

    void Close()
    {
        if (Appearance != null)
        {
            Appearance.SetActive(false);
        }
        collider.enabled = false;
    }

    /// <summary>
    /// Covers teleporters with no objectives, which never receive a completion event.
    /// </summary>
    public override void Start()
    {
        base.Start();

        CheckConditionAndOpen();
    }

    public override void OnEnter(GameObject other)
    {
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
            return;

        if (FightMgr.Instance.activeWarrior != warrior)
            return;

        // The collider goes off at once so the teleport runs only on the first entry.
        if(collider)
        collider.enabled = false;

        ao.SetComplete();
        var warriors = ControllerPvE.Instance.selfWarriorsList;
        for (var i = 0; i < warriors.Count; i++)
        {
            var w = warriors[i];
            if (w != null)
            {
                GameUnit unit = ( w as GameUnit);
                // The first party member lands exactly on target. The rest land 0.5 away at a
                // random angle in [0, π), so always on the +z side of it.
                if (i == 0)
                {
                    unit.SetPosition(this.target.position, true);
                }
                else
                {
                    float r = UnityEngine.Random.Range(0, Mathf.PI);
                    float d = 0.5f;
                    unit.SetPosition(this.target.position + new Vector3(Mathf.Cos(r) * d, 0, Mathf.Sin(r) * d), true);
                }
                unit.Stop();
            }
        }

        GameMode.s_Instance.gameMode = Game_Mode.View_360;
        LookTargetCamera camerapt = Camera.main.GetComponent<LookTargetCamera>();
        if (camerapt != null)
        {
            camerapt.boxbound = boxbound;
        }

        // Children are collected first because reparenting inside the loop would change childCount
        // and the indices.
        var lastStage = LastStage;
        List<Transform> children = new List<Transform>();
        for (var i = 0; i < lastStage.transform.childCount; i++)
        {
            var c = lastStage.transform.GetChild(i);
            children.Add(c);
        }
        children.ForEach(c =>
        {
            c.parent = null;
        });
    }
}
