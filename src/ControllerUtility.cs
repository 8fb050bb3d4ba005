/*
 * Shared helpers for controlling the active warrior in a level: automatic switching away from a
 * low-health warrior, outlining its current target, per-card switch cooldowns, health and rage
 * point refills between levels, and mouse click or drag movement. Per-card combat data is read
 * from and written to LevelLoader.Instance.CurLevel, so most methods need a loaded level.
 * SetWarriorSwitchCD stamps the time that GetWarriorSwitchCD later measures from. Drag movement
 * keeps its flags and effect object in a WarriorControlState that the caller holds between frames.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ControllerUtility
{
    /// <summary>
    /// Mouse and drag state for one controlled warrior, kept by the caller across frames.
    /// </summary>
    public class WarriorControlState
    {
        public void StopDragging()
        {
            this.isDragging = false;
            this.isMouseDown = false;
            if (this.dragEffectObj != null)
            {
                UnityEngine.Object.Destroy(this.dragEffectObj);
                this.dragEffectObj = null;
            }
        }

        public float lastClickTime;

        public bool isDragging;

        public GameObject dragEffectObj;

        public bool dragEffectLoading;

        public bool isMouseDown;
    }

    /// <summary>
    /// Switches away from the active warrior when its health ratio drops below 0.2 by passing the
    /// next usable card to switchFunc. It returns true only when a switch was requested. It returns
    /// false if switching is off, there is no active warrior, the warrior is in ultimate speed, or
    /// its card is not in cards.
    /// </summary>
    public static bool TryAutoSwitch(bool switchable, Warrior activeWarrior, WarriorCard[] cards, Func<WarriorCard, bool> switchFunc)
    {
        if (!switchable)
        {
            return false;
        }
        if (activeWarrior == null)
        {
            return false;
        }
        if (activeWarrior.inUltimateSpeed)
        {
            return false;
        }
        int activeIndex = -1;
        for (int i = 0; i < cards.Length; i++)
        {
            if (activeWarrior.warriorCard == cards[i])
            {
                activeIndex = i;
                break;
            }
        }
        if (activeIndex == -1)
        {
            return false;
        }
        // Example: hp 15 of maxHp 100 gives 0.15, so a replacement is sought.
        if (activeWarrior.hp / activeWarrior.maxHp < 0.2f)
        {
            // The scan starts just after the active slot and wraps around. With 3 cards and the
            // active card at index 1, it checks 2, then 0, then 1. The active card comes last and
            // is rejected by the card comparison below.
            for (int j = 0; j < cards.Length; j++)
            {
                int nextIndex = (activeIndex + j + 1) % cards.Length;
                // A candidate is skipped if its stored combat hp is zero or below, or if its
                // switch cooldown has not run out.
                GameUnitCombatData warriorCombatData = LevelLoader.Instance.CurLevel.GetWarriorCombatData(cards[nextIndex], 1f);
                if (warriorCombatData.hp <= 0f)
                {
                    continue;
                }
                if (ControllerUtility.GetWarriorSwitchCD(cards[nextIndex]) > 0f)
                {
                    continue;
                }
                if (cards[nextIndex] != activeWarrior.warriorCard)
                {
                    switchFunc(cards[nextIndex]);
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Moves the outline effect from the previously marked unit to the controller's current target.
    /// It returns the unit that is now marked, and the caller must store this and pass it back next
    /// frame. While the warrior is dead, or the target has not changed, it returns lastMarkedTarget
    /// untouched.
    /// </summary>
    public static GameUnit UpdateTargetMarking(Warrior activeWarrior, GameUnit lastMarkedTarget)
    {
        GameUnit target = activeWarrior.GetWarriorController().target;
        if (!activeWarrior.isDead && target != lastMarkedTarget)
        {
            if (lastMarkedTarget != null)
            {
                // The component is expected here because it was added when this unit was marked
                // earlier.
                lastMarkedTarget.GetComponent<PPEffectTarget>().effectType = PPEffectTarget.EffectTypes.None;
            }
            if (target != null)
            {
                PPEffectTarget ppeffectTarget = NGUITools.AddMissingComponent<PPEffectTarget>(target.gameObject);
                ppeffectTarget.effectType = PPEffectTarget.EffectTypes.Outline;
                ppeffectTarget.color = new Color(0.9764f, 0.2627f, 0.145f);
                ppeffectTarget.width = 0.006f;
            }
            lastMarkedTarget = target;
        }
        return lastMarkedTarget;
    }

    /// <summary>
    /// CD = 10 - cooldown * 0.004
    /// </summary>
    /// <param name="card"></param>
    /// <returns></returns>
    public static float GetWarriorSwitchCD(WarriorCard card)
    {
        // Example: cooldown 500 gives a base of 10 - 2 = 8 seconds. Three seconds after
        // lastAttend, this leaves 5. A cooldown of 2500 or more makes the base zero or negative,
        // so the result is 0.
        float elapsed = Time.time - LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f).lastAttend;
        if (card == null || card.finalProperty == null)
        {
            return 0f;
        }
        float switchCD = 10f - 0.004f * card.finalProperty.cooldown;
        float remaining = Mathf.Max(switchCD - elapsed, 0f);
        return Mathf.Max(remaining, 0f);
    }

    /// <summary>
    /// Records the current time as the card's lastAttend. GetWarriorSwitchCD counts the remaining
    /// cooldown from this time.
    /// </summary>
    public static void SetWarriorSwitchCD(WarriorCard card)
    {
        if (card == null)
        {
            return;
        }
        if (LevelLoader.Instance.CurLevel == null)
        {
            return;
        }
        LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f).lastAttend = Time.time;
    }

    /// <summary>
    /// Adds 30 times the card's hpRechange straight to the live warrior. Example: hpRechange 2 adds
    /// 60. This method applies no clamp to maxHp itself.
    /// </summary>
    public static void ResumeWarriorHpOnSwitch(Warrior warrior)
    {
        warrior.hp += warrior.warriorCard.finalProperty.hpRechange * 30f;
    }

    /// <summary>
    /// 每次通关后，角色技能都增加 ragePoint
    /// </summary>
    public static void AddRagePointOnEnterNextLevel(Warrior[] warriorsInScene, WarriorCard[] cards)
    {
        // 涉及回能的所有角色
        Dictionary<WarriorCard, int> cardRagePointAdds = new Dictionary<WarriorCard, int>();
        foreach (WarriorCard card in cards)
        {
            // 备用位置
            if (card == null)
            {
                continue;
            }
            GameUnitCombatData warriorCombatData = LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f);
            // 角色死亡
            if (warriorCombatData.hp <= 0f)
            {
                continue;
            }
            // The increase is recorded after clamping, so the HUD shows what was really gained.
            // Example: ragePoint 90 plus 20 with a maximum of 100 stores 100 and records 10. A
            // card already at the maximum records 0, and no text is shown for it.
            int crtRagePoint = warriorCombatData.ragePoint;
            warriorCombatData.ragePoint = Mathf.Clamp(warriorCombatData.ragePoint + (int)card.finalProperty.ragePoint, 0, GameUnit.MAX_RAGE_POINT);
            cardRagePointAdds[card] = warriorCombatData.ragePoint - crtRagePoint;
        }
        // 更新HUD: 已出场人物
        foreach (Warrior warrior in warriorsInScene)
        {
            // Only cards that received rage points get floating text. Dead cards and reserve slots
            // were skipped above.
            if (cardRagePointAdds.ContainsKey(warrior.warriorCard))
            {
                HudTarget hudTarget = warrior.hudTarget;

                float ragePointAdd = cardRagePointAdds[warrior.warriorCard];
                if (hudTarget != null && hudTarget.hudPanel != null && ragePointAdd > 0f)
                {
                    hudTarget.hudPanel.AddFloatingText("+" + ((int)ragePointAdd).ToString(), (int)GameUnitFloatingTextStyles.RagePointInc);
                }
            }
        }
    }

    /// <summary>
    /// Adds hpRechange × resumeCoefficient to each living card's stored combat hp, clamped to
    /// maxHp. It then plays an effect on every warrior in the scene and shows the actual healed
    /// amount above each one.
    /// </summary>
    public static void ResumeWarriorHpOnEnterNextLevel(Warrior[] warriorsInScene, WarriorCard[] cards, float resumeCoefficient)
    {
        Dictionary<WarriorCard, float> cardHpAdds = new Dictionary<WarriorCard, float>();
        foreach (WarriorCard card in cards)
        {
            // 备用位置
            if (card == null)
            {
                continue;
            }
            GameUnitCombatData warriorCombatData = LevelLoader.Instance.CurLevel.GetWarriorCombatData(card, 1f);
            // 角色死亡
            if (warriorCombatData.hp <= 0f)
            {
                continue;
            }
            float hp = warriorCombatData.hp;
            float hpAdd = card.finalProperty.hpRechange * resumeCoefficient;

            warriorCombatData.hp += hpAdd;
            warriorCombatData.hp = Mathf.Clamp(warriorCombatData.hp, 0f, warriorCombatData.maxHp);
            // Example: hp 80 of 100, hpRechange 10 and coefficient 3 give a raw 30. The clamp
            // stops hp at 100, so 20 is recorded and shown as "+20".
            cardHpAdds[card] = warriorCombatData.hp - hp;
        }
        // 更新HUD: 已出场人物
        foreach (Warrior warrior in warriorsInScene)
        {
            // The effect is created for every warrior in the scene, including those whose card
            // healed nothing.
            warrior.specialEffectTarget.CreateEffect(21703701, string.Empty, null);
            if (cardHpAdds.ContainsKey(warrior.warriorCard))
            {
                HudTarget hudTarget = warrior.hudTarget;

                float hpAdded = cardHpAdds[warrior.warriorCard];
                if (hudTarget != null && hudTarget.hudPanel != null && hpAdded > 0f)
                {
                    hudTarget.hudPanel.AddFloatingText("+" + ((int)hpAdded).ToString(), (int)GameUnitFloatingTextStyles.Heal);
                }
            }
        }
    }

    /// <summary>
    /// Lazily creates the caller's state through ref. When the pointer is over UI or the warrior is
    /// dead, releasing the left button ends any drag and the method returns false. Otherwise it
    /// returns true only while the joystick reports that it is working.
    /// </summary>
    public static bool UpdateWarriorControl(Camera gameCamera, Warrior warrior, ref ControllerUtility.WarriorControlState state)
    {
        if (state == null)
        {
            state = new ControllerUtility.WarriorControlState();
        }
        if (UIUtility.IsOverUI(Input.mousePosition) || warrior.isDead)
        {
            if (Input.GetMouseButtonUp(0))
            {
                state.StopDragging();
            }
            return false;
        }
        if (KofJoystickEvent.IsWorking())
        {
            return true;
        }
        return false;
    }

    private static void WarriorControlMouseClick(Camera gameCamera, Warrior warrior, ControllerUtility.WarriorControlState state)
    {
        Vector3 destPoint;
        if (ControllerUtility.WarriorControlRaycast(gameCamera, out destPoint))
        {
            // The false flag marks this as a single click target, while the drag path passes true.
            warrior.GetWarriorController().SetDestPoint(destPoint, false);
            EffectCreator.CreateEffectAt(22200101, destPoint, Vector3.zero, null, null);
        }
    }

    private static void WarriorControlMouseDrag(Camera gameCamera, Warrior warrior, ControllerUtility.WarriorControlState state)
    {
        Vector3 destPoint;
        if (ControllerUtility.WarriorControlRaycast(gameCamera, out destPoint))
        {
            warrior.GetWarriorController().SetDestPoint(destPoint, true);
            // dragEffectLoading stops a second effect from being requested while the asynchronous
            // load is still pending.
            if (state.dragEffectObj == null && !state.dragEffectLoading)
            {
                state.dragEffectLoading = true;
                // The effect is created at the origin and then moved to destPoint each frame once
                // it arrives.
                EffectCreator.CreateEffectAt(22200102, Vector3.zero, Vector3.zero, delegate (GameObject go)
                {
                    state.dragEffectLoading = false;
                    // If the drag ended before loading finished, the new object is destroyed
                    // instead of kept.
                    if (!state.isDragging)
                    {
                        UnityEngine.Object.Destroy(go);
                        return;
                    }
                    state.dragEffectObj = go;
                    state.dragEffectLoading = false;
                }, null);
            }
            if (state.dragEffectObj != null)
            {
                state.dragEffectObj.transform.position = destPoint;
            }
        }
    }

    /// <summary>
    /// Casts from the mouse position against the Floor and GameUnit layers, up to 500 units away. A
    /// unit hit gives the unit's own position instead of the surface point, so the destination
    /// snaps onto that unit. It returns false with a zero vector when nothing is hit.
    /// </summary>
    private static bool WarriorControlRaycast(Camera gameCamera, out Vector3 position)
    {
        position = default(Vector3);
        Ray ray = gameCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 500f, 1 << LayerMask.NameToLayer("Floor") | 1 << LayerMask.NameToLayer("GameUnit")))
        {
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("GameUnit"))
            {
                position = hit.transform.position;
            }
            else
            {
                position = hit.point;
            }
            return true;
        }
        return false;
    }
}
