// Stand-in for the weapon-trail effect script: emits between its base and tip for emitTime seconds, then, with autoDestruct, removes its object; no trail is drawn.
using UnityEngine;

public class WeaponTrail : MonoBehaviour
{
    public bool emit = true;
    public float emitTime;
    public bool autoDestruct;
    public bool ignoreTimeScale;
    public Transform baseTransform;
    public Transform tipTransform;

    private void Update()
    {
        if (!emit)
        {
            if (autoDestruct)
            {
                Destroy(gameObject);
            }
            return;
        }
        if (emitTime > 0)
        {
            emitTime -= ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
            if (emitTime <= 0)
            {
                emit = false;
            }
        }
    }
}
