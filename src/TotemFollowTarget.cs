/*
 * Moves this object to the target's position every frame while a target is set.
 */
using UnityEngine;
//挂在法术表现即定时道具上。目标是他的法术释放者
public class TotemFollowTarget : MonoBehaviour {
	public Transform target;
	void Update () {

		if(target != null) 
		{
			//跟随施法者位置
			transform.position = target.position;
		}
	}
}
