/*
 * An electric trap driven by three timers in Update. Every showInterval seconds it switches on for
 * lifetime seconds, showing its effect and making its collider a trigger. While it is on, it
 * damages enemies found in a rectangle in front of it every enemychecktime seconds. When the
 * lifetime runs out, the effect is hidden and the collider is made solid. Warriors entering the
 * trigger are also hit at once. Start puts the trap's own GameUnit on the creature team and makes
 * it invincible.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ElectricTrap : Doodad
{
    /// <summary>
    /// Each hit deals baseAmount + maxHpPerc * target max HP. For example, 20 and 0.05 against 1000
    /// max HP deal 70.
    /// </summary>
    public float baseAmount;
    public float maxHpPerc;

    public float showInterval = 5f;
    public float lifetime = 4f;
    public int hurtEffectId;
    public GameObject subShowEffect;
    public SpellEffectBase additionalEffect;
    public float enemychecktime = 0.8f;

    /// <summary>
    /// tCheckEnemy paces the damage pulses, tCheckShow paces how often the trap switches on, and
    /// tCheckLast times how long it stays on.
    /// </summary>
    private CTimer tCheckEnemy = new CTimer();
    private CTimer tCheckShow = new CTimer();
    private CTimer tCheckLast = new CTimer();

    private GameUnit unit;
    IEnumerator Open()
    {
        yield return new WaitForSeconds(1f);
        this.collider.enabled = true;
    }

    void Close()
    {
        this.collider.enabled = false;
    }

    public override void Start()
    {
        base.Start();

        this.collider.isTrigger = true;

        tCheckEnemy.StartUp(enemychecktime);
        tCheckShow.StartUp(showInterval);
        tCheckLast.StartUp(lifetime);

        // Update and OnEnter use unit as the attacker, so this object needs a GameUnit.
        unit = gameObject.GetComponent<GameUnit>();
        if (unit != null)
        {
            unit.team = (int)CombatUnitTeams.Creature;
            unit.invincible = true;
        }
    }

    void Update()
    {
        { if (GameSpeedMgr.IsPaused()) return; }
        // Nothing advances while game speed or the fight is paused.
        if (FightMgr.pause)
        {
            return;
        }

        // Damage pulses run only inside the on window, while tCheckLast is active and not timed
        // out.
        if (tCheckLast.IsActive() && !tCheckLast.IsTimeOut())
        {
            if (tCheckEnemy.IsActive() && tCheckEnemy.ToNextTime())
            {
                GameUnit[] targets = unit.FindEnemiesInFrontRect(1f, 5f, null);
                for (int i = 0; i < targets.Length; i++)
                {
                    if (unit.CanAttack(targets[i]))
                    {
                        targets[i].GetDamageReal(unit, baseAmount + maxHpPerc * targets[i].maxHp);
                        targets[i].PlayHurt(hurtEffectId);

                        if (additionalEffect != null)
                        {
                            additionalEffect.DoEffect(targets[i], unit);
                        }
                    }
                }
            }
        }
        else if (tCheckLast.IsActive() && tCheckLast.IsTimeOut())
        {
            tCheckLast.Clear();

            if (subShowEffect != null)
            {
                subShowEffect.SetActive(false);
            }

            // Outside the on window the collider is solid instead of a trigger.
            this.collider.isTrigger = false;
        }

        if (tCheckShow.IsActive() && tCheckShow.ToNextTime())
        {
            // Each show tick restarts the lifetime window. With showInterval 5 and lifetime 4, the
            // trap is on for 4 seconds out of every 5.
            tCheckLast.StartUp(lifetime);

            if (subShowEffect != null)
            {
                subShowEffect.SetActive(true);
            }
            this.collider.isTrigger = true;
        }
    }

    /// <summary>
    /// Only warriors are hit here, with the same formula as the pulses and without waiting for the
    /// pulse timer.
    /// </summary>
    public override void OnEnter(GameObject other)
    {
        Warrior warrior = other.GetComponent<Warrior>();
        if (warrior == null)
        {
            return;
        }

        if (unit.CanAttack(warrior))
        {
            warrior.GetDamageReal(unit, baseAmount + maxHpPerc * warrior.maxHp);
            warrior.PlayHurt(hurtEffectId);
            if (additionalEffect != null)
            {
                additionalEffect.DoEffect(warrior, unit);
            }
        }
    }
}
