/*
 * Shows the assigned Appearance object when the event fires; without one, firing does nothing.
 */
using UnityEngine;

public class ShowTrapEvent : DamageEventBase
{
    public GameObject Appearance;

    public override void OnFire()
    {
        if (Appearance != null)
        {
            Appearance.SetActive(true);
        }
    }
}
