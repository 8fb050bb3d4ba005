// Sits on a UI effect and sets how fast its particle systems play, as a multiple of the speeds they were made
// with.
using System.Collections.Generic;
using UnityEngine;

public class UIEffectObject : MonoBehaviour
{
    Dictionary<ParticleSystem, float> baseSpeeds = new Dictionary<ParticleSystem, float>();

    public void SetParticleSystemSpeed(float speed)
    {
        foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>(true))
        {
            float baseSpeed;
            if (!baseSpeeds.TryGetValue(ps, out baseSpeed))
            {
                baseSpeed = ps.playbackSpeed;
                baseSpeeds[ps] = baseSpeed;
            }
            ps.playbackSpeed = baseSpeed * speed;
        }
    }
}
