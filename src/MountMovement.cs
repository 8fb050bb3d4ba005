/*
 * Passes facing, running and position checks to the unit's current mount and keeps only the unit
 * from ResetMovement. No path, stop distance or rotation state is held here: GetDir is always zero
 * and IsStop always false.
 */
using UnityEngine;

public class MountMovement : IMovementController
{
	GameUnit unit;

	public MountMovement()
	{

	}

	public void ResetTargetMovePosition()
	{
	}

	public void ResetMovement(Transform transform, Animator animator, GameUnit unit){
		this.unit = unit;
	}

	public void CheckCompleteWalk()
	{
	}

	public void UpdateMovement()
	{
	}

	public Vector3 GetDir()
	{
		return Vector3.zero;
	}

	public bool IsStop()
	{
		return false;
	}

	public void FaceTo(Vector3 targetPos)
	{
		// Needs ResetMovement to have run and a current mount; only Stop checks both for null.
		unit.curMount.FaceTo(targetPos);
	}

	public void FaceToImmediate(Vector3 targetPos, bool ignoreXOnly = false){
		unit.curMount.FaceToImmediate(targetPos);
	}

	public void RunImmediate(Vector3 pos, Quaternion rot){
		unit.curMount.RunImmediate(pos, rot);
	}

	public bool RunTo(Vector3 targetPos, float stopDistance = 0.8f, bool bEndStop = false, bool bUseNavMesh = true)
	{
		// bEndStop is replaced by false and bUseNavMesh is not passed on.
		return unit.curMount.RunTo(targetPos, stopDistance, false);
	}

	public bool MoveTo(Vector3 targetPos, float stopDistance = 0.5f, bool EndStop = false, bool bUseNavMesh = true)
	{
		return unit.curMount.MoveTo(targetPos, stopDistance, false);
	}

	public void Stop(){
		if(unit != null && unit.curMount != null){
			unit.curMount.Stop();
		}
	}

	public bool CheckPosition(Vector3 targetPos){
		return unit.curMount.CheckPosition(targetPos);
	}

	public void SetStopDistance(float stopDistance = 0.8f)
	{
	}

	public void SetRotationImmediate(Quaternion rot){
		unit.curMount.SetRotationImmediate(rot);
	}

	public void StopRotate()
	{
	}

	public void SetTransformImmediate(Transform ts)
	{
	}
}
