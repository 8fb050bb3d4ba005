/*
 * Moves a scripted scene character and plays its poses on scenario commands. Awake makes sure a
 * NavMeshAgent and CharacterController exist and starts loading the avatar model asynchronously. A
 * pending pose, the visibility flag and any binding are reapplied in the load callback. A move
 * command drops the target onto the Floor layer, has the agent compute a path and splits it into a
 * waypoint queue. Each frame Update moves the body by the animator's root-motion delta, turns
 * toward the current waypoint and advances the queue, going back to idle at the end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ScenarioCreatureController : ScenarioController 
{
	public int AvatarId;

	/// <summary>
	/// When set, the Avatar getter disables the AnimatorMoveSender under this object the first time
	/// the animator is found.
	/// </summary>
	public bool DisableAnimationSend;

	private GameObject avatarObj; 					// Avatar object

	private GameObject bindObj;						// binding object

	NavMeshAgent agent;		  						// Navmesh agent automate path finding

	protected CharacterController characterController;		// CharacterController

	private Vector3 destPos;                          // destination

	private Vector3 last_hitPoint;

	private string bindPoint = string.Empty;          // bind point name

    private float minSyncDistance = 0.1f;               // min sync pos distance

    private float maxSyncDistance = 5f;                 // max sync pos distance
	
	private Queue<Vector3> pathPoints = new Queue<Vector3>(); // path points

	private bool stopped = false;						// stopped

	private string lastPoseName = string.Empty;			// last pose name

	private string curPoseName = string.Empty;			// cur pose name

	private bool showAvatar = true;						// show avatar

	
	protected Animator avatar;							// main Avatar Animaotr
	/// <summary>
	/// Looks the Animator up lazily because the model is attached by an asynchronous load; while
	/// none is found it returns null and searches again on the next access. AlwaysAnimate keeps it
	/// updating when off screen.
	/// </summary>
	protected Animator Avatar
	{
		get{
			if (avatar == null)
			{
				avatar = transform.GetComponentInChildren<UnityEngine.Animator>();
				if (avatar != null)
				{
					avatar.cullingMode = AnimatorCullingMode.AlwaysAnimate;
					
					if(DisableAnimationSend)
					{
						AnimatorMoveSender sender = transform.GetComponentInChildren<AnimatorMoveSender>();
						sender.enabled=false;
					}
				}
			}
			return avatar;
		}
	}
	
	private Vector3? animatorDeltaPostion;

	
	void Awake()
	{
		agent = NGUITools.AddMissingComponent<NavMeshAgent>(gameObject);
		characterController = NGUITools.AddMissingComponent<CharacterController>(gameObject);
		
		CreateAvatar(AvatarId);
	}

    void Start() {
		// With the destination at the current position, the first Move sees an arrival with an
		// empty queue and switches to the idle pose.
		destPos = transform.position;
		
		if(agent!=null)
		{
			agent.updatePosition = true;
			agent.updateRotation = false;
		}
	}


    void OnDestroy() {
        if (avatarObj != null) {
            Destroy(avatarObj);
        }
        avatarObj = null;
    }
	
	void OnPlay()
    {
		stopped = false;
		SetSpeed(1);
    }
	
	void OnStop()
	{
		stopped = true;
		SetSpeed(0);
	}
	
	void Update ()
	{
		if(stopped)
			return;
		
		// Position comes from animation root motion, not from agent steering; turning only happens
		// once a delta has been reported.
		if(animatorDeltaPostion!=null)
		{
			if(characterController!=null)
			{
				if(animatorDeltaPostion!=null)
				{
					characterController.Move(animatorDeltaPostion.Value);
				}
			}
			
			Rotate();
		}
		
		if(agent!=null)
		{
			if(characterController!=null)
			{
				Move();
			}
		}
	}
	
	void Move()
	{
		Vector2 planeDistance;
		planeDistance = new Vector2(this.transform.position.x - destPos.x, this.transform.position.z - destPos.z);
		// Arrival is a squared horizontal distance of 0.2 or less, about 0.45 units: an offset of
		// (0.3, 0.3) gives 0.18 and counts as arrived.
		if( planeDistance.SqrMagnitude() <= 0.2f )
        {
			if(pathPoints.Count>0)
            {
                destPos = pathPoints.Dequeue();
            }
            else
            {
                SetPose("sc_idle");
            }
		}
	}
	
	/// <summary>
	/// Stores the animator's per-frame delta for Update; clearing it while stopped keeps a stale
	/// delta from being applied right after a resume.
	/// </summary>
	void OnCustomAnimatorMove(Animator animator)
	{
        if(stopped)
		{
			animatorDeltaPostion = null;
			return;
		}
		animatorDeltaPostion = animator.deltaPosition;
	}
	
	void Rotate()
	{
		// Destination in local space, so Atan2(x, z) is the yaw still needed: a point straight to
		// the right gives 90 degrees.
		Vector3 targetDir = base.transform.InverseTransformPoint(destPos);
		float angle = Mathf.Atan2(targetDir.x,targetDir.z) * Mathf.Rad2Deg;
		
		// Turns by a frame-rate-scaled fraction of the remaining angle: at 60 fps the factor is
		// about 0.17, so 15 of 90 degrees this frame; above 0.1 s per frame Lerp clamps and the
		// whole angle is applied.
		Vector3 relative = Vector3.Lerp(new Vector3(0,0,0),new Vector3(0,angle,0),Time.deltaTime*10);
		base.transform.Rotate(relative);
	}

    /// <summary>
    /// Rebuilds the waypoint queue from the agent's path, dropping corners within minSyncDistance
    /// and inserting points so consecutive waypoints are at most maxSyncDistance apart; a path with
    /// no corners leaves the queue empty.
    /// </summary>
    void UpdatePath(Vector3 targetPos) {
		if((agent == null) || (characterController==null))
			return;
		
        // calc path
        NavMeshPath navPath = new NavMeshPath();
        agent.CalculatePath(targetPos, navPath);
        pathPoints.Clear();
        Vector3 curPos = transform.position;
        foreach (Vector3 point in navPath.corners)
        {
            float dist = Vector3.Distance(curPos, point);
            if (dist < minSyncDistance)
            {
                curPos = point;
                continue;
            }
            else if (dist > maxSyncDistance)
            {
                // Example: a 12-unit segment gives spoint 2, queuing points 5 and 10 units along
                // it before the corner itself at 12.
                var spoint = (int)(dist / maxSyncDistance);
                for (int i = 1; i <= spoint; ++i)
                {
                    var offset = point - curPos;
                    var temp = curPos + offset.normalized * maxSyncDistance * i;
                    pathPoints.Enqueue(temp);
                }
            }
     
            pathPoints.Enqueue(point);
            curPos = point;
        }
    }
	
	/// <summary>
	/// Requests made before the Animator exists wait in lastPoseName; null or empty names are
	/// ignored, so replaying an empty pending pose does nothing.
	/// </summary>
	void SetPose(string name) {
        if (curPoseName == name )
        {
            return;
        }

        if (!string.IsNullOrEmpty(name)) {
            if (Avatar != null) {
                Avatar.CrossFade(name, 0.01f);
                curPoseName = name;
                lastPoseName = string.Empty;
            } else {
                lastPoseName = name;
            }
        }
	}

	void CreateAvatar(int entry) {
        AvatarTemplate tb = TemplateDict<int, AvatarTemplate>.GetTemplate(entry);
        if (tb != null) {
            AvatarLoader.LoadBy(this.gameObject, tb, delegate(GameObject asserGo) {
                if (asserGo == null) {
                    return;
                }
                if (avatarObj != null) {
                    Destroy(avatarObj);
                }
                avatarObj = asserGo;

                Transform holder = this.gameObject.transform.Find("Avatar");
                // if no Dummy named "Avatar", get the dummy root.
                if (holder == null) {
                    holder = this.gameObject.transform;
                }
                avatarObj.transform.AttachTo(holder);

                avatarObj.SetLayerRecursively(this.gameObject.layer, false);

                AnimatorMoveSender send = NGUITools.AddMissingComponent<AnimatorMoveSender>(avatarObj);
                send.sendUpwards = true;
                // Now that the model exists, the pending pose, binding and visibility are
                // reapplied; TryBind re-attaches the bound object so it can find its bone in the
                // new model.
                SetPose(lastPoseName);
                TryBind();
                ShowAvatar(showAvatar);

            });
        }
	}

	void ShowAvatar(bool bShow)
	{
        if (avatarObj == null) {
            return;
        }

		if(bShow)
		{	
			// visible
			avatarObj.SetLayerRecursively(LayerMask.NameToLayer("Scenarios"), false);
		}
		else
		{
			// invisible
			avatarObj.SetLayerRecursively(LayerMask.NameToLayer("Invisible"), false);
		}
	}
	
	void SetSpeed(float speed)
	{
		if(Avatar!=null)
		{
				Avatar.speed = speed;
		}
	}
	
	/// <summary>
	/// Attaches the bound object to the bind point bone searched through the whole hierarchy,
	/// falling back to this object's root when no such bone exists, for example before the model
	/// has loaded.
	/// </summary>
	void TryBind()
	{
		if(bindObj!=null)
        {
            Transform bindBone = gameObject.transform.FindRecursively(bindPoint);
            if (bindBone == null)
            {
                bindBone = gameObject.transform;
            }
            bindObj.transform.AttachTo(bindBone);
            
            bindObj.SetLayerRecursively(gameObject.layer, false);
		}
	}
	
    /// <summary>
    /// Binds an extra model from template id at bone bp; an id with no template removes the current
    /// binding instead. A null load result keeps the old binding.
    /// </summary>
    public void SCENARIO_Bind(int id, string bp)
    {
        AvatarTemplate tb = TemplateDict<int, AvatarTemplate>.GetTemplate(id);
        if (tb == null) {
            // unbind
            if (bindObj != null) {
                Destroy(bindObj);
                bindObj = null;
            }
            return;
        }

        AssetLoader.LoadBy(this.gameObject, tb.avatarPath, delegate(UnityEngine.Object asset) {

            if (asset == null) {
                return;
            }

            // destroy old Obj;
            if (bindObj != null) {
                Destroy(bindObj);
                bindObj = null;
            }

            // create new bindObj
            bindObj = Object.Instantiate(asset, transform.position, transform.rotation) as GameObject;
            bindPoint = bp;

            TryBind();
        });
	}
	
	
    public void SCENARIO_ShowPose(string name) {
        SetPose(name);
	}

    public void SCENARIO_MoveToTarget(Transform target) {
		SCENARIO_MotionTo(target.transform.position);
	}

    public void SCENARIO_MoveTo(Vector3 targetPos) {
        SCENARIO_MotionTo(targetPos);
	}

    public void SCENARIO_MotionTo(Vector3 targetPos) {
        if ((agent == null) || (characterController == null))
        {
            return;
        }

        // Set before the raycast, so the walk pose shows even when no floor is hit; Move returns
        // to idle at the final waypoint.
        SetPose("sc_walk");

        // The ray starts 20 units above the target and reaches 100 units down, only against the
        // Floor layer, so floor from 20 above to 80 below the target is found.
        Ray ray = new Ray(new Vector3(targetPos.x, targetPos.y + 20f, targetPos.z), new Vector3(0, -1, 0));
        RaycastHit hit;
        Vector3? foundPos = null;
        if (Physics.Raycast(ray, out hit, 100, 1 << LayerMask.NameToLayer("Floor")))
        {
            foundPos = hit.point;
        }

        if (foundPos != null)
        {
            UpdatePath(foundPos.Value);

            if (pathPoints.Count > 0)
            {
                destPos = pathPoints.Dequeue();
            }
        }

	}
    public void SCENARIO_CreateEffect1(int id, Vector3 targetPos) {
		EffectCreator.CreateEffectAt(id, targetPos, Vector3.zero, null);
	}

    public void SCENARIO_CreateEffect2(int id, Transform target) {
		EffectCreator.CreateEffectAt(id, target.position, target.eulerAngles, null);
	}

    public void SCENARIO_CreateEffect3(int id, string bp) {
		EffectCreator.CreateEffectAt(id, transform, bp, null);
	}

    public void SCENARIO_Show(bool bShow) { 
        // Stored before the null check so a model that loads later picks it up in the CreateAvatar
        // callback.
        showAvatar = bShow;
        if (avatarObj == null) {
            return;
        }
        ShowAvatar(showAvatar);
	}
}
