/*
 * Hits every enemy inside a rectangle in front of the caster, width by length. The spell can also
 * turn the caster first, toward the joystick direction or the best-placed enemy. At start it plays
 * the state and applies optional buffs to the caster or to nearby friends, sending buff messages
 * when damage is calculated by the server. Hits are resolved in one of two ways. Locally,
 * HitTargetInLocal, OnHitForward and OnHitBack deal damage. Through the server, HitTargetInServer
 * sends the list of target pids and HitTargetFromServer applies the results. In every hit loop
 * that plays a sound, the sound plays at most once per pass, on the first unit actually hit.
 */
using msg;
using UnityEngine;

public class RectDamageSpell : NormalSpellBase
{
	public string stateName = "StateName";

	/// <summary>
	/// Depth used only by IsTargetInSpecificRange and reported through spellRantrge; hits and
	/// IsTargetInRange use length instead.
	/// </summary>
	public float range = 3f;

	public float width = 2f;

	public float length = 5f;

	public SpellEffectBase additionalEffect;

	public int hurtEffectId;

	public int soundId;

	public SpellEffectBase EffectOnCaster;

	public SpellEffectBase EffectOnCasterFriend;

	/// <summary>
	/// Radius used to find friends for EffectOnCasterFriend outside PK battle.
	/// </summary>
	public float rangeEffectOnCasterFriend = 1f;

	public bool isUseRange;

	public bool isTurn;

	public override float spellRantrge => range;

	public override void Init(GameUnit caster)
	{
		base.Init(caster);
		InitSpellEffectFormulaFloat(additionalEffect);
		InitSpellEffectFormulaFloat(EffectOnCaster);
		InitSpellEffectFormulaFloat(EffectOnCasterFriend);
	}

	protected override void OnInterrupt()
	{
		// Only the caster's own unit sends the break message.
		if (caster.IsSelf())
		{
			MsgSkill msgSkill = new MsgSkill();
			msgSkill.CreateSkillBreak(caster.pid, skillentry);
			msgSkill.SendMsg();
		}
	}

	public override void OnSynBreak()
	{
	}

	protected override void OnSpellFace()
	{
		// Turning happens only when isTurn is set.
		if (!isTurn)
		{
			return;
		}
		// The joystick direction is used only for the active warrior while the joystick is
		// working. In PK battle, a combination sub-spell keeps it only when it is the first spell
		// of the caster's current combination.
		bool useJoystick = caster == FightMgr.Instance.activeWarrior && KofJoystickEvent.IsWorking();
		if (ControllerPKBattle.Instance != null && combinSubSpell)
		{
			CombinationSpell curCombiSpells = caster.curCombiSpells as CombinationSpell;
			if (curCombiSpells != null)
			{
				if (curCombiSpells.vecSpells.Length <= 0 || !(curCombiSpells.vecSpells[0] == this))
				{
					useJoystick = false;
				}
			}
			else
			{
				useJoystick = false;
			}
		}
		if (useJoystick)
		{
			Vector3 direction = KofJoystickEvent.VelocityDir();
			caster.FaceToImmediate(caster.transform.position + direction);
			return;
		}
		// Enemies are searched within radius length, a circle rather than the hit rectangle.
		GameUnit[] enemies = caster.FindEnemiesInRadius(length);
		if (enemies.Length <= 0)
		{
			return;
		}
		if (enemies.Length >= 2)
		{
			float bestAngle = 360f;
			float secondAngle = 360f;
			int bestIndex = -1;
			int secondIndex = -1;
			// Finds the two enemies with the smallest angle to the caster's forward direction,
			// skipping null or dead ones.
			for (int i = 0; i < enemies.Length; i++)
			{
				if (!(enemies[i] == null) && !enemies[i].isDead)
				{
					float angle = Vector3.Angle(caster.transform.forward, enemies[i].transform.position - caster.transform.position);
					if (angle < bestAngle)
					{
						secondAngle = bestAngle;
						secondIndex = bestIndex;
						bestAngle = angle;
						bestIndex = i;
					}
					else if (angle < secondAngle)
					{
						secondAngle = angle;
						secondIndex = i;
					}
				}
			}
			if (bestIndex == -1)
			{
				return;
			}
			if (secondIndex == -1)
			{
				caster.FaceToImmediate(enemies[bestIndex].transform.position);
			}
			else if (Mathf.Abs(bestAngle - secondAngle) < faceToAngle)
			{
				int faceIndex = (((enemies[bestIndex].transform.position - caster.transform.position).magnitude > (enemies[secondIndex].transform.position - caster.transform.position).magnitude) ? secondIndex : bestIndex);
				caster.FaceToImmediate(enemies[faceIndex].transform.position);
			}
			else
			{
				caster.FaceToImmediate(enemies[bestIndex].transform.position);
			}
		}
		else if (enemies[0] != null)
		{
			caster.FaceToImmediate(enemies[0].transform.position);
		}
	}

	protected override void OnSpellStart()
	{
		CrossFadeState(stateName);
		if (EffectOnCaster != null)
		{
			EffectOnCaster.DoEffect(caster, caster);
			if (FightMgr.IsDamageCalcByServer)
			{
				MsgSkill.SendEffectBuff(caster.pid, skillentry, EffectOnCaster.id, null, 0);
			}
		}
		if (EffectOnCasterFriend == null)
		{
			return;
		}
		// In PK battle the friend effect applies only to the caster, marked server-type, and its
		// message names just the caster's pid.
		if (ControllerPKBattle.Instance != null)
		{
			EffectOnCasterFriend.isServerType = true;
			EffectOnCasterFriend.DoEffect(caster, caster);
			int[] targetpid = new int[1] { caster.pid };
			MsgSkill.SendEffectBuff(caster.pid, skillentry, EffectOnCasterFriend.id, targetpid, 1);
			return;
		}
		GameUnit[] friends = caster.FindFriendsInRadius(rangeEffectOnCasterFriend);
		// The buff message lists every found friend and is sent before the effect is applied
		// locally to each of them.
		if (FightMgr.IsDamageCalcByServer)
		{
			int[] friendPids = new int[friends.Length];
			for (int i = 0; i < friends.Length; i++)
			{
				friendPids[i] = friends[i].pid;
			}
			MsgSkill.SendEffectBuff(caster.pid, skillentry, EffectOnCasterFriend.id, friendPids, friendPids.Length);
		}
		for (int j = 0; j < friends.Length; j++)
		{
			EffectOnCasterFriend.DoEffect(friends[j], caster);
		}
	}

	public override GameUnit SelectTarget(GameUnit tint)
	{
		if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
		{
			return tint;
		}
		return caster.FindNearestEnemy(MAX_SEARCH_TARGET_RANGE);
	}

	public override bool IsTargetInRange(GameUnit target)
	{
		if (target == null)
		{
			return false;
		}
		if (TestInFrontRect(target, width, length))
		{
			return true;
		}
		// Bosses and elites also count as in range within 1.3 units of the caster, even outside
		// the rectangle.
		if (target.IsBoss || target.IsElite)
		{
			float distance = Vector3.Distance(target.transform.position, caster.transform.position);
			if (distance < 1.3f)
			{
				return true;
			}
		}
		return false;
	}

	public override bool IsTargetInSpecificRange(GameUnit target)
	{
		if (target == null)
		{
			return false;
		}
		if (TestInFrontRect(target, width, range))
		{
			return true;
		}
		if (target.IsBoss || target.IsElite)
		{
			float distance = Vector3.Distance(target.transform.position, caster.transform.position);
			if (distance < 1.3f)
			{
				return true;
			}
		}
		return false;
	}

	public override void OnShowWarning()
	{
		// Creatures in PK battle show a warning 1.4 times larger: width 2 and length 5 display as
		// 2.8 by 7.
		if (caster is Creature && ControllerPKBattle.Instance != null)
		{
			ShowRectWarning(width * 1.4f, length * 1.4f, SpellWarningType.Hostile);
		}
		else
		{
			ShowRectWarning(width, length, SpellWarningType.Hostile);
		}
	}

	public override GameUnit[] CollectTarget()
	{
		return caster.FindEnemiesInFrontRect(width, length);
	}

	public override void HitTargetFromServer(SkillDamage[] vecSkillDamage, short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		// Tracks the sound so it plays once, on the first unit found, however many entries arrive.
		bool soundPlayed = false;
		for (int i = 0; i < vecSkillDamage.Length; i++)
		{
			GameUnit unit = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack);
			if (!(unit == null))
			{
				unit.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
				DoEnemyHitInLocalEnd(unit);
				if (additionalEffect != null)
				{
					// Marks the effect as server-type before applying it to server-reported
					// targets.
					additionalEffect.isServerType = true;
					additionalEffect.DoEffect(unit, caster);
				}
				if (hitMode == (short)HIT_MODE.FLY)
				{
					// Fly parameters arrive scaled by 10000; param2 = 25000 gives a distance of
					// 2.5.
					float time = (float)param1 / 10000f;
					float distance = (float)param2 / 10000f;
					float height = (float)param3 / 10000f;
					float height2 = (float)param4 / 10000f;
					unit.PlayHitFly(caster, time, distance, height, height2);
					if (hurtEffectId != 0)
					{
						unit.specialEffectTarget.CreateEffect(hurtEffectId, "eff_hurt");
					}
				}
				else
				{
					unit.PlayHurt(hurtEffectId);
				}
				if (!soundPlayed)
				{
					caster.soundSource.PlaySound(soundId);
					soundPlayed = true;
				}
			}
		}
	}

	protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
	{
		GameUnit[] enemies = caster.FindEnemiesInFrontRect(width, length);
		// With no enemies in the rectangle, no message is sent.
		if (enemies.Length <= 0)
		{
			return;
		}
		int count = 0;
		// Sized for every enemy, but only the first count slots are filled, and count is what the
		// message uses.
		int[] targetPids = new int[enemies.Length];
		for (int i = 0; i < enemies.Length; i++)
		{
			// TooHigh skips high enemies only on a NORMAL hit, so other modes can still strike
			// them. Judge skips high enemies in every mode.
			if (judgeHighType == JudgeHighType.TooHigh)
			{
				if (hitMode == (short)HIT_MODE.NORMAL && enemies[i].IsTooHigh())
				{
					continue;
				}
			}
			else if (judgeHighType == JudgeHighType.Judge && enemies[i].IsTooHigh())
			{
				continue;
			}
			// Invisible enemies are left out of the message.
			if (!enemies[i].invisible)
			{
				targetPids[count] = enemies[i].pid;
				count++;
			}
		}
		MsgSkill msgSkill = new MsgSkill();
		msgSkill.CreateSKillHit(caster.pid, caster.transform.position, skillentry, targetPids, count, hitMode, param1, param2, param3, param4);
		msgSkill.SendMsg();
	}

	/// <summary>
	/// Fly parameters here are already floats and are passed on without the 10000 scaling used in
	/// the server paths.
	/// </summary>
	protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0f, float param2 = 0f, float param3 = 0f, float param4 = 0f)
	{
		bool soundPlayed = false;
		GameUnit[] enemies = caster.FindEnemiesInFrontRect(width, length);
		for (int i = 0; i < enemies.Length; i++)
		{
			if (enemies[i] == null)
			{
				continue;
			}
			if (judgeHighType == JudgeHighType.TooHigh)
			{
				if (hitMode == (short)HIT_MODE.NORMAL && enemies[i].IsTooHigh())
				{
					continue;
				}
			}
			else if (judgeHighType == JudgeHighType.Judge && enemies[i].IsTooHigh())
			{
				continue;
			}
			caster.DamageTarget(enemies[i], GetStandardDmgAmount(), false, 0f);
			if (additionalEffect != null)
			{
				additionalEffect.DoEffect(enemies[i], caster);
			}
			if (hitMode == (short)HIT_MODE.FLY)
			{
				enemies[i].PlayHitFly(caster, param1, param2, param3, param4);
				// In fly mode PlayHurt is skipped; the mirror hurt effect is created only when
				// hurtEffectId is positive.
				if (hurtEffectId > 0)
				{
					enemies[i].specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
				}
			}
			else
			{
				enemies[i].PlayHurt(hurtEffectId);
			}
			if (!soundPlayed)
			{
				caster.soundSource.PlaySound(soundId);
				soundPlayed = true;
			}
			// Runs after damage, effects and reaction for each hit enemy.
			DoEnemyHitInLocalEnd(enemies[i]);
		}
	}

	protected override void OnHitTarget()
	{
	}

	protected override void OnHitBackTarget(float v)
	{
		// Knocks back every non-null enemy in the rectangle, with no damage and no height check.
		GameUnit[] enemies = caster.FindEnemiesInFrontRect(width, length);
		for (int i = 0; i < enemies.Length; i++)
		{
			if (!(enemies[i] == null))
			{
				enemies[i].HitBack(caster, v);
			}
		}
	}

	protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
	{
	}

	protected override GameUnit[] SelectSpellTarget()
	{
		if (judgeHighType == JudgeHighType.TooHigh || judgeHighType == JudgeHighType.Judge)
		{
			// For both height-judging modes, the predicate drops enemies that are too high and
			// keeps nulls, whatever the hit mode.
			return caster.FindEnemiesInFrontRect(width, length, (GameUnit u) => (!(u != null) || !u.IsTooHigh()) ? true : false);
		}
		return caster.FindEnemiesInFrontRect(width, length);
	}

	protected override void OnHitForward(float v)
	{
		bool soundPlayed = false;
		GameUnit[] enemies = caster.FindEnemiesInFrontRect(width, length);
		for (int i = 0; i < enemies.Length; i++)
		{
			// Too-high enemies are skipped here regardless of judgeHighType.
			if (!(enemies[i] == null) && !enemies[i].IsTooHigh())
			{
				caster.DamageTarget(enemies[i], GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(enemies[i], caster);
				}
				// The forward reaction plays before the hurt animation.
				enemies[i].PlayForward(caster, v);
				enemies[i].PlayHurt(hurtEffectId);
				if (!soundPlayed)
				{
					caster.soundSource.PlaySound(soundId);
					soundPlayed = true;
				}
			}
		}
	}

	protected override void OnHitBack(float v)
	{
		bool soundPlayed = false;
		GameUnit[] enemies = caster.FindEnemiesInFrontRect(width, length);
		for (int i = 0; i < enemies.Length; i++)
		{
			if (!(enemies[i] == null) && !enemies[i].IsTooHigh())
			{
				caster.DamageTarget(enemies[i], GetStandardDmgAmount(), false, 0f);
				if (additionalEffect != null)
				{
					additionalEffect.DoEffect(enemies[i], caster);
				}
				// Mirrors OnHitForward but pushes back instead of forward.
				enemies[i].PlayBack(caster, v);
				enemies[i].PlayHurt(hurtEffectId);
				if (!soundPlayed)
				{
					caster.soundSource.PlaySound(soundId);
					soundPlayed = true;
				}
			}
		}
	}
}
