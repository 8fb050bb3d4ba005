/*
 * One warrior slot of a PvP HUD: each UpdateButton call classifies the slot as empty, fighting,
 * waiting or dead, eases it between small-transparent and full-size-opaque, and plays an effect
 * when the status changes to fighting or dead. It also refreshes portrait, hp, stars and rage
 * points. The warrior and the ultimate-click permission from the latest update are cached for
 * OnClickSpellBtn, which casts the ultimate at full rage. Tween progress lives in tweenElpase,
 * shared by the direction setter and UpdateAnimation.
 */
using UnityEngine;

public class PvpFightPanel2WarriorBtn : MonoBehaviour
{
    public Transform xScaleNode;
    public Transform yScaleNode;
    public UIWidget alphaTuneNode;

    public UITexture iconTex;
    public UILabel levelLabel;
    public UILabel starNumLabel;
    public UISprite sprQualityBackground;
    public UISprite sprQualityBorder;

    public UISpriteAnimation[] ragePointEffects;
    public GameObject fullRagePointEffect;
    public GameObject ragePointEffectBg;
    public GameObject lockTips;
    public GameObject[] deadStamp;
    public GameObject warriorInfoHideNode;
    public UISlider hpPercSlider;

    public Transform fightEffectPoint;
    public Transform deadEffectPoint;

    /// <summary>
    /// Number of rage-point sprites; ragePointEffects must hold at least this many entries because
    /// UpdateRageValue indexes 0 to 4.
    /// </summary>
    private readonly int ragePointNum = 5;

    public float smallSize = 0.7f;
    public float bigSize = 1f;
    public float tweenTime = 0.5f;

    private int lastRageValue;
    private Warrior curWarrior;
    private bool canClickUltimate;
    private BtnStatus btnStatus;

    private float tweenElpase;
    private bool _tweenToBig = true;

    private enum BtnStatus
    {
        Empty,
        Fighting,
        Waiting,
        Dead,
    }
    /// <summary>
    /// Flipping direction mid-tween mirrors the elapsed time so the reverse tween starts partway:
    /// with tweenTime 0.5 and 0.2 elapsed, it continues from 0.3. A finished tween restarts from 0.
    /// </summary>
    private bool tweenToBig
    {
        get
        {
            return _tweenToBig;
        }
        set
        {
            if (value != _tweenToBig)
            {
                if (tweenElpase >= tweenTime)
                {
                    tweenElpase = 0f;
                }
                else
                {
                    tweenElpase = tweenTime - tweenElpase;
                }
            }
            _tweenToBig = value;
        }
    }

    /// <summary>
    /// Starts small and invisible with elapsed 0. Because _tweenToBig starts true, a first update
    /// to a non-fighting status flips the flag at elapsed 0, which sets elapsed to tweenTime, so
    /// the slot stays small without animating.
    /// </summary>
    private void Awake()
    {
        xScaleNode.localScale = new Vector3(smallSize, 1f, 1f);
        yScaleNode.localScale = new Vector3(1f, smallSize, 1f);
        alphaTuneNode.alpha = 0f;

        tweenElpase = 0f;
    }

    public void UpdateButton(WarriorCard card, Warrior warrior, GameUnitCombatData combatData, bool canClickUltimate=true)
    {
        // A spawned Warrior decides between fighting and dead; without one, combat hp of zero or
        // below means dead, otherwise waiting. Only fighting slots grow.
        var newStatus = BtnStatus.Empty;

        if (card == null)
        {
            newStatus = BtnStatus.Empty;
        }
        else if (warrior != null)
        {
            if (warrior.isDead)
            {
                newStatus = BtnStatus.Dead;
            }
            else
            {
                newStatus = BtnStatus.Fighting;
            }
        }
        else if (combatData.hp <= 0)
        {
            newStatus = BtnStatus.Dead;
        }
        else
        {
            newStatus = BtnStatus.Waiting;
        }

        switch (newStatus)
        {
            case BtnStatus.Empty:
                tweenToBig = false;
                break;
            case BtnStatus.Fighting:
                tweenToBig = true;
                break;
            case BtnStatus.Waiting:
                tweenToBig = false;
                break;
            case BtnStatus.Dead:
                tweenToBig = false;
                break;
        }

        UpdateAnimation();
 
        // Effects play only on a transition, compared with the status stored by the previous call.
        if (btnStatus != newStatus)
        {
            if (newStatus == BtnStatus.Fighting)
            {
                if (fightEffectPoint!= null)
                {
                    UIEffect.PlayAt(23102201, fightEffectPoint);
                }
            }
            else if (newStatus == BtnStatus.Dead)
            {
                if (deadEffectPoint != null)
                {
                    UIEffect.PlayAt(23102301, deadEffectPoint);
                }
            }
        }

        btnStatus = newStatus;
        curWarrior = warrior;
        this.canClickUltimate = canClickUltimate;

        // An empty slot returns after hiding the info node; hp, portrait and rage displays keep
        // what they last showed.
        if (newStatus == BtnStatus.Empty)
        {
            if (warriorInfoHideNode != null)
            {
                warriorInfoHideNode.SetActive(false);
            }
            return;
        }
        else
        {
            if (warriorInfoHideNode != null)
            {
                warriorInfoHideNode.SetActive(true);
            }
        }

        if (hpPercSlider != null)
        {
            // Dead shows 0 and waiting a full bar regardless of stored hp; only a fighting slot
            // shows live hp over max hp.
            switch (newStatus)
            {
                case BtnStatus.Dead:
                    hpPercSlider.value = 0;
                    break;
                case BtnStatus.Fighting:
                    hpPercSlider.value = warrior.hp / warrior.maxHp;
                    break;
                case BtnStatus.Waiting:
                    hpPercSlider.value = 1;
                    break;
                default:
                    break;
            }
        }

        if (iconTex != null)
        {
            iconTex.MainTexture = card.warriorIcon;
        }

        if (levelLabel != null)
        {
            levelLabel.text = card.level.ToString();
        }

        if (starNumLabel != null)
        {
            if (card.stars > 0)
            {
                starNumLabel.text = card.stars.ToString();
            }
            else
            {
                starNumLabel.text = string.Empty;
            }
        }

        if (sprQualityBackground != null)
        {
            sprQualityBackground.spriteName = UIHelper.GetQualityBackgroudSpriteName(card.quality);
        }

        if (sprQualityBorder != null)
        {
            sprQualityBorder.spriteName = UIHelper.GetQualityBorderSpriteName(card.quality);
        }

        if (deadStamp != null)
        {
            foreach (var go in deadStamp)
            {
                go.SetActive(newStatus == BtnStatus.Dead);
            }
        }

        // Only a fighting warrior is checked for an ultimate; waiting slots count as having one,
        // so their rage points stay visible.
        bool noUltimateSpell = false;
        if (newStatus == BtnStatus.Fighting)
        {
            noUltimateSpell = warrior.spellFilter == null || warrior.spellFilter.ultimateSpell == null;
        }

        if (lockTips != null)
        {
            lockTips.SetActive(noUltimateSpell && canClickUltimate);
        }

        if (ragePointEffectBg != null)
        {
            ragePointEffectBg.SetActive(!noUltimateSpell);
        }

        if (noUltimateSpell || newStatus == BtnStatus.Dead)
        {
            // 没有大招或已阵亡时怒气点不亮
            if (fullRagePointEffect != null)
            {
                fullRagePointEffect.SetActive(false);
            }
            foreach (var sprAnim in ragePointEffects)
            {
                sprAnim.gameObject.SetActive(false);
            }
        }
        else
        {
            // Rage comes from the combat data, not the spawned Warrior, so fighting slots also
            // need non-null combatData.
            UpdateRageValue(combatData.ragePoint);
        }

    }

    /// <summary>
    /// Lights the first newValue of the five points and restarts the animation only on points that
    /// became lit. Example: going from 2 to 4 activates points 0 to 3 and restarts points 2 and 3;
    /// going down restarts none.
    /// </summary>
    private void UpdateRageValue(int newValue)
    {
        if (newValue != lastRageValue)
        {
            newValue = Mathf.Clamp(newValue, 0, ragePointNum);

            for (int i = 0; i < ragePointNum; i++)
            {
                if (i < newValue)
                {
                    ragePointEffects[i].gameObject.SetActive(true);
                }
                else
                {
                    ragePointEffects[i].gameObject.SetActive(false);
                }
            }

            // 简单的模拟一下行为，为了优雅需要把变化量传进来
            for (int i = lastRageValue; i < newValue; i++)
            {
                ragePointEffects[i].ResetToBeginning();
            }

            lastRageValue = newValue;
        }

        // Either newValue was clamped above or it equals the stored, already clamped value, so the
        // full effect shows exactly at 5.
        if (fullRagePointEffect != null)
        {
            if (newValue == ragePointNum)
            {
                fullRagePointEffect.SetActive(true);
            }
            else
            {
                fullRagePointEffect.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Advances the tween by frame time and eases it with sin(pi/2 * t/T): with T 0.5 and t 0.25
    /// the ratio is 0.707, so growing from 0.7 to 1 gives scale 0.912 and alpha 0.707. Nothing runs
    /// once the tween is complete.
    /// </summary>
    private void UpdateAnimation()
    {
        if (tweenElpase >= tweenTime)
            return;

        tweenElpase += Time.deltaTime;
        tweenElpase = Mathf.Clamp(tweenElpase, 0f, tweenTime);

        float ratio = Mathf.Sin(Mathf.PI * tweenElpase / tweenTime / 2f);

        if (tweenToBig)
        {
            xScaleNode.localScale = new Vector3(Mathf.Lerp(smallSize, bigSize, ratio), 1f, 1f);
            yScaleNode.localScale = new Vector3(1f, Mathf.Lerp(smallSize, bigSize, ratio), 1f);
            alphaTuneNode.alpha = Mathf.Lerp(0f, 1f, ratio);
        }
        else
        {
            xScaleNode.localScale = new Vector3(Mathf.Lerp(bigSize, smallSize, ratio), 1f, 1f);
            yScaleNode.localScale = new Vector3(1f, Mathf.Lerp(bigSize, smallSize, ratio), 1f);
            alphaTuneNode.alpha = Mathf.Lerp(1f, 0f, ratio);
        }

        // The slot's size changes on each tweening frame, so a parent UITable is asked to lay out
        // its children again.
        var table = NGUITools.FindInParents<UITable>(transform);

        if (table != null)
        {
            table.repositionNow = true;
        }
    }

    /// <summary>
    /// Uses the warrior cached by the last UpdateButton; the cast is only requested at full rage,
    /// when ultimate clicks are allowed and an ultimate exists.
    /// </summary>
    public void OnClickSpellBtn()
    {
        var warrior = curWarrior;
        if (warrior == null || warrior.isDead || warrior.ragePoint != GameUnit.MAX_RAGE_POINT)
            return;

        if (!canClickUltimate)
        {
            return;
        }

        SpellFilter spellFilter = warrior.spellFilter;

        if (spellFilter == null)
            return;

        if (spellFilter.ultimateSpell == null)
            return;

        warrior.GetWarriorController().SetSpell(spellFilter.ultimateSpell, (success) =>
        {
            if (success)
            {
                // Rage is cleared only when the controller reports the spell as set successfully.
                warrior.ragePoint = 0;
            }
        }, true, false);
    }
}
