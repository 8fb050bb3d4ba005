/*
 * This trigger totem uses the assigned trap dummy as its effect source. With no dummy assigned, it
 * logs a warning and destroys itself.
 */
using UnityEngine;

public class WingTowerTriggerTrap : SimpleTriggerTotem
{
    public WingTowerTrapDummy trapDummy;

    protected override void Start()
    {
        base.Start();
        if (trapDummy == null)
        {
            Debug.LogWarning("WingTowerTriggerTrap does not assigned an owner.");
            Destroy(gameObject);
        }

        source = trapDummy;
    }
}
