// Moves a UI effect to a point and then removes it.
using System;
using LuaInterface;
using UnityEngine;

public class UIEffectMovetoAnimation : MonoBehaviour
{
    public GameObject realEffectObject;
    public Action onFinish;
    public Vector3 movePos;
    public float moveSpeed = 1000f;

    public static void CreateUIEffectAndMovetoPosition(int resID, Transform parentTrans, Transform target, bool effectIsRotate, Action callBack = null)
    {
        if (parentTrans == null || target == null)
        {
            return;
        }
        // The target is converted into parentTrans's local space once, so later movement of the
        // target is not followed.
        Vector3 movePos = parentTrans.InverseTransformPoint(target.position);
        UIEffect.PlayAt(resID, parentTrans, (GameObject go) =>
        {
            if (go == null)
            {
                return;
            }
            if (effectIsRotate && movePos != Vector3.zero)
            {
                // Turns the effect about z to face its path: movePos (0, 100) gives atan2 of 90
                // degrees.
                go.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(movePos.y, movePos.x) * Mathf.Rad2Deg);
            }
            UIEffectMovetoAnimation anim = go.AddComponent<UIEffectMovetoAnimation>();
            anim.realEffectObject = go;
            anim.movePos = movePos;
            anim.onFinish = callBack;
        });
    }

    public static void CreateUIEffectAndMovetoPosition(int resID, Transform parentTrans, Transform target, bool effectIsRotate, LuaFunction callBack)
    {
        CreateUIEffectAndMovetoPosition(resID, parentTrans, target, effectIsRotate, callBack == null ? null : (Action)(() => callBack.Call()));
    }

    void Update()
    {
        // Moves at moveSpeed units per second; MoveTowards lands exactly on movePos, so the
        // equality below ends the move.
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, movePos, moveSpeed * Time.deltaTime);
        if (transform.localPosition != movePos)
        {
            return;
        }
        // Disabling stops further Updates in the time before the deferred Destroy takes effect.
        enabled = false;
        if (onFinish != null)
        {
            onFinish();
        }
        Destroy(realEffectObject != null ? realEffectObject : gameObject);
    }
}
