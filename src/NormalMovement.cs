/*
 * Moves a unit along NavMesh paths stored as a queue of corners that RunTo and MoveTo share. RunTo
 * fills it for normal running, which the running step follows at MoveSpeed while no spell is
 * processing and reports to FightMgr through SynUnitWalk. MoveTo fills it for movement during
 * spells, which the moving step follows at justMoveSpeed while timerJustMove is active.
 * UpdateMovement then blends the transform toward targetRotation. When no usable path exists, one
 * corner at the target, snapped to the NavMesh, takes the path's place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NormalMovement : IMovementController
{
	protected Transform transform;
	protected Animator animator;
	GameUnit unit;
	Vector3 targetPosition;
	Vector3 moveTargetPosition;
	Quaternion targetRotation;
	/// <summary>
	/// Remaining path points, front first; null means no path, and the update steps set it to null
	/// instead of leaving it empty.
	/// </summary>
	Queue<Vector3> corners;

	float moveStopDistance = 0.5f;
	protected float stopDistance = 0.8f;
	/// <summary>
	/// A new RunTo or MoveTo target closer than this to the current one keeps the existing path.
	/// </summary>
	private float minRecalcDistance = 0.35f;
	float rotateSpeed = 8f;
	/// <summary>
	/// Set while facing updates are skipped, so the next normal update starts from the current
	/// rotation instead of a stale goal.
	/// </summary>
	private bool lastTurnning = false;
    /// <summary>
    /// False while a run is in progress, so the stop is synced only once.
    /// </summary>
    private bool IsStopCompletely = true;
    private Vector3 vDir = Vector3.zero;

	public NormalMovement()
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
	}

    /// <summary>
    /// With two or more corners it heads to the front corner; otherwise it heads to targetPosition,
    /// which is the last corner of a NavMesh path. Example: with corners A and B left, it returns
    /// the direction to A.
    /// </summary>
    public Vector3 GetDir(){
        if (animator == null){ return Vector3.zero; }
        if (corners == null){
            vDir = (this.targetPosition - transform.position).normalized;    
        } else if (corners.Count <= 1) {
            vDir = (this.targetPosition - transform.position).normalized;
        } else {         
            vDir = (corners.Peek() - transform.position).normalized;
            if(vDir == Vector3.zero){
                vDir = (this.targetPosition - transform.position).normalized;
            }
        }
        return vDir;
    }

    public Vector3 GetMoveDir(){
        if (animator == null){ return Vector3.zero; }
        if (corners == null){
            return (this.moveTargetPosition - transform.position).normalized;
        } else if (corners.Count <= 1) {
            return (this.moveTargetPosition - transform.position).normalized;
        } else {         
            Vector3 v = corners.Peek() - transform.position;
            v = v.normalized;
            if(v == Vector3.zero){
                v = (this.targetPosition - transform.position).normalized;
            }
            return v;
        }
    }

    /// <summary>
    /// Marks the walk as finished, so the idle branch of the running step sends no further stop
    /// sync.
    /// </summary>
    public void CheckCompleteWalk()
    {
        IsStopCompletely = true;
    }

    public void UpdateMovement()
	{
		// Order matters: the running step drops the shared path during a spell, so the moving step
		// has to use it first in the same frame.
		UpdateMovingPath();
		UpdateRunningPath();
		UpdateFacing();
	}

	void UpdateRunningPath()
	{
		if(animator == null)
		{
			return;
		}

		if (unit.isSpellProcessing)
		{
			if (corners != null)
			{
				corners = null;
			}
			animator.SetBool("Run", false);
		}
		else
		{
			if (corners != null)
			{
                Vector3 vCur;
                // Drops every corner already within stopDistance, including a NavMesh path's first
                // corner, which is the start position.
                while (true)
                {
                    vCur = corners.Peek();
                    if(!CheckPosition(vCur))
                    {
                        break;
                    }
					corners.Dequeue();
					// Passing the last corner ends the run, clears Run and reports the stop.
					if (corners.Count == 0) {
						corners = null;
						animator.SetBool("Run", false);
                        FightMgr.Instance.SynUnitWalk(unit, true);
                        break;
					}          
				}

				if (corners != null)
				{
					FaceTo(vCur);

					if (!unit.isRun && unit.animator.GetBool("isPlayRun"))
					{
						unit.PlayAnimation("Run", 0, 0);
					}
					animator.SetBool("Run", true);

                    if (IsStopCompletely) IsStopCompletely = false;
                    Vector3 vDir = GetDir();
                    if (vDir != Vector3.zero)
                    {
                        Vector3 vMove = transform.position + vDir * unit.MoveSpeed * Time.deltaTime;
                        // If CheckBossObstacle finds either boss at the new position, the step is
                        // skipped but the unit still counts as running.
                        if (null == unit.CheckBossObstacle(FightMgr.boss, vMove, 0.2f) && null == unit.CheckBossObstacle(FightMgr.boss2, vMove, 0.2f))
						{
							unit.transform.position = vMove;
						}
                    }

                    // Sent on every frame the unit holds a path, even when the step was blocked.
                    FightMgr.Instance.SynUnitWalk(unit, false);
                }
			}
			else
			{
                // Reports the stop once after a run unless CheckCompleteWalk already marked it
                // complete.
                if (!IsStopCompletely) 
                {
                    IsStopCompletely = true;
                    FightMgr.Instance.SynUnitWalk(unit, true);
                }
                animator.SetBool("Run", false);
			}				
		}
	}

	void UpdateMovingPath()
	{
		if(animator == null)
		{
			return;
		}

		if (!unit.isSpellProcessing){
			return;
		}

		if (!unit.timerJustMove.IsActive() || unit.timerJustMove.IsTimeOut()){
			return;
		}

		if (corners != null){
			Vector3 vCur;
			while (true)
			{
				vCur = corners.Peek();
				// Uses moveStopDistance, 0.5 unless MoveTo passed another value, rather than
				// stopDistance.
				if ((transform.position - vCur).magnitude < moveStopDistance)
				{
					corners.Dequeue();
					if (corners.Count == 0)
					{
						corners = null;
						break;
					}
				}
                else{
                    break;
                }
			}
            if (corners == null)
            {
                return;
            }
            Vector3 vDir = GetMoveDir();
            if (vDir != Vector3.zero)
			{
                Vector3 vMove = transform.position + vDir * unit.justMoveSpeed * Time.deltaTime;
                if( null == unit.CheckBossObstacle(FightMgr.boss, vMove, 0.2f) && null == unit.CheckBossObstacle(FightMgr.boss2, vMove, 0.2f) )
				{
                    // This step moves through SetPosition and syncs through SynUnitMove only when
                    // the step is taken.
                    unit.SetPosition(vMove, false);
                    FightMgr.Instance.SynUnitMove(unit, false);
				}
			}
		}
	}

	void UpdateFacing(){
		if (this.unit is MachineOperatedUnit){
			lastTurnning = true;
			return;
		}

        if (unit.IsIgnoreUpdateFacing)
        {
            lastTurnning = true;
            return;
        }

		if (lastTurnning){
			targetRotation = transform.rotation;
			lastTurnning = false;
		}
		float dist = (targetPosition - transform.position).magnitude;
		float speed = rotateSpeed * ((dist < 3f) ? 100 : 1);
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, (Time.deltaTime * speed));
	}

	public void FaceTo(Vector3 targetPos)
	{
        if (unit.IsDissociateStage){
            return;
        }

        // While a path exists the direction comes from the path and targetPos is ignored.
        Vector3 vDir = GetDir();
        if (corners == null) {
            vDir = (targetPos - transform.position).normalized;
        }
        if (vDir == Vector3.zero) { return ; }
        if (GameMode.IsXOnly()){
            vDir.z = 0;
            vDir.y = 0;
            if (vDir.x >= 0){
                animator.SetBool("Mirror", false);
                unit.isMirrored = false;
            } else {
                animator.SetBool("Mirror", true);
                unit.isMirrored = true;
            }
        }

        // Flattened so the unit stays upright; a purely vertical direction leaves nothing to face.
        vDir.y = 0;
		if (vDir == Vector3.zero) {return ;}
        targetRotation = Quaternion.LookRotation(vDir);
		UpdateFacing();
	}

	public void FaceToImmediate(Vector3 targetPos, bool ignoreXOnly = false){
		Vector3 v = targetPos - transform.position;
		if(v == Vector3.zero){
			return;
		}
        // ignoreXOnly skips mirroring and keeps the z component.
        if (!ignoreXOnly && GameMode.IsXOnly()){
            v.z = 0;
            v.y = 0;
            if (v.x >= 0){
                animator.SetBool("Mirror", false);
                unit.isMirrored = false;
            } else {
                animator.SetBool("Mirror", true);
                unit.isMirrored = true;
            }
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
		// Example: while running to (10,0,0), a new request for (10,0,0.3) is 0.3 away, under
		// 0.35, so the path and stopDistance stay unchanged.
		if (corners != null && corners.Count > 0){
			float dis = (targetPos - this.targetPosition).magnitude;
			if (dis < minRecalcDistance)
				return true;
		}
		
		NavMeshPath navpath = new NavMeshPath();
		bool ret = NavMesh.CalculatePath(transform.position, targetPos, NavMesh.AllAreas, navpath);
        // Falls back to a straight line when no valid path exists, the NavMeshAgent is disabled or
        // the caller passes false for bUseNavMesh.
        if (!ret || navpath.status == NavMeshPathStatus.PathInvalid || !unit.navAgent.enabled || !bUseNavMesh){
            NavMeshHit hit;
            // Moves the target to the nearest NavMesh point within 5 units if one is found.
            if (NavMesh.SamplePosition(targetPos, out hit, 5f, NavMesh.AllAreas))
            {
                targetPos = hit.position;
            }

            corners = new Queue<Vector3>(new Vector3[] { targetPos });

            targetPosition = targetPos;
            this.stopDistance = stopDistance;

            // Only this branch starts the Run animation and turns the unit now; with a NavMesh
            // path the running step does that.
            if (unit.animator.GetBool("isPlayRun"))
            {
                unit.PlayAnimation("Run", 0, 0);
            }
            if (corners.Count > 0)
            {
                unit.FaceTo(corners.Peek());
            }

            return true;            
        }
		targetPosition = navpath.corners[navpath.corners.Length - 1];
		this.stopDistance = stopDistance;
		corners = new Queue<Vector3>(navpath.corners);
		return true;
	}

	public bool MoveTo(Vector3 targetPos, float stopDistance = 0.5f, bool EndStop = false, bool bUseNavMesh = true)
	{
		if (corners != null && corners.Count > 0)
		{
			float dis = (targetPos - this.moveTargetPosition).magnitude;
			if (dis < minRecalcDistance)
				return true;
		}

		NavMeshPath navpath = new NavMeshPath();
		bool ret = NavMesh.CalculatePath(transform.position, targetPos, NavMesh.AllAreas, navpath);
		if (!ret || navpath.status == NavMeshPathStatus.PathInvalid || !unit.navAgent.enabled || !bUseNavMesh)
		{
			NavMeshHit hit;
			if (NavMesh.SamplePosition(targetPos, out hit, 5f, NavMesh.AllAreas))
			{
				targetPos = hit.position;
			}

			corners = new Queue<Vector3>(new Vector3[] { targetPos });
			// Only the MoveTo target and radius change; targetPosition keeps the last RunTo goal.
			moveTargetPosition = targetPos;
			moveStopDistance = stopDistance;
			return true;
		}
		moveTargetPosition = navpath.corners[navpath.corners.Length - 1];
		moveStopDistance = stopDistance;
		corners = new Queue<Vector3>(navpath.corners);
		return true;
	}

	public bool IsStop()
	{
		return corners == null;
	}

	public void Stop()
	{
		if (transform != null) {
			// With targetPosition at the current spot, the facing step uses its fast rate.
			targetPosition = transform.position;
		}
		corners = null;
	}

    public bool CheckPosition(Vector3 targetPos){
        return (transform.position - targetPos).magnitude < stopDistance;
    }

    public void SetStopDistance(float stopDistance = 0.8f){
        this.stopDistance = stopDistance;
    }

    /// <summary>
    /// This also turns the transform at once.
    /// </summary>
    public void SetRotationImmediate(Quaternion rot){
        this.targetRotation = rot;
        this.transform.rotation = rot;
    }

    public void StopRotate(){
        this.targetRotation = this.transform.rotation;
    }

    public void SetTransformImmediate(Transform ts){
        this.targetRotation = ts.rotation;
        this.transform.rotation = ts.rotation;
        this.targetPosition = ts.position;
        this.transform.position = ts.position;
    }
}
