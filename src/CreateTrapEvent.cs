/*
 * Spawns the effect with id idEffect at this object's position, with zero rotation, each time the
 * event fires.
 */
using UnityEngine;

public class CreateTrapEvent : DamageEventBase
{
    public int idEffect;

    public override void OnFire()
    {
        Vector3 pos = transform.position;
        EffectCreator.CreateEffectAt(idEffect, pos, Vector3.zero, null, null);
    }
}
