/*
 * Gives each aura target a GenericNormalBuff of unlimited lifetime that adds value to modField on
 * apply and subtracts the same amount on unapply.
 */
using System;
using UnityEngine;

public class ModPropAura : AuraBase
{
    public PropModField modField;
    public float value;

    public override BuffBase ApplyAuraBuff(GameUnit auraTarget, GameUnit auraSource)
    {
        GenericNormalBuff buff = null;
        buff = auraTarget.AddBuff<GenericNormalBuff>(auraSource);
        // Copied into locals so the removal undoes exactly the amount applied even if the fields
        // change while the buff is active.
        float modValue = value;
        PropModField prop = modField;
        Action<GameUnit, GameUnit> onApply = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangePropModValue(prop, modValue, true);
        };
        Action<GameUnit, GameUnit> onUnapply = delegate (GameUnit effected, GameUnit source)
        {
            effected.ChangePropModValue(prop, -modValue, false);
        };
        buff.Init(float.MaxValue, onApply, onUnapply);
        return buff;
    }
}
