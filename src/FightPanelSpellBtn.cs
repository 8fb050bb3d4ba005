// A spell button of the fight panel.
using System;
using UnityEngine;

/// <summary>
/// Clicks run one replaceable action set by SetOnClickPro and are dropped while locked; UpdateCD
/// draws the remaining cooldown and plays ObjEffectDownOver when it runs out.
/// </summary>
public class FightPanelSpellBtn : MonoBehaviour
{
    public UIButton btnSkill;
    public UIMaskedTexture iconTex;
    public UITexture tagTex;
    public GameObject objSelected;
    public UISlider SldCountDown;
    public GameObject ObjEffectDownOver;
    public GameObject objLock;
    public UILabel lblNeedLevel;

    Action onClickPro;
    bool isLock;
    /// <summary>
    /// Remaining cooldown from the previous UpdateCD call, used to notice the moment it reaches
    /// zero.
    /// </summary>
    float lastCdRemain;

    public virtual void Awake()
    {
        if (btnSkill != null)
        {
            btnSkill.onClick.Add(new EventDelegate(OnClickSkill));
        }
        if (ObjEffectDownOver != null)
        {
            ObjEffectDownOver.SetActive(false);
        }
    }

    void OnClickSkill()
    {
        // Ignored while locked or before any action has been set.
        if (!isLock && onClickPro != null)
        {
            onClickPro();
        }
    }

    public void SetOnClickPro(Action onClick)
    {
        onClickPro = onClick;
    }

    public void UpdateSpellIcon(TextureEx icon, TextureEx tagIcon, bool isSelected)
    {
        if (iconTex != null)
        {
            iconTex.MainTexture = icon;
        }
        if (tagTex != null)
        {
            tagTex.MainTexture = tagIcon;
        }
        if (objSelected != null)
        {
            objSelected.SetActive(isSelected);
        }
    }

    public void SetLock(bool bLock)
    {
        isLock = bLock;
        if (objLock != null)
        {
            objLock.SetActive(bLock);
        }
        if (btnSkill != null)
        {
            btnSkill.isEnabled = !bLock;
        }
        if (iconTex != null)
        {
            // A locked icon is drawn fully grey.
            iconTex.greyFillAmount = bLock ? 1 : 0;
        }
    }

    public virtual void OnLevelSatisfied(int skilllv, bool bSatisfied)
    {
        // An unmet level locks the button and shows the needed level.
        SetLock(!bSatisfied);
        if (lblNeedLevel != null)
        {
            lblNeedLevel.gameObject.SetActive(!bSatisfied);
            lblNeedLevel.text = skilllv.ToString();
        }
    }

    public virtual void UpdateCD(float cdPerc, float TotalTime)
    {
        // cdPerc is the time left and TotalTime the full cooldown: 3 of 12 seconds left fills the
        // slider to 0.25; a zero TotalTime counts as not cooling.
        bool cooling = cdPerc > 0f && TotalTime > 0f;
        if (SldCountDown != null)
        {
            SldCountDown.gameObject.SetActive(cooling);
            SldCountDown.value = cooling ? cdPerc / TotalTime : 0f;
        }
        // Plays only on the call where a positive remaining time drops to zero: 0.2 then 0 fires
        // it, and a following 0 does not, since lastCdRemain is then 0.
        if (!cooling && lastCdRemain > 0f && ObjEffectDownOver != null)
        {
            ObjEffectDownOver.SetActive(true);
            NGUITools.PlayGroupTween(ObjEffectDownOver);
        }
        lastCdRemain = cdPerc;
    }

    // The spell went off: the cool-down's end is shown again next time.
    public virtual void OnSpellSucc()
    {
        if (ObjEffectDownOver != null)
        {
            ObjEffectDownOver.SetActive(false);
        }
    }
}
