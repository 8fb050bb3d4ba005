// The blur behind a panel that asks for it (PanelLogic's blurScene), on the main camera.
using UnityEngine;

public class ScreenBlurEffect : PPEffect
{
    public static void SetEnable(bool enable)
    {
        Camera main = Camera.main;
        if (main != null && main.gameObject.activeSelf)
        {
            main.gameObject.AddMissingComponent<ScreenBlurEffect>().enabled = enable;
        }
    }
}
