// Drives one hero from commands.
using System;
using System.Collections;
using LuaInterface;
using UnityEngine;

public class WarriorController : MonoBehaviour
{
    /// <summary>
    /// While walking to a destination, an enemy within this radius turns the walk into a chase.
    /// </summary>
    const float ENGAGE_RADIUS = 4f;
    /// <summary>
    /// This is the distance that counts as arrival. Walk asks RunTo for half of it.
    /// </summary>
    const float ARRIVE_DISTANCE = 1f;

    public bool pause;
    public GameUnit target;
    public NormalSpellBase selectedSpell { get; private set; }

    Warrior warrior;
    SpellCastRuleBase spellCastRule;
    Action<bool> onSelectedCast;
    Vector3 destPoint;
    bool hasDest;
    bool onlyMove;
    bool chase;

    public SpellCastRuleBase GetspellCastRule
    {
        get
        {
            // A found rule is cached. While none is found, GetComponent runs again on each read
            // and the shared default rule is returned, but it is not cached.
            if (spellCastRule == null)
            {
                spellCastRule = GetComponent<SpellCastRuleBase>();
            }
            return spellCastRule != null ? spellCastRule : DefaultSpellCastRule.GetDefault();
        }
    }

    public bool inSpellState
    {
        // This is true while a spell is queued or the hero is casting.
        get { return selectedSpell != null || (warrior != null && warrior.isSpellProcessing); }
    }

    void Awake()
    {
        warrior = GetComponent<Warrior>();
    }

    void Update()
    {
        if (pause || warrior == null || warrior.isDead || FightMgr.pause)
        {
            return;
        }
        // Each frame handles only one case: a queued spell first, then a walk to a destination,
        // then a chase.
        if (selectedSpell != null)
        {
            if (!warrior.isSpellProcessing)
            {
                NormalSpellBase spell = selectedSpell;
                Action<bool> onCast = onSelectedCast;
                // The queue is cleared before casting, so a callback that queues a new spell with
                // SetSpell is not wiped afterward.
                selectedSpell = null;
                onSelectedCast = null;
                CastNow(spell, onCast);
            }
            return;
        }
        if (hasDest)
        {
            // With onlyMove the walk ignores enemies. Otherwise the nearest enemy within 4 units
            // becomes the target. The walk also ends on arrival or when the hero has stopped.
            GameUnit enemy = onlyMove ? null : warrior.FindNearestEnemy(ENGAGE_RADIUS);
            if (enemy != null)
            {
                target = enemy;
                chase = true;
                hasDest = false;
            }
            else if ((destPoint - warrior.transform.position).magnitude <= ARRIVE_DISTANCE || warrior.IsStop())
            {
                hasDest = false;
            }
            return;
        }
        if (chase)
        {
            Attack();
        }
    }

    // fights the chased target with the cast rule: casts what is in range, runs to it otherwise
    void Attack()
    {
        // An invalid target ends the chase. While a spell runs, nothing is chosen. A negative
        // index from the rule means nothing is cast this frame.
        if (!GameUnit.IsValidEnemy(warrior, target))
        {
            target = null;
            chase = false;
            return;
        }
        if (warrior.isSpellProcessing)
        {
            return;
        }
        int index = GetspellCastRule.SelectSpell(warrior, target);
        if (index < 0)
        {
            return;
        }
        if (warrior.IsTargetInSpellRange(index, target))
        {
            warrior.Cast(index, target);
        }
        else
        {
            // When the target is out of range, the hero runs toward it, and the range is checked
            // again on the next frame.
            warrior.RunTo(target.transform.position, 0.8f, false);
        }
    }

    public void SetDestPoint(Vector3 pos, bool onlyMove = false)
    {
        destPoint = pos;
        hasDest = true;
        this.onlyMove = onlyMove;
        chase = false;
        if (onlyMove)
        {
            // A move-only order also forgets the current target.
            target = null;
        }
        warrior.RunTo(pos, 0.5f, true);
    }

    public void SetSpell(NormalSpellBase spell, Action<bool> onCast = null, bool force = false, bool immediately = false)
    {
        // A spell that can't be cast reports false at once.
        if (spell == null || warrior == null || warrior.isDead || spell.IsCooling())
        {
            if (onCast != null)
            {
                onCast(false);
            }
            return;
        }
        // While the hero casts, one spell is queued. A later call replaces it, and the replaced
        // callback is never called. With force or immediately, the current spell is interrupted
        // instead.
        if (warrior.isSpellProcessing && !force && !immediately)
        {
            selectedSpell = spell;
            onSelectedCast = onCast;
            return;
        }
        warrior.InterruptCurrentSpell();
        CastNow(spell, onCast);
    }

    void CastNow(NormalSpellBase spell, Action<bool> onCast)
    {
        // SelectTarget receives the live target or, failing that, the nearest enemy. A spell that
        // is not in normalSpells is cast directly and counted as a success.
        GameUnit aim = spell.SelectTarget(target != null && !target.isDead ? target : warrior.FindNearestEnemy());
        int index = warrior.normalSpells.IndexOf(spell);
        bool success;
        if (index >= 0)
        {
            success = warrior.Cast(index, aim);
        }
        else
        {
            spell.Cast(aim);
            success = true;
        }
        if (success && aim != null)
        {
            // The unit hit by a successful cast becomes the target for later casts.
            target = aim;
        }
        if (onCast != null)
        {
            onCast(success);
        }
    }

    // the normal attack: at the given target, else at the nearest enemy, else ahead
    public void NormalSpell(GameUnit aim)
    {
        if (warrior == null || warrior.isDead || warrior.isSpellProcessing)
        {
            return;
        }
        if (aim == null)
        {
            aim = warrior.FindNearestEnemy();
        }
        // The rule chooses first. If it gives no index, the first non-null, non-ultimate spell is
        // used, and with none the call does nothing.
        int index = GetspellCastRule.SelectNormalSpell(warrior);
        if (index < 0)
        {
            index = warrior.normalSpells.FindIndex(s => s != null && !s.isUltimateSpell);
        }
        if (index < 0)
        {
            return;
        }
        if (aim != null)
        {
            target = aim;
            warrior.FaceToImmediate(aim.transform.position);
        }
        // The walk and chase are cleared so Update doesn't run them over this attack.
        hasDest = false;
        chase = false;
        warrior.Cast(index, aim);
    }

    public void RunAtDirByJoystick(Vector3 velocity)
    {
        hasDest = false;
        chase = false;
        // The velocity is used as an offset, so the hero runs toward a point one velocity ahead.
        warrior.RunTo(warrior.transform.position + velocity);
    }

    public void StopRun()
    {
        hasDest = false;
        // A casting hero is not stopped, but the destination is dropped either way.
        if (!warrior.isSpellProcessing)
        {
            warrior.Stop();
        }
    }

    public void FaceTo(Vector3 dir)
    {
        warrior.FaceToImmediate(warrior.transform.position + dir);
    }

    public void MoveTo(Vector3 dir)
    {
        // The direction is normalized, so only justMoveSpeed sets the distance. For example, speed
        // 5 at 0.02 s per frame moves 0.1 units.
        warrior.SetPosition(warrior.transform.position + dir.normalized * warrior.justMoveSpeed * Time.deltaTime);
    }

    // a hero brought back to life starts with no orders
    public void Reactive()
    {
        pause = false;
        target = null;
        selectedSpell = null;
        onSelectedCast = null;
        hasDest = false;
        chase = false;
    }

    public T ReplaceSpellCastRule<T>() where T : SpellCastRuleBase
    {
        foreach (SpellCastRuleBase rule in GetComponents<SpellCastRuleBase>())
        {
            // DestroyImmediate removes the old rules now, so no GetComponent in this frame can
            // find them.
            DestroyImmediate(rule);
        }
        T newRule = gameObject.AddComponent<T>();
        spellCastRule = newRule;
        return newRule;
    }

    public IEnumerator WalkTo(GameObject obj, LuaFunction func)
    {
        // The goal is taken once, and a missing obj gives the hero's own spot. The walk stops when
        // obj is destroyed. func is called with obj and disposed only on arrival.
        return Walk(warrior, obj == null ? transform.position : obj.transform.position, () => obj == null, delegate
        {
            if (func != null)
            {
                func.Call(obj);
                func.Dispose();
            }
        });
    }

    public IEnumerator WalkToPos(Vector3 pos, Func<bool> checkStop)
    {
        return Walk(warrior, pos, checkStop, null);
    }

    // walks the unit to goal; onArrived runs only when it gets there
    internal static IEnumerator Walk(GameUnit unit, Vector3 goal, Func<bool> checkStop, Action onArrived)
    {
        // A unit that can't start running ends the walk at once, without onArrived.
        if (unit == null || !unit.RunTo(goal, ARRIVE_DISTANCE * 0.5f, true))
        {
            yield break;
        }
        while (true)
        {
            // The checks start on the next frame. Death, an active joystick or checkStop stop the
            // unit and end the walk without onArrived.
            yield return null;
            if (unit == null || unit.isDead || KofJoystickEvent.IsWorking() || (checkStop != null && checkStop()))
            {
                if (unit != null)
                {
                    unit.Stop();
                }
                yield break;
            }
            if ((goal - unit.transform.position).magnitude <= ARRIVE_DISTANCE)
            {
                break;
            }
            // A unit that stops before reaching ARRIVE_DISTANCE also ends the walk without
            // onArrived.
            if (unit.IsStop())
            {
                yield break;
            }
        }
        if (onArrived != null)
        {
            onArrived();
        }
    }
}
