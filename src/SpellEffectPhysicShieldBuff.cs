/*
 * Adds a PhysicShieldBuff to the unit on its own GameObject when the component starts: Start calls
 * Reset. Reset copies the effect ids and starts the buff with the evaluated lifetime. DoEffect
 * does nothing, so a cast adds no buff here.
 */
using UnityEngine;


public class SpellEffectPhysicShieldBuff : SpellEffectBase {
    /// <summary>生命周期（秒）</summary>
    public FormulaFloat lifetime = 10f;
    /// <summary>特效</summary>
    public string appearEffectId = null;
    /// <summary>特效</summary>
    public string effectId = null;
    /// <summary>特效</summary>
    public string effectId2 = null;
    /// <summary>特效</summary>
    public string disappearEffectId = null;
    /// <summary>触发原逻辑时出现的特效</summary>
    public int triggerEffectId = 0;

    void Start() {
        Reset();
    }

    public void Reset() {
        // Needs a GameUnit on the same GameObject as this component.
        GameUnit gu = gameObject.GetComponent<GameUnit>();
        // Passing null as the source means the buff is not tied to any caster.
        PhysicShieldBuff buff = gu.AddBuff<PhysicShieldBuff>(null);
        buff.appearEffectId = appearEffectId;
        buff.effectId = effectId;
        buff.effectId2 = effectId2;
        buff.disappearEffectId = disappearEffectId;
        buff.triggerEffectId = triggerEffectId;
        // The cast evaluates the lifetime formula to a plain float.
        buff.Init((float)lifetime);
    }
    
    /// <summary>
    /// 设定数学环境
    /// </summary>
    /// <param name="context"></param>
    public override void SetContext(Mathos.Parser.MathParser context) {
        lifetime.SetContext(context);
    }

    public override void DoEffect(GameUnit effectTarget, GameUnit effectSource) {
        
    }
}
