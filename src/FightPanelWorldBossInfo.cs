/*
 * Draws a world boss's name, level and layered health bar on the fight panel. Start reads the
 * layer count from LevelWorldBossScript and colours the bar for a full boss. Each Update follows
 * Player.mainPlayer's world-boss hp and max hp, not the boss creature's. On a change it works out
 * how many equal layers are gone, picks front, back and next-layer colours from
 * ColorConstantTemplateData by layer number, and sets the front bar to what is left of the current
 * layer. A delayed coroutine then moves the trailing bar to match; nothing is drawn until boss is
 * set.
 */
using UnityEngine;
using System.Collections;

public class FightPanelWorldBossInfo : PanelLogic
{
    public UITexture bossIcon;
    public UILabel bossName;
    public UILabel bossLv;

    public UISlider bossHpBar;
    public UISprite bosshpfg;    
    public UISprite bosshpbg;
    public UISprite bosshpbg3; 
    public UILabel bosshpleftnum;

    public UISlider bossHpBar2;

    /// <summary>
    /// Setting a different creature seeds lastHp with its hp; setting the same one again changes
    /// nothing.
    /// </summary>
    private Creature _boss;
	public Creature boss
	{
		get
		{
			return _boss;
		}
		set
		{
			if (boss != value)
			{
				_boss = value;

				if (_boss != null)
					lastHp = _boss.hp;
			}
		}
	}

    private int nBossHPNum = 0;
    void Start()
    {        
        nBossHPNum = LevelWorldBossScript.Instance.bosshpNum;        
        bosshpbg.color = ColorConstantTemplateData.GetValue("BOSSHP_BG_" + nBossHPNum.ToString());
        bosshpfg.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + nBossHPNum.ToString());
    }

    IEnumerator PlayAni(float fValue)
    {
        yield return new WaitForSeconds(0.2f);
        bossHpBar2.PlayAnimateBg(fValue);
    }

    private bool initialized = false;
    private float lastHp = 0f;
    private long lastHpBarIdx = 0; 
    void Update()
	{
		if (boss == null)
		{
			return;
		}
        // Raised from 0 to 1 because the max hp is divided by it below.
        if (0 == nBossHPNum) nBossHPNum = 1;
        long nNum = 0;

        if (false == initialized)
        {
            bosshpleftnum.text = "X" + (nBossHPNum - nNum);
            bossHpBar2.value = 1;
            bossHpBar.value = 1;
            initialized = true;
        }
        if(Player.mainPlayer.WBBOSSLV>0)
            bossLv.text = TemplateLuaData.GetMessageFromLua("LevelDesc") + Player.mainPlayer.WBBOSSLV;

        if (Mathf.Abs(lastHp - Player.mainPlayer.WBHP) > float.Epsilon)
        {
            lastHp = Player.mainPlayer.WBHP;
            // Example: max 1000 over 4 layers gives 250 a layer; hp 620 means 380 lost, so 1 layer
            // is gone and 130 into the next, the bar shows (250-130)/250 = 0.48 and the label
            // reads "X3".
            long nOValue = Player.mainPlayer.WBMaxHP / nBossHPNum;
            float nLeft = Player.mainPlayer.WBMaxHP - Player.mainPlayer.WBHP;
            // Keeps the division defined when max hp is below the layer count, e.g. 3 hp over 4
            // layers.
            if (nOValue <= 0) nOValue = 1;
            //total dead
            nNum = (long)nLeft / nOValue;
            float nRemain = (float)(nLeft - nNum * nOValue);

            // All layers gone: the bar empties and the method returns before the label and name
            // update.
            if (nNum >= nBossHPNum)
            {
                bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_0");
                bossHpBar.value = 0;
                StartCoroutine(PlayAni(0));
                return;
            }
            bosshpbg.color = ColorConstantTemplateData.GetValue("BOSSHP_BG_" + (nBossHPNum - nNum));
            bosshpfg.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + (nBossHPNum - nNum));
            if (nNum < (nBossHPNum - 1))
            {
                //next hp
                bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_" + (nBossHPNum - nNum - 1));  
            }
            else
            {
                //last boss hp
                bosshpbg3.color = ColorConstantTemplateData.GetValue("BOSSHP_FG_0");
            }

            float fpercent = (nOValue - nRemain) / nOValue;
            bossHpBar.value = fpercent;

            // On entering a new layer the trailing bar refills, so it animates down from that
            // layer's top.
            if (nNum != lastHpBarIdx)
            {
                bossHpBar2.value = 1;
                lastHpBarIdx = nNum;
            }
            
            StartCoroutine(PlayAni(fpercent)); 
                  
            bosshpleftnum.text = "X" + (nBossHPNum - nNum);
        }

		bossName.text = boss.unitName;
	}
}
