/*
 * Makes its unit take back a share of the damage it deals. While applied, it listens to the unit's
 * damage-dealt event and has the unit damage itself by finalDmgAmount times dmgPerc, so 200 dealt
 * at 0.1 costs 20.
 */
using UnityEngine;

/// <summary>
/// 对攻击目标造成伤害时，自身按比例受到伤害
/// </summary>
public class GetDamageOnDamageTargetBuff : NormalBuff
{
  public float dmgPerc = 0.1f;
  public int triggerEffectId = 0;
  bool effectActive = false;

  /// <summary>
  /// 初始化BUFF
  /// </summary>
  /// <param name="lifetime"></param>
  /// <param name="dmgPerc"></param>
  public void Init(float lifetime, float dmgPerc)
  {
    base.Init(lifetime);
    this.dmgPerc = dmgPerc;
  }

  protected override void OnApply()
  {
    effectActive = true;
    if (effected != null)
    {
      effected.onDamageTarget += OnDamageTarget;
    }
  }

  protected override void OnUnapply()
  {
    effectActive = false;
    if (effected != null)
    {
      effected.onDamageTarget -= OnDamageTarget;
    }
  }

  public void OnDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (!effectActive)
      return;
    if (expired)
      return;
    if (dmgTargetEventParam.finalDmgAmount <= 0)
      return;
    if (triggerEffectId != 0)
    {
      // Needs a SpecialEffectTarget on the same object whenever triggerEffectId is set.
      var set = base.GetComponent<SpecialEffectTarget>();
      set.CreateEffect(triggerEffectId);
    }

    // Shield effects are switched off only around the self-hit, so the acquire and release must
    // stay paired.
    effected.AcquireDisableShieldEffect();
    effected.DamageTarget(effected, dmgTargetEventParam.finalDmgAmount * dmgPerc, false);
    effected.ReleaseDisableShieldEffect();
  }
}
