/*
 * A mount that trails a followed GameUnit and now and then plays a show-off animation. Each Update
 * stops it within 2.5 units of the target, runs toward the target beyond 5 units, and otherwise
 * leaves its motion unchanged. While autoShowOff is on, time spent not running builds up and fires
 * the Show trigger after a random 10 to 24 second wait.
 */
using UnityEngine;

public class Mount : GameUnit
{
	[System.NonSerialized]
	public bool autoShowOff = true;
	private float nextAutoSHowOffTime = 5.0f;

	public Transform bindPoint;

	private GameUnit following;
    private float autoShowOffTimer = 0;

	protected override void Start()
	{
		base.Start();

		bindPoint = TypeExtention.FindRecursively(transform, "pc00");
		navAgent.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;
		navAgent.avoidancePriority = 99;
        
		// The integer overload of Random.Range excludes the top value, so the wait is a whole
		// number from 10 to 24.
		nextAutoSHowOffTime = Random.Range(10, 25);
	}

	protected override void Update()
	{

        if (!isDead && following != null)
        {
            var fDist = (transform.position - following.transform.position).magnitude;
            if (fDist < 2.5f)
            {
                Stop();
            }
            else if (fDist > 5.0f)
            {
                RunTo(following.transform.position, 0.8f, false);
            }
        }

		if(autoShowOff)
		{
			if(animator.GetBool("Run"))
			{
				// Running resets the timer, so only an unbroken stretch of not running counts
				// toward a show-off.
				autoShowOffTimer = 0.0f;
			}
			else
			{
				autoShowOffTimer+=Time.deltaTime;
				if(autoShowOffTimer>nextAutoSHowOffTime)
				{
					autoShowOffTimer = 0;
					nextAutoSHowOffTime = Random.Range(10, 25);
                    ShowOff();
				}
			}
        }

		base.Update ();
	}

	public void ShowOff()
	{
		animator.SetTrigger ("Show");
	}

	public void Follow(GameUnit target)
	{
		following = target;
	}

	public void StopFollow()
	{
		following = null;
	}
}
