/*
 * Fills the name, cooldown and description labels from a NormalSpellBase passed as the first
 * element of objs. An empty array leaves the labels unchanged; any exception is logged and the
 * whole tips panel is hidden.
 */
using System;
using UnityEngine;

public class TipsCreatureSpellPanel : UITips
{
    public UILabel nameLabel;
    public UILabel descLabel;
    public UILabel curCDLabel;

    public override void SetData(object[] objs)
    {
        try
        {
            if (objs.Length <= 0)
            {
                return;
            }

            NormalSpellBase spell = objs[0] as NormalSpellBase;
            nameLabel.text = spell.spellName;
            curCDLabel.text = string.Format(GameLocalization.GetValue("ui_skill_cooldown_time_format"), spell.cooldown.ToString());
            descLabel.text = spell.GetDescription();
     
        }
        catch (Exception ex)
        {
            Debug.LogException(ex);
            TipsPanel.HideTips();
        }
    }
}
