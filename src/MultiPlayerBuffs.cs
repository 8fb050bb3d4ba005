/*
 * Turns multiplayer buff messages into local buff components. ProcessBufMsg sends each buff code
 * to a create or delete helper. Each create helper adds a GenericNormalBuff to the target unit,
 * configures it, and stores it in that kind's field so the matching delete can abort it.
 * ProcessFromTarget instead finds a SpellEffectBase by id and either plays it or undoes it.
 */
using UnityEngine;
using System;

public class MultiPlayerBuffs : MonoBehaviour
{
    /// <summary>
    /// Each field holds only the most recently created buff of its kind. A second create replaces
    /// the reference without aborting the earlier buff, which then runs until its own lifetime
    /// ends.
    /// </summary>
    private GenericNormalBuff stunBuff;
    private GenericNormalBuff frozenBuff;
    private GenericNormalBuff windBuff;
    private GenericNormalBuff shiledBuff;

    /// <summary>
    /// State 0 creates the buff with the given remaining time, and any other state aborts the
    /// stored one. Codes other than the four handled here are ignored.
    /// </summary>
    public void ProcessBufMsg(GameUnit unit, byte buf, float leftTime, byte state)
    {
        if (buf == (byte)EnumBuf.Stunned)
        {
            if (state == 0)
            {
                CreateStunBuff(leftTime, unit);
            }
            else
            {
                DelStunBuff();
            }
        }
        else if (buf == (byte)EnumBuf.Frozen)
        {
            if (state == 0)
            {
                CreateFrozenBuff(leftTime, unit);
            }
            else
            {
                DelFrozenBuff();
            }
        }
        else if (buf == (byte)EnumBuf.Wind)
        {
            if (state == 0)
            {
                CreateWindBuff(leftTime, unit);
            }
            else
            {
                DelWindBuff();
            }
        }
        else if (buf == (byte)EnumBuf.Shield)
        {
            if (state == 0)
            {
                CreateShieldBuff(leftTime, unit);
            }
            else
            {
                DelShieldBuff();
            }
        }
    }

    /// <summary>
    /// Does nothing without a target. A Show state also needs the caster, because the effect is
    /// looked up on it. Only the first SpellEffectBase whose id matches is used.
    /// </summary>
    public void ProcessFromTarget(GameUnit fromUnit, GameUnit toUnit, float leftTime, int bufId, byte state)
    {
        if (toUnit == null)
        {
            return;
        }

        if (fromUnit == null && state == (byte)EnumBuf.Show)
        {
            return;
        }

        if (state == (byte)EnumBuf.Show)
        {
            // Show runs the caster's effect on the target. Every other state undoes the effect
            // found on the target itself.
            SpellEffectBase[] effects = fromUnit.GetComponents<SpellEffectBase>();
            for(int index = 0; index < effects.Length; index ++)
            {
                if(effects[index].id == bufId)
                {
                    effects[index].DoEffect(toUnit, fromUnit);

                    break;
                }
            }
        }
        else
        {
            SpellEffectBase[] effects = toUnit.GetComponents<SpellEffectBase>();
            for (int index = 0; index < effects.Length; index++)
            {
                if (effects[index].id == bufId)
                {
                    effects[index].UnApplyEffect(toUnit);

                    break;
                }
            }
        }
    }

    /// <summary>
    /// The Acquire and Release calls on the unit come in pairs. The captured flag makes recovery
    /// release the stun only if applying it actually acquired one.
    /// </summary>
    private void CreateStunBuff(float lifetime, GameUnit effectTarget)
    {
        stunBuff = effectTarget.AddBuff<GenericNormalBuff>(effectTarget);

        bool stunApplied = false;

        Action<GameUnit, GameUnit> onStun = delegate(GameUnit effected, GameUnit source)
            {
                // A unit in ultimate speed skips the stun. Because the flag then stays false, the
                // matching recover callback does nothing either.
                if (effected.inUltimateSpeed)
                {
                    return;
                }
                stunApplied = true;

                effected.AcquireStun();
            };

        Action<GameUnit, GameUnit> onStunRecover = delegate(GameUnit effected, GameUnit source)
            {
                if (!stunApplied)
                {
                    return;
                }

                effected.ReleaseStun();
            };

        stunBuff.strID = "31";

        // Empty ids fail NormalBuff's IsNullOrEmpty checks, so those effect slots create nothing.
        stunBuff.appearEffectId = "";
        stunBuff.effectId = "10002003";
        stunBuff.effectId2 = "";
        stunBuff.disappearEffectId = "";

        stunBuff.Init(lifetime, onStun as Action<GameUnit, GameUnit>, onStunRecover as Action<GameUnit, GameUnit>);
    }

    /// <summary>
    /// AbortBuff only sets the lifetime to 0, so the buff ends on a later Update, once elapsed
    /// exceeds 0. After the buff has destroyed itself, Unity's overloaded null comparison makes the
    /// field compare as null and this call is skipped.
    /// </summary>
    private void DelStunBuff()
    {
        if (stunBuff != null)
        {
            stunBuff.AbortBuff();
        }
    }

    /// <summary>
    /// Same guarded acquire and release pattern as the stun, plus a frozen floating text when the
    /// unit has a HUD panel. No looping effect id is set.
    /// </summary>
    private void CreateFrozenBuff(float lifetime, GameUnit effectTarget)
    {
        frozenBuff = effectTarget.AddBuff<GenericNormalBuff>(effectTarget);

        bool frozenApplied = false;

        Action<GameUnit, GameUnit> onFrozen = delegate(GameUnit effected, GameUnit source)
            {
                if (effected.inUltimateSpeed)
                {
                    return;
                }

                frozenApplied = true;

                effected.AcquireFrozen();

                HudTarget target = effected.hudTarget;
                if (target != null && target.hudPanel != null)
                {
                    target.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Frozen"), (int)GameUnitFloatingTextStyles.Frozen);
                }
            };

        // Releases the freeze only if onFrozen actually applied it, so a unit that skipped it in
        // ultimate speed is left alone.
        Action<GameUnit, GameUnit> onFrozenRecover = delegate(GameUnit effected, GameUnit source)
            {
                if (!frozenApplied)
                {
                    return;
                }

                effected.ReleaseFrozen();
            };

        frozenBuff.strID = "32";

        frozenBuff.appearEffectId = "";
        frozenBuff.effectId = "";
        frozenBuff.effectId2 = "";
        frozenBuff.disappearEffectId = "";

        frozenBuff.Init(lifetime, onFrozen as Action<GameUnit, GameUnit>, onFrozenRecover as Action<GameUnit, GameUnit>);
    }

    private void DelFrozenBuff()
    {
        if (frozenBuff != null)
        {
            frozenBuff.AbortBuff();
        }
    }

    /// <summary>
    /// Applies entangling with the same guard as the other effects. Here the captured flag
    /// frozenApplied tracks whether entangling was acquired.
    /// </summary>
    private void CreateWindBuff(float lifetime, GameUnit effectTarget)
    {
        windBuff = effectTarget.AddBuff<GenericNormalBuff>(effectTarget);

        bool frozenApplied = false;

        Action<GameUnit, GameUnit> onWind = delegate(GameUnit effected, GameUnit source)
            {
                if (effected.inUltimateSpeed)
                {
                    return;
                }
                frozenApplied = true;

                effected.AcquireEntangling();

                HudTarget target = effected.hudTarget;
                if (target != null && target.hudPanel != null)
                {
                    target.hudPanel.AddFloatingText(GameLocalization.GetValue("FloatText_Entangling"), (int)GameUnitFloatingTextStyles.Entangling);
                }
            };

        // Releases entangling only if onWind actually acquired it, matching the pair.
        Action<GameUnit, GameUnit> onWindRecover = delegate(GameUnit effected, GameUnit source)
            {
                if (!frozenApplied)
                {
                    return;
                }

                effected.ReleaseEntangling();
            };

        windBuff.strID = "33";

        windBuff.appearEffectId = "";
        windBuff.effectId = "10002004;avatar";
        windBuff.effectId2 = "";
        windBuff.disappearEffectId = "";

        windBuff.Init(lifetime, onWind as Action<GameUnit, GameUnit>, onWindRecover as Action<GameUnit, GameUnit>);
    }

    private void DelWindBuff()
    {
        if (windBuff != null)
        {
            windBuff.AbortBuff();
        }
    }

    /// <summary>
    /// Both callbacks are empty, so this buff only shows its looping effect and carries its strID
    /// for as long as it lasts.
    /// </summary>
    private void CreateShieldBuff(float lifetime, GameUnit effectTarget)
    {
        shiledBuff = effectTarget.AddBuff<GenericNormalBuff>(effectTarget);

        Action<GameUnit, GameUnit> onShield = delegate(GameUnit effected, GameUnit source)
            {};

        Action<GameUnit, GameUnit> onShieldRecover = delegate(GameUnit effected, GameUnit source)
            {};

        shiledBuff.strID = "34";

        shiledBuff.appearEffectId = "";
        shiledBuff.effectId = "10002002";
        shiledBuff.effectId2 = "";
        shiledBuff.disappearEffectId = "";

        shiledBuff.Init(lifetime, onShield as Action<GameUnit, GameUnit>, onShieldRecover as Action<GameUnit, GameUnit>);
    }

    /// <summary>
    /// Like the other delete helpers, this shortens the lifetime to zero, and NormalBuff.Update
    /// then ends the buff.
    /// </summary>
    private void DelShieldBuff()
    {
        if (shiledBuff != null)
        {
            shiledBuff.AbortBuff();
        }
    }
}
