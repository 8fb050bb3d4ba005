/*
 * Replays every child particle system and legacy Animation, including those on inactive objects,
 * either once or looped. In once mode it also jumps the assigned Animator straight to a named
 * state. Start plays once automatically, and both modes can also be run from the component's
 * context menu.
 */
using UnityEngine;

public class ParticleAndAnimation : MonoBehaviour {

    /// <summary>
    /// animator
    /// </summary>
    public Animator mAnimator;
    /// <summary>
    /// 状态名
    /// </summary>
    public string StateName;

    private void Start()
    {
        PlayOnce();
    }

    [ContextMenu("Play Loop")]
    public void PlayLoop()
    {
        var particleSystems = GetComponentsInChildren<ParticleSystem>(true);

        foreach (var item in particleSystems)
        {
            // Loop is set before Play so the restarted effect already uses the chosen mode.
            item.loop = true;
            item.Play();
        }

        {
            var animations = GetComponentsInChildren<Animation>(true);
            foreach (var item in animations)
            {
                item.wrapMode = WrapMode.Loop;
                item.Play();
            }
        }
    }

    [ContextMenu("Play Once")]
    public void PlayOnce()
    {
        var particleSystems = GetComponentsInChildren<ParticleSystem>(true);

        foreach (var item in particleSystems)
        {
            item.loop = false;
            item.Play();
        }

        {
            var animations = GetComponentsInChildren<Animation>(true);
            foreach (var item in animations)
            {
                item.wrapMode = WrapMode.Once;
                item.Play();
            }
        }

        {
            // A crossfade of 0 switches to StateName at once. AnimatorMoveSender on the Animator's
            // object is enabled first if present.
            if (mAnimator != null)
            {
                var moveSender = mAnimator.gameObject.GetComponent<AnimatorMoveSender>();
                if (moveSender != null)
                {
                    moveSender.enabled = true;
                }
                mAnimator.CrossFade(StateName, 0f);
            }
        }
    }
}
