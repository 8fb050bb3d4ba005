// Tweens a float of its renderer's material, such as a dissolve amount, from one value to another.
using UnityEngine;

public class TweenMaterial : UITweener
{
    public string propertyName = "_Cutoff";
    public float from;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        Renderer r = GetComponent<Renderer>();
        if (r != null && r.material != null)
        {
            r.material.SetFloat(propertyName, from + (to - from) * factor);
        }
    }
}
