/*
 * Moves a unit in straight lines without path finding; UpdateMovement runs a running step, a
 * moving step and a facing step each frame. RunTo only records a target and sets isRunning, and
 * the running step walks toward it at MoveSpeed while no spell is processing. MoveTo records a
 * second target that the moving step approaches at justMoveSpeed only during a spell while
 * timerJustMove is active and not timed out. Facing calls set targetRotation, and the facing step
 * blends the transform toward it.
 */
using UnityEngine;

public class NetNormalMovement : IMovementController
{
	protected Transform transform;
	protected Animator animator;
	GameUnit unit;
	/// <summary>
	/// RunTo destination; UpdateFacing also measures distance to it to pick the turn rate.
	/// </summary>
	Vector3 targetPosition;
	Quaternion targetRotation;
    Vector3 moveTargetPosition;

    bool isEndStop;
    bool isRunning;

	protected float stopDistance = 0.8f;
	private float minRecalcDistance = 0.35f;
	float rotateSpeed = 8f;
    private Vector3 vDir = Vector3.zero;

	public NetNormalMovement()
	{

	}

	public void ResetTargetMovePosition()
	{
        moveTargetPosition = unit.transform.position;
	}

	/// <summary>
	/// Must run before the other members, most of which dereference transform or unit.
	/// </summary>
	public void ResetMovement(Transform transform, Animator animator, GameUnit unit){
		this.transform = transform;
		this.animator = animator;
		this.unit = unit;
        targetRotation = transform.rotation;
	}

    public Vector3 GetDir(){
        if (animator == null){ return Vector3.zero; }
        vDir = (this.targetPosition - transform.position).normalized;
        return vDir;
    }

    public void CheckCompleteWalk()
    {
    }

    public void UpdateMovement()
	{
		UpdateRunningPath();
        UpdateMovingPath();
		UpdateFacing();
	}

    public Vector3 GetMoveDir(){
        if (animator == null){ return Vector3.zero; }
        return (this.moveTargetPosition - transform.position).normalized;
    }

    void UpdateMovingPath()
    {
        if (animator == null)
        {
            return;
        }

        if (!unit.isSpellProcessing)
        {
            return;
        }

        if (!unit.timerJustMove.IsActive() || unit.timerJustMove.IsTimeOut())
        {
            return;
        }

        Vector3 vDir = GetMoveDir();
        if (vDir != Vector3.zero)
        {
            Vector3 vMove = transform.position + vDir * unit.justMoveSpeed * Time.deltaTime;
            // The step is taken only when CheckBossObstacle returns null for both FightMgr.boss
            // and FightMgr.boss2 at the new position with 0.2.
            if (null == unit.CheckBossObstacle(FightMgr.boss, vMove, 0.2f) && null == unit.CheckBossObstacle(FightMgr.boss2, vMove, 0.2f))
            {
                unit.SetPosition(vMove, false);
            }
        }
    }

    void UpdateRunningPath()
	{
        if(animator == null)
        {
			return;
		}

        // During a spell the Run flag is cleared each frame but isRunning is kept, so the run
        // resumes once the spell ends.
        if (unit.isSpellProcessing)
        {
			animator.SetBool("Run", false);
		}
        else
        {
            if(isRunning)
            {
                float dis = Vector3.Distance(unit.transform.position, targetPosition);
                // Example: MoveSpeed 5 at 0.02 s per frame gives a step of 0.1, so a target 0.08
                // away is snapped onto instead of overshot.
                if (dis > unit.MoveSpeed * Time.deltaTime)
                {
                    FaceTo(targetPosition);
                    unit.SetPosition(unit.transform.position + GetDir() * unit.MoveSpeed * Time.deltaTime, false);

                    if (!unit.isRun && unit.animator.GetBool("isPlayRun"))
                    {
                        unit.PlayAnimation("Run", 0, 0);
                    }
                    animator.SetBool("Run", true);
                }
                else
                {
                    unit.SetPosition(targetPosition, false);
                    isRunning = false;
                    // The Run flag is cleared on arrival only when RunTo was given bEndStop;
                    // otherwise it stays set.
                    if(isEndStop)
                    {
                        animator.SetBool("Run", false);
                        isEndStop = false;
                    }
                }
            }
		}
	}

	void UpdateFacing(){
        if (this.unit is MachineOperatedUnit){ return; }
		float dist = (targetPosition - transform.position).magnitude;
		// Within 3 units of targetPosition the rate becomes 800; at 0.02 s per frame t is 16,
		// which Quaternion.Lerp clamps to 1, so the turn completes at once. Farther away t is
		// 0.16.
		float speed = rotateSpeed * ((dist < 3f) ? 100 : 1);

        // While timerJustFace is active and not timed out, justFaceAngleSpeed times 1.2 replaces
        // that rate.
        if (unit.timerJustFace.IsActive() && !unit.timerJustFace.IsTimeOut()) {
            speed = unit.justFaceAngleSpeed * 1.2f;
        }
		transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, (Time.deltaTime * speed));
	}

	public void FaceTo(Vector3 targetPos)
    {
        if (unit.IsDissociateStage)
        {
            return;
        }

        Vector3 vDir = targetPos - transform.position;
        if (vDir == Vector3.zero) { return; }
        // In X-only mode the direction keeps only x, whose sign sets the Mirror animator flag and
        // isMirrored; an x of zero counts as unmirrored.
        if (GameMode.IsXOnly())
        {
            vDir.z = 0;
            vDir.y = 0;
            if (vDir.x >= 0)
            {
                animator.SetBool("Mirror", false);
                unit.isMirrored = false;
            }
            else
            {
                animator.SetBool("Mirror", true);
                unit.isMirrored = true;
            }
        }

        // A target only above or along z leaves a zero vector after flattening, so LookRotation is
        // skipped.
        if (vDir == Vector3.zero) { return; }
        targetRotation = Quaternion.LookRotation(vDir);
		// Applies one blend step now, in addition to the per-frame one.
		UpdateFacing();
	}

    public void FaceToImmediate(Vector3 targetPos, bool ignoreXOnly = false)
    {
        Vector3 v = targetPos - transform.position;
        if (v == Vector3.zero)
        {
            return;
        }

        if (GameMode.IsXOnly())
        {
            v.z = 0;
            v.y = 0;
            if (v.x >= 0)
            {
                animator.SetBool("Mirror", false);
                unit.isMirrored = false;
            }
            else
            {
                animator.SetBool("Mirror", true);
                unit.isMirrored = true;
            }
        }
        v.y = 0;
        if (v == Vector3.zero)
        {
            return;
        }
        targetRotation = Quaternion.LookRotation(v);
        transform.rotation = targetRotation;
    }

	public void RunImmediate(Vector3 pos, Quaternion rot){
		targetPosition = pos;
		targetRotation = rot;
		transform.position = pos;
		transform.rotation = rot;
        isRunning = false;
	}

    /// <summary>
    /// Only records the request; stopDistance here affects only CheckPosition, and bUseNavMesh is
    /// not used.
    /// </summary>
    public bool RunTo(Vector3 targetPos, float stopDistance = 0.8f, bool bEndStop = false, bool bUseNavMesh = true)
    {
        isEndStop = bEndStop;
        targetPosition = targetPos;
        this.stopDistance = stopDistance;
        isRunning = true;

        return true;
    }

    public bool MoveTo(Vector3 targetPos, float stopDistance = 0.5f, bool EndStop = false, bool bUseNavMesh = true)
    {
        moveTargetPosition = targetPos;
        return true;
    }

    public bool IsStop()
	{
        return !isRunning;
	}

	public void Stop()
	{
        isRunning = false;
	}

    public bool CheckPosition(Vector3 targetPos){
        // Strictly less than, so a unit exactly stopDistance away has not arrived.
        return (transform.position - targetPos).magnitude < stopDistance;
    }

    public void SetStopDistance(float stopDistance = 0.8f){
        this.stopDistance = stopDistance;
    }

    /// <summary>
    /// Sets only the goal; UpdateFacing turns the transform toward it over the following frames.
    /// </summary>
    public void SetRotationImmediate(Quaternion rot){
        this.targetRotation = rot;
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
