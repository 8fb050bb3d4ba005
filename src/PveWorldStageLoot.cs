/*
 * On death, gets an amount from getAmountFunc and reports it with this object to
 * collectedItemFunc. If a delegate is missing or the amount is not positive, nothing happens.
 */
using UnityEngine;

/// <summary>
///   Pve世界掉落挂接脚本
/// </summary>
/// 
public class PveWorldStageLoot : MonoBehaviour
{
    public System.Func<int> getAmountFunc;
    public System.Action<GameObject, int> collectedItemFunc;

    public void OnDead()
    {
        if (getAmountFunc != null && collectedItemFunc != null)
        {
            int amount = getAmountFunc();
            if (amount > 0)
            {
                collectedItemFunc(gameObject, amount);
            }
        }
    }
}
