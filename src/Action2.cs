/*
 * Shows the localized textEntry in the voiceover label for durationSecond seconds; isBusy stays
 * true until the label's completion callback clears it.
 */
using UnityEngine;

public class Action2 : SceneActionBase 
{
    public string textEntry = string.Empty;
    public float durationSecond = 10f;

    public override void DoAction()
    {
        isBusy = true;

        VoiceoverLablePanel.ShowForSeconds(GameLocalization.GetValue(textEntry), durationSecond, () =>
        {
            isBusy = false;
        });
    }
}
