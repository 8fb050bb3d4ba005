// Puts its object into a post-process effect of the main camera.
using UnityEngine;

public class PPEffectTarget : MonoBehaviour
{
    public enum EffectTypes
    {
        None,
        Outline,
        Highlight,
        MotionBlur,
    }

    public EffectTypes effectType = EffectTypes.None;
    public Color color = Color.white;
    public float width = 0.005f;
    public float lifetime = -1f;

    PPEffect applied;
    EffectTypes appliedType = EffectTypes.None;

    void Update()
    {
        // Only a positive lifetime counts down; the default -1 keeps the effect until effectType
        // is changed.
        if (lifetime > 0f)
        {
            lifetime -= Time.deltaTime;
            if (lifetime <= 0f)
            {
                effectType = EffectTypes.None;
            }
        }
        // Wanted and applied types are compared every frame, so a change to effectType from
        // anywhere takes effect on the next Update.
        if (effectType != appliedType)
        {
            Apply();
        }
    }

    void Apply()
    {
        // Remove runs first so the object leaves its previous effect; appliedType is set even when
        // no main camera exists, so Apply is not retried every frame in that case.
        Remove();
        appliedType = effectType;
        Camera main = Camera.main;
        if (main == null)
        {
            return;
        }
        switch (effectType)
        {
            case EffectTypes.Outline:
                applied = main.gameObject.AddMissingComponent<FocusEffect>();
                // FocusEffect receives four extra values after the object, which end up in
                // TargetInfo.args.
                applied.AddObj(gameObject, color, width, Color.white, 0f);
                break;
            case EffectTypes.Highlight:
                applied = main.gameObject.AddMissingComponent<HighlightEffect>();
                applied.AddObj(gameObject, color);
                break;
            case EffectTypes.MotionBlur:
                applied = main.gameObject.AddMissingComponent<MotionBlurEffect>();
                applied.AddObj(gameObject);
                break;
        }
    }

    void Remove()
    {
        if (applied != null)
        {
            applied.RemoveObj(gameObject);
            applied = null;
        }
        appliedType = EffectTypes.None;
    }

    /// <summary>
    /// Leaving the effect on disable resets appliedType to None, so if the object is enabled again
    /// Update applies the effect anew.
    /// </summary>
    void OnDisable()
    {
        Remove();
    }
}
