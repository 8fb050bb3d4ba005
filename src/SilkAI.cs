/*
 * Draws a silk strand from the caster's nearer hand to the target by stretching and aiming this
 * object each frame. It destroys the object after 0.6 seconds, or as soon as the caster or target
 * is gone. Start reads both caster and target, so both are set before it runs.
 */
using UnityEngine;

/// <summary>
/// 蜘蛛丝
/// </summary>
public class SilkAI : MonoBehaviour
{
	//一直朝着该目标绘制丝线的过程
	[HideInInspector]
	public GameUnit target;
	
	//记录时间戳
	private float timeRecord;
	
	//蜘蛛技能发出的腕骨
	private Transform casterHand;
	
	//技能时间
    private float skillTime = 0.6f;
	
	//丝线伸展的比例
	private float proportion = 2f;
	
	//蜘蛛丝坐标偏移量
	private Vector3 targetOffset = new Vector3(0f,0.7f,0f);
	private Vector3 casterOffset = new Vector3(0f,0.7f,0f);
	
	//发出蜘蛛丝的单位
	[HideInInspector]
	public GameUnit caster;

	// Use this for initialization
	void Start ()
	{
		if(caster == null)
		{
			return;
		}
		Transform leftHand = caster.transform.FindRecursively("Bip01 L Hand")  ?? caster.transform;
		
		Transform rightHand = caster.transform.FindRecursively("Bip01 R Hand") ?? caster.transform;
		
		if(target != null)
		{
			float distLeft = (leftHand.position - target.transform.position).magnitude;
			float distRight = (rightHand.position - target.transform.position).magnitude;

			// The hand closer to the target is used, so left at 1.2 and right at 1.5 picks the
			// left hand, and a tie picks the right.
			casterHand = distLeft < distRight ? leftHand : rightHand;
			gameObject.transform.position = casterHand.position;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(target == null)
		{
			Destroy(gameObject);
			return;
		}
		if(caster == null)
		{
			Destroy(gameObject);
			return;	
		}

		timeRecord += Time.deltaTime;

		if(timeRecord >= skillTime)
		{
			Destroy(gameObject);
			return;
		}

		Vector3 diff = target.transform.position + targetOffset - casterHand.position;

		// Length along local z is the hand-to-target distance times proportion, so 3 units gives a
		// z scale of 6. Position is reset each frame so the strand stays on the animating hand.
		diff *= proportion;
		gameObject.transform.localScale = new Vector3(1f , 1f , diff.magnitude);
		
		gameObject.transform.rotation = Quaternion.LookRotation(diff);
		gameObject.transform.position = casterHand.position;
	}
}
