/*
 * Moves a unit in a straight line toward the RunTo target each frame, without NavMesh or corners.
 * RunTo sets the target and a level goal rotation. The running step advances at MoveSpeed and,
 * within stopDistance, clears Run and sets the target to the current position, which makes IsStop
 * true and leaves later steps idle. MoveTo, the moving step and the facing step do nothing, so
 * only FaceToImmediate, RunImmediate and SetTransformImmediate turn the transform.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShipMovement : IMovementController
{
	protected Transform transform;
	protected Animator animator;
	GameUnit unit;
	Vector3 targetPosition;
	Vector3 moveTargetPosition;
	Quaternion targetRotation;
	Queue<Vector3> corners;

	float moveStopDistance = 0.5f;
	protected float stopDistance = 0.8f;
	private float minRecalcDistance = 0.35f;
	float rotateSpeed = 8f;
	private bool lastTurnning = false;
    private bool IsStopCompletely = true;
    private Vector3 vDir = Vector3.zero;

	public ShipMovement()
	{

	}

	public void ResetTargetMovePosition()
	{
        moveTargetPosition = unit.transform.position;
	}

	public void ResetMovement(Transform transform, Animator animator, GameUnit unit){
		this.transform = transform;
		this.animator = animator;
		this.unit = unit;
        targetRotation = transform.rotation;

        // With the target at the current position, a newly set-up unit starts out stopped.
        targetPosition   = transform.position;
	}

    public Vector3 GetDir(){
        vDir = (this.targetPosition - transform.position).normalized;
        return vDir;
    }

    public Vector3 GetMoveDir(){
        return (this.targetPosition - transform.position).normalized;
    }

    public void CheckCompleteWalk()
    {
        IsStopCompletely = true;
    }

    public void UpdateMovement()
	{
		UpdateMovingPath();
		UpdateRunningPath();
		UpdateFacing();
	}
        
    

    void UpdateRunningPath()
	{
        // A zero direction means the unit is on its target; the animator is then left untouched.
        Vector3 vDir = GetDir();

        if (vDir != Vector3.zero)
        {
            Vector3 pos = transform.position - targetPosition;
            // Example: with stopDistance 0.8 and 0.5 left, the unit stops here, short of the
            // target, instead of snapping onto it.
            if (pos.magnitude < stopDistance) {
                animator.SetBool("Run", false);
                targetPosition = transform.position;
            } else {
                animator.SetBool("Run", true);

                // The direction keeps its y part, so the unit also rises or sinks toward the
                // target; only the goal rotation is flattened.
                Vector3 vMove = transform.position + vDir * unit.MoveSpeed * Time.deltaTime;
                unit.transform.position = vMove;
            }
        }
	}

	void UpdateMovingPath()
	{

	}

	void UpdateFacing(){
        
	}

	public void FaceTo(Vector3 targetPos)
	{
        Vector3 vDir = targetPos - transform.position;
        vDir.y = 0;

        if (vDir != Vector3.zero)
        {
            targetRotation = Quaternion.LookRotation(vDir);
        } 

		UpdateFacing();
	}

	public void FaceToImmediate(Vector3 targetPos, bool ignoreXOnly = false){
		Vector3 v = targetPos - transform.position;
		if(v == Vector3.zero){
			return;
		}

        v.y = 0;
        if (v == Vector3.zero) { return; }
        targetRotation = Quaternion.LookRotation(v);
		transform.rotation = targetRotation;
	}

	public void RunImmediate(Vector3 pos, Quaternion rot){
		corners = null;
		targetPosition = pos;
		targetRotation = rot;
		transform.position = pos;
		transform.rotation = rot;
	}

	public bool RunTo(Vector3 targetPos, float stopDistance = 0.8f, bool bEndStop = false, bool bUseNavMesh = true)
	{
        targetPosition = targetPos;
        this.stopDistance = stopDistance;

        Vector3 vDir = GetDir();
        vDir.y = 0;
        if (vDir != Vector3.zero)
        {
            targetRotation = Quaternion.LookRotation(vDir);
        }

        return true;
	}

    public bool MoveTo(Vector3 targetPos, float stopDistance = 0.5f, bool EndStop = false, bool bUseNavMesh = true)
    {
        return true;
    }

    public bool IsStop()
	{
		// Unity's Vector3 equality is approximate, and arrival assigns the current position to the
		// target, so this holds once stopped.
		return targetPosition == transform.position;
	}

	public void Stop()
	{
        targetPosition = transform.position;
		corners = null;
	}
    
    public bool CheckPosition(Vector3 targetPos){
        return (transform.position - targetPos).magnitude < stopDistance;
    }

    public void SetStopDistance(float stopDistance = 0.8f){
        this.stopDistance = stopDistance;
    }

    public void SetRotationImmediate(Quaternion rot){
        this.targetRotation = rot;
    }

    public void StopRotate(){
        this.targetRotation = this.transform.rotation;
    }

    /// <summary>
    /// Snaps both the transform and the goals, so the next running step finds a zero direction and
    /// stays idle.
    /// </summary>
    public void SetTransformImmediate(Transform ts){
        this.targetRotation = ts.rotation;
        this.transform.rotation = ts.rotation;
        this.targetPosition = ts.position;
        this.transform.position = ts.position;
    }
}
