/*
 * Passive spell base that clamps its level to at least 1 and mirrors it into the formula variable
 * "lv".
 */
using UnityEngine;

public abstract class MultiLevelPassiveSpell : PassiveSpellBase
{
    private int _level;

    public int level
    {
        get { return _level; }
        set
        {
            _level = Mathf.Max(1, value);
            this.formulaContext.LocalVariables["lv"] = (decimal)_level;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        level = 1;
    }
}
