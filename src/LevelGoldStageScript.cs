/*
 * Gold-stage level script that reports a fixed creature count and runs a timed intro. Joystick
 * control is locked for 4.5 seconds. 2.5 seconds after control returns, the voiceover panel shows
 * the gold-stage tip with a duration of -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LevelGoldStageScript : LevelPvEScript
{
    public int creatureCount = 1;

    public override int GetSceneCreatureCount()
    {
        return creatureCount;
    }

    protected override ControllerPvE InitController()
    {
        return base.InitController();
    }

    IEnumerator Start()
    {
        KofJoystickEvent.IsEnableControl = false;
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(3.5f);
        KofJoystickEvent.IsEnableControl = true;
        yield return new WaitForSeconds(2.5f);
        UIUtility.ShowPanel("VoiceoverLablePanel");
        VoiceoverLablePanel.ShowForSeconds(GameLocalization.GetValue("ui_stageTips_Gold"), -1);
    }
}
