/*
 * Forwards Unity's root-motion callback from the Animator on this object to its owning GameUnit,
 * either directly or with SendMessageUpwards. In the city scene it turns root motion off and
 * removes itself.
 */
using UnityEngine;

public class AnimatorMoveSender : MonoBehaviour
{
    Animator animator = null;

    //使用SendMessageUpwards发送OnCustomAnimatorMove消息
    public bool sendUpwards = false;

    void Awake()
    {
        animator = GetComponent<Animator>();

        // In the city scene root motion is switched off and the component destroys itself, so
        // there is nothing to forward there.
        if (Scene.IsInCity())
        {
            animator.applyRootMotion = false;
            Destroy(this);
        }
    }

    [HideInInspector]
    public float lastEnableTime;

    /// <summary>
    /// True once more than one second has passed since lastEnableTime. For example, enabled at
    /// 10.0, it returns true from about 11.01 on.
    /// </summary>
    public bool IsCanDisable()
    {
        return (Time.time - lastEnableTime) > 1f;
    }

    GameUnit gameUnit;
    public void Init(GameUnit owner)
    {
        gameUnit = owner;
        if (gameUnit != null)
            gameUnit.moveSender = this;
    }

    void OnAnimatorMove()
    {
        // Because this component defines OnAnimatorMove, Unity hands root motion to it instead of
        // moving the transform itself. Until Init gives it an owner, nothing moves.
        if (gameUnit == null)
            return;

        if (animator)
        {
            if (sendUpwards)
                SendMessageUpwards("OnCustomAnimatorMove", animator, SendMessageOptions.DontRequireReceiver);
            else
                gameUnit.OnCustomAnimatorMove(animator);
        }
    }
}
