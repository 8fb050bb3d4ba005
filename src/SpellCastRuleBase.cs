/*
 * Abstract MonoBehaviour base for spell-choosing rules. Subclasses must implement target-based
 * SelectSpell and AllSpellInRange. The caster-only selection hooks return -1, meaning nothing to
 * cast, and OnAutoSpellFire does nothing unless a subclass overrides them.
 */
using UnityEngine;

public abstract class SpellCastRuleBase:MonoBehaviour
{
    // 选择可以释放的技能
    // 返回技能在GameUnit.normalSpell中的下标，-1代表无可释放技能
    public abstract int SelectSpell(GameUnit caster, GameUnit target);
    public abstract bool AllSpellInRange(GameUnit caster, GameUnit target);

    /// <summary>
    /// 选择可释放的技能的另一个重载
    /// </summary>
    public virtual int SelectSpell(GameUnit caster)
    {
        return -1;
    }

    /// <summary>
    /// 通过自动施法选择可以释放的技能
    /// </summary>
    public virtual int SelectAutoSpell(GameUnit caster)
    {
        return -1;
    }

    /// <summary>
    /// 当自动施法被触发时
    /// </summary>
    public virtual void OnAutoSpellFire(GameUnit caster)
    {
    }

    /// <summary>
    /// 选择可释放的普通技能
    /// </summary>
    public virtual int SelectNormalSpell(GameUnit caster)
    {
        return -1;
    }
}
