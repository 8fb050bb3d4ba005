/*
 * When the boss dies, fetches the gold amount. If it is positive, plays effect 21102501, floats
 * "+amount" in gold style over the boss and reports the amount through collectedGoldFunc. If
 * either delegate is missing, nothing happens.
 */
using UnityEngine;

/// <summary>
///   城郭攻守boss掉落挂接脚本
/// </summary>
/// 
public class WingTowerBossLoot : MonoBehaviour
{
    public System.Func<int> getGoldAmountFunc;
    public System.Action<int> collectedGoldFunc;

    public void OnDead()
    {
        if (getGoldAmountFunc != null && collectedGoldFunc != null)
        {
            int amount = getGoldAmountFunc();
            if (amount > 0)
            {
                // The effect and floating text are each skipped when their component is missing;
                // the gold is still reported.
                var effectTarget = GetComponent<SpecialEffectTarget>();
                if (effectTarget != null)
                {
                    effectTarget.CreateEffect(21102501);
                }

                HudTarget target = GetComponent<HudTarget>();
                if (target != null)
                {
                    target.hudPanel.AddFloatingText("+"+amount.ToString(), (int)GameUnitFloatingTextStyles.Gold);
                }

                collectedGoldFunc(amount);
            }
        }
    }
}
