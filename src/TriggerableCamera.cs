/*
 * Calls onWarriorEnter when a collider on the GameUnit layer that carries a Warrior component
 * enters this object's trigger; other colliders are ignored.
 */
using UnityEngine;

public class TriggerableCamera : MonoBehaviour
{
    public System.Action<Warrior> onWarriorEnter;

    #region Notification

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("GameUnit"))
        {
            Warrior unit = other.GetComponent<Warrior>() as Warrior;
            if (unit != null && onWarriorEnter != null)
            {
                onWarriorEnter(unit);
            }
        }
    }

    #endregion
}
