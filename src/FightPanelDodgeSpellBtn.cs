/*
 * Turns the base spell button into a dodge display: the countdown slider is hidden, and
 * sldProgress instead fills as the active hero's dodge cooldown recovers, while each entry of
 * vecObjPointEffect lights for one stored dodge point. OnLevelSatisfied records whether the skill
 * level is met; until it is, UpdateCD does nothing and the point markers and background stay
 * hidden. When the point count rises from zero to one, the base's cooldown-over effect plays.
 */
using UnityEngine;

public class FightPanelDodgeSpellBtn : FightPanelSpellBtn
{
    public UISlider sldProgress;
    public GameObject objDodgePointBg;
    public GameObject[] vecObjPointEffect;

    private int oldDodgePoint;
    private bool isLevelSatisfied;

    public override void Awake()
    {
        base.Awake();

        SldCountDown.gameObject.SetActive(false);
        // A hidden progress bar is shown and starts empty.
        if (!sldProgress.gameObject.activeSelf)
        {
            sldProgress.gameObject.SetActive(true);
            sldProgress.value = 0;
        }
        for (int i = 0; i < vecObjPointEffect.Length; i++)
        {
            if (vecObjPointEffect[i] != null)
            {
                vecObjPointEffect[i].SetActive(false);
            }
        }
    }

    public override void OnLevelSatisfied(int skilllv, bool bSatisfied)
    {
        base.OnLevelSatisfied(skilllv, bSatisfied);

        isLevelSatisfied = bSatisfied;

        if (!isLevelSatisfied)
        {
            if (objDodgePointBg != null)
            {
                objDodgePointBg.SetActive(false);
            }

            for (int i = 0; i < vecObjPointEffect.Length; i++)
            {
                if (vecObjPointEffect[i] != null)
                {
                    vecObjPointEffect[i].SetActive(false);
                }
            }
        }
        else
        {
            if (objDodgePointBg != null)
            {
                objDodgePointBg.SetActive(true);
            }
        }
    }

    public override void UpdateCD(float cdPerc, float TotalTime)
    {
        // cdPerc and TotalTime are not used; the values come from the active warrior instead.
        if (!isLevelSatisfied)
            return;


        int point = FightMgr.Instance.activeWarrior.dodgePoint;
        if (point == 1 && oldDodgePoint == 0)
        {
            ObjEffectDownOver.SetActive(true);
            NGUITools.PlayGroupTween(ObjEffectDownOver);
        }
        oldDodgePoint = point;
        // Fills as the dodge cooldown recovers: dodgeCd 10 with 4 seconds left gives 0.6.
        sldProgress.value = 1f - FightMgr.Instance.activeWarrior.cdDodgeRemain / FightMgr.Instance.activeWarrior.dodgeCd;

        for (int i = 0; i < vecObjPointEffect.Length; i++)
        {
            if (vecObjPointEffect[i] != null)
            {
                // With 2 dodge points and 3 markers, the first two markers are lit and the third
                // is off.
                if (i < FightMgr.Instance.activeWarrior.dodgePoint)
                {
                    vecObjPointEffect[i].SetActive(true);
                }
                else
                {
                    vecObjPointEffect[i].SetActive(false);
                }
            }
        }
    }
}
