/*
 * A Creature that cannot rotate, does not force-hide its HP bar, moves at speed 1.8 and ignores
 * throw-back and hit-back. InitFriendBoss reloads combat properties for a combat-property id and
 * then overrides the current HP with initHp.
 */
using UnityEngine;

public class GoldStageCreature : Creature {

	protected override void Start()
	{
		base.Start();

		canRotate = false;
		navAgent.avoidancePriority = 40;
		alwaysHideHpBar = false;
		SetMoveSpeed(1.8f);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

    public void InitFriendBoss(int combatPropId, float initHp, int level, string iconPath)
    {
        this.combatPropId = combatPropId;
        ResetCombatProperties();
        hp = initHp;
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }
}
