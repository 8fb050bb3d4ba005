// Put on a widget that shows tips when pressed.
using UnityEngine;

public class UITipsTrigger : MonoBehaviour
{
    /// <summary>
    /// Shared by all instances; holds the collider of the latest press, until that same collider is
    /// released.
    /// </summary>
    static Collider triggerCollider;

    public static Collider GetTriggerCollider()
    {
        return triggerCollider;
    }

    void OnPress(bool pressed)
    {
        Collider c = GetComponent<Collider>();
        if (pressed)
        {
            triggerCollider = c;
        }
        else if (triggerCollider == c)
        {
            // Only the holder clears it, so another trigger's release keeps a newer press.
            triggerCollider = null;
        }
    }
}
