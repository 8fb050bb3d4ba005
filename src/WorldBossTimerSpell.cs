/*
 * Makes a world-boss unit cast SpellNext at the active warrior on a repeating timer while the
 * world-boss level is fighting. Start removes the component when it has no GameUnit or no
 * world-boss level is current. BeginWorldBossFight starts the polling coroutine, and
 * StopWorldBossFight halts the spell's coroutines and interrupts the unit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class WorldBossTimerSpell : MonoBehaviour
{
    public NormalSpellBase SpellNext;
    private GameUnit gameUnit;
    public float timer = 3f; // 定时施法器,单位:秒

    void Start()
    {
        gameUnit = gameObject.GetComponent<GameUnit>();

        if (gameUnit == null)
        {
            Destroy(this);
            return;
        }

        if (LevelWorldBoss.current == null)
        {
            Destroy(this);
            return;
        }
    }

    //世界Boss开始，调用此方法
    public void BeginWorldBossFight()
    {
        StartCoroutine(StartCheckSpell());
    }

    // 世界Boss结束，调用此方法
    public void StopWorldBossFight()
    {
        SpellNext.StopAllCoroutines();
        gameUnit.InterruptCurrentSpell();
    }

    IEnumerator StartCheckSpell()
    {
        CTimer tCheck = new CTimer();
        // Started with timer seconds; ToNextTime is polled once per frame to decide when to cast.
        tCheck.StartUp(timer);

        while (true)
        {
            if (LevelWorldBoss.current == null)
            {
                yield break;
            }

            // While the level is not fighting, the spell's coroutines are stopped on every frame
            // and the loop keeps waiting.
            if (!LevelWorldBoss.current.isFighting)
            {
                SpellNext.StopAllCoroutines();
                yield return null;
                continue;
            }

            // 施法定时启动
            if (tCheck.IsActive() && tCheck.ToNextTime())
            {
                // Waits out any spell in progress, then checks the level again, because it may
                // have ended or stopped fighting during the wait.
                while (gameUnit.isSpellProcessing)
                    yield return null;

                if (LevelWorldBoss.current == null)
                {
                    yield break;
                }

                if (!LevelWorldBoss.current.isFighting)
                {
                    SpellNext.StopAllCoroutines();
                    yield return null;
                    continue;
                }

                SpellNext.Cast(FightMgr.Instance.activeWarrior);
            }

            yield return null;
        }
    }
}
