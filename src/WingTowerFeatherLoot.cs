/*
 * Awards one of three feather kinds when a unit dies. The award shows as floating "+amount" text
 * in that kind's style and is reported through collectedFeatherAmountFunc. Start hooks the unit's
 * onGetKilled event and OnDestroy unhooks it. OnGetKilled shows the text over the killer when it
 * has a HUD target, otherwise over this unit. OnDead runs the same award but shows the text over
 * this unit only.
 */
using UnityEngine;

/// <summary>
///   城郭攻守怪物掉落挂接脚本
/// </summary>
/// 
public class WingTowerFeatherLoot : MonoBehaviour
{
    public enum FeatherType
    {
        FeatherType0, FeatherType1, FeatherType2
    }

    /// <summary>
    /// Picks the floating-text style and is the key passed to both delegates.
    /// </summary>
    public FeatherType featherType;
    public System.Func<FeatherType, int> getFeatherAmountFunc;
    public System.Action<FeatherType, int> collectedFeatherAmountFunc;
    /// <summary>
    /// Set in Start; it stays null when the object has no GameUnit, and then the kill event is
    /// never hooked.
    /// </summary>
    GameUnit unit;


    void Start()
    {
        unit = GetComponent<GameUnit>();

        if (unit != null)
        {
            unit.onGetKilled += OnGetKilled;
        }
    }

    void OnDestroy()
    {
        if (unit != null)
        {
            // Unhooking keeps the unit's event from calling into this destroyed component.
            unit.onGetKilled -= OnGetKilled;
        }
    }

    public void OnDead()
    {
        if (getFeatherAmountFunc != null && collectedFeatherAmountFunc != null)
        {
            // Both delegates must be set, and only a positive amount is shown and reported.
            int amount = getFeatherAmountFunc(featherType);
            if (amount > 0)
            {
                if (unit != null)
                {

                    HudTarget target = unit.hudTarget;
                    if (target != null)
                    {
                        // FeatherType0 and FeatherType1 map to their own styles; every other value
                        // uses Feather2.
                        if (featherType == FeatherType.FeatherType0)
                        {
                            target.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Feather0);
                        }
                        else if (featherType == FeatherType.FeatherType1)
                        {
                            target.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Feather1);
                        }
                        else
                        {
                            target.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Feather2);
                        }
                    }
                }

                collectedFeatherAmountFunc(featherType, amount);
            }
        }
    }

    public void OnGetKilled(GameUnit source)
    {
        HudTarget target = null;
        // A null killer, or a killer without a HUD target, falls back to this unit's HUD.
        if (source != null)
        {    
            target = source.hudTarget;
        }

        if (target == null)
        {
            target = unit.hudTarget;
        }
        if (getFeatherAmountFunc != null && collectedFeatherAmountFunc != null)
        {
            int amount = getFeatherAmountFunc(featherType);
            // A non-positive amount shows nothing and reports nothing.
            if (amount > 0)
            {
                if (target != null)
                {
                    if (featherType == FeatherType.FeatherType0)
                    {
                        target.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Feather0);
                    }
                    else if (featherType == FeatherType.FeatherType1)
                    {
                        target.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Feather1);
                    }
                    else
                    {
                        target.hudPanel.AddFloatingText("+" + amount.ToString(), (int)GameUnitFloatingTextStyles.Feather2);
                    }
                }

                collectedFeatherAmountFunc(featherType, amount);
            }
        }
    }
}
