/*
 * Base totem that fires after a delay. A unit entering or a ManualTrigger call arms it, and after
 * triggerDeley seconds TotemUpdate applies DoEffect to each unit in radius and plays the optional
 * effect and sound. With triggerCount at 1, the first firing sets markAsExpired, and both entry
 * points ignore calls once expired is set.
 */
using UnityEngine;

public abstract class TriggerTotem : TotemBase {

    public int triggerEffectId;
    public int triggerSoundId;

    private bool triggered = false;
    private float triggerTimer = 0f;
    public float triggerDeley = 1f;

    private int triggerCount = 1;

    public void ManualTrigger() {
        if (expired) {
            return;
        }

        triggered = true;
    }

    protected override void OnGameUnitEnter(GameUnit unit) {
        if (expired) {
            return;
        }

        triggered = true;
    }

    protected override void TotemUpdate() {
        base.TotemUpdate();

        // Arming again while already armed does not restart the delay.
        if (triggered) {
            triggerTimer += Time.deltaTime;
            if (triggerTimer > triggerDeley) {
                triggerTimer = 0f;
                triggered = false;
                triggerCount--;
                if (triggerCount == 0) {
                    markAsExpired = true;
                }
                DoEffectInRadius();
            }
        }
    }

    protected void DoEffectInRadius() {
        // Each entry is called to get its unit. A null result removes the entry and the index
        // stays put; otherwise the index advances.
        for (int i = 0; i < unitsInRadius.Count; ) {
            GameUnit unit = unitsInRadius[i]();
            if (unit == null) {
                unitsInRadius.RemoveAt(i);
            }
            else {
                DoEffect(unit, true);
                i++;//跳过当前
            }
        }

        if (triggerEffectId != 0) {
            EffectCreator.CreateEffectAt(triggerEffectId, transform.position, transform.rotation.eulerAngles, null, null);
        }

        if (triggerSoundId != 0) {
            soundSource.PlaySound(triggerSoundId);
        }
    }

}
