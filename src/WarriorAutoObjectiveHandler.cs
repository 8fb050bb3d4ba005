/*
 * Drives a Warrior automatically: on a throttled tick it keeps or finds an eligible enemy, picks
 * an auto spell through the controller's cast rule, runs toward the target until it is in range,
 * then casts. Update bails out on pause, game over, disabled auto mode, floating or joystick
 * input, and joystick input also drops the target. The target and the chosen spell index persist
 * across ticks until the target dies, the cast succeeds or the spell is on cooldown.
 * OnHostileSpell separately tracks which enemy hit this unit most recently.
 */
using UnityEngine;
using System;
public class WarriorAutoObjectiveHandler : MonoBehaviour
{
    private bool _pause = false;
    public bool pause
    {
        get
        {
            return _pause;
        }
        set
        {
            _pause = value;
        }
    }
    protected WarriorController warriorController;
    protected Warrior gameunit;
    
    public float autoAttackRadius = 4;
    private float updateTimer;
    private int spellIndexOld = -1;
    private int spellIndex = -1;
    public float lastGetDmgTime = 0f;

    private Func<GameUnit> lastGetDmgFromGetter = null;
    public GameUnit lastGetDmgFrom
    {
      get { return lastGetDmgFromGetter == null ? null : lastGetDmgFromGetter(); }
      set{lastGetDmgFromGetter = value != null ? value.MakeSafeRef() : null;}
    }
    
    private GameUnit autoTarget;

    private CTimer tCheckMoveForward = new CTimer();

    void Awake()
    {
        // Both components are required, and disabling the handler stops Update, which then uses
        // them without null checks.
        warriorController = gameObject.GetComponent<WarriorController>();
        if (warriorController == null)
        {
            enabled = false;
            return;
        }
        gameunit = gameObject.GetComponent<Warrior>();
        if (gameunit == null)
        {
            enabled = false;
            return;
        }
    }

    void Update()
    {
        if (warriorController.pause)
        {
            return;
        }
        if (FightMgr.pause)
        {
            return;
        }
        if (FightMgr.IsGameOver)
        {
            return;
        }
        if (!FightMgr.autoObjectiveWorking)
        {
            return;
        }
        if (gameunit.IsFloating())
        {
            return;
        }

        if (pause)
        {
            return;
        }

        // Manual joystick input overrides automation and clears the target, so a fresh search runs
        // once input stops.
        if (KofJoystickEvent.IsWorking())
        {
            autoTarget = null;
            return;
        }

        // updateTimer starts at zero, so the first eligible frame acts at once. After that,
        // decisions run about every 0.2 seconds, which is once per 12 frames at 60 fps.
        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
        {
            return;
        }
        updateTimer = 0.2f;

        if (autoTarget == null)
        {
            // Searches within 100 units and excludes Creatures of Invincible or Building rank and
            // any MachineOperatedUnit, while every other unit type is accepted.
            autoTarget = gameunit.FindNearestEnemyWithFilter( 100f , u =>
                {
                    if (u is Creature)
                    {
                        Creature tempC = (Creature)u;
                        if (tempC.templateData.rank != (int)Creature_Type.Invincible && tempC.templateData.rank != (int)Creature_Type.Building)
                        {
                            return true;
                        }
                        return false;
                    }
                    else if (u is MachineOperatedUnit)
                    {
                        //玩家操作的npc类型，比如连弩车,炮车
                        return false;
                    }
                    return true;
                });
        }

        if (autoTarget == null)
        {
          // With no target, in X-only mode on a LevelGoScript level while standing still, a 0.5
          // second timer starts. When it expires with no spell running, the unit runs 1000 units
          // along +x and the timer is cleared, so the next idle spell waits again.
          if (GameMode.IsXOnly() && LevelSelector.CurLevelSript is LevelGoScript && gameunit.IsStop())
          {
            if (!tCheckMoveForward.IsActive())
            {
              tCheckMoveForward.StartUp(0.5f);
            }

            if (tCheckMoveForward.IsActive() && tCheckMoveForward.IsTimeOut() && !gameunit.isSpellProcessing)
            {
              var searchPoint = gameunit.transform.position;
              searchPoint.x += 1000;
              gameunit.RunTo(searchPoint, 0.8f, false);

              tCheckMoveForward.Clear();
            }
          }
          return;
        }

        if (autoTarget.isDead)
        {
            autoTarget = null;
            return;
        }
        if (autoTarget.team == (int)CombatUnitTeams.Undefined)
        {
            autoTarget = null;
            return;
        }

        if( spellIndex < 0 )
        {
            if( gameunit.isSpellProcessing )
                return;

            spellIndex = warriorController.GetspellCastRule.SelectAutoSpell(gameunit);
        }
        
        if(spellIndex >= 0)
        {
            if( gameunit.isSpellProcessing )
            {
                return;
            }

            // When out of range the unit moves closer but keeps spellIndex, so the next tick
            // re-checks range with the same spell.
            if (!gameunit.IsTargetInSpellRange(spellIndex, autoTarget))
            {
                gameunit.RunTo(autoTarget.transform.position, 0.3f, false);
            }
            else
            {
                // On cooldown the choice is dropped, so the next tick selects a spell again.
                if( gameunit.Spell(spellIndex) != null && gameunit.Spell(spellIndex).cdRemain > 0f  )
                {
                    spellIndex = -1;
                    return;
                }
                
                
                gameunit.InterruptCurrentSpell();
                // If the cast fails, the index is kept and retried on the next tick.
                if(!gameunit.Cast(spellIndex, autoTarget))
                {
                    return;
                }

                if(gameunit.Spell(spellIndex).isUltimateSpell && GameMode.IsHeroJoinSeq)
                {
                    FightMgr.Instance.SetUltimateSpellsCCD(5.0f);
                }
                
                warriorController.GetspellCastRule.OnAutoSpellFire(gameunit);
                
                spellIndexOld = spellIndex;
                spellIndex = -1;
            }
        }
    }

    void OnHostileSpell(GameUnit source)
    {
        if (GameUnit.IsValidEnemy(gameunit, source))
        {
            // The attacker is replaced only when none is stored, it is dead, or its last hit was
            // over 2 seconds ago. If A hits at 10 and B at 11, A stays, but B hitting at 12.5
            // replaces A. Only the stored attacker's hits refresh the time.
            if (lastGetDmgFrom == null || lastGetDmgFrom.isDead || (Time.time - lastGetDmgTime) > 2)
            {
                lastGetDmgFrom = source;
            }
            if (source == lastGetDmgFrom)
            {
                lastGetDmgTime = Time.time;
            }
        }
    }

    public void OnStopAI()
    {
        pause = true;
    }

    public void OnResumeAI()
    {
        pause = false;
    }
}
