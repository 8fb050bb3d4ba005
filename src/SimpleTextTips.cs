using UnityEngine;

public class SimpleTextTips : MonoBehaviour
{    
    public string tipText = string.Empty;
    public int tipWidth = 200;

    public void OnTooltip(bool show)
    {
        // Show the tip if the passed variable is 'true'
        if (show == false)
        {
            TipsPanel.HideTips();
            return;
        }
        string tip = GameLocalization.GetValue(tipText);
        TipsPanel.ShowSimpleTips(new string[] { tip }, tipWidth);
    }
}
