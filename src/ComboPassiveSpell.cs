/*
 * Rewards each new multiple of comboNums hits. On every pre-damage event, the fight's hit count
 * divided by comboNums is compared with comboSetRecord, the last multiple already rewarded. A new
 * multiple can clear the listed spells' cooldowns and give the active warrior a dodge point.
 * Multiplayer levels go through EffectOnServer, which uses the server hit count and also sends a
 * cooldown message per spell.
 */
using UnityEngine;

public class ComboPassiveSpell : MultiLevelPassiveSpell
{
  public int comboNums;
  private bool effectActive;
  public NormalSpellBase[] spells;
  public bool bSetZero;
  private int comboSetRecord;
  public bool bAddDodge;

  public ComboPassiveSpell()
  {
    // With the default of 9999, the first trigger needs 9999 hits.
    this.comboNums = 9999;
    this.comboSetRecord = 0;
  }

  protected override void OnApply()
  {
    this.effectActive = true;
    if (this.caster == null)
      return;
    this.caster.onPreDamageTarget += this.OnPreDamageTarget;
  }

  protected override void OnUnapply()
  {
    this.effectActive = false;
    if (this.caster == null)
      return;
    this.caster.onPreDamageTarget -= this.OnPreDamageTarget;
  }

  public void OnPreDamageTarget(DamageTargetEventParam dmgTargetEventParam)
  {
    if (LevelBase.IsMultiPlayerLevel())
    {
      this.EffectOnServer();
    }
    else
    {
      if (!this.effectActive)
        return;
      // When the count is below comboNums, the record resets, so the next climb triggers again
      // from its first multiple.
      if (FightMgr.Instance.HitNum < this.comboNums)
        this.comboSetRecord = 0;
      // Integer division gives the multiple reached. With comboNums 10 and HitNum 23 it is 2. If
      // the record is 1, this triggers once and sets the record to 2, and hits up to 29 don't
      // trigger again.
      if (FightMgr.Instance.HitNum <= 0 || FightMgr.Instance.HitNum / this.comboNums <= this.comboSetRecord)
        return;
      ++this.comboSetRecord;
      if (this.bSetZero)
      {
        for (int index = 0; index < this.spells.Length; ++index)
          this.spells[index].ClearCooldown();
      }
      // Dodge points stop growing at Warrior.MAX_DODGE_POINT.
      if (!this.bAddDodge || FightMgr.Instance.activeWarrior.dodgePoint >= Warrior.MAX_DODGE_POINT)
        return;
      FightMgr.Instance.activeWarrior.dodgePoint = FightMgr.Instance.activeWarrior.dodgePoint + 1;
    }
  }

  public void EffectOnServer()
  {
    if (!this.effectActive)
      return;
    if (FightMgr.Instance.serverHitNum < this.comboNums)
      this.comboSetRecord = 0;
    if (FightMgr.Instance.serverHitNum <= 0 || FightMgr.Instance.serverHitNum / this.comboNums <= this.comboSetRecord)
      return;
    ++this.comboSetRecord;
    if (this.bSetZero)
    {
      for (int index = 0; index < this.spells.Length; ++index)
      {
        this.spells[index].ClearCooldown();
        msg.MsgSkill msgSkill = new msg.MsgSkill();
        // The cooldown is sent multiplied by 1000 and truncated to int: 2.5 becomes 2500.
        msgSkill.CreateSkillCDOrRemainChange(this.caster.pid, this.spells[index].skillentry, 0, (int) (1000f * this.spells[index].cooldown));
        msgSkill.SendMsg();
      }
    }
    if (!this.bAddDodge || FightMgr.Instance.activeWarrior.dodgePoint >= Warrior.MAX_DODGE_POINT)
      return;
    FightMgr.Instance.activeWarrior.dodgePoint = FightMgr.Instance.activeWarrior.dodgePoint + 1;
  }
}
