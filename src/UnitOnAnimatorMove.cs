/*
 * Relays Unity's OnAnimatorMove callback from this object's Animator to an IAnimatorMove set
 * through Init, and reports whether more than one second has passed since lastEnableTime, which
 * callers set.
 */
using UnityEngine;

public interface IAnimatorMove
{
    void OnAnimatorMove();
}

public class UnitOnAnimatorMove : MonoBehaviour
{
    Animator animator;
    public IAnimatorMove move;
    [HideInInspector]
    public float lastEnableTime;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public bool IsCanDisable()
    {
        return Time.time - lastEnableTime > 1f;
    }


    public void Init(IAnimatorMove move)
    {
        this.move = move;
    }

    void OnAnimatorMove()
    {
        if (move != null)
            move.OnAnimatorMove();
    }
}
