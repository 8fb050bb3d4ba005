/*
 * Holds a speed value, 1 by default; the component has no behaviour of its own.
 */
using UnityEngine;

public class GameSpeedAnimHelper : MonoBehaviour
{
    public float speed = 1f;
}
