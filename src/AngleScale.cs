/*
 * Serializable holder for two angle tuning values: acceleration and power.
 */
using UnityEngine;

[System.Serializable]
public class AngleScale
{
    public float angleAcceleration = 0.0f;
    public float anglePower = 1.8f;
}
