/*
 * Tells the PK battle controller, when one exists, that a warrior has entered or left this zone,
 * passing the zone's position. Objects without a Warrior component are ignored.
 */
using UnityEngine;

public class HangUpZoneTrap : Doodad
{
    public override void OnEnter(GameObject other)
    {
        OnTriggerHangUpZone(other, true);
    }
    public override void OnExit(GameObject other)
    {
        OnTriggerHangUpZone(other, false);
    }

    public void OnTriggerHangUpZone(GameObject other, bool isEnter)
    {
        if (other == null)
        { return; }

        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        { return; }
        if (ControllerPKBattle.Instance != null)
        {
            ControllerPKBattle.Instance.OnTriggerHangUpZone(isEnter, transform.position);
        }
    }
} 
