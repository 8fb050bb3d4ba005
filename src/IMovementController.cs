/*
 * Defines the movement controller contract; ResetMovement is the only member taking the Transform,
 * Animator and GameUnit, so an implementation receives them through it alone.
 */
using UnityEngine;

public interface IMovementController
{
    void ResetMovement(Transform transform, Animator animator, GameUnit unit);
    void UpdateMovement();
    void FaceTo(Vector3 targetPos);
    void FaceToImmediate(Vector3 targetPos, bool ignoreXOnly = false);
    void RunImmediate(Vector3 pos, Quaternion rot);
    bool RunTo(Vector3 targetPos, float stopDistance,bool bEndStop = false, bool bUseNavMesh = true);
    void Stop();
    bool CheckPosition(Vector3 targetPos);
    /// <summary>
    /// The default stop distance is 0.8 here but 0.5 in MoveTo; defaults are bound at the call site
    /// from this interface type.
    /// </summary>
    void SetStopDistance(float stopDistance = 0.8f);
    Vector3 GetDir();
    bool IsStop();
    void CheckCompleteWalk();
    bool MoveTo(Vector3 targetPos, float stopDistance = 0.5f, bool EndStop = false, bool bUseNavMesh = true);
    void ResetTargetMovePosition();
    void SetRotationImmediate(Quaternion rot);

    void StopRotate();
    void SetTransformImmediate(Transform ts);
}
