/*
 * Creates a totem game object with component T. It first moves the position to the nearest NavMesh
 * point within 5 units when one exists. For a positive effect ID, it spawns that effect and
 * attaches it to the totem once the effect is created.
 */
using System;
using UnityEngine;

public static class TotemUtility {

    public static T CreateTotem<T>(int effId, Vector3 position) where T : TotemBase {
        NavMeshHit hit;
        if (NavMesh.SamplePosition(position, out hit, 5f, -1)) {
            position = hit.position;
        }

        GameObject totemGo = new GameObject(string.Format("Totem({0})", effId));
        totemGo.transform.position = position;

        Action<GameObject> effCallback = (GameObject effect) => {
            effect.transform.AttachTo(totemGo.transform, true);
        };

        if (effId > 0) {
            EffectCreator.CreateEffectAt(effId, position, Vector3.zero, effCallback, null);
        }

        return totemGo.AddComponent<T>();
    }

}
