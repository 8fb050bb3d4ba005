/*
 * Defines numbered class, career and number-format choices; CAREER_TYPE alone has a zero member.
 */
using UnityEngine;

// 玩家类型
public enum CLASS
{
	CLASS_WARRIAL	= 1,
	CLASS_BOW		= 2,
	CLASS_MAGIC		= 3,
};

// 职业类型
public enum CAREER_TYPE
{
	NONE				= 0,
	Storm				= 1,
	Strategy			= 2,
	Natural				= 3,
};

public enum NUM_FORMAT
{
	NUM		= 1,
	MMSS	= 2,
}
