/*
 * Switches the city scene between child level objects by name and records the area shown in the
 * static inwhere. ChooseLevel activates the object whose name matches and deactivates the rest. It
 * then sets HUD, joystick and city warrior visibility for "level_rep", "level_home" or any other
 * name. Entering "level_rep" also runs a coroutine that briefly hides the main UI screens while
 * LevelScriptBase.bWait blocks scene picking.
 */
using UnityEngine;
using System.Collections;

public class LevelCityMgr : MonoBehaviour
{
    public GameObject[] levels;

    public static LEVEL_CITY inwhere = LEVEL_CITY.CITY;

    public static LevelCityMgr Instance;

    void Awake()
    {
        // The last instance to wake wins; ChooseLevel does nothing until some instance exists.
        Instance = this;
    }


    /// <summary>
    /// bWait stays true across both waits, about 1.55 seconds, so LevelScriptBase.CheckPick ignores
    /// taps while the screens are hidden and shown again. World map buildings reappear after the
    /// first 1.5 seconds.
    /// </summary>
    IEnumerator ShowRepConroute()
    {
        LevelScriptBase.bWait = true;
        UIUtility.SetScreenVisible((int)UI_SCREEN.FUNCTION, false);
        UIUtility.SetScreenVisible((int)UI_SCREEN.MAIN, false);
        yield return new WaitForSeconds(1.5f);
        UIUtility.SetScreenVisible((int)UI_SCREEN.FUNCTION, true);
        UIUtility.SetScreenVisible((int)UI_SCREEN.MAIN, true);
        UIUtility.ClearScreenWhenOpenPveMap();
        WorldMapBuilding.ShowAllWorldMapBuilding(true);
        yield return new WaitForSeconds(0.05f);
        LevelScriptBase.bWait = false;
    }

    public static void ChooseLevel(string strLevel)
    {
        if (Instance == null)
        {
            return;
        }

        if(strLevel.CompareTo("level_rep")!=0) WorldMapBuilding.ShowAllWorldMapBuilding(false);
        // The HUD is hidden only when entering "level_rep" while in the main city; every other
        // case shows it.
        PlayerWalkManager.Instance().SetHudVisible(strLevel.CompareTo("level_rep") != 0 || !PlayerWalkManager.Instance().IsMainCity());
        for (int i = 0; i < Instance.levels.Length; i++)
        {
            if (Instance.levels[i] != null)
            {
                // Names must match exactly and case-sensitively; null entries are skipped. If no
                // name matches, every level is deactivated, but the branch below still runs.
                if (Instance.levels[i].name.CompareTo(strLevel) == 0)
                {
                    Instance.levels[i].SetActive(true);

                }
                else
                {
                    Instance.levels[i].SetActive(false);
                }
            }
        }
        if (strLevel.CompareTo("level_rep") == 0)
        {
            if (CityWarriorController.warrior != null)
            {
                CityWarriorController.warrior.gameObject.SetActive(false);
            }
            Instance.StartCoroutine(Instance.ShowRepConroute());
            KofJoystickEvent.SetVisible(false);
            inwhere = LEVEL_CITY.REP;
        }
        else if (strLevel.CompareTo("level_home") == 0)
        {
            if (CityWarriorController.warrior != null)
            {
                CityWarriorController.warrior.gameObject.SetActive(false);
            }
            KofJoystickEvent.SetVisible(false);
            inwhere = LEVEL_CITY.HOME;
        }
        else
        {
            KofJoystickEvent.SetVisible(true);
            if (CityWarriorController.warrior != null)
            {
                CityWarriorController.warrior.gameObject.SetActive(true);
                if (CityWarriorController.warrior.hudTarget != null && CityWarriorController.warrior.hudTarget.hudPanel != null)
                {
                    CityWarriorController.warrior.hudTarget.hudPanel.gameCamera = CityWarriorController.instance.gameCamera;
                    CityWarriorController.warrior.hudTarget.hudPanel.UpdatePosition();
                }
            }
            inwhere = LEVEL_CITY.CITY;
        }
    }
}
