/*
 * Two trigger doodads that move a warrior toward a target Transform. They add or reuse a
 * GameUnitMoveLerp on the warrior, copy in speed, camera speed and delay, and start it.
 * MoveToPoint reacts only to the active warrior and then disables itself; MoveToPointNew accepts
 * any warrior and does not disable itself.
 */
using UnityEngine;
public class MoveToPoint : Doodad
{
    public Transform target;
    public float speed = 1f;
    public float camSpeed = 5f;

    public float delay = 0.1f;
    #region unity callback
    
    public override void Awake()
    {      
        // Relies on a collider already being present and turns it into a trigger.
        collider.isTrigger = true;
    }

    public override void Start()
    {
        base.Start();
    }
    #endregion
    public override void OnEnter(GameObject other)
    {

        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        {
            return;
        }

        if (FightMgr.Instance.activeWarrior != warrior)
        {
            return;
        }

        // AddMissingComponent reuses an existing mover, so a repeat entry overwrites its settings
        // before StartPlay.
        var move = NGUITools.AddMissingComponent<GameUnitMoveLerp>(warrior.gameObject);
        move.targetpos = target;
        move.speed = speed;
 
        move.camSpeed = camSpeed;
        move.delay = delay;

        move.StartPlay();

        // Disabled after the first accepted entry by the active warrior.
        enabled = false;
    }
}

public class MoveToPointNew : Doodad
{
    public Transform target;
    public float speed = 1f;
    public float camSpeed = 5f;

    public float delay = 0.1f;
    #region unity callback

    public override void Awake()
    {
        collider.isTrigger = true;
    }

    public override void Start()
    {
        base.Start();
    }
    #endregion
    public override void OnEnter(GameObject other)
    {

        // No active-warrior check here, so companions or any other warrior entering are also
        // moved.
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        {
            return;
        }

        var move = NGUITools.AddMissingComponent<GameUnitMoveLerp>(warrior.gameObject);
        move.targetpos = target;
        move.speed = speed;

        move.camSpeed = camSpeed;
        move.delay = delay;

        move.StartPlay();
    }
}
