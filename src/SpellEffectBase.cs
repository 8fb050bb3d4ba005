/*
 * Abstract MonoBehaviour base for spell effects. Subclasses bind their formula fields to a parser
 * context through SetContext and apply themselves with DoEffect. They share the id, independence
 * flag and clear type used for their buff keys.
 */
using Mathos.Parser;
using UnityEngine;

public abstract class SpellEffectBase : MonoBehaviour
{
    public int id;
    [HideInInspector]
    public bool isServerType;
    public int waitForTrigger;
    public bool isEffectUltimate;
    [HideInInspector]
    public NormalSpellBase sourceSpell;
    public bool isIndependent;
    public string comment = string.Empty;
    public string buffName = string.Empty;
    public EnableClearType ClearType = EnableClearType.None;
    public bool isIgnoreSuperArmor = true;

    protected SpellEffectBase()
    {
    }

    public abstract void DoEffect(GameUnit effected, GameUnit source);

    public abstract void SetContext(MathParser context);

    public virtual void UnApplyEffect(GameUnit effected)
    {
    }

    public string GetBuffName()
    {
        return this.buffName;
    }
}
