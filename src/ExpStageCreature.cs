/*
 * A creature that may drop items as it loses hp. The damage handler counts each HpDamagePercent
 * slice of maxHp lost. Each time a new slice is passed, it rolls a DropRate percent chance to send
 * a DropOneItem message.
 */
using UnityEngine;

using System;

public class ExpStageCreature : Creature
{
    public int DropRate = 5;
    public int HpDamagePercent = 5;
    private int HappenTimes = 0;
    /// <summary>
    /// Hp in one slice; recomputed in InitFriendBoss after the stats reset.
    /// </summary>
    private float HpPerTimes;
    protected override void Start()
    {
        base.Start();
        canRotate = false;
        navAgent.avoidancePriority = 40;
        alwaysHideHpBar = false;
        HpPerTimes = maxHp * HpDamagePercent / 100f;
        this.onGetDamage += OnGetDamage;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.onGetDamage -= OnGetDamage;
    }

    public void InitFriendBoss(int combatPropId, float initHp, int level, string iconPath)
    {
        this.combatPropId = combatPropId;
        ResetCombatProperties();
        hp = initHp;
        HpPerTimes = maxHp * HpDamagePercent / 100f;
    }

    public override void ThrowBack(GameUnit source, float time, float dist)
    {
    }

    public override void HitBack(GameUnit source, float v)
    {
    }
    protected void OnGetDamage(GetDamageEventParam getDmgEventParam)
    {
        float DiffBloodBlock = maxHp - hp;
        // With maxHp 1000 and 5%, a slice is 50 hp, so the first roll needs more than 50 lost and
        // the next more than 100. Each damage event counts one slice at most, even if the hit
        // passes several.
        float ComputBlock = HpPerTimes * (HappenTimes + 1);
        if (DiffBloodBlock > ComputBlock)
        {
            // Range(0, 100) on ints gives 0 to 99, so DropRate 5 passes 5 of the 100 values.
            int Ramdom = UnityEngine.Random.Range(0, 100);
            if(Ramdom < DropRate)
                SendMessage("DropOneItem", SendMessageOptions.DontRequireReceiver);
            HappenTimes++;
        }
           
    }
    
}
