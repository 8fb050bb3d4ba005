/*
 * Fights an externally assigned target automatically: every 0.2 seconds it chooses a spell, closes
 * distance until the target is in range, then casts. Update does nothing without a live target,
 * and it clears the target when the target dies or when this unit is the active warrior under
 * joystick control. It also holds still while a hit timer runs, and yields to the player for their
 * own controlled unit when automatic objectives are off.
 */
using UnityEngine;
public class WarriorAutoPvpHandler : MonoBehaviour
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
    public GameUnit target;

    protected WarriorController warriorController;
    protected GameUnit gameunit;

    private float updateTimer;
    private int spellIndexOld = -1;
    private int spellIndex = -1;

    void Awake()
    {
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
        if (target == null)
        {
            return;
        }
        if (target.isDead)
        {
            target = null;
            return;
        }
        if (pause)
        {
            return;
        }
        if (FightMgr.pause)
        {
            return;
        }
        if (gameunit.IsFloating())
        {
            return;
        }
        bool isSelf = gameunit.IsSelf();

        // The player's own controlled unit, when not under auto objectives, is left alone unless
        // ControllerGvE has an instance and pid is negative.
        if( isSelf && gameunit.isControlled && !FightMgr.autoObjectiveWorking )
        {
            if (ControllerGvE.Instance == null || gameunit.pid >= 0)
            {
                return;
            }
        }

        if (warriorController.inSpellState)
        {
            return;
        }
        // While the hit timer runs, the unit is stopped every frame instead of acting.
        if (gameunit.BehitTimer.IsActive() && !gameunit.BehitTimer.IsTimeOut())
        {
            gameunit.Stop();
            return;
        }
        if(KofJoystickEvent.IsWorking() && FightMgr.Instance.activeWarrior != null && FightMgr.Instance.activeWarrior == gameunit)
        {
            target = null;
            return;
        }

        updateTimer -= Time.deltaTime;
        if (updateTimer > 0)
        {
            return;
        }
        updateTimer = 0.2f;

        // The auto spell comes first, falling back to one the cast rule picks for this target. A
        // negative result from both leaves nothing to cast, and the next tick tries again.
        if (spellIndex < 0)
        {
            if (gameunit.isSpellProcessing)
                return;
            spellIndex = warriorController.GetspellCastRule.SelectAutoSpell(gameunit);
            if (spellIndex < 0)
                spellIndex = warriorController.GetspellCastRule.SelectSpell(gameunit, target);
        }
        if (spellIndex >= 0)
        {
            if (gameunit.isSpellProcessing)
            {
                return;
            }
            if (!gameunit.IsTargetInSpellRange(spellIndex, target))
            {
                gameunit.RunTo(target.transform.position, 0.4f, false);
            }
            else
            {
                // On cooldown the choice is dropped, while a failed cast below keeps it for the
                // next tick.
                if (gameunit.Spell(spellIndex) != null && gameunit.Spell(spellIndex).cdRemain > 0f)
                {
                    spellIndex = -1;
                    return;
                }
                gameunit.InterruptCurrentSpell();
                if (!gameunit.Cast(spellIndex, target))
                {
                    return;
                }
                warriorController.GetspellCastRule.OnAutoSpellFire(gameunit);

                spellIndexOld = spellIndex;
                spellIndex = -1;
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
