/*
 * Has no behaviour; both Unity callbacks are empty.
 */
using UnityEngine;

public class LevelPvP2RecruitingDoodad : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
