/*
 * Shows a line of guide text, and optionally an icon, on the PveFightBottomPanel and hides the
 * text again after waitHideTime seconds. A separate timer keeps isBusy set for fWaitTime. The two
 * timers run independently, so the action can finish before or after the text disappears.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ActionShowGuideText : SceneActionBase
{
    public float fWaitTime = 0;
    public string showText = string.Empty;
    public string iconPath = string.Empty;
    public float waitHideTime = 1f;

    public override void DoAction()
    {
        isBusy = true;


        if (PveFightBottomPanel.instance != null)
        {
            PveFightBottomPanel.instance.textGuide.text = showText;
            PveFightBottomPanel.instance.guideText.SetActive(true);

            // An empty iconPath hides the icon. Otherwise a texture is built from that path and
            // the icon is shown, as long as the panel has an icon widget.
            if (string.IsNullOrEmpty(iconPath))
            {
                if (PveFightBottomPanel.instance.iconGuide != null)
                {
                    PveFightBottomPanel.instance.iconGuide.gameObject.SetActive(false);
                }
            }
            else
            {
                if (PveFightBottomPanel.instance.iconGuide != null)
                {
                    PveFightBottomPanel.instance.iconGuide.MainTexture = new TextureEx(iconPath, null);
                    PveFightBottomPanel.instance.iconGuide.gameObject.SetActive(true);
                }
            }

            // The hide timer starts only when the panel instance exists, while the busy timer
            // below always runs.
            StartCoroutine(HideGuideText());
        }
        

        StartCoroutine(Wait());
    }

    public IEnumerator Wait()
    {
        yield return new WaitForSeconds(fWaitTime);
        isBusy = false;
    }

    IEnumerator HideGuideText()
    {
        yield return new WaitForSeconds(waitHideTime);

        PveFightBottomPanel.instance.guideText.SetActive(false);
    }
}
