/*
 * Switches the global game mode, then activates and hides the listed objects. An activated object
 * that carries a LookHeroAndBossCamera becomes the ControllerGuideStage camera controller. After
 * fWaitTime, every HudPanelLogic is pointed at a LookHeroAndBossCamera's camera, and then isBusy
 * is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 设定场景镜头
/// </summary>
public class ActionSetGameMode : SceneActionBase
{
    public float fWaitTime = 0;
    public Game_Mode gameMode = Game_Mode.View_360;

    public GameObject[] activeObject;
    public GameObject[] hideObject;

    public override void DoAction()
    {
        isBusy = true;

        GameMode.s_Instance.gameMode = gameMode;

        // Objects are activated before the hide list is processed, so an object listed in both
        // arrays ends up inactive.
        for (int i = 0; i < activeObject.Length;i++)
        {
            if (activeObject[i] != null)
            {
                activeObject[i].SetActive(true);
                LookHeroAndBossCamera lookCamera = activeObject[i].GetComponent<LookHeroAndBossCamera>();
                if (lookCamera != null)
                {
                    ControllerGuideStage controller = FindObjectOfType<ControllerGuideStage>();
					controller.cameraController=lookCamera;


                }
            }
        }

        for (int i = 0; i < hideObject.Length; i++)
        {
            if (hideObject[i] != null)
            {
                hideObject[i].SetActive(false);
            }
        }

        StartCoroutine(Wait());
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(fWaitTime);

        // The HUD camera is set only after the wait, so a LookHeroAndBossCamera activated above
        // can be found. Every HUD gets the one that FindObjectOfType returns first.
        foreach (var hud in FindObjectsOfType<HudPanelLogic>())
        {
            LookHeroAndBossCamera lookCamera = FindObjectOfType<LookHeroAndBossCamera>();
            hud.gameCamera = lookCamera.camera;
        }


        isBusy = false;
    }
}
