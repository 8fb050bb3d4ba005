/*
 * Area damage spell whose hit shape is a rectangle in front of the caster when width and length
 * are both positive, and otherwise a circle of dmgRadius. On start it plays stateName and turns to
 * face a living target. Damage is either applied locally (HitTargetInLocal, OnHitForward,
 * OnHitBack) or sent to the server as a list of hit unit ids, and damage reported back is applied
 * in HitTargetFromServer. Units carrying an effectClearType buff take extraRate times the standard
 * damage. Each hit path plays soundId once per call, on the first unit it handles.
 */
using UnityEngine;

public class SpecialEffectDamageSpell : NormalSpellBase
{
    public int hurtEffectId = 0;
    public int soundId = 0;
    public string stateName = "StateName";

    /// <summary>
    /// Rectangle size used by FindEnemies; setting either one to zero or below switches hits to the
    /// dmgRadius circle.
    /// </summary>
    public float width = 2.0f;
    public float length = 5.0f;

    /// <summary>
    /// Casting distance used by spellRantrge and IsTargetInRange, separate from the hit area.
    /// </summary>
    public float range = 3.0f;
    public float dmgRadius = 10.0f;

    /// <summary>
    /// Damage multiplier for units holding an effectClearType buff; Init prepares it, so Init must
    /// run before any hit.
    /// </summary>
    public FormulaFloat extraRate = (FormulaFloat)(1f);
    public EnableClearType effectClearType = EnableClearType.DeBuff;

    public override void Init(GameUnit caster)
    {
        base.Init(caster);
        InitFormulaFloat(extraRate);
    }

    public override float spellRantrge
    {
        get { return range;}
    }

    protected override void OnSpellStart()
    {
		CrossFadeState(stateName);

        if (curTarget != null && !curTarget.isDead)
		{
			caster.FaceToImmediate(curTarget.transform.position);
		}
    }

    public override GameUnit SelectTarget(GameUnit tint)
    {
        if (tint != null && GameUnit.IsEnemy(caster, tint) && !tint.isDead)
        {
            return tint;
        }
        else
        {
            return caster.FindNearestEnemy();
        }
    }

    // hit unit
    protected override GameUnit[] SelectSpellTarget()
    {
        return FindEnemies();
    }

    public override bool IsTargetInRange(GameUnit target)
    {
        if (target == null)
            return false;
		// Bosses and elites first get a plain centre-to-centre distance check shortened by
		// RANGE_FIX; if that fails, they fall through to the same overlap test as other units.
		if (target.IsBoss || target.IsElite)
		{
			if(Vector3.Distance(target.transform.position, caster.transform.position) < range - RANGE_FIX)
			{
				return true;
			}
		}

        return TestInOverlapSphere(target, range);
    }

    public override void OnShowWarning()
    {
        if (curTarget != null)
        {
            // A Creature caster in a PK battle shows a ring 1.4 times larger, so dmgRadius 10
            // gives 14; the ring size does not change who FindEnemies hits.
            if (caster is Creature
                && ControllerPKBattle.Instance != null)
            {
                ShowCircleWarning(dmgRadius * 1.4f, SpellWarningType.Hostile);
            }
            else
            {
                ShowCircleWarning(dmgRadius, SpellWarningType.Hostile);
            }

        }
        // With no target, the warning appears only in a PK battle.
        if (curTarget == null && ControllerPKBattle.Instance != null)
        {
            ShowCircleWarning(dmgRadius, SpellWarningType.Hostile);
        }
    }
    public override void HitTargetFromServer(msg.SkillDamage[] vecSkillDamage,
        short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        bool played = false;
        for (int i = 0; i < vecSkillDamage.Length; i++)
        {
            // Ids that no longer resolve to a GameUnit are skipped, and they do not use up the
            // single sound play.
            var p = FightMgr.Instance.GetUnit(vecSkillDamage[i].idbeattack) as GameUnit;
            if (p == null)
                continue;

            p.GetDamageByServer(caster, vecSkillDamage[i].nDamage, vecSkillDamage[i].hitresult, vecSkillDamage[i].hp);
            DoEnemyHitInLocalEnd(p);

            // Fly values arrive as integers scaled by 10000, so a param1 of 15000 becomes a time
            // of 1.5.
            if (hitMode == (short)HIT_MODE.FLY)
            {
                float time = param1 / 10000f;
                float distance = param2 / 10000f;
                float height = param3 / 10000f;
                float height2 = param4 / 10000f;
                p.PlayHitFly(caster, time, distance, height, height2);
                if (hurtEffectId != 0)
                {
                    p.specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
                p.PlayHurt(hurtEffectId);

            //播放音效
            if (!played)
            {
                caster.soundSource.PlaySound(soundId);
                played = true;
            }
        }
    }

    protected override void HitTargetInServer(short hitMode = 0, int param1 = 0, int param2 = 0, int param3 = 0, int param4 = 0)
    {
        var enemies = FindEnemies();
        if (enemies.Length <= 0)
            return;

        int dmgCount = 0;
        // Sized for every candidate, but only the first dmgCount slots are filled; dmgCount is
        // sent alongside the array.
        int[] pidbeattack = new int[enemies.Length];
        for (int i = 0; i < enemies.Length; i++)
        {
            // Default checks height only for NORMAL hits, Judge always drops too-high units, and
            // any other judgeHighType keeps them.
            if (judgeHighType == JudgeHighType.Default)
            {
                if (hitMode == (short)HIT_MODE.NORMAL && enemies[i].IsTooHigh())
                    continue;
            }
            else if (judgeHighType == JudgeHighType.Judge)
            {
                if (enemies[i].IsTooHigh())
                    continue;
            }

			// This server path also skips invisible enemies.
			if(enemies[i].invisible)
				continue;

            pidbeattack[dmgCount] = enemies[i].pid;
            dmgCount++;
        }
        msg.MsgSkill sMsgSkill = new msg.MsgSkill();
        sMsgSkill.CreateSKillHit(
            caster.pid,
            caster.transform.position,
            (int)skillentry,
            pidbeattack,
            dmgCount,
            hitMode, param1, param2, param3, param4);
        // Only the hit message is sent here; no damage or hurt animation is applied locally.
        sMsgSkill.SendMsg();
    }

    protected override void HitTargetInLocal(short hitMode = 0, float param1 = 0, float param2 = 0, float param3 = 0, float param4 = 0)
    {
        bool played = false;
        var enemies = FindEnemies();
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
                continue;

            if (judgeHighType == JudgeHighType.Default)
            {
                if (hitMode == (short)HIT_MODE.NORMAL && enemies[i].IsTooHigh())
                    continue;
            }
            else if (judgeHighType == JudgeHighType.Judge)
            {
                if (enemies[i].IsTooHigh())
                    continue;
            }

            // Damage is computed per unit, so an effectClearType buff raises only that unit's
            // share.
            caster.DamageTarget(enemies[i], GetEffectedDmgAmount(enemies[i]));
            if (hitMode == (short)HIT_MODE.FLY)
            {
                // In this local path the fly values are passed straight through, without the 10000
                // scaling used for server data.
                enemies[i].PlayHitFly(caster, param1, param2, param3, param4);
                if (hurtEffectId > 0)
                {
                    enemies[i].specialEffectTarget.CreateMirrorEffect(hurtEffectId, "eff_hurt");
                }
            }
            else
                enemies[i].PlayHurt(hurtEffectId);

            //播放音效
            if (!played)
            {
                caster.soundSource.PlaySound(soundId);
                played = true;
            }

            DoEnemyHitInLocalEnd(enemies[i]);
        }
    }

    protected override void OnHitTarget()
    {
        
    }

    protected override void OnHitBackTarget(float v)
    {
        // Knock-back always uses the dmgRadius circle, even when FindEnemies would use the front
        // rectangle, and it deals no damage.
        GameUnit[] aoeTargets = caster.FindEnemiesInRadius(dmgRadius);
        for (int i = 0; i < aoeTargets.Length; i++)
        {
            if (aoeTargets[i] != null)
            {
                aoeTargets[i].HitBack(caster, v);
            }
        }
    }
    protected override void OnHitTargetFly(float time, float distance, float height, float height2 = 0f)
    {
    }

    protected override void OnHitForward(float v)
    {
        bool played = false;
        var enemies = FindEnemies();
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
                continue;

            // Forward and back pushes skip too-high units whatever judgeHighType is.
            if (enemies[i].IsTooHigh())
                continue;

            caster.DamageTarget(enemies[i], GetEffectedDmgAmount(enemies[i]));
            enemies[i].PlayForward(caster, v);
            enemies[i].PlayHurt(hurtEffectId);

            //播放音效
            if (!played)
            {
                caster.soundSource.PlaySound(soundId);
                played = true;
            }
        }
    }

    protected override void OnHitBack(float v)
    {
        bool played = false;
        var enemies = FindEnemies();
        for (int i = 0; i < enemies.Length; i++)
        {
            if (enemies[i] == null)
                continue;

            if (enemies[i].IsTooHigh())
                continue;

            caster.DamageTarget(enemies[i], GetEffectedDmgAmount(enemies[i]));
            enemies[i].PlayBack(caster, v);
            enemies[i].PlayHurt(hurtEffectId);

            //播放音效
            if (!played)
            {
                caster.soundSource.PlaySound(soundId);
                played = true;
            }
        }
    }

    /// <summary>
    /// With the default width of 2 and length of 5, the rectangle is used, so dmgRadius only
    /// matters for warnings and knock-back unless width or length is set to zero.
    /// </summary>
    GameUnit[] FindEnemies()
    {
        if (width > 0 && length > 0)
        {
            return caster.FindEnemiesInFrontRect(width, length);
        }
        else
        {
            return caster.FindEnemiesInRadius(dmgRadius);
        }
    }

    float GetEffectedDmgAmount(GameUnit u)
    {
        // For example, extraRate 1.5 and standard damage 100 give 150 against a unit with the
        // buff, and 100 otherwise.
        if (u.IsContainSpecialBuff(effectClearType))
        {
            return (float)extraRate * GetStandardDmgAmount();
        }

        return GetStandardDmgAmount();
    }
}
